/*
 * Registers a builder for each scene name and builds each scene as its scene file would: it
 * creates objects with small helpers, fills the public fields of the game's controllers and adds
 * listeners to their events. The engine calls a builder when the scene loads, and it sends Awake
 * only after the builder has returned, so every field set here is in place before any script
 * starts. World objects are placed in units around the camera and UI objects in screen pixels.
 * Register reads GameData.Instance, so the game data must be available when it runs.
 */
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

// Builds each scene as its scene file would: the objects, their field values and the listeners of their events.
// World objects stand in a 19.2 x 10.8 view around their camera position; UI objects stand at screen pixels.
public static class Scenes
{
    public static void Register()
    {
        // The splash scene is one object carrying a SplashScreenManager.
        Engine.scenes["splash"] = () => Object("SplashScreen").AddComponent<SplashScreenManager>();
        Engine.scenes["menu"] = Menu;
        Engine.scenes["about"] = About;
        Engine.scenes["reset"] = Reset;
        Engine.scenes["help"] = Help;
        // One builder per level, keyed by its scene's name; levels that share a scene write the
        // same key with a builder for that same scene.
        foreach (GameDataLevel level in GameData.Instance.levels)
        {
            GameScene scene = level.unlockedAnimal.gameScene;
            // scene is declared inside the loop, so each lambda captures its own GameScene.
            Engine.scenes[scene.sceneName] = () => Game(scene);
        }
    }

    static GameObject Object(string name, float x = 0, float y = 0, Component parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent ? parent.transform : null);
        // The position is set after parenting, so x and y are relative to the parent when one is
        // given.
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    static T Add<T>(string name, float x = 0, float y = 0, Component parent = null) where T : Component
    {
        return Object(name, x, y, parent).AddComponent<T>();
    }

    static T WithCollider<T>(string name, float x, float y, Component parent = null) where T : Component
    {
        GameObject gameObject = Object(name, x, y, parent);
        // The box collider, added before T, makes the object a target for world clicks and marks
        // it clickable in Host.Show.
        gameObject.AddComponent<BoxCollider2D>();
        return gameObject.AddComponent<T>();
    }

    static T Asset<T>(string name) where T : UnityEngine.Object { return Resources.Load<T>(name); }

    static AudioSource Sound(string name, string clip, Component parent = null)
    {
        AudioSource source = Add<AudioSource>(name, 0, 0, parent);
        source.clip = Asset<AudioClip>(clip);
        return source;
    }

    static T UI<T>(string name, float x, float y) where T : Component
    {
        // UI objects get a RectTransform when created, have no parent and are placed by world
        // position, which for them means screen pixels.
        var gameObject = new GameObject(name, typeof(RectTransform));
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject.AddComponent<T>();
    }

