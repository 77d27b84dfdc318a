/*
 * Checks the menu scene: Play.Start opens it, optionally as mobile or keeping the saved
 * PlayerPrefs, and each test first lets nine seconds pass before pressing UI elements by name
 * through Play.Do. Settings tests restart with keepPrefs so that values saved by one run are read
 * back by the next. Get reaches a named object's component. Assertions read positions, toggles,
 * sliders, audio sources, PlayerPrefs and the Engine.Played log, and all but the mobile test also
 * require Engine.Errors to be empty.
 */
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Find then GetComponent, so a missing object throws here rather than returning null.
    /// </summary>
    static T Get<T>(string name) => Play.Find(name).GetComponent<T>();

    [Fact]
    public void PanelsSendTheAnimalsInAndOutAndEscapeQuits()
    {
        Play.Start();
        Play.Do("wait 9", "ui Opcoes", "wait 3");
        // While the options panel is open, the main panel cannot be found.
        Assert.Null(Play.Find("MainMenuPanel"));
        Assert.NotNull(Play.Find("OpcoesPanel"));
        // Opening a panel walks the menu crab off to x -11 within 3 seconds, checked to one
        // decimal.
        Assert.Equal(-11, Play.Find("MenuCrab").transform.position.x, 1);
        Play.Do("ui OpcoesSounds", "ui OpcoesSoundsVoltar", "ui OpcoesVoltar", "ui Tutorial", "wait 3");
        Assert.Equal(new Vector3(-6, 2), Play.Find("MenuArarinha").transform.position);
        Play.Do("ui TutorialVoltar", "wait 3");
        Assert.Equal(-3.29f, Play.Find("MenuCrab").transform.position.y, 2);
        // Visits every remaining panel and returns from each, so the main panel must be back
        // afterwards.
        Play.Do("ui Creditos", "ui CreditosVoltar", "ui Jogar", "ui JogarVoltar", "ui OpenURL");
        Assert.NotNull(Play.Find("MainMenuPanel"));
        Play.Do("key Escape");
        // Escape on the main menu asks the engine to quit.
        Assert.True(Engine.QuitRequested);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ClickOnTheWalkingCrabTypesItsLine()
    {
        Play.Start();
        Play.Do("wait 9", "wait 4");
        var crab = Play.Find("MenuCrab").transform.position;
        // Invariant culture keeps a dot as the decimal mark in the click command whatever the
        // machine's culture.
        Play.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", crab.x, crab.y), "wait 0.5");
        var text = Play.Find("CrabBalloon").GetComponentInChildren<TMP_Text>();
        // Half a second in, the balloon shows only a typed-out part of the line, between 1 and 20
        // characters.
        Assert.InRange(text.text.Length, 1, 20);
        Play.Do("wait 4");
        Assert.StartsWith("Olá! Eu sou o caranguejo.", text.text);
        // The crab must stay within 0.1 of where it was clicked while it talks.
        Assert.InRange(Play.Find("MenuCrab").transform.position.x, crab.x - 0.1f, crab.x + 0.1f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MenuPufferfishChasesThePointerAndEatsIt()
    {
        Play.Start();
        // The click at (0, -3) gives the pufferfish a pointer to chase, and within 5 seconds it
        // must reach it.
        Play.Do("wait 9", "ui Opcoes", "click 0 -3", "wait 5");
        Assert.True(Get<Animator>("MenuBaiacu").GetBool("Eated"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ControlsChoiceIsSavedAndReadBack()
    {
        Play.Start();
        Play.Do("wait 9", "ui Opcoes", "ui OpcoesControls", "ui OpcoesMouse");
        Assert.Equal(1, PlayerPrefs.GetInt("TouchControls"));
        // Choosing mouse saves TouchControls as 1 and switches the keyboard toggle off.
        Assert.False(Get<Toggle>("OpcoesTeclado").isOn);
        // Restarting with the saved prefs must show the mouse toggle on.
        Play.Start(keepPrefs: true);
        Play.Do("wait 9", "ui Opcoes", "ui OpcoesControls");
        Assert.True(Get<Toggle>("OpcoesMouse").isOn);
        Play.Do("ui OpcoesTeclado");
        // Choosing the keyboard saves TouchControls as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("TouchControls"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ControlsOptionIsHiddenOnMobile()
    {
        Play.Start(mobile: true);
        Play.Do("wait 9", "ui Opcoes");
        // The controls option is absent on mobile, and this test does not check Engine.Errors.
        Assert.Null(Play.Find("OpcoesControls"));
    }

    [Fact]
    public void MusicSliderSetsTheMusicTimesMasterAndIsReadBack()
    {
        Play.Start();
        Play.Do("wait 9", "ui Opcoes", "ui OpcoesMusic", "ui SetMusicVolume 0.8");
        // A slider value of 0.8 gives both music sources a volume of 0.4, while FoodSound, not
        // music, stays at 0.25.
        Assert.Equal(0.4f, Get<AudioSource>("Music1").volume, 3);
        Assert.Equal(0.4f, Get<AudioSource>("Music2").volume, 3);
        Assert.Equal(0.25f, Get<AudioSource>("FoodSound").volume, 3);
        Play.Start(keepPrefs: true);
        Play.Do("wait 9");
        // After restarting, the menu music starts at the saved 0.4, and the slider reads back 0.8.
        Assert.Contains("Music1: MenuMusic1 (0.4)", Engine.Played);
        Play.Do("ui Opcoes", "ui OpcoesMusic");
        Assert.Equal(0.8f, Get<Slider>("SetMusicVolume").value, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MuteTogglesAreSavedAndTheMusicSliderUnmutes()
    {
        Play.Start();
        Play.Do("wait 9", "ui Opcoes", "ui OpcoesSounds", "ui ToogleFX", "ui OpcoesSoundsVoltar", "ui OpcoesMusic", "ui ToogleMusic");
        Assert.True(Get<AudioSource>("BirdSound").mute);
        Play.Start(keepPrefs: true);
        Play.Do("wait 9", "ui Opcoes", "ui OpcoesMusic");
        Assert.True(Get<AudioSource>("Music1").mute);
        Assert.True(Get<AudioSource>("FoodSound").mute);
        Assert.True(Get<Toggle>("ToogleMusic").isOn);
        // Moving the music slider unmutes the music and saves MusicToggle as 0.
        Play.Do("ui SetMusicVolume 0.3");
        Assert.False(Get<AudioSource>("Music1").mute);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicToggle"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASavedMusicMuteHoldsInTheLevelAndAfterTheMusicSwitch()
    {
        Play.Start();
        // Mutes music in the menu, then opens level 1 to check that the saved mute carries into
        // scene 2.
        Play.Do("wait 9", "wait 1", "ui Opcoes", "ui OpcoesMusic", "ui ToogleMusic", "ui OpcoesMusicVoltar", "ui OpcoesVoltar", "ui Jogar", "ui Fase1", "wait 1");
        Assert.Equal(2, Engine.CurrentScene);
        Assert.True(Get<AudioSource>("Music").mute);
        Play.Do("key F");
        Assert.True(Get<AudioSource>("Music").mute);
        // After F switches tracks, both Music and MusicAlt must stay muted.
        Assert.True(Get<AudioSource>("MusicAlt").mute);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Fase1LoadsTheLevelSceneWithLevel1Chosen()
    {
        Play.Start();
        Play.Do("wait 9", "wait 1", "ui Jogar");
        // With fresh prefs only level 1 is open, so Fase2 is not interactable.
        Assert.False(Get<Button>("Fase2").interactable);
        Play.Do("ui Fase1");
        // The loading fill is fetched before the load and read afterwards, when it must be full.
        var fill = Get<Image>("LoadingFill");
        Play.Do("wait 1");
        Assert.Equal(2, Engine.CurrentScene);
        Assert.Equal(1, Object.FindObjectOfType<LevelSelectionControl>().level);
        Assert.Equal(1, fill.fillAmount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GiveAllLevelsUnlocksEveryButtonAndRemoveSavesLocksThemAgain()
    {
        Play.Start();
        Play.Do("wait 9", "ui Jogar", "ui GiveAllLevels", "ui Jogar");
        var buttons = Enumerable.Range(1, 18).Select(n => Get<Button>("Fase" + n)).ToList();
        Assert.All(buttons, b => Assert.True(b.interactable));
        // buttons[17] is Fase18, whose lock must be hidden once all levels are given.
        Assert.False(buttons[17].transform.Find("Lock").gameObject.activeSelf);
        Play.Do("ui RemoveSaves", "ui Jogar");
        buttons = Enumerable.Range(1, 18).Select(n => Get<Button>("Fase" + n)).ToList();
        // After RemoveSaves only Fase1 stays interactable and the other 17 are locked.
        Assert.Equal(new[] { true }.Concat(Enumerable.Repeat(false, 17)), buttons.Select(b => b.interactable));
        // Reopening the level panel must not leave a second LevelSelectionControl.
        Assert.Single(Object.FindObjectsOfType<LevelSelectionControl>());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Level1TutorialCursorThrowsTheFruitAndTheBirdFliesOff()
    {
        Play.Start();
        // The level 1 tutorial plays its own demo: within 10 seconds the fruit is cut, the bird is
        // fed and flies off, and the win shows.
        Play.Do("wait 9", "ui Tutorial", "ui Fase1Start", "wait 10");
        Assert.Null(Play.Find("TutorialBird"));
        Assert.True(Get<BirdFlyingTutorial>("TutorialBirdFlying").landed);
        Assert.NotNull(Play.Find("TutorialWin"));
        Assert.Contains(Engine.Played, p => p.StartsWith("FoodSound: FoodCut"));
        Assert.Contains(Engine.Played, p => p.StartsWith("BirdSound: BirdFull2"));
        Play.Do("ui End");
        Assert.Null(Play.Find("TutorialScreen"));
        Play.Do("ui Fase8Start");
        // On a non-mobile start, Fase8Start opens the PC version of the level 8 tutorial.
        Assert.NotNull(Play.Find("TutorialLevel8PC"));
        Assert.Null(Play.Find("TutorialWin"));
        Assert.Empty(Engine.Errors);
    }
}
