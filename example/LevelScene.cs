/*
 * Builds the level scene in code: a main camera, a GameLogic object that holds LevelController,
 * the spawners, the nests, the timer and the obstacle controller, and then fills their fields with
 * LevelPrefabs prefabs, world points, audio sources and canvas controls. Build creates the core
 * objects first and then calls its helpers in a fixed order. Screens returns the canvas that
 * Guides needs, and Obstacles receives the TimeController and the water transform that Build made
 * earlier. The water and nest constants place the crab's limits, the fruit's spawn range, the
 * nests and the flight points. Host registers Build as scene 2, so Engine.LoadScene(2) runs it.
 */
using Febucci.UI;
using TMPro;
using UnityEngine;

/// <summary>
/// Scene 2: a level, set up by LevelController from the level chosen in the menu (the kept
/// LevelSelectionControl). The water spans x −8…8 and y −3.3…0.5 (the crab's limits), the nests stand
/// at x ±6.5 above it, fruit comes in from the screen's left edge, rocks lie on the bottom. The
/// toucan, pufferfish and guará come on their schedule; their speech balloons introduce them.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// World bounds of the water. The crab's four limit objects use them directly, and the fruit's
    /// spawn heights use them 0.1 inside, which gives −3.2…0.4.
    /// </summary>
    public const float WaterTop = 0.5f, WaterBottom = -3.3f, WaterRight = 8, WaterLeft = -8;
    /// <summary>
    /// NestMinY is both the height the nests are placed at and the low end of each nest's Y range.
    /// It is also the height of the flight spawn points.
    /// </summary>
    public const float NestX = 6.5f, NestMinY = 1.8f, NestMaxY = 2.6f;

    /// <summary>
    /// Inside this class the name Build means this method, so every call to the helper class needs
    /// the global:: prefix.
    /// </summary>
    public static void Build()
    {
        global::Build.MainCamera();

        // LevelController first: GameLogic's Awake reads the level it has set.
        var levelController = global::Build.Add<LevelController>("LevelController");
        var logic = global::Build.Add<GameLogic>("GameLogic");
        // The controller is reparented only after both objects exist, so Host.Show lists it as
        // GameLogic/LevelController.
        levelController.transform.parent = logic.transform;
        // Fx adds an AudioSource with the "Win" clip plus an FX component, so its volume follows
        // the effects option.
        global::Build.Fx(logic.gameObject, "Win");
        var spawnBirds = global::Build.Add<SpawnBirds>("SpawnBirds", logic.transform);
        var spawnFoods = global::Build.Add<SpawnFoods>("SpawnFoods", logic.transform);
        var spawnRocks = global::Build.Add<SpawnRocks>("SpawnRocks", logic.transform);
        var nests = global::Build.Add<NestController>("NestController", logic.transform);
        var time = global::Build.Add<TimeController>("TimeController", logic.transform);
        var obstacles = global::Build.Add<ObstaclesController>("ObstaclesController", logic.transform);

        // Prefabs.
        var food = LevelPrefabs.Food();
        // The single and double birds share one flying-bird prefab and one pair of nest-label
        // prefabs.
        var (birdSingle, birdDouble) = LevelPrefabs.Birds();
        // The same food prefab is given to both GameLogic and SpawnFoods.
        logic.food = food;
        // No wait before the timer, the obstacles and the first fruit: level 1's guide hands look
        // for a fruit 0.1 s after the level starts (TutorialHands.StartFood).
        logic.timeDelay = 0;
        spawnFoods.food = food;
        spawnBirds.birdSingle = birdSingle;
        spawnBirds.birdDouble = birdDouble;
        spawnRocks.rock = new[] { LevelPrefabs.Rock() };
        spawnRocks.rockCount = 3;
        // The rocks' y of −3.6 is 0.3 below WaterBottom (−3.3), the crab's lower limit.
        spawnRocks.rockY = -3.6f;
        spawnRocks.rockMinX = -7;
        spawnRocks.rockMaxX = 7;

        // Fruit comes in at the screen's left edge, at a height inside the water.
        var spawnPoint = global::Build.Obj("FoodSpawnPos", null, 0, 0);
        // The spawn point is created at the origin. It is also the only entry in GameLogic's
        // foodSpawnPos.
        spawnFoods.foodSpawnPos = spawnPoint.transform;
        spawnFoods.foodMinY = WaterBottom + 0.1f;
        spawnFoods.foodMaxY = WaterTop - 0.1f;
        logic.foodSpawnPos = new[] { spawnPoint.transform };
        global::Build.Add<BordersController>("BorderLeft").objects = new[] { spawnPoint };

        // Two nests on the banks, each with the point its bird sits on.
        nests.nests = new GameObject[2];
        nests.birdsPosition = new Transform[2];
        // Nest1 goes at x −6.5 and Nest2 at x 6.5, both at y 1.8. Each nest's BirdPosition child
        // sits at the nest's own origin.
        for (int i = 0; i < 2; i++)
        {
            var nest = global::Build.Obj("Nest" + (i + 1), null, i == 0 ? -NestX : NestX, NestMinY);
            global::Build.Sprite("Sprite", nest.transform);
            nests.nests[i] = nest;
            nests.birdsPosition[i] = global::Build.Obj("BirdPosition", nest.transform).transform;
        }
        // Both arrays hold one entry per nest, so their length must match nests.nests (2).
        nests.nestsMinY = new[] { NestMinY, NestMinY };
        nests.nestsMaxY = new[] { NestMaxY, NestMaxY };

        // The sun timer.
        time.sunSpriteRenderer = global::Build.Sprite("Sun", time.transform, 0, 4.2f);
        // Sun, Blink and the inactive Blink2 all share the point (0, 4.2) under the timer.
        time.blink = global::Build.Sprite("Blink", time.transform, 0, 4.2f);
        time.blinkColor = Color.red;
        time.blink2 = global::Build.Obj("Blink2", time.transform, 0, 4.2f, false);
        // The timer object carries the "Wrong" effect sound.
        global::Build.Fx(time.gameObject, "Wrong");

        // Art.
        logic.background1 = global::Build.Sprite("Background1", null).gameObject;
        logic.background2 = global::Build.Sprite("Background2", null).gameObject;
        // The water sprite sits at y −1.5. Its transform is passed to Obstacles later as the water
        // the obstacles drain.
        var water = global::Build.Sprite("Water", null, 0, -1.5f).gameObject;
        global::Build.Fx(water, "Water");

        // Musics: the main one, low time, pufferfish, guará; and the win, win-game and lose clips.
        logic.backgorundMusic = new AudioSource[4];
        string[] musics = { "Music", "MusicLowTime", "MusicBaiacu", "MusicGuara" };
        for (int i = 0; i < 4; i++)
        {
            var m = global::Build.Obj(musics[i]);
            logic.backgorundMusic[i] = global::Build.Audio(m, musics[i], 60, true, i == 0);
            m.AddComponent<Music>();
        }
        // As in Build.Audio, the second argument is the clip's length.
        logic.winSound = new AudioClip("Win", 3);
        logic.winGameSound = new AudioClip("WinGame", 10);
        logic.loseSound = new AudioClip("Lose", 3);

        // Screens must run before Guides, which needs the returned canvas. It also sets
        // time.timeToggle.
        var canvas = Screens(logic, time);
        Crab(logic);
        // Creates the FoodSound, BirdSound and RightSound effect objects.
        global::Build.Sounds();
        Flights();
        WinGame();
        Guides(canvas);
        Borders();
        Obstacles(obstacles, time, water.transform);
        Balloons();

        var fast = global::Build.Add<FastFowardTime>("FastFowardTime");
        fast.timeSpeed = 2;
        // The effects object starts inactive under FastFowardTime.
        fast.effects = global::Build.Obj("FastFowardEffects", fast.transform, 0, 0, false);
        var change = global::Build.Add<ChangeMusic>("ChangeMusic");
        var alt = global::Build.Obj("MusicAlt", change.transform);
        alt.AddComponent<Music>();
        // MusicAlt also plays on awake, so two music sources start playing at load.
        change.musics = new[] { logic.backgorundMusic[0], global::Build.Audio(alt, "MusicAlt", 60, true, true) };
        change.musicT = new[] { global::Build.Obj("MusicTrack1", change.transform), global::Build.Obj("MusicTrack2", change.transform) };
        change.active = true;
        global::Build.Add<SoundsController>("SoundsController");
    }

    /// <summary>The canvas: level text, tips, options (with the controls and timer toggles), win,
    /// lose and win-game screens, the options and eye buttons and the plus and minus buttons.</summary>
    static Transform Screens(GameLogic logic, TimeController time)
    {
        // The canvas is a plain object with no Canvas component; the UI objects are its children.
        var canvas = global::Build.Obj("Canvas").transform;
        logic.levelText = global::Build.Label("LevelText", canvas);
        logic.dicaSele = global::Build.Obj("DicaSele", canvas);
        logic.dicaTraj = global::Build.Obj("DicaTraj", canvas);
        logic.dicaTucano = global::Build.Obj("DicaTucano", canvas, 0, 0, false);
        global::Build.Button("OptionsButton", canvas, logic.OptionsButton);

        var options = global::Build.Obj("OptionsScreen", canvas);
        logic.optionsScreen = options;
        // Four buttons share the name VoltarMenu: this one and one each under the win, lose and
        // win-game screens. Host's ui command clicks the last active match that FindObjectsOfType
        // returns, so the active screens decide which one it hits.
        global::Build.Button("OptionsVoltar", options.transform, logic.OptionsVoltar);
        global::Build.Button("EyeButton", options.transform, logic.EyeButton);
        global::Build.Button("VoltarMenu", options.transform, logic.VoltarMenu);
        // Both toggles start off, because Build.Toggle uses SetIsOnWithoutNotify and so the
        // handlers are not called at build time.
        var teclado = global::Build.Toggle("OptionsTeclado", options.transform, logic.OptionsTeclado);
        var mouse = global::Build.Toggle("OptionsMouse", options.transform, logic.OptionsMouse);
        // Turning one toggle on sets the other's isOn to false, which fires that toggle's handler
        // with false.
        global::Build.OneOf(teclado, mouse);
        logic.teclado = teclado;
        logic.mouse = mouse;
        // The pause toggle's reference is stored on TimeController, and the toggle reports changes
        // to time.PauseTime.
        time.timeToggle = global::Build.Toggle("PauseTime", options.transform, time.PauseTime);
        // Starts inactive; it holds the button that leads back from the eye view.
        logic.eyeButtonLeft = global::Build.Obj("EyeButtonLeft", canvas, 0, 0, false);
        global::Build.Button("EyeButtonVoltar", logic.eyeButtonLeft.transform, logic.EyeButtonVoltar);

        logic.winScreen = global::Build.Obj("WinScreen", canvas);
        global::Build.Button("NextLevel", logic.winScreen.transform, logic.NextLevel);
        global::Build.Button("ReloadLevel", logic.winScreen.transform, logic.ReloadLevel);
        global::Build.Button("VoltarMenu", logic.winScreen.transform, logic.VoltarMenu);

        logic.loseScreen = global::Build.Obj("LoseScreen", canvas);
        // The lose screen has two variants: the timer one is active and the guará one is inactive.
        logic.loseScreenTime = global::Build.Obj("LoseScreenTime", logic.loseScreen.transform);
        logic.loseScreenGuara = global::Build.Obj("LoseScreenGuara", logic.loseScreen.transform, 0, 0, false);
        global::Build.Button("ReloadLevel", logic.loseScreen.transform, logic.ReloadLevel);
        global::Build.Button("VoltarMenu", logic.loseScreen.transform, logic.VoltarMenu);

        logic.winGameScreen = global::Build.Obj("WinGameScreen", canvas, 0, 0, false);
        global::Build.Button("VoltarMenu", logic.winGameScreen.transform, logic.VoltarMenu);

        var buttons = global::Build.Add<FoodButtons>("FoodButtons", canvas);
        // Plus and minus start inactive, and their handlers are methods on FoodButtons itself.
        buttons.plus = global::Build.Button("Plus", buttons.transform, buttons.Plus, false).gameObject;
        buttons.minus = global::Build.Button("Minus", buttons.transform, buttons.Minus, false).gameObject;
        return canvas;
    }

    /// <summary>The crab with its body, collider, animator, water limits and interact text; the
    /// held food's point, the fraction it shows, and the trajectory's dots.</summary>
    static void Crab(GameLogic logic)
    {
        // The crab starts at (0, −1), inside the water bounds.
        var crab = global::Build.Add<CrabController>("Crab", null, 0, -1);
        logic.crab = crab.gameObject;
        crab.swimSpeed = 4;
        crab.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        crab.gameObject.AddComponent<CircleCollider2D>().radius = 0.8f;
        crab.gameObject.AddComponent<Animator>();
        global::Build.Sprite("Sprite", crab.transform);
        var limits = global::Build.Obj("WaterLimits").transform;
        // The order is Top, Bottom, Right, Left. Each limit object carries only its own
        // coordinate, and the other coordinate is 0.
        crab.waterLimits = new[]
        {
            global::Build.Obj("Top", limits, 0, WaterTop).transform,
            global::Build.Obj("Bottom", limits, 0, WaterBottom).transform,
            global::Build.Obj("Right", limits, WaterRight, 0).transform,
            global::Build.Obj("Left", limits, WaterLeft, 0).transform,
        };
        // The "E" label sits 1.2 below the crab and starts hidden.
        crab.interactText = global::Build.WorldLabel("InteractText", crab.transform, 0, -1.2f).gameObject;
        crab.interactText.GetComponent<TextMeshPro>().text = "E";
        crab.interactText.SetActive(false);
        // The held food's point is 1.3 above the crab, and the fraction is placed beside it at
        // (1.6, 1.3).
        global::Build.Add<FoodPos>("FoodPos", crab.transform, 0, 1.3f);

        var divisor = global::Build.Add<DivisorController>("Divisor", crab.transform, 1.6f, 1.3f);
        divisor.numeratorT = global::Build.WorldLabel("Numerator", divisor.transform, 0, 0.3f);
        divisor.denominatorT = global::Build.WorldLabel("Denominator", divisor.transform, 0, -0.3f);

        // The trajectory object is not a child of the crab. Its dot is a prefab kept out of the
        // scene.
        var trajectory = global::Build.Add<FoodTrajectory>("FoodTrajectory");
        trajectory.duration = 1;
        var dot = global::Build.Obj("Dot");
        dot.AddComponent<SpriteRenderer>();
        trajectory.trajectory = Engine.Prefab(dot);
    }

    /// <summary>Where fed birds fly: points for each side and bird, and six carts (single right and
    /// left, then the double birds' right first and second, left first and second).</summary>
    static void Flights()
    {
        var f = global::Build.Add<BirdFlytransforms>("BirdFlytransforms");
        f.birdsFlyTransforms = new Transform[4];
        f.birdsLandTransforms = new Transform[4];
        f.birdsSpawnTransforms = new Transform[4];
        // The x values are 5.9, 7.1, −7.1 and −5.9. Fly points are at x·0.8 and y 4.5 (4.72, 5.68,
        // …), and land points are at x·0.55 and y 4.2 (3.245, 3.905, …).
        float[] xs = { NestX - 0.6f, NestX + 0.6f, -NestX - 0.6f, -NestX + 0.6f };
        for (int i = 0; i < 4; i++)
        {
            f.birdsSpawnTransforms[i] = global::Build.Obj("Spawn" + i, f.transform, xs[i], NestMinY).transform;
            f.birdsFlyTransforms[i] = global::Build.Obj("Fly" + i, f.transform, xs[i] * 0.8f, 4.5f).transform;
            f.birdsLandTransforms[i] = global::Build.Obj("Land" + i, f.transform, xs[i] * 0.55f, 4.2f).transform;
        }
        // point maps each cart to a side point, so carts 0 and 2 share point 0 and carts 1 and 4
        // share point 2. For example, cart 3 runs from (7.1, 1.8) to (3.905, 4.2).
        int[] point = { 0, 2, 0, 1, 2, 3 };
        f.carts = new Cinemachine.CinemachineDollyCart[6];
        for (int i = 0; i < 6; i++)
            f.carts[i] = LevelPrefabs.Cart("Cart" + i, f.transform, f.birdsSpawnTransforms[point[i]].position, f.birdsLandTransforms[point[i]].position);
    }

    /// <summary>The last level's celebration: birds come in from both sides in waves.</summary>
    static void WinGame()
    {
        var w = global::Build.Add<WinGameBirds>("WinGameBirds");
        w.speed = 4;
        w.numberOfBirds = 3;
        w.waves = 3;
        w.waveTime = 4;
        w.rightPos = new Transform[3]; w.rightFinalPos = new Transform[3];
        w.leftPos = new Transform[3]; w.leftFinalPos = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // The three rows are at y 1, 2.3 and 3.6. Birds start at x ±10.5 and their end points
            // are at x ±3, ±4 and ±5.
            float y = 1 + i * 1.3f;
            w.rightPos[i] = global::Build.Obj("RightPos" + i, w.transform, 10.5f, y).transform;
            w.rightFinalPos[i] = global::Build.Obj("RightFinalPos" + i, w.transform, 3 + i, y).transform;
            w.leftPos[i] = global::Build.Obj("LeftPos" + i, w.transform, -10.5f, y).transform;
            w.leftFinalPos[i] = global::Build.Obj("LeftFinalPos" + i, w.transform, -3 - i, y).transform;
        }
        w.birdWin = LevelPrefabs.WinBird("BirdWin");
        w.ararinhaWin = LevelPrefabs.WinBird("AraraWin");
        // The win camera starts inactive.
        w.winCamera = global::Build.Obj("WinCamera", w.transform, 0, 0, false);
    }

    /// <summary>
    /// Sets up the guide hands. The touch hand has a world sprite and a canvas copy, and all three
    /// hand objects start inactive. touchRotRock is given as Euler angles (180° about z).
    /// </summary>
    static void Guides(Transform canvas)
    {
        var hands = global::Build.Add<TutorialHands>("TutorialHands");
        hands.touchHand = global::Build.Sprite("TouchHand", hands.transform, 0, 0, false).gameObject;
        hands.touchHandCanvas = global::Build.Obj("TouchHandCanvas", canvas, 0, 0, false);
        hands.swipeHand = global::Build.Sprite("SwipeHand", hands.transform, 0, 0, false).gameObject;
        hands.touchPos = new Vector3(0.5f, -0.5f, 0);
        hands.swipePos = new Vector3(-1, -1, 0);
        hands.touchPosRock = new Vector3(0.4f, 0.4f, 0);
        hands.touchRotRock = new Vector3(0, 0, 180);
    }

    /// <summary>Outside the screen on every side: fruit and rocks that reach them are destroyed.</summary>
    static void Borders()
    {
        var borders = global::Build.Obj("Borders").transform;
        (string name, float x, float y, float w, float h)[] sides =
            { ("Left", -11.5f, 0, 2, 30), ("Right", 11.5f, 0, 2, 30), ("Bottom", 0, -7, 30, 2), ("Top", 0, 9, 30, 2) };
        foreach (var s in sides)
        {
            var b = global::Build.Add<Borders>(s.name, borders, s.x, s.y);
            b.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(s.w, s.h);
        }
    }

    /// <summary>The obstacles' schedule (percentages of the level's time), points, sounds and
    /// prefabs; the water they drain and the bubbles that stop meanwhile.</summary>
    static void Obstacles(ObstaclesController o, TimeController time, Transform water)
    {
        o.time = time;
        var t = o.transform;
        // The three windows (10–40, 45–70, 75–95) do not overlap, so the pufferfish, toucan and
        // guará come in that order.
        o.baiacuMinTime = 10; o.baiacuMaxTime = 40; o.baiacuTotalTime = 15;
        o.tucanoMinTime = 45; o.tucanoMaxTime = 70; o.tucanoTotalTime = 12;
        o.guaraMinTime = 75; o.guaraMaxTime = 95; o.guaraTotalTime = 12;

        // The toucan enters at x 11, hovers at (4.5, 3.5) and leaves through (11, 6). The
        // pufferfish mirrors this on the left, below the water top.
        o.tucanoSpawnPoint = global::Build.Obj("TucanoSpawnPoint", t, 11, 4).transform;
        o.tucanoHoverPoint = global::Build.Obj("TucanoHoverPoint", t, 4.5f, 3.5f).transform;
        o.tucanoGoAwayPoint = global::Build.Obj("TucanoGoAwayPoint", t, 11, 6).transform;
        o.tucanoAudio = global::Build.Fx(global::Build.Obj("TucanoAudio", t), "Tucano");
        o.baiacuSpawnPoint = global::Build.Obj("BaiacuSpawnPoint", t, -11, -2).transform;
        o.baiacuStartPoint = global::Build.Obj("BaiacuStartPoint", t, -5, -2).transform;
        o.baiacuGoAwayPoint = global::Build.Obj("BaiacuGoAwayPoint", t, -11, -4).transform;
        o.baiacuAudio = global::Build.Fx(global::Build.Obj("BaiacuAudio", t), "Baiacu");
        var guaraSpawn = global::Build.Obj("GuaraSpawnPoint", t, 11, 3);
        // The guará's scream is placed on its spawn point itself, while the other sounds get their
        // own objects.
        global::Build.Fx(guaraSpawn, "GuaraScream");
        o.guaraSpawnPoint = guaraSpawn.transform;
        // The go point (5, −2) is inside the water bounds.
        o.guaraGoPoint = global::Build.Obj("GuaraGoPoint", t, 5, -2).transform;
        o.guaraGoAwayPoint = global::Build.Obj("GuaraGoAwayPoint", t, 11, 6).transform;
        o.guaraAttack = global::Build.Fx(global::Build.Obj("GuaraAttack", t), "GuaraAttack");
        o.bubbles = global::Build.Obj("Bubbles", t);
        o.water = water;

        o.tucano = LevelPrefabs.Tucano();
        o.baiacu = LevelPrefabs.Baiacu();
        o.guara = LevelPrefabs.Guara();
    }

    /// <summary>The speech balloons that introduce the pufferfish, the toucan and the guará: each an
    /// inactive balloon with a typed label, placed beside the animal (the toucan's and the guará's
    /// first one for an animal on the right, the second for one on the left).</summary>
    static void Balloons()
    {
        // Index 0 of each pair is the balloon at x −3, and index 1 is the one at x 3.
        var b = global::Build.Add<TextBalloonsController>("TextBalloonsController");
        b.tucanoBalloonT = global::Build.Obj("TucanoBalloons", b.transform).transform;
        b.tucanoBalloon = new GameObject[2];
        b.tucanoTW = new TypewriterByCharacter[2];
        b.guaraBalloonT = global::Build.Obj("GuaraBalloons", b.transform).transform;
        b.guaraBalloon = new GameObject[2];
        b.guaraTW = new TypewriterByCharacter[2];
        for (int i = 0; i < 2; i++)
        {
            string side = i == 0 ? "Right" : "Left";
            float x = i == 0 ? -3 : 3;
            (b.tucanoBalloon[i], b.tucanoTW[i]) = Balloon("TucanoBalloon" + side, b.tucanoBalloonT, x, -1);
            (b.guaraBalloon[i], b.guaraTW[i]) = Balloon("GuaraBalloon" + side, b.guaraBalloonT, x, 0);
        }
        b.baiacuBalloonT = global::Build.Obj("BaiacuBalloons", b.transform).transform;
        (b.baiacuBalloon, b.baiacuTW) = Balloon("BaiacuBalloon", b.baiacuBalloonT, 2.5f, 1.5f);
        // SetField is used because balloonLines is a private field. If no such field exists,
        // GetField returns null and the call throws.
        global::Build.SetField(b, "balloonLines", new[]
        {
            "Cuidado com o tucano! Jogue uma pedra nele.",
            "Cuidado com o baiacu! Ele come sua fruta.",
            "Cuidado com o guará! Fuja do bico dele.",
        });
    }

    /// <summary>
    /// Returns the inactive balloon together with the typewriter added to its label, which sits at
    /// the balloon's origin.
    /// </summary>
    static (GameObject, TypewriterByCharacter) Balloon(string name, Transform parent, float x, float y)
    {
        var balloon = global::Build.Obj(name, parent, x, y, false);
        global::Build.Sprite("Sprite", balloon.transform);
        return (balloon, global::Build.WorldLabel("Text", balloon.transform).gameObject.AddComponent<TypewriterByCharacter>());
    }
}
