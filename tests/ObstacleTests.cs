/*
 * Drives whole levels through Play's text commands (waits, held keys, clicks, drags) and checks
 * the obstacles by what the scene then holds: found components, shown objects, logged sounds,
 * music volumes, time scale and the birds' numerator labels. Each test opens a fresh run with
 * Play.Level, sometimes with a seed, waits with Until for an obstacle to appear, acts on it and
 * asserts the outcome, then checks that Engine.Errors stayed empty. The private helpers turn
 * distances into key-hold times using the crab's swim speed, and they read the rocks and nests in
 * the scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

/// <summary>The obstacles, rocks, balloons and guides of a level: a test for each, then the
/// rules they rest on. The seeds fix when the fruit and the animals come.</summary>
public class ObstacleTests
{
    /// <summary>
    /// The AudioSource of the scene object with that name; tests read its isPlaying and volume to
    /// see which music track is live.
    /// </summary>
    static AudioSource Music(string name) => Play.Find(name).GetComponent<AudioSource>();

    /// <summary>Lets time pass a tenth of a second at a time until the condition holds.</summary>
    static void Until(Func<bool> done, float seconds)
    {
        // Checks before each 0.1 s step, so a condition that already holds costs no waiting; 90
        // seconds allows about 900 steps.
        for (float t = 0; t < seconds && !done(); t += 0.1f) Play.Do("wait 0.1");
        // Checked once more after the loop, so the test fails if time ran out with the condition
        // still false.
        Assert.True(done());
    }

    /// <summary>Keyboard: swims down to the bottom and along to the rock.</summary>
    static void SwimToRock(RockController r)
    {
        // Hold time is the height above the water bottom over the swim speed, plus 0.05 s so the
        // crab surely reaches the bottom: 2 units up at speed 4 holds DownArrow for 0.55 s.
        Play.Do($"hold DownArrow {S((Crab.transform.position.y - LevelScene.WaterBottom) / Crab.swimSpeed + 0.05f)}");
        float dx = r.transform.position.x - Crab.transform.position.x;
        // The sign of dx picks the arrow and its size sets the time: a rock 3 to the left at speed
        // 4 holds LeftArrow for 0.75 s.
        Play.Do($"hold {(dx > 0 ? "RightArrow" : "LeftArrow")} {S(Mathf.Abs(dx) / Crab.swimSpeed)}");
    }

    /// <summary>Keyboard: swims to the rock and picks it up.</summary>
    static void PickRock(RockController r)
    {
        SwimToRock(r);
        Play.Do("key E");
        Assert.True(r.selected);
    }

    /// <summary>A restock: three rocks on the ground, each at least 2 apart.</summary>
    static void AssertThreeNewRocksApart()
    {
        var xs = Object.FindObjectsOfType<RockController>().Select(r => r.transform.position.x).ToArray();
        Assert.Equal(3, xs.Length);
        // Each rock counts itself, so a count of exactly one means no other rock lies within 2: xs
        // of -4, -1 and 3 pass, while -4, -3 and 3 fail.
        Assert.All(xs, a => Assert.Equal(1, xs.Count(b => Mathf.Abs(a - b) < 2)));
    }

    /// <summary>
    /// Sorted by x, index 0 is the left bird's nest and index 1 the right one's; the values stay
    /// strings, so tests compare them as text and parse them only to subtract.
    /// </summary>
    static string[] Numerators() => Object.FindObjectsOfType<BirdController>().OrderBy(b => b.transform.position.x).Select(b => b.nestDController.numerator1T.text).ToArray();

    [Fact]
    public void TheToucanComesHoversOverABirdWithFoodAndStealsASlice()
    {
        Level(9);
        var before = Numerators();
        Until(() => One<TucanoController>() != null, 90);
        var tucano = One<TucanoController>();
        Assert.Contains("TucanoAudio: TucanoScream (0.25)", Engine.Played);
        // 3.1 s after it appears, the toucan must sit exactly at the hover point without having
        // taken anything.
        Play.Do("wait 3.1");
        var hover = One<ObstaclesController>().tucanoHoverPoint.position;
        Assert.Equal(hover, tucano.transform.position);
        Assert.Equal(before, Numerators());
        // Its tip shows on level 9 while a rock is held.
        PickRock(One<RockController>());
        Assert.True(Shown("DicaTucano"));
        Until(() => !Numerators().SequenceEqual(before), 6);
        var after = Numerators();
        // A hover point right of x = 0 means the right bird, index 1 after the sort in Numerators.
        int side = hover.x > 0 ? 1 : 0;
        // Only that bird loses a slice, one at a time: "4" becomes "3" while the other label stays
        // as it was.
        Assert.Equal(int.Parse(before[side]) - 1, int.Parse(after[side]));
        Assert.Equal(before[1 - side], after[1 - side]);
        Assert.Contains("TucanoAudio: TucanoSteal (0.25)", Engine.Played);
        Play.Do("wait 1.1");
        // A destroyed Unity object converts to false, so this shows the toucan is gone 1.1 s after
        // the steal.
        Assert.False(tucano);
        Assert.False(Shown("DicaTucano"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ThePufferfishChasesTheHeldFruitAndEatsItWhileItsMusicPlays()
    {
        Level(3);
        Play.Do("wait 0.2");
        var f = Fruit();
        PickFruit(f);
        // Holding down with the fruit keeps it carried while the pufferfish is awaited.
        Play.Do("hold DownArrow 1");
        Until(() => One<BaiacuController>() != null, 15);
        Play.Do("wait 2.1");
        Assert.True(Music("MusicBaiacu").isPlaying);
        // While it is on screen, its track plays at 0.25 and the main music is muted to 0; the
        // volumes swap back after it has eaten.
        Assert.Equal(0.25f, Music("MusicBaiacu").volume, 3);
        Assert.Equal(0, Music("Music").volume);
        // It swims in, takes the held fruit as its target and says its line.
        Until(() => Time.timeScale == 0, 5);
        Assert.True(Shown("BaiacuBalloon"));
        // The 3 s let the balloon's line finish typing, so the Return closes it and resumes play.
        Play.Do("wait 3", "key Return");
        Until(() => !f, 5);
        Assert.False(Crab.isHolding);
        Play.Do("wait 0.5");
        Assert.Contains("BaiacuAudio: BaiacuEat (0.25)", Engine.Played);
        Play.Do("wait 2");
        Assert.Equal(0.25f, Music("Music").volume, 3);
        Assert.Equal(0, Music("MusicBaiacu").volume);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheGuaraDrainsTheWaterChasesTheCrabAndItsBeakLosesTheLevel()
    {
        Level(13, seed: 4);
        Play.Do("wait 0.2");
        var f = Fruit();
        PickFruit(f);
        Until(() => One<GuaraController>() != null, 20);
        // The guara's arrival takes the held fruit away and leaves the crab empty-handed.
        Assert.False(f);
        Assert.False(Crab.isHolding);
        Assert.Contains("Water: WaterDown (0.25)", Engine.Played);
        Play.Do("wait 6.1");
        Assert.Equal(One<GuaraController>().waterY, Play.Find("Water").transform.position.y, 2);
        // Once the water has dropped to the guara's waterY, the crab rests on the water bottom and
        // the bubbles are hidden.
        Assert.Equal(LevelScene.WaterBottom, Crab.transform.position.y, 2);
        Assert.False(Shown("Bubbles"));
        // Its balloon on level 13, then it lands and chases the crab.
        Assert.True(Shown("GuaraBalloonRight"));
        // Closes the balloon, then gives the guara 3.2 s to land before its music and chase are
        // checked.
        Play.Do("wait 3", "key Return", "wait 3.2");
        Assert.True(Music("MusicGuara").isPlaying);
        var guara = One<GuaraController>();
        float gap = Mathf.Abs(guara.transform.position.x - Crab.transform.position.x);
        Play.Do("wait 1");
        // The chase is shown by the horizontal gap to the crab shrinking over one second.
        Assert.True(Mathf.Abs(guara.transform.position.x - Crab.transform.position.x) < gap);
        Until(() => Shown("LoseScreen"), 10);
        Assert.Contains("GuaraAttack: GuaraAttack (0.25)", Engine.Played);
        // The lose screen gives the guara's cause rather than the time-out, and the game stops at
        // time scale 0.
        Assert.True(Shown("LoseScreenGuara"));
        Assert.False(Shown("LoseScreenTime"));
        Assert.Equal(0, Time.timeScale);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ThrownRocksSpinLeaveTheScreenAndAreRestockedAfterTheLast()
    {
        Level(11);
        Play.Do("wait 0.2");
        var fruit = Fruit();
        var rock = One<RockController>();
        PickRock(rock);
        // A held rock rides 1.3 above the crab.
        Assert.Equal(Crab.transform.position + new Vector3(0, 1.3f), rock.transform.position);
        // Thrown against the drag, spinning.
        Play.Do($"drag {At(rock.transform.position)} {At(rock.transform.position + new Vector3(-1, -3))}", "wait 0.1");
        Assert.True(rock.hasLaunch);
        // The drag runs down and left, and the rock flies up and right, against the drag, like the
        // Throw helper assumes.
        Assert.True(rock.GetComponent<Rigidbody2D>().velocity.y > 0 && rock.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.NotEqual(Quaternion.identity, rock.transform.rotation);
        Play.Do("wait 1.5");
        Assert.False(rock);
        // The rock that leaves counts itself: the last one to go brings three new ones.
        for (int left = 2; left > 0; left--)
        {
            // No restock while rocks remain: the count falls 2, then 1, and only the last rock to
            // leave brings new ones.
            Assert.Equal(left, Object.FindObjectsOfType<RockController>().Length);
            rock = One<RockController>();
            PickRock(rock);
            // A straight-down drag throws the rock straight up and off the screen.
            Play.Do($"drag {At(rock.transform.position)} {At(rock.transform.position + new Vector3(0, -3))}", "wait 1.5");
            Assert.False(rock);
        }
        AssertThreeNewRocksApart();
        // Fruit that drifts off the screen goes too.
        Until(() => !fruit, 25);
        // Fruit is removed only once it has drifted past x 9.4.
        Assert.True(fruit.transform.position.x > 9.4f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheToucanBalloonPausesTheGameUntilAKeyOnceTheLineIsTyped()
    {
        Level(8);
        Until(() => Time.timeScale == 0, 10);
        // The options button leaves the balloon's pause as it is.
        Play.Do("ui OptionsButton");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("OptionsScreen"));
        var tucano = One<TucanoController>();
        Assert.Equal(One<ObstaclesController>().tucanoHoverPoint.position, tucano.transform.position);
        var label = Play.Find("TucanoBalloonRight").GetComponentInChildren<TMPro.TMP_Text>();
        // The line is still typing when the balloon first pauses; the first Return and 3 s later
        // it is complete but the game stays paused, and only a second Return resumes.
        Assert.NotEqual("Cuidado com o tucano! Jogue uma pedra nele.", label.text);
        Play.Do("key Return", "wait 3");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Cuidado com o tucano! Jogue uma pedra nele.", label.text);
        Play.Do("key Return");
        Assert.Equal(1, Time.timeScale);
        Play.Do("wait 0.1");
        Assert.False(Shown("TextBalloonsController"));
        // On level 8 it hovers until a rock hits it.
        var before = Numerators();
        Play.Do("wait 10");
        Assert.Equal(One<ObstaclesController>().tucanoHoverPoint.position, tucano.transform.position);
        Assert.Equal(before, Numerators());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Level1GuideHandsPointAtAFruitThenWhereToThrow()
    {
        Level(1);
        Play.Do("wait 0.2");
        var f = Fruit();
        var hands = One<TutorialHands>();
        Assert.True(Shown("TouchHand"));
        // The touch hand sits at the fruit's position plus touchPos, within 0.05.
        Assert.True(Vector3.Distance(f.transform.position + hands.touchPos, hands.touchHand.transform.position) < 0.05f);
        PickFruit(f);
        Play.Do("wait 0.1");
        Assert.True(Shown("TouchHand"));
        // The first slice moves the guide on: the touch hand hides and the swipe hand appears at
        // the fruit plus swipePos.
        Slice(f, 0);
        Assert.False(Shown("TouchHand"));
        Assert.True(Shown("SwipeHand"));
        Assert.True(Vector3.Distance(f.transform.position + hands.swipePos, hands.swipeHand.transform.position) < 0.05f);
        Throw(f.transform, f.power, One<BirdController>().transform.position);
        Assert.False(Shown("SwipeHand"));
        Assert.Empty(Engine.Errors);
    }

    // Rules

    [Fact]
    public void Level8RockTutorialARockThrownAtTheHoveringToucanDrivesItOffAndFoodComesAgain()
    {
        Level(8);
        Until(() => Time.timeScale == 0, 10);
        Play.Do("wait 3", "key Return");
        var hands = One<TutorialHands>();
        // Picks the rock the touch hand points at, found by the touchPosRock offset from each
        // rock.
        var rock = Object.FindObjectsOfType<RockController>().First(r => r.transform.position + hands.touchPosRock == hands.touchHand.transform.position);
        Assert.True(Shown("TouchHand"));
        // No fruit comes while the rock tutorial runs.
        Assert.Null(Fruit());
        PickRock(rock);
        Play.Do("wait 0.1");
        Assert.False(Shown("TouchHand"));
        Assert.True(Shown("SwipeHand"));
        Assert.True(Shown("DicaTucano"));
        var tucano = One<TucanoController>();
        Throw(rock.transform, rock.power, tucano.transform.position);
        // The hit sound is awaited for up to one second; it also hides the swipe hand and the
        // toucan's tip.
        Until(() => Engine.Played.Contains("TucanoAudio: TucanoHit (0.25)"), 1);
        Assert.False(Shown("SwipeHand"));
        Assert.False(Shown("DicaTucano"));
        Play.Do("wait 2.1");
        Assert.False(tucano);
        // Once the toucan is gone, fruit comes again and the obstacles are no longer paused.
        Until(() => Fruit() != null, 3);
        Assert.False(One<ObstaclesController>().paused);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AToucanWhoseBirdIsFedFullLeavesAndTakesItsTipAlong()
    {
        // Seed 2: the pufferfish comes and goes first; the toucan picks the bird of ninths.
        Level(9, seed: 2);
        // With seed 2 the pufferfish must come and leave before the toucan's turn.
        Until(() => One<BaiacuController>() != null, 20);
        Until(() => One<BaiacuController>() == null, 20);
        var bird = Object.FindObjectsOfType<BirdController>().First(b => b.denominator == 9);
        FoodController f = null;
        // The assignment inside the lambda keeps the first fruit found with nine equal slices left
        // of x = -3.
        Until(() => (f = Object.FindObjectsOfType<FoodController>().FirstOrDefault(x => x.slices == 9 && x.equalD && x.transform.position.x < -3)) != null, 20);
        PickFruit(f);
        Play.Do("wait 0.3");
        // Slices exactly what the bird still needs: numerator 4 clicks slices 0 to 4, five in all,
        // reaching 9 of 9.
        for (int i = 0; i < 9 - bird.numerator1; i++) Slice(f, i);
        // The rock nearest the crab along x; the crab only swims to it here and picks it up after
        // the throw.
        var rock = Object.FindObjectsOfType<RockController>().OrderBy(r => Mathf.Abs(r.transform.position.x - Crab.transform.position.x)).First();
        SwimToRock(rock);
        Until(() => One<TucanoController>() != null, 40);
        Throw(f.transform, f.power, bird.transform.position);
        Play.Do("wait 0.1", "key E");
        Assert.True(rock.selected);
        Assert.True(Shown("DicaTucano"));
        Play.Do("wait 2.1");
        // Feeding the bird full removes it, and its toucan leaves with the tip.
        Assert.False(bird);
        Assert.Null(One<TucanoController>());
        Assert.False(Shown("DicaTucano"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DroppedRocksAreHandedOnSoTheLastOneDroppedBringsThreeNew()
    {
        Level(8);
        Until(() => Time.timeScale == 0, 10);
        Play.Do("wait 3", "key Return");
        var first = Object.FindObjectsOfType<RockController>();
        foreach (var rock in first)
        {
            PickRock(rock);
            // The second E drops the held rock, which is gone 0.1 s later; dropping all three
            // brings a restock.
            Play.Do("key E", "wait 0.1");
            Assert.False(rock);
        }
        AssertThreeNewRocksApart();
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ARockThatHitsTheGuaraSendsItOffAndTheWaterAndFoodComeBack()
    {
        Level(13, seed: 3);
        Until(() => One<GuaraController>() != null, 20);
        var guara = One<GuaraController>();
        // 6.1 s for the water to drop, 3 s for the balloon's line, then Return to close it.
        Play.Do("wait 6.1", "wait 3", "key Return");
        var rock = Object.FindObjectsOfType<RockController>().OrderBy(r => Mathf.Abs(r.transform.position.x - Crab.transform.position.x)).First();
        PickRock(rock);
        // It stops over the crab to charge its beak: a rock thrown straight up hits it first.
        Until(() => guara.chargingEffect.activeSelf, 15);
        Play.Do($"drag {At(rock.transform.position)} {At(rock.transform.position + new Vector3(0, -2))}", "wait 0.2");
        Assert.Contains("GuaraSpawnPoint: GuaraHitRock (0.25)", Engine.Played);
        Play.Do("wait 3.2");
        Assert.False(Shown("LoseScreen"));
        Assert.Contains("Water: WaterUp (0.25)", Engine.Played);
        Until(() => !guara, 7);
        // The water returns to y -1.5 and the crab's upper limit to WaterTop, bringing back the
        // bubbles and the fruit.
        Assert.Equal(-1.5f, Play.Find("Water").transform.position.y, 2);
        Assert.Equal(LevelScene.WaterTop, Crab.waterLimits[0].position.y, 2);
        Assert.True(Shown("Bubbles"));
        Until(() => Fruit() != null, 3);
        Assert.Empty(Engine.Errors);
    }
}
