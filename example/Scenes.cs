/*
 * Builds each scene in code. Register files a builder under each name in Host.scenes, and that
 * builder logs the scene and creates its objects. Builders create GameObjects through Make, which
 * sets the name, tag and parent, then add components, fill their public fields and hook up button
 * listeners, so everything is wired before any Start runs. Shared pieces, namely the music with
 * its fader, an event system and the instructions screen, come from helpers that each scene calls
 * afresh, since a load removes the previous scene's root objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cakeslice;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scenes, built from the game's classes and wired as Unity's inspector would. Clips and
/// textures are blank placeholders; prefabs are objects outside the scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These names are the keys that scene loads use; start_menu is the one Program loads first.
    /// </summary>
    public static void Register()
    {
        Register("start_menu", StartMenu);
        Register("transition", Transition);
        Register("main", Level);
    }

    static void Register(string name, Action build)
    {
        // Assigning by key replaces an earlier builder of the same name instead of throwing.
        Host.scenes[name] = () =>
        {
            Console.WriteLine("scene " + name);
            build();
        };
    }

    public static void StartMenu()
    {
        // Music comes first so that its fader can be handed to StartMenuController. PlayerData and
        // Settings are tagged root objects, which scripts find with FindGameObjectWithTag.
        // BackgroundMusicController reads PlayerData in Start, which Host.Frame runs only after
        // the build, so creating PlayerData after the music still works.
        FaderController fader = Music();
        Make("PlayerData", "PlayerData").AddComponent<PlayerData>();
        Settings settings = Make("Settings", "Settings").AddComponent<Settings>();
        EventSystem eventSystem = Events();

        GameObject startMenu = Make("StartMenu");
        Canvas startCanvas = startMenu.AddComponent<Canvas>();
        startMenu.AddComponent<StartMenuController>().fader = fader;
        Button levels = MakeButton("Levels", startMenu);
        Button instructions = MakeButton("Instructions", startMenu);
        // The first button is also selected at once, so submit clicks Levels without any earlier
        // selection.
        eventSystem.SetSelectedGameObject(eventSystem.firstSelectedGameObject = levels.gameObject);

        GameObject selector = Make("LevelSelector");
        // The selector canvas starts disabled and stays hidden until opened.
        selector.AddComponent<Canvas>().enabled = false;
        LevelSelectorController levelSelector = selector.AddComponent<LevelSelectorController>();
        levelSelector.startMenuController = startMenu.GetComponent<StartMenuController>();
        levelSelector.settings = settings;
        levelSelector.buttonHolder = Make("LevelButtons", null, selector);
        // Templates are made with no parent and marked as prefabs. They stay out of the scene,
        // Host.Find cannot reach them, and they run nothing until instantiated.
        levelSelector.buttonTemplate = Host.Prefab(MakeButton("Level", null).gameObject);
        levelSelector.completedButtonTemplate = Host.Prefab(MakeButton("CompletedLevel", null).gameObject);
        levelSelector.backButton = MakeButton("LevelsBack", selector, levelSelector.back);
        levelSelector.eventSystem = eventSystem;
        levelSelector.levelsButton = levels.gameObject;
        // The listener captures the start canvas, so opening the selector is told which canvas it
        // came from.
        levels.onClick.AddListener(() => levelSelector.open(startCanvas));

        InstructionsController instructionsScreen = Instructions(eventSystem, instructions.gameObject);
        instructions.onClick.AddListener(() => instructionsScreen.open(startCanvas));
    }

    public static void Transition()
    {
        GameObject transition = Make("Transition");
        transition.AddComponent<Canvas>();
        TransitionController controller = transition.AddComponent<TransitionController>();
        controller.levelTitle = Make("Title", null, transition).AddComponent<Text>();
        controller.levelDescription = Make("Description", null, transition).AddComponent<Text>();
        controller.startObject = MakeButton("Start", transition, controller.Begin).gameObject;
        controller.returnObject = MakeButton("Return", transition, controller.Return).gameObject;
        controller.Fader = Make("Fader", null, transition);
        controller.Fader.AddComponent<Image>().enabled = false;
        controller.Fader.AddComponent<AudioSource>();
        // Each scene makes its own EventSystem, because the previous scene's one is removed with
        // the load.
        controller.eventSystem = Events();
        controller.cursor = new Texture2D(32, 32) { name = "cursor" };
        controller.titleTextMinColour = new Color(1, 0.8f, 0.4f, 1);
        controller.titleTextMaxColour = new Color(1, 1, 1, 1);
    }

    public static void Level()
    {
        FaderController fader = Music();
        EventSystem eventSystem = Events();
        GameObject camera = Make("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<OutlineEffect>();
        Make("Player", "Player").transform.position = new Vector3(0, 1, 0);
        Make("Arm", "Arm").AddComponent<Animator>();
        GameObject thumbsArm = Make("ThumbsArm");
        thumbsArm.transform.localEulerAngles = new Vector3(280, -85.75f, -78.6f);
        GameObject endPosition = Make("EndPosition");
        endPosition.transform.position = new Vector3(0, 11, -4);

        GameObject loudspeakerObject = Make("Loudspeaker");
        loudspeakerObject.AddComponent<AudioSource>();
        Loudspeaker loudspeaker = loudspeakerObject.AddComponent<Loudspeaker>();
        loudspeaker.positiveAnswers = Lines("Lovely croissant!", "Spot on!");
        loudspeaker.negativeAnswers = Lines("That's not the order.", "Wrong croissant!");
        loudspeaker.positiveEnding = Lines("Shift complete!", "Well done, baker!");
        loudspeaker.negativeEnding = Lines("You ran out of strength.", "The line has stopped.");
        loudspeaker.runningLate = Lines("Hurry up!", "Orders are waiting!");
        loudspeaker.positiveColor = new Color(0, 1, 0, 1);
        loudspeaker.negativeColor = new Color(1, 0, 0, 1);
        Make("LoudspeakerText", "LoudspeakerText").AddComponent<Text>().enabled = false;
        Make("LoudspeakerBackground", "LoudspeakerBackground").AddComponent<Image>().enabled = false;
        Text endText = Make("EndText").AddComponent<Text>();
        endText.enabled = false;
        Make("EndBackground", "EndBackground").AddComponent<Image>().enabled = false;

        // GameController.Start overwrites healthDecayFactor from the tagged Settings object. This
        // scene therefore depends on the Settings object carried from the start menu, and the
        // factor is left unset here.
        GameController gameController = Make("GameController", "GameController").AddComponent<GameController>();
        gameController.loudspeaker = loudspeaker;
        gameController.endText = endText;
        gameController.fader = fader;

        GameObject lazySusan = Make("LazySusan");
        lazySusan.AddComponent<AudioSource>();
        LazyController lazyController = lazySusan.AddComponent<LazyController>();
        lazyController.gears = Clip("gears", 2);
        lazyController.click = Clip("click", 0.2f);
        lazyController.susan = Make("Susan", null, lazySusan);
        // The three rotations sit beside the three machines built below, which are children of the
        // susan object.
        lazyController.rotations = new List<Vector3> { new Vector3(0, 360, 0), new Vector3(0, 120, 0), new Vector3(0, 240, 0) };
        GameObject lever = Make("Lever", null, lazySusan);
        lever.AddComponent<LazyInteractable>();
        lever.AddComponent<Animation>();
        lever.AddComponent<MeshRenderer>().materials = Materials();
        lever.AddComponent<Outline>();
        // ToList runs the Select once. Left lazy, each pass over machines would build a fresh set
        // of machines and buttons.
        lazyController.machines = new[] { "Oven", "Chocolate", "Ham" }.Select(name =>
        {
            GameObject machine = Machine(name, lazyController.susan);
            machine.AddComponent<Animation>();
            GameObject button = Make(name + "Button", null, machine);
            button.AddComponent<AudioSource>().clip = Clip("press", 0.5f);
            button.AddComponent<MeshRenderer>().materials = Materials();
            button.AddComponent<interactable>();
            return machine;
        }).ToList();

        GameObject press = Machine("Press", null);
        press.AddComponent<Animator>().speed = 0;
        GameObject pressButton = Make("PressButton", null, press);
        pressButton.AddComponent<InteractableV2>();
        pressButton.AddComponent<AudioSource>().clip = Clip("press", 0.5f);

        GameObject receptacle = Make("Receptacle", "Receptacle");
        receptacle.AddComponent<Collider>();
        receptacle.AddComponent<Receptacle>();
        GameObject exitButton = Make("ExitButton");
        exitButton.AddComponent<Animation>();
        exitButton.AddComponent<ExitButton>();
        Make("ExitButtonMesh", null, exitButton).AddComponent<MeshRenderer>().materials = Materials();
        GameObject endOfLifeButton = Make("EndOfLifeButton");
        endOfLifeButton.AddComponent<Animation>();
        endOfLifeButton.AddComponent<AudioSource>().clip = Clip("lift", 3);
        Make("EndOfLifeButtonMesh", null, endOfLifeButton).AddComponent<MeshRenderer>().materials = Materials();
        EndOfLifeButton endOfLife = endOfLifeButton.AddComponent<EndOfLifeButton>();
        endOfLife.endPosition = endPosition.transform;
        endOfLife.thumbsArm = thumbsArm;
        endOfLife.congratulations = Clip("congratulations", 2);
        GameObject killer = Make("Killer");
        killer.AddComponent<Killer>();
        killer.AddComponent<Collider>();
        // Two loose croissants are in the scene. For example, enter Oven Croissant1 sends the
        // Oven's Ingredient an OnTriggerEnter with this collider, and the Croissant tag makes it
        // take the croissant.
        Croissant("Croissant1");
        Croissant("Croissant2");

        GameObject pause = Make("Pause", "Pause");
        Canvas pauseCanvas = pause.AddComponent<Canvas>();
        // The pause canvas starts hidden. press Cancel lets PauseController show it and set
        // Time.timeScale to 0, after which Host.Frame advances time by 0 per frame until Cancel is
        // pressed again.
        pauseCanvas.enabled = false;
        pause.AddComponent<PauseController>();
        Button pauseInstructions = MakeButton("PauseInstructions", pause);
        InstructionsController instructionsScreen = Instructions(eventSystem, pauseInstructions.gameObject);
        pauseInstructions.onClick.AddListener(() => instructionsScreen.open(pauseCanvas));
    }

    static GameObject Make(string name, string tag = null, GameObject parent = null)
    {
        // A null tag becomes Untagged, and a null parent leaves the object at the root.
        GameObject gameObject = new GameObject(name) { tag = tag ?? "Untagged" };
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    static Button MakeButton(string name, GameObject parent, Action onClick = null)
    {
        Button button = Make(name, null, parent).AddComponent<Button>();
        // The label is a child named after the button; for example, LevelsText reads Levels.
        Make(name + "Text", null, button.gameObject).AddComponent<Text>().text = name;
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The background music, playing as on awake, with the screen's fader as its child.
    /// </summary>
    static FaderController Music()
    {
        GameObject music = Make("BackgroundMusic", "BackgroundMusic");
        AudioSource source = music.AddComponent<AudioSource>();
        // With loop set, isPlaying stays true after Play, so the 120 s length never ends it.
        source.clip = Clip("music", 120);
        source.loop = true;
        source.Play();
        music.AddComponent<BackgroundMusicController>();
        GameObject fader = Make("Fader", null, music);
        fader.AddComponent<Image>().enabled = false;
        return fader.AddComponent<FaderController>();
    }

    static EventSystem Events()
    {
        return Make("EventSystem").AddComponent<EventSystem>();
    }

    static InstructionsController Instructions(EventSystem eventSystem, GameObject instructionsButton)
    {
        // The screen is hidden until opened. The same builder serves the start menu and the pause
        // menu, each given the button that opens it.
        GameObject screen = Make("InstructionsScreen");
        screen.AddComponent<Canvas>().enabled = false;
        InstructionsController instructions = screen.AddComponent<InstructionsController>();
        instructions.eventSystem = eventSystem;
        instructions.instructionsButton = instructionsButton;
        instructions.titleTextMinColour = new Color(1, 0.8f, 0.4f, 1);
        instructions.titleTextMaxColour = new Color(1, 1, 1, 1);
        Make("InstructionsText", null, screen).AddComponent<Text>().text = "Click a machine to use the croissant in it. Turn the lazy Susan with the lever.";
        MakeButton("InstructionsBack", screen, instructions.back);
        return instructions;
    }

    static GameObject Machine(string name, GameObject parent)
    {
        GameObject machine = Make(name, null, parent);
        // Each machine's product is a prefab croissant, named BakedCroissant for the oven and name
        // plus Croissant otherwise, such as HamCroissant. It keeps the Croissant tag, so converted
        // croissants are still taken by other machines and by the receptacle.
        machine.AddComponent<Ingredient>().product = Host.Prefab(Croissant(name == "Oven" ? "BakedCroissant" : name + "Croissant"));
        return machine;
    }

    static GameObject Croissant(string name)
    {
        GameObject croissant = Make(name, "Croissant");
        croissant.AddComponent<Collider>();
        return croissant;
    }

    static List<PlayerVoiceItem> Lines(params string[] texts)
    {
        // Each line's sound is a 1.5 s clip named after its text.
        return texts.Select(text => new PlayerVoiceItem { text = text, sound = Clip(text, 1.5f) }).ToList();
    }

    static AudioClip Clip(string name, float length)
    {
        // length is what AudioSource.isPlaying counts from Play. A 0.5 s press clip reports
        // playing for about 25 frames of 0.02 s at normal time scale.
        return new AudioClip { name = name, length = length };
    }

    static Material[] Materials()
    {
        // Each call builds new Materials, so no two renderers share one.
        return new[] { new Material { name = "Button" }, new Material { name = "Outline" } };
    }
}
