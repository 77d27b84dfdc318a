/*
 * Shows one speech balloon for the toucan, the pufferfish or the guará, picked by method. Each
 * method moves the balloon to a position, turns on the balloon object, and types the line: index
 * 0, 1 or 2 of balloonLines. When the typewriter finishes, currentLineShown is set. Update then
 * waits delayTimer seconds in unscaled time and for any key. It resumes the game through
 * GameLogic.PauseBalloon(false) and destroys this object, so one instance handles a single line.
 */
using UnityEngine;
using Febucci.UI;
using DG.Tweening;

public class TextBalloonsController : MonoBehaviour
{
    public Transform tucanoBalloonT;
    public TypewriterByCharacter[] tucanoTW;
    public GameObject[] tucanoBalloon;
    public Transform baiacuBalloonT;
    public TypewriterByCharacter baiacuTW;
    public GameObject baiacuBalloon;
    public Transform guaraBalloonT;
    public TypewriterByCharacter[] guaraTW;
    public GameObject[] guaraBalloon;

    [SerializeField, TextArea(1, 5)] string[] balloonLines;

    public bool currentLineShown;

    public float delayTimer = 1;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// right picks balloon and typewriter 0, otherwise 1; both sides show the same line.
    /// </summary>
    public void TucanoText(Vector3 pos, bool right)
    {
        tucanoBalloonT.position = pos;
        if (right == true)
        {
            tucanoBalloon[0].SetActive(true);
            tucanoTW[0].ShowText(balloonLines[0]);
            tucanoTW[0].onTextShowed.AddListener(() =>
            {
                currentLineShown = true;
            });
        }
        else
        {
            tucanoBalloon[1].SetActive(true);
            tucanoTW[1].ShowText(balloonLines[0]);
            tucanoTW[1].onTextShowed.AddListener(() =>
            {
                currentLineShown = true;
            });
        }

    }
    public void BaiacuText(Vector3 pos)
    {
        baiacuBalloonT.position = pos;
        baiacuBalloon.SetActive(true);
        baiacuTW.ShowText(balloonLines[1]);
        baiacuTW.onTextShowed.AddListener(() =>
        {
            currentLineShown = true;
        });

    }
    public void GuaraText(Vector3 pos, bool right)
    {
        guaraBalloonT.position = pos;
        if (right == true)
        {
            guaraBalloon[0].SetActive(true);
            guaraTW[0].ShowText(balloonLines[2]);
            guaraTW[0].onTextShowed.AddListener(() =>
            {
                currentLineShown = true;
            });
        }
        else
        {
            guaraBalloon[1].SetActive(true);
            guaraTW[1].ShowText(balloonLines[2]);
            guaraTW[1].onTextShowed.AddListener(() =>
            {
                currentLineShown = true;
            });
        }


    }
    // Update is called once per frame
    void Update()
    {
        if (currentLineShown)
        {
            // Unscaled time keeps counting even when Time.timeScale is 0. The delay starts only
            // once the text is fully shown.
            delayTimer -= Time.unscaledDeltaTime;
            // With delayTimer 1, key presses in the first second after the text appears are
            // ignored, so a held or repeated key does not dismiss it at once.
            if (Input.anyKeyDown && delayTimer < 0)
            {
                currentLineShown = false;


                FindAnyObjectByType<GameLogic>().PauseBalloon(false);
                Destroy(gameObject);
            }
        }


    }
}
