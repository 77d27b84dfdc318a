/*
 * Drives the level scene through Play's static helpers: Level(n) opens a level, optionally with a
 * seed, mouse or mobile setting, and Play.Do runs scripted steps such as waits, key presses, held
 * keys, clicks, right clicks, drags and UI presses. SwimTo, PickFruit, Slice and Throw act on a
 * fruit, while Fruit, One, Text and Shown read the scene back. Assertions check scene objects,
 * shown UI, Time.timeScale, PlayerPrefs and the Engine.Played sound log, whose entries read as
 * source, clip and volume. Every test ends by requiring Engine.Errors to be empty, so any error
 * logged during a run fails it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Scene 2, a level: what a player does there, then the rules it rests on.</summary>
public class LevelTests
{
    /// <summary>
    /// Reads the sun's arc from its material; the mistake test expects it to grow by elapsed
    /// seconds / 120 * 360, so a full 120-second level sweeps 360.
    /// </summary>
    static float Sun => One<TimeController>().sunSpriteRenderer.material.GetFloat("_Arc1");

    /// <summary>
    /// First throws if no bird has this denominator, so a level without that nest fails here and
    /// not at a later assertion.
    /// </summary>
    static BirdController Bird(int denominator) => Object.FindObjectsOfType<BirdController>().First(b => b.denominator == denominator);

    [Fact]
    public void Level11IsSetUpFromLevelController()
    {
        Level(11);
        Play.Do("wait 2.1");
        Assert.Equal("Fase 11", Text("LevelText"));
        Assert.True(Shown("Background2"));
        Assert.False(Shown("Background1"));
        var birds = Object.FindObjectsOfType<BirdController>();
        // Sorting puts false first, so this requires exactly two birds, one single and one not.
        Assert.Equal(new[] { false, true }, birds.Select(b => b.isSingle).OrderBy(s => s));
        Assert.All(birds, b => Assert.Equal("4", b.nestDController.denominator1T.text));
        Assert.Equal("0", birds.Single(b => b.isSingle).nestDController.numerator1T.text);
        Assert.Equal(3, Object.FindObjectsOfType<RockController>().Length);
        Assert.Equal(120, One<TimeController>().time);
        Assert.Equal(4, Fruit().slices);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void KeyboardSwimsToAFruitPicksItUpAndDropsIt()
    {
        Level(1);
        Play.Do("wait 2.1");
        var f = Fruit();
        SwimTo(f);
        Assert.True(f.GetComponent<InteractableHighlight>().highlight.activeSelf);
        Assert.True(Shown("InteractText"));
        Assert.Equal("4", Text("Denominator"));
        Play.Do("key E");
        Assert.True(f.selected);
        Assert.Equal("0", Text("Numerator"));
        Play.Do("hold UpArrow 1.5");
        // Holding up for 1.5 seconds must stop the crab at the water's top, compared to two
        // decimal places.
        Assert.Equal(LevelScene.WaterTop, Crab.transform.position.y, 2);
        Play.Do("key E");
        // The destroyed fruit converts to false through Object's bool conversion, so this checks
        // that the drop removed it.
        Assert.False(f);
        Assert.Equal("", Text("Denominator"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MouseMovesTheCrabFetchesAFruitAndRightClickDropsIt()
    {
        Level(1);
        Play.Do("ui OptionsButton", "ui OptionsMouse", "ui OptionsVoltar");
        // Choosing the mouse option stores TouchControls as 1, which the clicks below rely on.
        Assert.Equal(1, PlayerPrefs.GetInt("TouchControls"));
        Play.Do("wait 2", "click 2 -2", "wait 1");
        Assert.Equal(new Vector3(2, -2), Crab.transform.position);
        var f = Fruit();
        Play.Do("click " + At(f.transform.position), "wait 3");
        Assert.True(f.selected);
        // A right click drops the held fruit; the crab must then hold nothing.
        Play.Do("rclick 0 4");
        Assert.False(f);
        Assert.False(Crab.isHolding);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TouchFetchesAFruitThePlusButtonCutsAndADragThrowsIt()
    {
        Level(1, mobile: true);
        Play.Do("wait 2.1", "click 0 4.5", "wait 0.5");
        // The tap lands at y 4.5 but the crab ends at (0, -1), so the tapped height is not
        // reached.
        Assert.Equal(new Vector3(0, -1), Crab.transform.position);
        var f = Fruit();
        Play.Do("click " + At(f.transform.position), "wait 3");
        Assert.True(f.selected);
        // On mobile the Plus button cuts a slice, raising the numerator from 0 to 1.
        Play.Do("ui Plus");
        Assert.Equal("1", Text("Numerator"));
        var bird = One<BirdController>();
        Throw(f.transform, f.power, bird.transform.position);
        Play.Do("wait 1");
        Assert.Equal("2", bird.nestDController.numerator1T.text);
        // A finger held outside the play area while the crab swims leaves it inside the water.
        var c = Crab.transform.position;
        // The wait is the time to swim to x 7.5: a crab at x 0 with a swimSpeed of 5 would wait
        // 1.5 seconds before the drag starts.
        Play.Do($"click {At(new Vector3(7.9f, c.y))}", $"wait {S((7.5f - c.x) / Crab.swimSpeed)}", "drag 0 4.5 0 4.6");
        Assert.True(Crab.transform.position.x <= LevelScene.WaterRight);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AClickedSliceShowsTheFractionAndAThrowFeedsTheNest()
    {
        Level(1);
        Play.Do("wait 2.1");
        var f = Fruit();
        PickFruit(f);
        Play.Do("wait 0.3");
        Assert.True(Shown("DicaSele"));
        Slice(f, 0);
        // One slice of a 4-slice fruit shows as 1 over 4.
        Assert.Equal("1", Text("Numerator"));
        Assert.Equal("4", Text("Denominator"));
        Assert.True(Shown("DicaTraj"));
        var bird = One<BirdController>();
        Throw(f.transform, f.power, bird.transform.position);
        Play.Do("wait 1");
        Assert.False(f);
        // Throwing a single cut slice raises the nest text to 2; the next test cuts three and the
        // bird fills.
        Assert.Equal("2", bird.nestDController.numerator1T.text);
        Assert.Contains("RightSound: Right (0.25)", Engine.Played);
        // After one of four slices is thrown, the other three segments must be left unparented in
        // the scene.
        Assert.Equal(3, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name == "Segment(Clone)" && r.transform.parent == null));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFullBirdFliesLandsAndTheLevelIsWonThenNextLevel()
    {
        Level(1);
        Play.Do("wait 2.1");
        var f = Fruit();
        PickFruit(f);
        Play.Do("wait 0.3");
        // Three slices of four make the numerator 3, which together with the nest's share fills
        // the bird.
        for (int i = 0; i < 3; i++) Slice(f, i);
        Assert.Equal("3", Text("Numerator"));
        Throw(f.transform, f.power, One<BirdController>().transform.position);
        Play.Do("wait 1");
        Assert.Null(One<BirdController>());
        Assert.NotNull(One<BirdFlyingController>());
        Assert.False(Shown("WinScreen"));
        Play.Do("wait 3");
        Assert.True(One<BirdFlyingController>().landed);
        Assert.True(Shown("WinScreen"));
        // Winning freezes the game, and key P below must not resume it while the win screen is up.
        Assert.Equal(0, Time.timeScale);
        // Winning level 1 saves 1 as the highest level reached.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelSave"));
        Assert.Contains("GameLogic: Win (0.25)", Engine.Played);
        Play.Do("key P");
        Assert.Equal(0, Time.timeScale);
        Play.Do("ui NextLevel");
        Assert.Equal("Fase 2", Text("LevelText"));
        // Moving on to the next level restores normal time.
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TimeRunningOutChangesTheMusicThenLoses()
    {
        Level(7);
        Play.Do("wait 93");
        Assert.True(Shown("Blink2"));
        Assert.True(Play.Find("MusicLowTime").GetComponent<AudioSource>().isPlaying);
        Assert.False(Shown("LoseScreen"));
        // Together the two waits pass 123 seconds: by 93 the low-time blink and music run, by 123
        // the time-out lose screen shows.
        Play.Do("wait 30");
        Assert.True(Shown("LoseScreenTime"));
        Assert.Contains("GameLogic: Lose (0.25)", Engine.Played);
        Play.Do("key Escape");
        // Escape on the lose screen keeps the game frozen.
        Assert.Equal(0, Time.timeScale);
        Play.Do("ui ReloadLevel");
        Assert.False(Shown("LoseScreen"));
        Assert.Equal("Fase 7", Text("LevelText"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EscapePausesWithTheOptionsAndTheEyeAndResumesWithTheTips()
    {
        Level(1);
        Play.Do("wait 2.1");
        SwimTo(Fruit());
        Play.Do("key E");
        Assert.True(Shown("DicaSele"));
        Play.Do("key Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("OptionsScreen"));
        // Pausing hides the tip, and resuming shows it again.
        Assert.False(Shown("DicaSele"));
        Play.Do("ui EyeButton");
        Assert.False(Shown("OptionsScreen"));
        Play.Do("ui EyeButtonVoltar", "key P");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("OptionsScreen"));
        Assert.True(Shown("DicaSele"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void QSpeedsUpTimeAndPitchAndFSwitchesTheMusic()
    {
        Level(1);
        Play.Do("wait 2.1", "key Q");
        // Q doubles both the time scale and the music's pitch; a second Q restores both to 1.
        Assert.Equal(2, Time.timeScale);
        Assert.Equal(2, Play.Find("Music").GetComponent<AudioSource>().pitch);
        Assert.True(Shown("FastFowardEffects"));
        Play.Do("key Q");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Play.Find("Music").GetComponent<AudioSource>().pitch);
        Play.Do("key F");
        // F mutes Music and unmutes MusicAlt.
        Assert.True(Play.Find("Music").GetComponent<AudioSource>().mute);
        Assert.False(Play.Find("MusicAlt").GetComponent<AudioSource>().mute);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WinningLevel18StartsTheBirdWavesAndTheLoopingWinMusic()
    {
        Level(18);
        Play.Do("wait 2.1");
        foreach (var b in Object.FindObjectsOfType<BirdController>())
        {
            // Filling both numerators to the denominator completes every nest directly, skipping
            // the slicing, and UpdateSegments applies the new values.
            b.numerator1 = b.numerator2 = b.denominator;
            b.UpdateSegments();
        }
        Play.Do("wait 4");
        Assert.True(Shown("WinGameScreen"));
        Assert.True(Shown("WinCamera"));
        var music = Play.Find("GameLogic").GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("WinGame", music.clip.name);
        Assert.Equal(18, PlayerPrefs.GetInt("LevelSave"));
        // Unlike a normal win, the final win leaves time running at 1.
        Assert.Equal(1, Time.timeScale);
        Assert.Contains(Object.FindObjectsOfType<GameObject>(), g => g.name.EndsWith("Win(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    // Rules

    [Fact]
    public void Level2FirstFruitIsUnequallyCutAndPickingItCostsTime()
    {
        // Three seeds check that level 2's first fruit is unequally cut whatever the random draw.
        for (int seed = 1; seed <= 3; seed++)
        {
            Level(2, seed: seed);
            Play.Do("wait 2.1");
            var f = Fruit();
            Assert.False(f.equalD);
            SwimTo(f);
            Play.Do("key E");
            // Picking an unequally cut fruit destroys it, leaves the crab empty-handed and plays
            // the Wrong sound.
            Assert.False(f);
            Assert.False(Crab.isHolding);
            Assert.Contains("TimeController: Wrong (0.25)", Engine.Played);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFruitCutIn3ThrownAtANestOf7CostsTimeAndTheNestOf3Cries()
    {
        Level(7, mouse: true);
        FoodController f = null;
        // Polls every 0.5 seconds for up to 30 seconds for an equally cut 3-slice fruit on the
        // left half; if none appears, f stays null and the click line throws.
        for (int i = 0; i < 60 && f == null; i++)
        {
            Play.Do("wait 0.5");
            f = Object.FindObjectsOfType<FoodController>().FirstOrDefault(x => x.slices == 3 && x.equalD && x.transform.position.x < 0);
        }
        Play.Do("click " + At(f.transform.position), "wait 3");
        Assert.True(f.selected);
        Slice(f, 0);
        Throw(f.transform, f.power, Bird(7).transform.position);
        // Clearing earlier Cry triggers makes the Cry checks reflect only this throw.
        foreach (var b in Object.FindObjectsOfType<BirdController>()) b.anim[0].ResetTrigger("Cry");
        float sun = Sun, time = Time.time;
        Play.Do("wait 1");
        Assert.False(f);
        Assert.Equal("3", Bird(7).nestDController.numerator1T.text);
        // A wrong throw adds timeMistake seconds to the sun: after 1 second with a timeMistake of
        // 5, the arc grows by 6 / 120 * 360 = 18, checked to one decimal place.
        Assert.Equal(sun + (Time.time - time + One<TimeController>().timeMistake) / 120 * 360, Sun, 1);
        Assert.True(Bird(3).anim[0].GetBool("Cry"));
        Assert.False(Bird(7).anim[0].GetBool("Cry"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheTimerToggleStopsTheSun()
    {
        Level(7);
        Play.Do("wait 3", "ui OptionsButton", "ui PauseTime", "ui OptionsVoltar");
        float sun = Sun;
        Play.Do("wait 3");
        // Exact equality: with the timer toggled off, the arc must not move at all.
        Assert.Equal(sun, Sun);
        Play.Do("ui OptionsButton", "ui PauseTime", "ui OptionsVoltar", "wait 3");
        Assert.True(Sun > sun);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AShortDragInsideThePullRadiusDoesNotThrow()
    {
        Level(1);
        Play.Do("wait 2.1");
        var f = Fruit();
        PickFruit(f);
        Play.Do("wait 0.3");
        Slice(f, 0);
        // The drag moves about 0.36 units, staying inside the pull radius, so nothing launches and
        // the fruit stays held at FoodPos.
        Play.Do($"drag {At(f.transform.position)} {At(f.transform.position + new Vector3(0.3f, -0.2f))}", "wait 1");
        Assert.False(f.hasLaunch);
        Assert.True(f.selected);
        Assert.Equal(f.transform.position, One<FoodPos>().transform.position);
        Assert.Empty(Engine.Errors);
    }
}
