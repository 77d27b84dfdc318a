using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unlocks level buttons up to the saved progress; levelSave counts completed levels from 0.
/// </summary>
public class LevelProgressionSave : MonoBehaviour
{
    [SerializeField] private Button[] levelButtons;
    [SerializeField] private GameObject[] levelButtonsLocks;
    public int levelSave;

    void Awake()
    {
        //checks if the save exist, if not it creates one
        if (PlayerPrefs.HasKey("LevelSave"))
        {
            levelSave = PlayerPrefs.GetInt("LevelSave");
        }
        else
        {
            levelSave = 0;
            PlayerPrefs.SetInt("LevelSave", levelSave);
        }

        //checks the save and unlocks a button once the player reaches it
        for (int i = 0; i < (levelSave+1); i++)
        {
            // Caps at 18 buttons so a save beyond the last level does not index past the arrays.
            if (i == 18) { break; }

            levelButtons[i].interactable = true;
            levelButtonsLocks[i].SetActive(false);
        }
    }


    void Update()
    {

    }
}
