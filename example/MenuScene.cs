/*
 * Builds the main menu scene in code; Host registers Build as scene 1, so LoadScene(1) calls it.
 * It first creates the controller objects, then the panels, each parented to the shared Canvas
 * object, with buttons wired straight to MainMenuController, TutorialManager and SoundsController
 * handlers. The main panel and overlay start active, while the other panels, overlays and the
 * loading panel start inactive. Levels, menu animals and the tutorial objects are handed to the
 * controllers through their public fields, or through SetField for LevelProgressionSave's private
 * ones. Animal, Side and Cursor give every animal, balloon side and tutorial cursor the same child
 * layout.
 */
using Cinemachine;
using Febucci.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 1: the main menu. Its panels and buttons (named after their handlers), the level selection
/// with its loading bar, the sound and control options, the six menu animals with their balloons
/// and the animated tutorial of level 1, whose cursor cuts and throws a fruit to a bird.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        global::Build.MainCamera();
        // Canvas is a plain object that only parents the panels, labels and balloons; it gets no
        // components here.
        var canvas = global::Build.Obj("Canvas").transform;
        // Created first, so its Awake sets the saved volumes before the sources start playing.
        var sounds = global::Build.Add<SoundsController>("SoundsController");
        global::Build.Add<LevelSelectionControl>("LevelSelectionControl");
        // The loading panel starts hidden; its fill Image is the bar that Host.Show reports as
        // [fill n] while fillAmount is below 1.
        var loading = global::Build.Add<LoadingScreen>("LoadingScreen");
        loading.loadingPanel = global::Build.Obj("LoadingPanel", canvas, 0, 0, false);
        loading.imageFilling = global::Build.Add<Image>("LoadingFill", loading.loadingPanel.transform);
        var tutorial = global::Build.Add<TutorialManager>("TutorialManager");

        var menu = global::Build.Add<MainMenuController>("MainMenuController");
        // The fade is a black Image on the canvas, left active, and handed to the menu controller
        // as a GameObject.
        var fade = global::Build.Add<Image>("Fade", canvas);
        fade.color = Color.black;
        menu.fade = fade.gameObject;
        menu.mainMenuOverlay = global::Build.Obj("MainMenuOverlay", canvas);
        menu.creditsOverlay = global::Build.Obj("CreditsOverlay", canvas, 0, 0, false);
        menu.selecaoOverlay = global::Build.Obj("SelecaoOverlay", canvas, 0, 0, false);

        // Each panel is created, stored in its controller field and used as a parent in one
        // expression. Buttons are named after the handler they call, which is the name Host's ui
        // command finds them by.
        var main = (menu.mainMenuPanel = global::Build.Obj("MainMenuPanel", canvas)).transform;
        global::Build.Button("Jogar", main, menu.Jogar);
        global::Build.Button("Creditos", main, menu.Creditos);
        global::Build.Button("Tutorial", main, menu.Tutorial);
        global::Build.Button("Opcoes", main, menu.Opcoes);
        global::Build.Button("OpenURL", main, menu.OpenURL);
        global::Build.Button("Sair", main, menu.Sair);

        var selecao = (menu.selecaoPanel = global::Build.Obj("SelecaoPanel", canvas, 0, 0, false)).transform;
        // All 18 level buttons start locked (interactable false, so Host.Show marks them
        // [locked]), each with a Lock sprite child; both arrays use the same index for a level.
        var buttons = new Button[18];
        var locks = new GameObject[18];
        for (int i = 0; i < 18; i++)
        {
            // The loop copies i into fase because a C# for-loop variable is shared by every
            // iteration: a lambda reading i would see its final value 18 on every button. With the
            // copy, Fase3 calls SelecaoFase(3).
            int fase = i + 1;
            buttons[i] = global::Build.Button("Fase" + fase, selecao, () => menu.SelecaoFase(fase));
            buttons[i].interactable = false;
            locks[i] = global::Build.Sprite("Lock", buttons[i].transform).gameObject;
        }
        var progression = global::Build.Add<LevelProgressionSave>("LevelProgressionSave");
        // These two fields are private and serialized, so they are set by reflection; the strings
        // must match the field names exactly, or GetField returns null and the SetValue call
        // throws.
        global::Build.SetField(progression, "levelButtons", buttons);
        global::Build.SetField(progression, "levelButtonsLocks", locks);
        global::Build.Button("GiveAllLevels", selecao, menu.GiveAllLevels);
        global::Build.Button("RemoveSaves", selecao, menu.RemoveSaves);
        global::Build.Button("JogarVoltar", selecao, menu.JogarVoltar);

        var credits = (menu.creditsPanel = global::Build.Obj("CreditsPanel", canvas, 0, 0, false)).transform;
        global::Build.Label("Credits", credits, "Créditos");
        global::Build.Button("CreditosVoltar", credits, menu.CreditosVoltar);

        var tutorialMenu = (menu.tutorialPanel = global::Build.Obj("TutorialPanel", canvas, 0, 0, false)).transform;
        global::Build.Button("Fase1Start", tutorialMenu, tutorial.Fase1Start);
        global::Build.Button("Fase8Start", tutorialMenu, tutorial.Fase8Start);
        global::Build.Button("TutorialVoltar", tutorialMenu, menu.TutorialVoltar);

        var opcoes = (menu.opcoesPanel = global::Build.Obj("OpcoesPanel", canvas, 0, 0, false)).transform;
        global::Build.Button("OpcoesMusic", opcoes, menu.OpcoesMusic);
        global::Build.Button("OpcoesSounds", opcoes, menu.OpcoesSounds);
        // Of the options buttons, only the controls button is kept by the menu controller, as a
        // GameObject.
        menu.controlsButton = global::Build.Button("OpcoesControls", opcoes, menu.OpcoesControls).gameObject;
        global::Build.Button("OpcoesVoltar", opcoes, menu.OpcoesVoltar);

        var music = (menu.opcoesMusicPanel = global::Build.Obj("OpcoesMusicPanel", canvas, 0, 0, false)).transform;
        // Each VolumeSliders ID matches its slider's name: SetMasterVolume 0, SetMusicVolume 1,
        // SetFXVolume 2.
        global::Build.Add<Slider>("SetMusicVolume", music).gameObject.AddComponent<VolumeSliders>().slidersID = 1;
        // The music toggle calls ToogleMusic and its VolumeToggle has iD true; the effects toggle
        // below calls ToogleFX with iD false. Both start off, set without notifying their
        // handlers.
        global::Build.Toggle("ToogleMusic", music, sounds.ToogleMusic).gameObject.AddComponent<VolumeToggle>().iD = true;
        global::Build.Button("OpcoesMusicVoltar", music, menu.OpcoesMusicVoltar);

        var sound = (menu.opcoesSoundPanel = global::Build.Obj("OpcoesSoundPanel", canvas, 0, 0, false)).transform;
        global::Build.Add<Slider>("SetMasterVolume", sound).gameObject.AddComponent<VolumeSliders>().slidersID = 0;
        global::Build.Add<Slider>("SetFXVolume", sound).gameObject.AddComponent<VolumeSliders>().slidersID = 2;
        global::Build.Toggle("ToogleFX", sound, sounds.ToogleFX).gameObject.AddComponent<VolumeToggle>().iD = false;
        global::Build.Button("OpcoesSoundsVoltar", sound, menu.OpcoesSoundsVoltar);

        var controls = (menu.opcoesControlPanel = global::Build.Obj("OpcoesControlPanel", canvas, 0, 0, false)).transform;
        // Both control toggles start off. OneOf clears the other only when one is switched on, so
        // switching one off leaves both off.
        menu.teclado = global::Build.Toggle("OpcoesTeclado", controls, menu.OpcoesTeclado);
        menu.mouse = global::Build.Toggle("OpcoesMouse", controls, menu.OpcoesMouse);
        global::Build.OneOf(menu.teclado, menu.mouse);
        global::Build.Button("OpcoesControlsVoltar", controls, menu.OpcoesControlsVoltar);

        // Left inactive in the menu (the F switch is the level's): its Start would unmute the first
        // track over a saved music mute. Only the first track plays.
        var change = global::Build.Add<ChangeMusic>("ChangeMusic");
        // Two looping 60-second tracks; only the first plays on awake and has a visible title
        // label, the second label being hidden.
        change.musics = new AudioSource[2];
        change.musicT = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            var track = global::Build.Obj("Music" + (i + 1), change.transform);
            track.AddComponent<Music>();
            change.musics[i] = global::Build.Audio(track, "MenuMusic" + (i + 1), 60, true, i == 0);
            change.musicT[i] = global::Build.Label("MusicT" + (i + 1), canvas, "Música " + (i + 1)).gameObject;
            change.musicT[i].SetActive(i == 0);
        }
        // Adds the shared effect objects FoodSound, BirdSound and RightSound, each with its FX
        // volume component.
        global::Build.Sounds();

        // The menu animals come from off screen (x beyond ±8.9) to their places.
        var points = global::Build.Obj("Points").transform;
        // P makes an empty named marker under Points, which sits at the origin, so x and y are
        // world coordinates.
        Transform P(string name, float x, float y) => global::Build.Obj(name, points, x, y).transform;

        // Only the crab has walk points, both at its leave point's height, and a Body child
        // transform.
        var crab = Animal<MainMenuCrab>("MenuCrab");
        crab.spawnPoint = P("CrabSpawn", -10, 1);
        crab.targetPos1 = P("CrabTarget", -6, -1);
        crab.walkPoint1 = P("CrabWalk1", -7, -3.29f);
        crab.walkPoint2 = P("CrabWalk2", -3, -3.29f);
        crab.goAway = P("CrabGoAway", -11, -3.29f);
        crab.bodyT = global::Build.Obj("Body", crab.transform).transform;
        crab.ballon = global::Build.Obj("CrabBalloon", canvas);
        string crabLine = "Olá! Eu sou o caranguejo. Corte as frutas e alimente os pássaros!";
        // Crab and baiacu get both balloon sides with the same line; the tucano and bird get only
        // a right side, the guará and ararinha only a left one.
        crab.ballonLeft = Side(crab.ballon, "Left", crabLine);
        crab.ballonRight = Side(crab.ballon, "Right", crabLine);

        var baiacu = Animal<MainMenuBaiacu>("MenuBaiacu");
        baiacu.spawnPoint = P("BaiacuSpawn", 10, -3);
        baiacu.targetPos1 = P("BaiacuTarget", 4, -3);
        baiacu.goAway = P("BaiacuGoAway", 11, -3);
        baiacu.waterY = P("WaterY", 0, -1);
        // Picks up the placeholder Sprite child that Animal created, the one SpriteRenderer under
        // the baiacu.
        baiacu.sprite = baiacu.GetComponentInChildren<SpriteRenderer>();
        baiacu.ballon = global::Build.Obj("BaiacuBalloon", canvas);
        string baiacuLine = "Eu sou o baiacu. Cuidado com a comida!";
        baiacu.ballonLeft = Side(baiacu.ballon, "Left", baiacuLine);
        baiacu.ballonRight = Side(baiacu.ballon, "Right", baiacuLine);

        var tucano = Animal<MainMenuTucano>("MenuTucano");
        tucano.spawnPoint = P("TucanoSpawn", 10, 4);
        tucano.targetPos1 = P("TucanoTarget", 5, 3);
        tucano.goAway = P("TucanoGoAway", 11, 4);
        tucano.ballon = global::Build.Obj("TucanoBalloon", canvas);
        tucano.ballonRight = Side(tucano.ballon, "Right", "Eu sou o tucano. Adoro roubar frutas!");

        var guara = Animal<MainMenuGuara>("MenuGuara");
        // Only the guará's animator is given a state here (Idle); the ararinha and bird animators
        // are passed on without one.
        guara.animator = guara.GetComponent<Animator>().AddState("Idle");
        guara.spawnPoint = P("GuaraSpawn", 10, 1);
        guara.targetPos1 = P("GuaraTarget", 6, 0);
        guara.goAway = P("GuaraGoAway", 11, 1);
        guara.ballon = global::Build.Obj("GuaraBalloon", canvas);
        guara.ballonLeft = Side(guara.ballon, "Left", "Eu sou o guará. Vou secar a água!");

        var ararinha = Animal<MainMenuArarinha>("MenuArarinha");
        ararinha.animator = ararinha.GetComponent<Animator>();
        ararinha.spawnPoint = P("ArarinhaSpawn", -10, 3);
        ararinha.targetPos1 = P("ArarinhaTarget", -6, 2);
        ararinha.goAway = P("ArarinhaGoAway", -11, 3);
        ararinha.ballon = global::Build.Obj("ArarinhaBalloon", canvas);
        ararinha.ballonLeft = Side(ararinha.ballon, "Left", "Eu sou a ararinha. Veja como se joga!");

        var bird = Animal<MainMenuBird>("MenuBird");
        bird.animator = bird.GetComponent<Animator>();
        bird.spawnPoint = P("BirdSpawn", 10, 3);
        bird.targetPos1 = P("BirdTarget", 6, 2);
        bird.goAway = P("BirdGoAway", 11, 3);
        bird.ballon = global::Build.Obj("BirdBalloon", canvas);
        bird.ballonRight = Side(bird.ballon, "Right", "Dê a fração certa e eu voo para o ninho!");

        menu.menuCrab = crab;
        menu.menuBaiacu = baiacu;
        menu.menuTucano = tucano;
        menu.menuGuara = guara;
        menu.menuArarinha = ararinha;
        menu.menuBird = bird;

        // The animated tutorial: a world scene shown over the menu, with its End button.
        var screen = (tutorial.tutorialPanel = global::Build.Obj("TutorialScreen", null, 0, 0, false)).transform;
        // The End button is a direct child of the tutorial screen, so it is available in each of
        // the four sub-tutorials; the screen has no parent and so lies outside the Canvas object.
        global::Build.Button("End", screen, tutorial.End);

        // The win panel belongs to level 1's PC tutorial, whose flying bird calls WinScreen: End hides it with that panel.
        var pc1 = (tutorial.tutorialLevel1PC = global::Build.Obj("TutorialLevel1PC", screen, 0, 0, false)).transform;
        // WinText puts "Muito bem!" in Host.Show's output while the win panel is active.
        tutorial.win = global::Build.Obj("TutorialWin", pc1, 0, 0, false);
        global::Build.Label("WinText", tutorial.win.transform, "Muito bem!");
        // The tutorial fruit is tagged Food like the level's, with a gravity-free body and a 0.4
        // collider; pc1 and the screen sit at the origin, so (-4, -1) is also its world point.
        var food = global::Build.Add<FoodControllerTutorial>("TutorialFood", pc1, -4, -1);
        food.tag = "Food";
        food.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        food.gameObject.AddComponent<CircleCollider2D>().radius = 0.4f;
        food.sliceSpriteRenderer = global::Build.Sprite("Slice", food.transform);
        food.contorno = global::Build.Sprite("Contorno", food.transform);
        // Build.Prefab keeps the segment and the trajectory dot out of the scene, as templates
        // rather than visible objects.
        food.segment = global::Build.Prefab<SpriteRenderer>("Segment").gameObject;
        food.segmentSelectedColor = new Color(1, 0.9f, 0.3f);
        var trajectory = global::Build.Add<FoodTrajectoryTutorial>("TutorialTrajectory", pc1);
        // The tutorial trajectory gets a duration of 1.
        trajectory.duration = 1;
        trajectory.trajectory = global::Build.Prefab<SpriteRenderer>("TrajectoryDot").gameObject;
        // The cursor stays where the pull ends: its throw sends the fruit up and right, onto the bird.
        Cursor(pc1, -5, -2).fc = food;

        // The tutorial bird is a single bird: its renderer and animator arrays each hold one
        // entry, at index 0.
        var tutorialBird = global::Build.Add<BirdControllerTutorial>("TutorialBird", pc1, 2, 0);
        tutorialBird.gameObject.AddComponent<CircleCollider2D>().radius = 0.6f;
        tutorialBird.slicesSpriteRenderer = new[] { global::Build.Sprite("Slices", tutorialBird.transform) };
        tutorialBird.missingSlicesSpriteRenderer = new[] { global::Build.Sprite("MissingSlices", tutorialBird.transform) };
        tutorialBird.anim = new[] { tutorialBird.gameObject.AddComponent<Animator>() };
        // The nest label is built at the scene root and then made a prefab, reached through the
        // bird's birdDivisorSingle; it shows one fraction, numerator above and denominator below.
        var divisor = global::Build.Obj("BirdDivisorSingle").AddComponent<NestDivisorController>();
        divisor.numerator1T = global::Build.WorldLabel("Numerator", divisor.transform, 0, 0.3f);
        divisor.denominator1T = global::Build.WorldLabel("Denominator", divisor.transform, 0, -0.3f);
        tutorialBird.birdDivisorSingle = Engine.Prefab(divisor.gameObject);
        // The flying bird is an inactive child of the tutorial bird whose animator starts in
        // Flying.
        var flying = global::Build.Add<BirdFlyingTutorial>("TutorialBirdFlying", tutorialBird.transform, 0, 0, false);
        flying.gameObject.AddComponent<Animator>().AddState("Flying");
        global::Build.Sprite("Sprite", flying.transform);
        tutorialBird.birdFlyingObj = flying.gameObject;
        // Cinemachine path waypoints are local to the path's transform, so with the path at (2, 0)
        // the bird flies through world points (2, 0), (4, 3) and (7, 2.5): up from the bird, then
        // right.
        var path = global::Build.Add<CinemachinePath>("TutorialFlyPath", pc1, 2, 0);
        path.m_Waypoints = new[]
        {
            new CinemachinePath.Waypoint { position = new Vector3(0, 0) },
            new CinemachinePath.Waypoint { position = new Vector3(2, 3) },
            new CinemachinePath.Waypoint { position = new Vector3(5, 2.5f) },
        };
        // The cart sits under pc1 rather than under the flying bird and follows that path.
        flying.cart = global::Build.Add<CinemachineDollyCart>("TutorialCart", pc1);
        flying.cart.m_Path = path;

        var mobile1 = (tutorial.tutorialLevel1Mobile = global::Build.Obj("TutorialLevel1Mobile", screen, 0, 0, false)).transform;
        // The mobile cursor gets no fruit (its fc stays unset); TutorialPlus is a plain child
        // shown alongside it.
        Cursor(mobile1, -4, -1);
        tutorial.tutorialPlus = global::Build.Obj("TutorialPlus", mobile1);
        // The level 8 tutorials are text only, with one wording for mouse and one for touch.
        tutorial.tutorialLevel8PC = global::Build.Obj("TutorialLevel8PC", screen, 0, 0, false);
        global::Build.Label("Text", tutorial.tutorialLevel8PC.transform, "Pegue uma pedra e jogue no tucano!");
        tutorial.tutorialLevel8Mobile = global::Build.Obj("TutorialLevel8Mobile", screen, 0, 0, false);
        global::Build.Label("Text", tutorial.tutorialLevel8Mobile.transform, "Toque numa pedra e jogue no tucano!");
    }

    /// <summary>A menu animal: placeholder sprite, body moved by velocity, collider to click, animator.</summary>
    static T Animal<T>(string name) where T : Component
    {
        // Every menu animal gets this layout before its script: a Sprite child, a gravity-free
        // body, a 0.8 collider and an Animator. Build reads that Animator with GetComponent and
        // the baiacu's sprite with GetComponentInChildren.
        var go = global::Build.Obj(name);
        global::Build.Sprite("Sprite", go.transform);
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        go.AddComponent<CircleCollider2D>().radius = 0.8f;
        go.AddComponent<Animator>();
        return go.AddComponent<T>();
    }

    /// <summary>One side of a balloon, hidden, whose typewriter types the line when it opens.</summary>
    static GameObject Side(GameObject ballon, string name, string line)
    {
        // The side is created inactive; its Text child already holds the whole line and carries
        // the typewriter.
        var side = global::Build.Obj(name, ballon.transform, 0, 0, false);
        global::Build.Label("Text", side.transform, line).gameObject.AddComponent<TypewriterByCharacter>();
        return side;
    }

    /// <summary>The tutorial's hand: its animation clicks a slice, holds, pulls and releases.</summary>
    static TutorialCursor Cursor(Transform parent, float x, float y)
    {
        var cursor = global::Build.Add<TutorialCursor>("TutorialCursor", parent, x, y);
        // The Throw state is given 4 and false, then three named points in the hand's order: Click
        // at 1, Hold at 2, Release at 3.
        cursor.gameObject.AddComponent<Animator>().AddState("Throw", 4, false, (1f, "Click"), (2f, "Hold"), (3f, "Release"));
        // Pointer is the mouse hand and Hand the touch one; the Press particles sit under the
        // pointer, and the touch hand has its own Animator apart from the cursor's.
        cursor.pc = global::Build.Sprite("Pointer", cursor.transform).gameObject;
        cursor.press = global::Build.Obj("Press", cursor.pc.transform).AddComponent<ParticleSystem>();
        cursor.mobile = global::Build.Sprite("Hand", cursor.transform).gameObject;
        cursor.anim = cursor.mobile.AddComponent<Animator>();
        return cursor;
    }
}
