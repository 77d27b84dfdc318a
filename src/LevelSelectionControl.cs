/*
 * Keeps the chosen level across scene loads, where MudarFase stores it; a second copy that appears
 * when a scene reloads destroys its own object.
 */
using UnityEngine;

public class LevelSelectionControl : MonoBehaviour
{
    public int level;

    private void Awake()
    {
        if (FindObjectsOfType<LevelSelectionControl>().Length > 1)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void MudarFase(int fase)
    {
        level = fase;
    }
}
