/*
 * Shows and hides the tutorial panels for levels 1 and 8, and the win screen. Fase1Start and
 * Fase8Start open the shared panel plus the PC or mobile variant according to SetMobile.isMobile.
 * End closes the panel and both level variants for the current platform, and closes tutorialPlus
 * only on mobile. WinScreen activates the win object and is reached from BirdFlyingTutorial when
 * the bird lands.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public GameObject tutorialPanel;
    public GameObject tutorialLevel1PC;
    public GameObject tutorialLevel1Mobile;
    public GameObject tutorialLevel8PC;
    public GameObject tutorialLevel8Mobile;
    public GameObject tutorialPlus;
    public GameObject win;

    private void Start()
    {
    }

    public void Fase1Start()
    {
        tutorialPanel.SetActive(true);

        if (SetMobile.isMobile)
        {
            tutorialLevel1Mobile.SetActive(true);
        }
        else
        {
            tutorialLevel1PC.SetActive(true);
        }
    }


    public void Fase8Start()
    {
        tutorialPanel.SetActive(true);

        if (SetMobile.isMobile)
        {
            tutorialLevel8Mobile.SetActive(true);
        }
        else
        {
            tutorialLevel8PC.SetActive(true);
        }
    }

    public void End()
    {
        tutorialPanel.SetActive(false);

        if (SetMobile.isMobile)
        {
            tutorialLevel1Mobile.SetActive(false);
            tutorialLevel8Mobile.SetActive(false);
            tutorialPlus.SetActive(false);
        }
        else
        {
            tutorialLevel1PC.SetActive(false);
            tutorialLevel8PC.SetActive(false);
        }
    }

    public void WinScreen()
    {
        win.SetActive(true);
    }


    void Update()
    {
        
    }
}
