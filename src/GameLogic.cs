/*
 * Runs a single level scene. Awake reads the level number from LevelController, picks the
 * background, spawns birds with their nests and, from level 8, rocks, and sets up obstacles. After
 * timeDelay it starts the timer, the obstacles and food spawning. EatedFood ends the level through
 * Win once no bird is left waiting. Pausing works through Time.timeScale, which the options menu,
 * tip balloons and the win and lose screens all share; gameWon and balloonPaused decide which of
 * them may unfreeze time. Music calls crossfade backgorundMusic[0] with one of the other three
 * tracks.
 */
using Cinemachine;
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLogic : MonoBehaviour
{
    private LevelController levelController;

    private SpawnBirds spawnBirds;
    private SpawnFoods spawnFoods;
    private SpawnRocks spawnRocks;
    private NestController nestController;
    private TimeController timeController;
    private ObstaclesController obstaclesController;

    [Space]
    public GameObject food;
    public Transform[] foodSpawnPos;
    public GameObject crab;

    [Space]
    public GameObject winScreen;
    public GameObject loseScreen;
    public GameObject dicaSele;
    public GameObject dicaTraj;
    public GameObject dicaTucano;
    public GameObject optionsScreen;
    public GameObject winGameScreen;
    public GameObject eyeButtonLeft;
    public Toggle teclado, mouse;

    [Space]
    public GameObject background1;
    public GameObject background2;
    public TextMeshProUGUI levelText;

    [Space]
    private AudioSource audioS;
    public AudioSource[] backgorundMusic;
    public AudioClip winSound;
    public AudioClip winGameSound;
    public AudioClip loseSound;

    /// <summary>
    /// Set by PauseBalloon. While true the options menu cannot open or close, so a tip balloon
    /// keeps time frozen until PauseBalloon(false) is called.
    /// </summary>
    private bool balloonPaused;
    /// <summary>
    /// Visibility of the two tip panels, saved when the options menu opens and restored by
    /// OptionsVoltar.
    /// </summary>
    private bool dicaSele1;
    private bool dicaTraj1;
    /// <summary>
    /// Set only in the level-18 branch of Win; it blocks the options menu for the rest of the
    /// scene.
    /// </summary>
    private bool gameWon;

    /// <summary>
    /// Seconds of scaled time between Awake and StartTime.
    /// </summary>
    public float timeDelay = 2f;

    public GameObject loseScreenTime;
    public GameObject loseScreenGuara;

    private void Awake()
    {

        foreach (var child in FindObjectsOfType<BordersController>())
        {
            child.Set();
        }

        // A stored 0 turns on the keyboard toggle and a 1 turns on the mouse toggle; any other
        // stored value leaves both off.
        teclado.isOn = PlayerPrefs.GetInt("TouchControls") == 0;
        mouse.isOn = PlayerPrefs.GetInt("TouchControls") == 1;

        audioS = GetComponent<AudioSource>();
        // Win, EndGame and the options menu set timeScale to 0. The StartTime Invoke below counts
        // scaled time, so the scale is put back to 1 before it is scheduled.
        Time.timeScale = 1f;

        levelController = GetComponentInChildren<LevelController>();
        spawnBirds = GetComponentInChildren<SpawnBirds>();
        spawnFoods = GetComponentInChildren<SpawnFoods>();
        spawnRocks = GetComponentInChildren<SpawnRocks>();
        nestController = GetComponentInChildren<NestController>();
        timeController = GetComponentInChildren<TimeController>();
        obstaclesController = GetComponentInChildren<ObstaclesController>();

        levelText.text = "Fase " + levelController.levelSelect.level.ToString();

        // Levels 11 and above use the second background; level 10 and below use the first.
        if (levelController.levelSelect.level >= 11)
        {
            background1.SetActive(false);
            background2.SetActive(true);
        }
        else
        {
            background1.SetActive(true);
            background2.SetActive(false);
        }

        // Each panel is switched on and then off in the same frame, so Unity runs Awake on its
        // components once even though the panel starts hidden.
        winScreen.SetActive(true);
        loseScreen.SetActive(true);
        dicaSele.SetActive(true);
        dicaTraj.SetActive(true);
        optionsScreen.SetActive(true);

        winScreen.SetActive(false);
        loseScreen.SetActive(false);
        dicaSele.SetActive(false);
        dicaTraj.SetActive(false);
        optionsScreen.SetActive(false);

        if (SetMobile.isMobile)
        {
            PlayerPrefs.SetInt("TouchControls", 1);
            crab.GetComponent<CrabController>().touchControls = true;
        }

        SpawnBirdAndNest();
        // Rocks appear only from level 8 onward.
        if (levelController.levelSelect.level >= 8)
        {
            spawnRocks.SetRocks();
        }

        obstaclesController.SetObstacles(levelController.levelTimeLimit, levelController.tucano, levelController.baiacu, levelController.guara);

        // Invoke counts scaled time, so if timeScale is 0 during the delay, the start waits.
        Invoke("StartTime", timeDelay);
    }

    /// <summary>
    /// Starts the level clock with the level's time limit, then the obstacles, then food spawning
    /// through SpawnFood.
    /// </summary>
    private void StartTime()
    {
        timeController.StartTime(levelController.levelTimeLimit);
        obstaclesController.StartObstacles();
        SpawnFood();
    }

    /// <summary>
    /// A second bird and nest are spawned only when both bird types are non-zero. A type of 1
    /// reaches SpawnBird as true and any other value as false. Each bird gets the nest position
    /// with its own index, its denominator and its two numerators.
    /// </summary>
    private void SpawnBirdAndNest()
    {
        if (levelController.birdType1 != 0 && levelController.birdType2 != 0)
        {
            nestController.SpawnNests(true, true);
            spawnBirds.SpawnBird(levelController.birdType1 == 1 ? true : false, nestController.birdsPosition[0],
                levelController.birdDenominator1, levelController.birdNumerator11, levelController.birdNumerator12);
            spawnBirds.SpawnBird(levelController.birdType2 == 1 ? true : false, nestController.birdsPosition[1],
                levelController.birdDenominator2, levelController.birdNumerator21, levelController.birdNumerator22);
        }
        else
        {
            nestController.SpawnNests(true, false);
            spawnBirds.SpawnBird(levelController.birdType1 == 1 ? true : false, nestController.birdsPosition[0],
                levelController.birdDenominator1, levelController.birdNumerator11, levelController.birdNumerator12);
        }
    }

    /// <summary>
    /// A win needs no BirdController left in the scene and every BirdFlyingController to report
    /// landed. With no flying birds the loop is skipped and the result is true. Example: zero
    /// BirdControllers and two flying birds, one not landed, gives false, so the level goes on
    /// until a later EatedFood call finds both landed.
    /// </summary>
    bool CheckIfWin()
    {
        BirdController[] remaining = FindObjectsOfType<BirdController>();

        if (remaining.Length == 0)
        {
            BirdFlyingController[] flying = FindObjectsOfType<BirdFlyingController>();
            foreach (var flyingBird in flying)
            {
                if (!flyingBird.landed)
                {
                    return false;
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    public void EatedFood()
    {
        if (CheckIfWin())
        {
            Win();
        }
    }

    /// <summary>
    /// True only for levels 3 and below, the same range where DicaSele and DicaTraj show their
    /// tips.
    /// </summary>
    public bool CrabInteractText()
    {
        if (levelController.levelSelect.level > 3)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds the list of denominators that SpawnFoods draws from. Bird 1 always adds its
    /// denominator, and adds it again if its type is 2. Bird 2 adds one entry for type 1, two for
    /// type 2 and none otherwise. The optional wrong-food denominator goes last. Example: type1 = 2
    /// with 4, type2 = 1 with 3 and wrong food 5 gives [4, 4, 3, 5].
    /// </summary>
    public void SpawnFood()
    {
        //which one should be spawnned
        List<int> denominatorList = new List<int>();

        denominatorList.Add(levelController.birdDenominator1);
        if (levelController.birdType1 == 2)
        {
            denominatorList.Add(levelController.birdDenominator1);
        }
        switch (levelController.birdType2)
        {
            case 1:
                denominatorList.Add(levelController.birdDenominator2);
                break;

            case 2:
                denominatorList.Add(levelController.birdDenominator2);
                denominatorList.Add(levelController.birdDenominator2);
                break;
        }
        if (levelController.ifWrongFoodDenominator)
        {
            denominatorList.Add(levelController.wrongFoodDenominator);
        }

        spawnFoods.SetSpawnFoods(levelController.foodSpawnRate, levelController.rightFoodPorcentage, levelController.rightFoodSpeed, levelController.wrongFoodSpeed, denominatorList);

        // On level 2 the first spawned food is a wrong one.
        if (levelController.levelSelect.level == 2)
        {
            spawnFoods.FirstFoodIsWrong();
        }
    }

    /// <summary>
    /// Fades the main track (index 0) to silence over 2 s while index 2 starts and fades up to
    /// MasterVolume × MusicVolume, e.g. 0.8 × 0.5 = 0.4. False reverses the fade but leaves index 2
    /// playing at zero volume. MusicGuara and MusiclowTime do the same with indices 3 and 1.
    /// </summary>
    public void MusicBaiacu(bool active)
    {
        if (active)
        {
            backgorundMusic[0].DOFade(0, 2f);
            backgorundMusic[2].Play();
            backgorundMusic[2].DOFade(PlayerPrefs.GetFloat("MasterVolume") * PlayerPrefs.GetFloat("MusicVolume"), 2f);
        }
        else
        {
            backgorundMusic[2].DOFade(0, 2f);
            backgorundMusic[0].DOFade(PlayerPrefs.GetFloat("MasterVolume") * PlayerPrefs.GetFloat("MusicVolume"), 2f);
        }
    }

    public void MusicGuara(bool active)
    {
        if (active)
        {
            backgorundMusic[0].DOFade(0, 2f);
            backgorundMusic[3].Play();
            backgorundMusic[3].DOFade(PlayerPrefs.GetFloat("MasterVolume") * PlayerPrefs.GetFloat("MusicVolume"), 2f);
        }
        else
        {
            backgorundMusic[3].DOFade(0, 2f);
            backgorundMusic[0].DOFade(PlayerPrefs.GetFloat("MasterVolume") * PlayerPrefs.GetFloat("MusicVolume"), 2f);
        }
    }

    public void MusiclowTime(bool active)
    {
        if (active)
        {
            backgorundMusic[0].DOFade(0, 2f);
            backgorundMusic[1].Play();
            backgorundMusic[1].DOFade(PlayerPrefs.GetFloat("MasterVolume") * PlayerPrefs.GetFloat("MusicVolume"), 2f);
        }
        else
        {
            backgorundMusic[1].DOFade(0, 2f);
            backgorundMusic[0].DOFade(PlayerPrefs.GetFloat("MasterVolume") * PlayerPrefs.GetFloat("MusicVolume"), 2f);
        }
    }

    /// <summary>
    /// Level 18 ends the whole game. It leaves Time.timeScale unchanged, loops the win-game sound,
    /// pauses obstacles, food spawning and the crab, destroys every food, shows the flying birds
    /// and writes LevelSave unconditionally. Every other level freezes time, plays the win sound
    /// once and raises LevelSave only when the new level is higher. Example: with LevelSave at 7,
    /// finishing level 5 keeps 7 and finishing level 8 stores 8. Both branches stop all four music
    /// tracks and the timer.
    /// </summary>
    public void Win()
    {
        if (levelController.levelSelect.level == 18)
        {
            DicaSele(false);
            DicaTraj(false);
            backgorundMusic[0].Stop();
            backgorundMusic[1].Stop();
            backgorundMusic[2].Stop();
            backgorundMusic[3].Stop();
            audioS.clip = winGameSound;
            audioS.loop = true;
            audioS.Play();
            gameWon = true;
            obstaclesController.paused = true;
            FindObjectOfType<SpawnFoods>().PauseSpawnning(true);
            FoodController[] foods = FindObjectsOfType<FoodController>();
            for (int i = 0; i < foods.Length; i++)
            {
                Destroy(foods[i].gameObject);
            }
            FindAnyObjectByType<CrabController>().pause = true;
            FindObjectOfType<WinGameBirds>().ActivateBirds();
            timeController.startTime = false;
            PlayerPrefs.SetInt("LevelSave", levelController.levelSelect.level);
            winGameScreen.SetActive(true);
        }
        else
        {
            DicaSele(false);
            DicaTraj(false);
            backgorundMusic[0].Stop();
            backgorundMusic[1].Stop();
            backgorundMusic[2].Stop();
            backgorundMusic[3].Stop();
            audioS.clip = winSound;
            audioS.Play();
            Time.timeScale = 0;
            timeController.startTime = false;
            if (PlayerPrefs.GetInt("LevelSave") < levelController.levelSelect.level)
            {
                PlayerPrefs.SetInt("LevelSave", levelController.levelSelect.level);
            }
            winScreen.SetActive(true);
        }
    }

    public void VoltarMenu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Increments the level on levelSelect before loading scene index 2, the same scene ReloadLevel
    /// loads. timeScale is reset because Win left it at 0.
    /// </summary>
    public void NextLevel()
    {
        Time.timeScale = 1f;
        levelController.levelSelect.level++;
        SceneManager.LoadScene(2);
    }

    /// <summary>
    /// Works as a toggle. When time is frozen it hands off to OptionsVoltar, which refuses to close
    /// during the win, lose or balloon states. Otherwise it opens the menu unless a balloon is up,
    /// saving tip visibility before hiding the tips.
    /// </summary>
    public void OptionsButton()
    {
        if (gameWon)
        {
            return;
        }

        if (Time.timeScale == 0)
        {
            OptionsVoltar();
        }
        else
        {
            if (balloonPaused)
            {
                return;
            }
            Time.timeScale = 0;
            dicaSele1 = dicaSele.activeSelf;
            dicaTraj1 = dicaTraj.activeSelf;
            dicaSele.SetActive(false);
            dicaTraj.SetActive(false);
            optionsScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Only a call with true writes the preference and updates the crab; a call with false changes
    /// nothing.
    /// </summary>
    public void OptionsTeclado(bool toggle)
    {
        if (toggle)
        {
            PlayerPrefs.SetInt("TouchControls", 0);
            crab.GetComponent<CrabController>().touchControls = false;
        }
    }

    public void OptionsMouse(bool toggle)
    {
        if (toggle)
        {
            PlayerPrefs.SetInt("TouchControls", 1);
            crab.GetComponent<CrabController>().touchControls = true;
        }
    }

    public void OptionsVoltar()
    {
        // The win and lose screens and a tip balloon freeze time too; only the options menu is
        // closed here.
        if (gameWon || balloonPaused || winScreen.activeSelf || loseScreen.activeSelf)
        {
            return;
        }
        // Restores the tips saved by OptionsButton and also hides eyeButtonLeft, so closing from
        // the eye view works too.
        dicaSele.SetActive(dicaSele1);
        dicaTraj.SetActive(dicaTraj1);
        Time.timeScale = 1f;
        optionsScreen.SetActive(false);
        eyeButtonLeft.SetActive(false);
    }

    public void SelectedFood()
    {
    }

    /// <summary>
    /// Tips exist only on levels 1 to 3. From level 4 on, the call is ignored and the panel stays
    /// as it is.
    /// </summary>
    public void DicaSele(bool active)
    {
        if (levelController.levelSelect.level > 3)
        {
            return;
        }
        dicaSele.SetActive(active);
    }

    public void DicaTraj(bool active)
    {
        if (levelController.levelSelect.level > 3)
        {
            return;
        }
        dicaTraj.SetActive(active);
    }

    /// <summary>
    /// The toucan tip is hidden first on every call. It is shown again only when active is true,
    /// the level is 8 or 9, and a TucanoController exists.
    /// </summary>
    public void DicaTucano(bool active)
    {
        dicaTucano.SetActive(false);
        TucanoController tucano = FindAnyObjectByType<TucanoController>();
        if (levelController.levelSelect.level == 8 || levelController.levelSelect.level == 9)
        {
            if (tucano != null)
            {
                dicaTucano.SetActive(active);
            }
        }
    }

    /// <summary>
    /// Swaps the options panel for eyeButtonLeft without changing timeScale, so the game stays
    /// frozen while the view is uncovered.
    /// </summary>
    public void EyeButton()
    {
        optionsScreen.SetActive(false);
        eyeButtonLeft.SetActive(true);
    }

    public void EyeButtonVoltar()
    {
        optionsScreen.SetActive(true);
        eyeButtonLeft.SetActive(false);
    }

    /// <summary>
    /// Balloons set timeScale directly, outside the options bookkeeping. On level 13, releasing the
    /// balloon resumes the Guara sequence at GuaraGettingHere2, because GuaraController skips its
    /// own timed call on that level and waits for this one.
    /// </summary>
    public void PauseBalloon(bool pause)
    {
        balloonPaused = pause;
        if (pause)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
            if (levelController.levelSelect.level == 13)
            {
                FindAnyObjectByType<GuaraController>().GuaraGettingHere2();
            }
        }
    }

    /// <summary>
    /// Stops all music, freezes time and shows the lose screen. LoseGuara can then swap the
    /// time-out variant for the Guara one.
    /// </summary>
    public void EndGame()
    {
        backgorundMusic[0].Stop();
        backgorundMusic[1].Stop();
        backgorundMusic[2].Stop();
        backgorundMusic[3].Stop();
        audioS.clip = loseSound;
        audioS.Play();
        Time.timeScale = 0f;
        loseScreen.SetActive(true);
    }

    public void LoseGuara()
    {
        loseScreenTime.SetActive(false);
        loseScreenGuara.SetActive(true);
    }

    public void ReloadLevel()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(2);
    }

    public void TutorialLevel1()
    {
    }

    public void TutorialLevel1Back()
    {
    }

    public void TutorialLevel8()
    {
    }

    public void TutorialLevel8Back()
    {
    }

    /// <summary>
    /// The first block opens the options menu and returns, so the same key release cannot also
    /// close it in the second block. When time is already frozen, the key tries OptionsVoltar
    /// instead.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.P))
        {
            if (Time.timeScale != 0)
            {
                OptionsButton();
                return;
            }
        }
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.P))
        {
            if (Time.timeScale == 0)
            {
                OptionsVoltar();
            }
        }
    }
}
