/*
 * Register hands the engine one builder per scene, keyed by index and name. Each builder creates
 * its objects through small helpers: Make places a tagged root object, Child reparents it, Box and
 * Sprite add a collider and a sprite, and Button combines them. Each builder then fills the
 * scripts' public fields with the objects, components and clips it has just made, so one object
 * used by several scripts is built once and shared. Templates that scripts clone, such as
 * climbables, gems, the rock, panels and menus, go through Engine.Prefab, and only the object it
 * returns is stored.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's two scenes from code, as the engine would load them from its asset files: the
/// objects, tags and components that the scripts look up, with their public fields wired. Art and
/// sounds are blank named placeholders. The camera shows x -0.9..0.9 and y -1.5..1.5.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Application.LoadLevel(int) uses these indices, and LoadLevel(string) resolves these names
    /// through Engine.SceneIndex, so both must match the scripts' calls. This call only registers
    /// the builders and creates no objects.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene(0, "Intro", BuildIntro);
        Engine.AddScene(1, "Template", BuildTemplate);
    }

    static GameObject Make(string name, float x, float y, float z, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Make sets the world position before the parent is assigned, and assigning a parent keeps the
    /// world position, so x, y and z are world coordinates: a child made at x 0.3 under a parent at
    /// x 1 stays at world x 0.3 with local x -0.7.
    /// </summary>
    static GameObject Child(GameObject parent, string name, float x, float y, float z)
    {
        GameObject go = Make(name, x, y, z);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Depth is always 0.3. Buttons and panel backings get plain Colliders, and climbables, gems,
    /// the rock, the player and backdrops get CharacterControllers.
    /// </summary>
    static T Box<T>(GameObject go, float width, float height, bool trigger = false) where T : Collider, new()
    {
        T c = go.AddComponent<T>();
        c.size = new Vector3(width, height, 0.3f);
        c.isTrigger = trigger;
        return c;
    }

    static tk2dSprite Sprite(GameObject go, params string[] names)
    {
        tk2dSprite s = go.AddComponent<tk2dSprite>();
        // ToList copies the names. Where two are given, as for the music and sound switches, the
        // "on" sprite comes first.
        s.spriteNames = names.ToList();
        return s;
    }

    static GameObject Button(GameObject parent, string name, float x, float y, params string[] sprites)
    {
        GameObject go = Child(parent, name, x, y, -0.1f);
        Box<Collider>(go, 0.5f, 0.3f);
        // With no sprite names, the button's own name is its only sprite, so Button(panel,
        // "3Swipe", ...) shows the sprite 3Swipe.
        Sprite(go, sprites.Length > 0 ? sprites : new[] { name });
        return go;
    }

    static void MainCamera()
    {
        Make("Main Camera", 0, 0, -10, "MainCamera").AddComponent<Camera>().orthographicSize = 1.5f;
    }

    static GameObject FullScreenCover()
    {
        // At z -3 the black sprite is nearer the camera at z -10 than anything else built here, so
        // it covers the whole scene until FadeInOutFullScreen changes its colour.
        GameObject go = Make("FadeInOutFullScreen", 0, 0, -3);
        Sprite(go, "Black").color = Color.black;
        go.AddComponent<FadeInOutFullScreen>();
        return go;
    }

    static GameObject ControlPanelVariablesPrefab()
    {
        GameObject go = Make("ControlPanelVariables", 0, 0, 0);
        go.AddComponent<ControlPanelVariables>();
        return Engine.Prefab(go);
    }

    /// <summary>The options panel's switches, shared by the intro's panel and the pause panel.</summary>
    static GameObject OptionsPanel(string name, string tag, string backing, string fifth)
    {
        GameObject panel = Make(name, 0, 0, 0, tag);
        // The backing covers 1.6 by 2.6 of the 1.8 by 3 view, at z 0 behind every switch at -0.1.
        Box<Collider>(Child(panel, backing, 0, 0, 0), 1.6f, 2.6f);
        Button(panel, "1Music", 0, 0.9f, "Txt_MusicOn", "Txt_MusicOff");
        Button(panel, "2SFX", 0, 0.5f, "Txt_SfxOn", "Txt_SfxOff");
        Button(panel, "3Swipe", -0.3f, 0.1f);
        Button(panel, "4Touch", 0.3f, 0.1f);
        Sprite(Child(panel, "Check", -0.3f, 0.1f, -0.2f), "Check");
        Button(panel, fifth, -0.3f, -0.4f);
        // Only the intro panel, whose fifth button is 5Free, gets 6More. The pause panel's 5Quit
        // stands alone on the left.
        if (fifth == "5Free") Button(panel, "6More", 0.3f, -0.4f);
        Button(panel, "7Resume", 0, -0.9f);
        return Engine.Prefab(panel);
    }

    static void BuildIntro()
    {
        MainCamera();
        // One RevMobController per scene, handed to both IntroScript and InputEventHandler so they
        // share the same instance.
        RevMobController revMob = Make("RevMobController", 0, 0, 0).AddComponent<RevMobController>();

        GameObject controller = Make("IntroSceneController", 0, 0, 0);
        controller.AddComponent<AudioSource>();
        IntroScript intro = controller.AddComponent<IntroScript>();
        intro.m_goControlPanelVariables = ControlPanelVariablesPrefab();
        intro.m_csRevMobControlerScript = revMob;
        intro.m_acButtonToggle = new AudioClip("ButtonToggle");

        GameObject cover = FullScreenCover();

        GameObject input = Make("InputMgr", 0, 0, 0);
        InputEventHandler handler = input.AddComponent<InputEventHandler>();
        handler.m_goIntroSceneController = controller;
        handler.m_goFadeInOutFullScreen = cover;
        handler.m_csRevMobControlerScript = revMob;
        // The intro builds the same layout as the pause panel but leaves it untagged, with
        // OptionsBack as its backing.
        handler.m_goIntroOptions = OptionsPanel("IntroOptions", "Untagged", "OptionsBack", "5Free");
        input.AddComponent<InputMgr>().IEH = handler;

        GameObject background = Make("Background", 0, 0, 1);
        Sprite(background, "IntroBackground");
        background.AddComponent<Renderer>();
        background.AddComponent<FadeInScript>();
        BackgroundImage image = background.AddComponent<BackgroundImage>();
        image.m_t2IntroIOS = new Texture("IntroIOS");
        image.m_t2IntroANDROID = new Texture("IntroAndroid");

        GameObject title = Make("Title", 0, 0.9f, 0.5f);
        Sprite(title, "Title");
        title.AddComponent<FadeInScript>();

        // Each button starts 2 units left of its place; SlideIn brings it on screen.
        string[] buttons = { "PlayButton", "OptionsButton", "MoreButton", "FreeButton" };
        // The three arrays are read by the same index and must stay the same length. MoreButton,
        // for example, starts at x -0.4 - 2 = -2.4 and y -0.8, outside the visible -0.9..0.9.
        float[] xs = { 0, 0, -0.4f, 0.4f }, ys = { 0.1f, -0.3f, -0.8f, -0.8f };
        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject button = Make(buttons[i], xs[i] - 2, ys[i], 0);
            Box<Collider>(button, 0.6f, 0.3f);
            Sprite(button, buttons[i]);
            button.AddComponent<SlideIn>();
        }
    }

    /// <summary>A climbing object: a trigger the hero holds on to, scrolled by GameObjectPrefabController.</summary>
    static GameObject Climbable(string name, string tag, float height, float x, float y)
    {
        // The trigger is 0.15 wide at z 0.1, just behind the player at z 0. The tag groups single
        // and double forms, so RopeDouble is tagged Rope and both wall pieces are tagged Wall.
        GameObject go = Make(name, x, y, 0.1f, tag);
        Box<CharacterController>(go, 0.15f, height, true);
        go.AddComponent<GameObjectPrefabController>();
        Sprite(go, name);
        return go;
    }

    static GameObject Gem(string color)
    {
        // Name and tag are both Gem plus the colour, such as GemRed. The animated sprite is on
        // GemSprite, the gem's only child, which the tests reach with GetChild(0).
        GameObject gem = Make("Gem" + color, 0, 0, 0, "Gem" + color);
        Box<CharacterController>(gem, 0.15f, 0.3f, true);
        gem.AddComponent<FallingGems>();
        gem.AddComponent<AudioSource>();
        Child(gem, "GemSprite", 0, 0, 0).AddComponent<tk2dAnimatedSprite>().spriteNames.Add("Gem" + color);
        return Engine.Prefab(gem);
    }

    /// <summary>A scrolling backdrop of the given height, wide enough that a tap anywhere reaches it.</summary>
    static void Backdrop<T>(string name, float y, float z, float height) where T : MonoBehaviour, new()
    {
        GameObject go = Make(name, 0, y, z);
        Box<CharacterController>(go, 2, height);
        Sprite(go, name);
        go.AddComponent<T>();
    }

    static void BuildTemplate()
    {
        MainCamera();
        RevMobController revMob = Make("RevMobController", 0, 0, 0).AddComponent<RevMobController>();
        GameObject cover = FullScreenCover();

        GameObject world = Make("WorldController", 0, 0, 0);
        world.AddComponent<AudioSource>();
        WorldController wc = world.AddComponent<WorldController>();
        wc.m_goControlPanelVariables = ControlPanelVariablesPrefab();
        // A double piece is exactly twice the height of a single one: 0.65 and 1.3.
        const float single = 0.65f, twice = 1.3f;
        wc.m_goRopePrefab = Engine.Prefab(Climbable("Rope", "Rope", single, 0, 0));
        wc.m_goVinePrefab = Engine.Prefab(Climbable("Vine", "Vine", single, 0, 0));
        wc.m_goLadderPrefab = Engine.Prefab(Climbable("Ladder", "Ladder", single, 0, 0));
        wc.m_goRockWallPrefab = Engine.Prefab(Climbable("RockWall", "Wall", single, 0, 0));
        wc.m_goRopeDoublePrefab = Engine.Prefab(Climbable("RopeDouble", "Rope", twice, 0, 0));
        wc.m_goVineDoublePrefab = Engine.Prefab(Climbable("VineDouble", "Vine", twice, 0, 0));
        wc.m_goLadderDoublePrefab = Engine.Prefab(Climbable("LadderDouble", "Ladder", twice, 0, 0));
        wc.m_goRockWallDoublePrefab = Engine.Prefab(Climbable("RockWallDouble", "Wall", twice, 0, 0));
        GameObject rock = Make("FallingRockObstacle", 0, 0, 0, "FallingRockObstacle");
        Box<CharacterController>(rock, 0.15f, 0.15f, true);
        rock.AddComponent<FallingObstacleController>();
        rock.AddComponent<AudioSource>();
        Sprite(rock, "Rock");
        wc.m_goFallingRockObstaclePrefab = Engine.Prefab(rock);
        wc.m_goFallingGemRed = Gem("Red");
        wc.m_goFallingGemBlue = Gem("Blue");
        wc.m_goFallingGemGreen = Gem("Green");
        wc.m_acButtonToggle = new AudioClip("ButtonToggle");
        wc.m_goGameOptions = OptionsPanel("GameOptions", "GameOptions", "PauseColliderMenu", "5Quit");
        wc.m_csFadeInOutFullScreen = cover.GetComponent<FadeInOutFullScreen>();

        // The hero stands in lane 0 on a tall ladder that lasts until the first objects come down and
        // leaves him before it is removed below the screen, so a hero who stays on it falls.
        Climbable("Ladder", "Ladder", 2.1f, 0, 0.72f);
        // The start ladder, 2.1 high around y 0.72, reaches down to 0.72 - 1.05 = -0.33. That is
        // inside the top of the player's 0.4-high box around -0.5, which spans -0.7 to -0.3.
        GameObject player = Make("Player", 0, -0.5f, 0);
        Box<CharacterController>(player, 0.1f, 0.4f);
        player.AddComponent<tk2dAnimatedSprite>().spriteNames.Add("Hero");
        player.AddComponent<AudioSource>();
        HeroBehavior hero = player.AddComponent<HeroBehavior>();
        hero.m_goWorldController = world;
        hero.m_acJumpingSound = new AudioClip("Jumping");
        hero.m_acJumpingSound2 = new AudioClip("Jumping2");
        hero.m_acFallingSound = new AudioClip("Falling");
        hero.m_acClimbingSound = new AudioClip("Climbing");
        hero.m_acRockCollision = new AudioClip("RockCollision");
        wc.m_goHero = player;
        wc.m_csHeroScript = hero;

        GameObject scoreMenu = Make("ScoreMenu", 0, 0, 0);
        // The pause panel's backing is also named PauseColliderMenu, so a lookup by that name can
        // match either object.
        Box<Collider>(Child(scoreMenu, "PauseColliderMenu", 0, 0, 0), 1.6f, 2.4f);
        Child(scoreMenu, "CurrentScore", 0.3f, 0.5f, -0.1f).AddComponent<tk2dTextMesh>();
        Child(scoreMenu, "BestScore", 0.3f, 0.2f, -0.1f).AddComponent<tk2dTextMesh>();
        Button(scoreMenu, "ButtonRate", -0.4f, -0.3f);
        Button(scoreMenu, "ButtonPlay", 0.4f, -0.3f);
        Button(scoreMenu, "ButtonFree", -0.4f, -0.7f);
        Button(scoreMenu, "ButtonQuit", 0.4f, -0.7f);

        GameObject input = Make("InputManagerGame", 0, 0, 0);
        InputEventHandlerGame handler = input.AddComponent<InputEventHandlerGame>();
        handler.m_goPlayer = player;
        handler.m_csFadeInOutFullScreenScript = wc.m_csFadeInOutFullScreen;
        handler.m_csWorldController = wc;
        handler.m_csRevMobControllerScript = revMob;
        handler.m_goGameOptions = wc.m_goGameOptions;
        handler.m_goScoreMenu = Engine.Prefab(scoreMenu);
        input.AddComponent<InputManagerGame>().IEH = handler;
        // The world controller and the input handler refer to each other through
        // m_csInputEventHandler and m_csWorldController.
        wc.m_csInputEventHandler = handler;

        // The pause button sits at (0.7, 1.35) in the top right of the view. The larger 0.45 box,
        // which has no sprite, is centred on the same point 0.1 further from the camera.
        GameObject pause = Make("ButtonPause", 0.7f, 1.35f, -1);
        Box<Collider>(pause, 0.25f, 0.25f);
        Sprite(pause, "ButtonPause");
        Box<Collider>(Make("PauseColliderIcon", 0.7f, 1.35f, -0.9f), 0.45f, 0.45f);

        // Each pair tiles the screen while it scrolls and wraps at the z its script resets it to.
        Backdrop<ParallaxLayer>("ParallaxLayer", 0, 5, 6);
        // The 6-high ParallaxLayer tiles at y 0 and 3 cover -3..3 and 0..6. The 4-high BG tiles at
        // y 0 and 2 cover -2..2 and 0..4.
        Backdrop<ParallaxLayer>("ParallaxLayer", 3, 5, 6);
        Backdrop<ParallaxLayerBG>("ParallaxLayerBG", 0, 10, 4);
        Backdrop<ParallaxLayerBG>("ParallaxLayerBG", 2, 10, 4);

        foreach (string warning in new[] { "ReadyWarning", "ClimbWarning" })
        {
            // Both warnings start at x -1.0, just past the left edge at -0.9: ReadyWarning at y
            // 0.4 and ClimbWarning at 0.1, at z -2.
            GameObject go = Make(warning, -1.0f, warning == "ReadyWarning" ? 0.4f : 0.1f, -2);
            Sprite(go, warning);
            go.AddComponent<SlideInGameWarning>();
        }

        GameObject score = Make("ScoreText", -0.5f, 1.35f, -2);
        wc.m_meshScore = score.AddComponent<tk2dTextMesh>();
        score.AddComponent<GUITextPositon>();
    }
}