    static Button Button(string name, float x, float y, UnityAction onClick)
    {
        Image image = UI<Image>(name, x, y);
        // Each button is an Image carrying an Animator and a Button whose click listener is
        // onClick; the engine's click test only finds RectTransform objects with an interactable
        // Selectable.
        image.gameObject.AddComponent<Animator>();
        Button button = image.gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Camera Camera(bool proCamera)
    {
        Camera camera = Add<Camera>("Main Camera");
        // The camera stands at z -10 over the origin; an orthographic size of 5.4 shows 10.8 units
        // of height, so a 16:9 screen shows 19.2 units across.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.orthographicSize = 5.4f;
        if (proCamera) camera.gameObject.AddComponent<ProCamera2D>();
        return camera;
    }

    static StandaloneInputModule InputModules(out VirtualInputModule virtualInputModule)
    {
        // One EventSystem object carries both input modules; the virtual one is returned through
        // out so callers can store both.
        StandaloneInputModule standalone = Add<StandaloneInputModule>("EventSystem");
        virtualInputModule = standalone.gameObject.AddComponent<VirtualInputModule>();
        return standalone;
    }

    static AnimationCurve Linear() { return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)); }

    static void Menu()
    {
        Camera(true);
        UI<VirtualCursor>("VirtualCursor", 960, 540);
        MenuController menu = Add<MenuController>("MenuController");
        // The out argument writes straight into the menu's field.
        menu.standaloneInputModule = InputModules(out menu.virtualInputModule);
        menu.animationCurve = Linear();
        menu.activeButtonAnimator = Asset<RuntimeAnimatorController>("ActiveButton");
        menu.persistentAudioSource = Add<AudioSource>("PersistentAudio", 0, 0, menu);
        menu.audioOpenScene = Asset<AudioClip>("OpenScene");
        menu.versionText = UI<Text>("Version", 1800, 40);
        menu.closeButton = Button("Close", 1860, 1020, menu.CloseApp);
        Button("About", 1860, 900, menu.OpenAbout);
        Button("Reset", 1860, 780, menu.OpenReset);
        List<GameDataLevel> levels = GameData.Instance.levels;
        for (int i = 0; i < levels.Count; i++)
        {
            HiddenObjectType type = levels[i].unlockedAnimal;
            // Animals stand 6 units apart from x -6, so three levels give -6, 0 and 6, all within
            // the 9.6-unit half width of the view.
            MenuAnimal animal = WithCollider<MenuAnimal>(type.name, -6 + 6 * i, 0);
            animal.hiddenObjectType = type;
            animal._animator = animal.gameObject.AddComponent<Animator>();
            animal._spriteRenderer = animal.gameObject.AddComponent<SpriteRenderer>();
            // The question mark is a child one unit above its animal.
            animal.questionMark = Object(type.name + " QuestionMark", 0, 1, animal);
            animal.audioUnlock = Sound(type.name + " Unlock", "Unlock", animal);
        }
        // Levels that share a GameScene get only one scene button, in the order their first level
        // appears.
        GameScene[] scenes = levels.Select(l => l.unlockedAnimal.gameScene).Distinct().ToArray();
        for (int i = 0; i < scenes.Length; i++)
        {
            // Scene buttons stand at y -3.5 from x -3 in steps of 6: two scenes give -3 and 3.
            MenuSceneButton button = WithCollider<MenuSceneButton>(scenes[i].name + " Scene", -3 + 6 * i, -3.5f);
            button.gameScene = scenes[i];
            button._animator = button.gameObject.AddComponent<Animator>();
            button.checkMark = Object(scenes[i].name + " CheckMark", 0, 1, button);
            button.exclamationMark = Object(scenes[i].name + " ExclamationMark", 0, 1, button);
        }
        LeafAnimation leaves = Add<LeafAnimation>("Leaves", 0, 4);
        // Three leaves 2 units apart, at local x -2, 0 and 2 under the Leaves object at y 4.
        for (int i = 0; i < 3; i++) Add<SpriteRenderer>("Leaf " + i, -2 + 2 * i, 0, leaves);
    }

    static void About()
    {
        AboutScreenController about = Add<AboutScreenController>("AboutScreen");
        about.versionText = UI<Text>("Version", 960, 540);
        about.appleTVMenuHelp = Object("AppleTVMenuHelp");
        // A close button in the top-left corner at pixels 60, 1020 calls the about screen's Close.
        Button("Close", 60, 1020, about.Close);
    }

    static void Reset()
    {
        ResetScreenController reset = Add<ResetScreenController>("ResetScreen");
        Button("ResetProgress", 960, 400, reset.ResetProgress);
        Button("Close", 60, 1020, reset.Close);
    }

    static void Help()
    {
        Camera(false);
        HelpScreenController help = Add<HelpScreenController>("HelpScreen");
        help.standaloneInputModule = InputModules(out help.virtualInputModule);
        ShiftPuzzle puzzle = Add<ShiftPuzzle>("ShiftPuzzle");
        // A 3 × 3 grid holds 9 cells, but only 8 tiles are made, with final positions 0 to 7.
        puzzle.columns = puzzle.rows = 3;
        puzzle.tileSpacing = 1.5f;
        puzzle.animationCurve = Linear();
        puzzle.showLastImageWhenCompleted = true;
        for (int i = 0; i < 8; i++) Add<SpriteRenderer>("Tile " + i, 0, 0, puzzle).gameObject.AddComponent<ShiftPuzzleTile>().finalPosition = i;
        // Finishing the puzzle calls the help screen's Completed.
        puzzle.onComplete.AddListener(help.Completed);
        help.shiftPuzzle = puzzle;
        help.closeButton = Button("Close", 60, 1020, help.BackToGame);
        // Both the close and the completed button lead back to the game through BackToGame.
        help.completedButton = Button("Completed", 200, 1020, help.BackToGame);
        help.africaBackground = Object("AfricaBackground");
        help.arcticBackground = Object("ArcticBackground");
        help.forestBackground = Object("ForestBackground");
        help.seaBackground = Object("SeaBackground");
        help.jungleBackground = Object("JungleBackground");
        help.frames.Add(Object("Frame"));
        help.audioBackToMenuCompleted = Asset<AudioClip>("BackToGameCompleted");
        help.audioBackToMenuUncompleted = Asset<AudioClip>("BackToGameUncompleted");
        help.appleTVMenuHelp = Object("AppleTVMenuHelp");
    }

    static void Game(GameScene scene)
    {
        // A game scene uses ProCamera2D like the menu, while the help scene's camera has none.
        Camera(true);
        CameraPositions positions = Add<CameraPositions>("CameraPositions");
        // The four camera positions are one view apart: left and right by the view width of 19.2,
        // top by the view height of 10.8.
        CameraPosition center = Add<CameraPosition>("Position Center", 0, 0, positions);
        CameraPosition left = Add<CameraPosition>("Position Left", -19.2f, 0, positions);
        CameraPosition right = Add<CameraPosition>("Position Right", 19.2f, 0, positions);
        CameraPosition top = Add<CameraPosition>("Position Top", 0, 10.8f, positions);
        center.positionLeft = left;
        center.positionRight = right;
        center.positionTop = top;
        // The chained assignment points each outer position back to the centre; the outer
        // positions are not linked to one another.
        left.positionRight = right.positionLeft = top.positionDown = center;
        // The input modules are made here and handed to the UIController further down.
        StandaloneInputModule standalone = InputModules(out VirtualInputModule virtualInputModule);

        GameController game = Add<GameController>("GameController");
        // The host's options are copied into controller fields before any Awake runs, because the
        // engine wakes objects only after the builder returns.
        game.showFpsDisplay = Host.showFps;
        game.fpsDisplay = UI<FPSDisplay>("FPSDisplay", 100, 60);
        game.fpsDisplay.label = game.fpsDisplay.gameObject.AddComponent<Text>();
        game.helpMarker = Add<HelpMarker>("HelpMarker");
        game.helpMarker.graphics = Add<SpriteRenderer>("HelpMarker Graphics", 0, 0, game.helpMarker);
        game.helpMarker.movementDuration = 1;

        QuestController quests = Add<QuestController>("QuestController");
        quests.webGlDemo = Host.webGlDemo;
        quests.foundAudio = Add<AudioSource>("FoundAudio").gameObject.AddComponent<AudioPlayRandom>();
        // Loads the clips "Found 1" to "Found 3" into the random player's list.
        for (int i = 1; i <= 3; i++) quests.foundAudio.audioClips.Add(Asset<AudioClip>("Found " + i));
        quests.foundAudioAll = Sound("FoundAll", "FoundAll");
        quests.audioQuestCompleted = Sound("QuestCompleted", "QuestCompleted");
        quests.audioQuestActivated = Sound("QuestActivated", "QuestActivated");

        SpriteSorter scenery = Add<SpriteSorter>("Scenery");
        // Only animals unlocked by levels of this scene are placed, in level order.
        HiddenObjectType[] animals = GameData.Instance.levels.Select(l => l.unlockedAnimal).Where(t => t.gameScene == scene).ToArray();
        for (int a = 0; a < animals.Length; a++)
        {
            HiddenObjectType type = animals[a];
            // The first animal is placed on the left (side -1) and every later one on the right
            // (side 1).
            float side = a == 0 ? -1 : 1;
            QuestAssigner assigner = WithCollider<QuestAssigner>(type.name, 6 * side, -1);
            assigner.type = type;
            assigner.cameraPosition = center;
            // A child one unit above the animal marks where its question mark goes.
            assigner.questionMarkPosition = Object(type.name + " QuestionMarkPosition", 0, 1, assigner).transform;
            assigner.audioQuestAssigned = Asset<AudioClip>(type.name + " Assigned");
            assigner.audioQuestCompleted = Asset<AudioClip>(type.name + " Completed");

            QuestLabel label = WithCollider<QuestLabel>(type.name + " Label", 6 * side, 2.5f);
            label.type = type;
            label.bubbleRenderer = Add<SpriteRenderer>(type.name + " Bubble", 0, 0, label);
            label.iconRenderer = Add<SpriteRenderer>(type.name + " Icon", -0.5f, 0, label);
            label.okButtonRenderer = Add<SpriteRenderer>(type.name + " OK", 0.8f, 0, label);
            label.textMesh = Add<TextMesh>(type.name + " Count", 0.3f, 0, label);

            for (int i = 0; i < 6; i++)
            {
                // Six objects per animal along y -4.2, starting 1.5 units from the centre in steps
                // of 1.4: for side -1 that gives x -1.5, -2.9, up to -8.5.
                HiddenObject hidden = WithCollider<HiddenObject>(type.name + " Object " + i, side * (1.5f + 1.4f * i), -4.2f);
                hidden.type = type;
                hidden.index = i;
                Add<SpriteRenderer>(type.name + " Object " + i + " Sprite", 0, 0, hidden);
            }

            Kvitky flowers = Add<Kvitky>(type.name + " Flowers", 6 * side, 4.5f, scenery);
            for (int i = 0; i < 3; i++)
            {
                // Three flowers at local x -1, 0 and 1, each with an Animator added to the
                // flowers' list.
                SpriteRenderer flower = Add<SpriteRenderer>(type.name + " Flower " + i, i - 1, 0, flowers);
                flowers.animators.Add(flower.gameObject.AddComponent<Animator>());
            }
            DotsAnimation dots = Add<DotsAnimation>(type.name + " Dots", 3 * side, 4.5f, scenery);
            // Four dots 0.5 units apart from the dots' origin.
            for (int i = 0; i < 4; i++) Add<SpriteRenderer>(type.name + " Dot " + i, 0.5f * i, 0, dots);
            // Completing this animal's quest calls the flowers' Completed and the dots' Activate.
            assigner.onComplete.AddListener(flowers.Completed);
            assigner.onComplete.AddListener(dots.Activate);
        }

        UIController ui = Add<UIController>("UIController");
        // The cheat button is always built; only this flag is passed on.
        ui.enableCheatButton = Host.cheats;
        ui.standaloneInputModule = standalone;
        ui.virtualInputModule = virtualInputModule;
        // Camera buttons sit at the screen edges: left and right at mid height, top and bottom at
        // x 960.
        ui.leftButton = Button("Left", 60, 540, ui.MoveCameraLeft);
        ui.rightButton = Button("Right", 1860, 540, ui.MoveCameraRight);
        ui.topButton = Button("Top", 960, 1020, ui.MoveCameraTop);
        ui.downButton = Button("Down", 960, 60, ui.MoveCameraDown);
        ui.closeButton = Button("Close", 60, 1020, ui.OpenMenu);
        // The close and completed buttons both open the menu.
        ui.completedButton = Button("Completed", 200, 1020, ui.OpenMenu);
        ui.helpButton = Button("Help", 1860, 1020, ui.OpenHelp);
        ui.cheatButton = Button("Cheat", 1860, 880, ui.FindAllObjects);
        ui.normalButtonAnimator = Asset<RuntimeAnimatorController>("NormalButton");
        ui.activeButtonAnimator = Asset<RuntimeAnimatorController>("ActiveButton");
        ui.promoPanel = Object("PromoPanel");
        ui.counter = UI<CanvasGroup>("Counter", 1700, 60);
        ui.counterLabel = UI<Text>("Counter Label", 1700, 60);
        ui.counterIcon = UI<Image>("Counter Icon", 1640, 60);
        ui.doubleClickHelp = Object("DoubleClickHelp");
        ui.appleTVControllerLeft = Object("AppleTVControllerLeft");
        ui.appleTVControllerRight = Object("AppleTVControllerRight");
        ui.appleTVMenuHelp = Object("AppleTVMenuHelp");
        // The curve rises from 0 to 1 at its midpoint and falls back to 0.
        ui.foundAnimationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        ui.audioBackToMenuCompleted = Asset<AudioClip>("BackToMenuCompleted");
        ui.audioBackToMenuUncompleted = Asset<AudioClip>("BackToMenuUncompleted");
    }
}
