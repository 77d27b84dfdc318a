/*
 * Runs the main menu: it swaps which panel and overlay are shown, tells the animated menu
 * characters to leave or come back, stores the control choice in PlayerPrefs and starts level
 * loading. Awake sets up the toggles from the "TouchControls" key and schedules the fade-in, and
 * Fade also caches the LevelSelectionControl that SelecaoFase needs. Each method that opens a
 * panel has a Voltar counterpart that undoes its panel, overlay and character calls in mirror
 * order. Picking a level passes its number to LevelSelectionControl and then loads scene 2 through
 * LoadingScreen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MainMenuController : MonoBehaviour
{
    public GameObject fade;

    public GameObject mainMenuPanel;
    public GameObject tutorialPanel;
    public GameObject opcoesPanel;
    public GameObject opcoesSoundPanel;
    public GameObject opcoesMusicPanel;
    public GameObject opcoesControlPanel;
    public GameObject creditsPanel;
    public GameObject selecaoPanel;
    public GameObject controlsButton;
    public Toggle teclado, mouse;
    public MainMenuCrab menuCrab;
    public MainMenuBaiacu menuBaiacu;
    public MainMenuTucano menuTucano;
    public MainMenuGuara menuGuara;
    public MainMenuArarinha menuArarinha;
    public MainMenuBird menuBird;
    public GameObject mainMenuOverlay;
    public GameObject creditsOverlay;
    public GameObject selecaoOverlay;

    /// <summary>
    /// Set in Fade, not Awake, so SelecaoFase only works once Fade has run.
    /// </summary>
    private LevelSelectionControl levelSelectionControl;
    private LoadingScreen loadingScreen;

    public void Awake()
    {
        loadingScreen = FindAnyObjectByType<LoadingScreen>();

        // The control-scheme button is shown only when not on mobile.
        controlsButton.SetActive(!SetMobile.isMobile);
        // With the default 0 the keyboard toggle is on; value 1 turns on the mouse toggle; any
        // other stored value leaves both off.
        teclado.isOn = (PlayerPrefs.GetInt("TouchControls", 0) == 0);
        mouse.isOn = (PlayerPrefs.GetInt("TouchControls", 0) == 1);
        // Restores normal speed, which the delayed Invoke and the tween below both depend on.
        Time.timeScale = 1;
        fade.SetActive(true);
        // Invoke uses scaled time, so this fires one second later only because timeScale was just
        // set to 1.
        Invoke("Fade", 1);
    }

    void Fade()
    {
        levelSelectionControl = FindObjectOfType<LevelSelectionControl>();
        // Tweens the overlay's alpha to 0 over one second; the object stays active, just
        // transparent.
        fade.GetComponent<Image>().DOFade(0, 1);
    }

    public void Sair()
    {
        Application.Quit();
    }

    /// <summary>
    /// The crab leaves and the toucan comes in, and CreditosVoltar reverses exactly these calls.
    /// </summary>
    public void Creditos()
    {
        mainMenuOverlay.SetActive(false);
        creditsOverlay.SetActive(true);
        menuCrab.GoAway();
        menuTucano.GoBack();
        mainMenuPanel.SetActive(false);
        creditsPanel.SetActive(true);
    }
    public void CreditosVoltar()
    {
        mainMenuOverlay.SetActive(true);
        creditsOverlay.SetActive(false);
        menuCrab.GoBack();
        menuTucano.GoAway();
        mainMenuPanel.SetActive(true);
        creditsPanel.SetActive(false);
    }
    public void Tutorial()
    {
        menuCrab.GoAway();
        menuBird.GoBack();
        menuArarinha.GoBack();
        mainMenuPanel.SetActive(false);
        tutorialPanel.SetActive(true);
    }
    public void TutorialVoltar()
    {
        menuCrab.GoBack();
        menuBird.GoAway();
        menuArarinha.GoAway();
        mainMenuPanel.SetActive(true);
        tutorialPanel.SetActive(false);
    }
    public void Opcoes()
    {
        menuCrab.GoAway();
        menuBaiacu.GoBack();
        mainMenuPanel.SetActive(false);
        opcoesPanel.SetActive(true);
    }
    public void OpcoesVoltar()
    {
        menuCrab.GoBack();
        menuBaiacu.GoAway();
        mainMenuPanel.SetActive(true);
        opcoesPanel.SetActive(false);
    }

    /// <summary>
    /// The options sub-panels swap with the options panel only; the main menu panel stays hidden
    /// throughout.
    /// </summary>
    public void OpcoesMusic()
    {
        opcoesPanel.SetActive(false);
        opcoesMusicPanel.SetActive(true);
    }
    public void OpcoesMusicVoltar()
    {
        opcoesPanel.SetActive(true);
        opcoesMusicPanel.SetActive(false);
    }
    public void OpcoesSounds()
    {
        opcoesPanel.SetActive(false);
        opcoesSoundPanel.SetActive(true);
    }
    public void OpcoesSoundsVoltar()
    {
        opcoesPanel.SetActive(true);
        opcoesSoundPanel.SetActive(false);
    }
    public void OpcoesControls()
    {
        opcoesPanel.SetActive(false);
        opcoesControlPanel.SetActive(true);
    }
    public void OpcoesControlsVoltar()
    {
        opcoesPanel.SetActive(true);
        opcoesControlPanel.SetActive(false);
    }

    /// <summary>
    /// Only the toggle being switched on writes the key, so switching one off stores nothing and
    /// the last toggle turned on decides the value.
    /// </summary>
    public void OpcoesTeclado(bool toggle)
    {
        if(toggle)
            PlayerPrefs.SetInt("TouchControls", 0);
    }
    public void OpcoesMouse(bool toggle)
    {
        if(toggle)
            PlayerPrefs.SetInt("TouchControls", 1);
    }
    public void Jogar()
    {
        menuCrab.GoAway();
        menuGuara.GoBack();
        mainMenuOverlay.SetActive(false);
        selecaoOverlay.SetActive(true);
        mainMenuPanel.SetActive(false);
        selecaoPanel.SetActive(true);
    }
    public void JogarVoltar()
    {
        menuCrab.GoBack();
        menuGuara.GoAway();
        mainMenuOverlay.SetActive(true);
        selecaoOverlay.SetActive(false);
        mainMenuPanel.SetActive(true);
        selecaoPanel.SetActive(false);
    }
    /// <summary>
    /// The level must be handed over before the scene load starts.
    /// </summary>
    public void SelecaoFase(int fase)
    {
        levelSelectionControl.MudarFase(fase);
        loadingScreen.LoadScene(2);
    }

    public void RemoveSaves()
    {
        // Wipes every saved key, including "TouchControls" and level progress, then reloads scene
        // 1 so Awake rereads the defaults.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(1);
    }
    public void GiveAllLevels()
    {
        // Writes 18 as the saved level value and reloads the menu so the new value is read.
        PlayerPrefs.SetInt("LevelSave", 18);
        SceneManager.LoadScene(1);
    }
    public void OpenURL()
    {
        Application.OpenURL("www.studio.example/game/");
    }

    private void Update()
    {
        // GetKey is true on every frame the key is held, so a single press is enough to quit.
        if (Input.GetKey(KeyCode.Escape))
            Application.Quit();
    }
}
