/*
 * xUnit tests that build whole scenes through Host and check what the player would see and what
 * gets saved. Each test loads scenes, advances simulated seconds with Host.Run, and acts on
 * objects found by name: clicks, button presses, menu navigation and trigger messages. It then
 * asserts on component state and on playerData.json. Test parallelization is off for the assembly
 * because GameObject.all, Time, Input and EventSystem.current are static and shared by every test.
 * Load queues a scene and runs a short stretch so it takes effect. PlayLevel builds on Load by
 * filling Settings in the menu before loading main.
 */
using System.IO;
using System.Linq;
using cakeslice;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes in the stand-in's frame loop through the host calls that its commands
/// make. Each test saves to a folder of its own.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test starts after Host.Reset with an
    /// empty temporary save folder and freshly registered scenes.
    /// </summary>
    public GameTests()
    {
        Host.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Scenes.Register();
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // LoadScene only records a pending scene, so a short run is needed before anything in the
        // new scene can be found.
        Host.Run(0.04f);
    }

    /// <summary>
    /// The default factor of 0 keeps health from running down. The menu is loaded first so that the
    /// Settings object exists to be filled, and the main scene reads the level from it.
    /// </summary>
    static void PlayLevel(float healthDecayFactor = 0)
    {
        Load("start_menu");
        Get<Settings>("Settings").levelCode = "1";
        Get<Settings>("Settings").healthDecayFactor = healthDecayFactor;
        Load("main");
    }

    static void Save(PlayerSaveData data)
    {
        // Writes the file directly, so a test calls this before the scene that reads player data
        // is loaded.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "playerData.json"), JsonUtility.ToJson(data));
    }

    static GameObject Find(string name) => Host.Find(name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// Found by tag rather than name because a test renames the kept object.
    /// </summary>
    static PlayerData Player => GameObject.FindGameObjectWithTag("PlayerData").GetComponent<PlayerData>();
    static GameObject Selected => EventSystem.current.currentSelectedGameObject;
    /// <summary>
    /// Each entry is the button's name plus its label, such as "CompletedLevel(Clone) 1". Buttons
    /// on inactive objects are left out.
    /// </summary>
    static string[] LevelButtons => Find("LevelButtons").GetComponentsInChildren<Button>().Select(b => b.name + " " + b.gameObject.GetComponentInChildren<Text>().text).ToArray();

    static void Shown(string shown, string hidden)
    {
        // A screen counts as shown when its Canvas component is enabled, whatever the object's
        // active flag is.
        Assert.True(Get<Canvas>(shown).enabled);
        Assert.False(Get<Canvas>(hidden).enabled);
    }

    static void Click(string name)
    {
        Host.Click(Find(name));
        // Each input helper runs one frame so that the handlers' effects are in place for the next
        // assertion.
        Host.Frame();
    }

    static void Press(string button)
    {
        Host.Press(button);
        Host.Frame();
    }

    static void Enter(string name, string other)
    {
        // Imitates a physics contact by calling OnTriggerEnter with the other object's Collider.
        // If no behaviour takes the message, it is only logged.
        Find(name).SendMessage("OnTriggerEnter", Get<Collider>(other));
        Host.Frame();
    }

    [Fact]
    public void LevelSelectorListsCompletedLevelsAndTheNextAndCloses()
    {
        // A latestCode of 3 lists levels 1 to 3 as completed and adds only level 4 as the next
        // one.
        Save(new PlayerSaveData { latestCode = "3" });
        Load("start_menu");
        Click("Levels");
        Shown("LevelSelector", "StartMenu");
        Assert.Equal(new[] { "CompletedLevel(Clone) 1", "CompletedLevel(Clone) 2", "CompletedLevel(Clone) 3", "Level(Clone) 4" }, LevelButtons);
        // Cancel closes the selector the same way the LevelsBack button does.
        Press("Cancel");
        Shown("StartMenu", "LevelSelector");
        Click("Levels");
        Click("LevelsBack");
        Shown("StartMenu", "LevelSelector");
        // Focus goes back to the button that opened the selector.
        Assert.Same(Find("Levels"), Selected);
    }

    [Fact]
    public void ProgressOnlyMovesForwardSetsMilestonesByIndexAndEasyModeReadsTheEasyFile()
    {
        Load("start_menu");
        LevelSelectorController selector = Get<LevelSelectorController>("LevelSelector");
        PlayerSaveData saved = Player.playerData;
        // Each row gives the code reported as last completed, the expected latestCode, and the
        // expected flags in the order first, fifth, all-main, bonus. Row ("2", "5", "0000") shows
        // that an earlier code leaves latestCode at 5. Because the flags are cleared for every
        // row, only the flag for that code is set: 1, 5, 8 and "end" each set one, and 6 sets
        // none.
        foreach ((string code, string latest, string milestones) in new[] { ("1", "1", "1000"), ("5", "5", "0100"), ("2", "5", "0000"), ("6", "6", "0000"), ("8", "8", "0010"), ("end", "end", "0001") })
        {
            (saved.firstCampaignComplete, saved.fifthCampaignComplete, saved.allMainLevelsComplete, saved.bonusComplete) = (false, false, false, false);
            Player.lastCompletedLevel = code;
            selector.InitLevels();
            Assert.Equal((latest, milestones), (saved.latestCode, string.Concat(new[] { saved.firstCampaignComplete, saved.fifthCampaignComplete, saved.allMainLevelsComplete, saved.bonusComplete }.Select(m => m ? 1 : 0))));
        }
        // The last row's progress has already reached the save file.
        Assert.Contains("\"latestCode\":\"end\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerData.json")));

        // In easy mode, launching level 1 takes its decay factor, 0.002, from the easy level data.
        saved.easyMode = true;
        selector.InitLevels();
        selector.launchLevel(1);
        Assert.Equal(0.002f, Get<Settings>("Settings").healthDecayFactor);
    }

    [Fact]
    public void LevelButtonsNavigateInRowsOfFour()
    {
        Save(new PlayerSaveData { latestCode = "6" });
        Load("start_menu");
        Click("Levels");
        // Seven buttons sit in rows of four (1-4, then 5-7). Up from 5 reaches 1 in the same
        // column, right gives 2, down from 2 gives 6, and down from the last row leaves the grid
        // for LevelsBack.
        foreach (string step in new[] { "up 5", "up 1", "right 2", "down 6", "down LevelsBack" })
        {
            Host.Navigate(step.Split(' ')[0]);
            Assert.Equal(step.Split(' ')[1], Selected.GetComponentInChildren<Text>().text);
        }
    }

    [Fact]
    public void LaunchingALevelFillsTheSettingsAndLoadsTheTransition()
    {
        Load("start_menu");
        Click("Levels");
        // With nothing saved, only level 1 is listed, so a single step up selects it.
        Host.Navigate("up");
        Host.Submit();
        Settings settings = Get<Settings>("Settings");
        Assert.Equal(("First Shift", "main", "1", 0f), (settings.levelName, settings.scene, settings.levelCode, settings.healthDecayFactor));
        Host.Run(8);
        Assert.NotNull(Find("Transition"));
        // Assert.True goes through Object's bool conversion, so this checks that Settings was not
        // destroyed by the scene change.
        Assert.True(settings);
    }

    [Fact]
    public void BriefingTypesTheDescriptionThenBeginsOrReturns()
    {
        Load("start_menu");
        Settings settings = Get<Settings>("Settings");
        (settings.levelName, settings.description, settings.scene) = ("First Shift", "Bake it.\nSend it.", "main");
        Load("transition");
        Assert.Equal("First Shift", Get<Text>("Title").text);
        // The description is typed out letter by letter, so just after loading only the first
        // letter shows and Start stays hidden.
        Assert.Equal("B", Get<Text>("Description").text);
        Assert.False(Find("Start").activeSelf);
        Host.Run(1);
        Assert.Equal("Bake it.\nSend it.", Get<Text>("Description").text);
        Assert.Same(Find("Start"), Selected);
        Click("Return");
        Host.Run(4);
        // Returning destroys this Settings. The menu that comes back builds a new one, which is
        // why the lines below look it up again.
        Assert.False(settings);
        Assert.NotNull(Find("StartMenu"));

        Get<Settings>("Settings").description = "Bake it.";
        Get<Settings>("Settings").scene = "main";
        Load("transition");
        // Action skips the typing and shows the full text and the Start button at once.
        Press("Action");
        Assert.Equal("Bake it.", Get<Text>("Description").text);
        Assert.True(Find("Start").activeSelf);
        Click("Start");
        Host.Run(4);
        // LazySusan existing shows that the main scene has loaded.
        Assert.NotNull(Find("LazySusan"));
    }

    [Fact]
    public void InstructionsOpenFromMenuAndPauseAndCloseBackToTheirButton()
    {
        Load("start_menu");
        Click("Instructions");
        Shown("InstructionsScreen", "StartMenu");
        Click("InstructionsBack");
        Shown("StartMenu", "InstructionsScreen");
        Assert.Same(Find("Instructions"), Selected);

        PlayLevel();
        // In a level, Cancel opens the pause screen, and a later Cancel closes the instructions
        // opened from it.
        Press("Cancel");
        Click("PauseInstructions");
        Shown("InstructionsScreen", "Pause");
        Press("Cancel");
        Shown("Pause", "InstructionsScreen");
        Assert.Same(Find("PauseInstructions"), Selected);
    }

    [Fact]
    public void LevelFadesInWithTheMusicRisingToTheSavedVolumeAndFadesOutToTheMenu()
    {
        Save(new PlayerSaveData { MusicVolume = 0.5f });
        PlayLevel();
        Image fader = Get<Image>("Fader");
        AudioSource music = Get<AudioSource>("BackgroundMusic");
        Host.Run(1);
        // One second in, the fader is still mostly opaque and the music silent. After nine seconds
        // the fader is off and the music sits exactly at the saved 0.5.
        Assert.True(fader.enabled && fader.color.a > 0.5f && music.volume == 0);
        Host.Run(8);
        Assert.False(fader.enabled);
        Assert.Equal(0.5f, music.volume);
        // FadeExit runs the fade in reverse, lowering the music, and the start menu follows.
        Find("Fader").SendMessage("FadeExit");
        Host.Run(1);
        Assert.True(fader.enabled && music.volume < 0.5f);
        Host.Run(2);
        Assert.NotNull(Find("StartMenu"));
    }

    [Fact]
    public void ClickingTheFrontMachineConvertsItsCroissant()
    {
        PlayLevel();
        // The button's second material carries the _Outline float. It reads 0 while the oven is
        // empty and rises above 0 once a croissant is inside.
        Material outline = Get<MeshRenderer>("OvenButton").materials[1];
        Host.Run(0.5f);
        Assert.Equal(0, outline.GetFloat("_Outline"));
        Enter("Oven", "Croissant1");
        Host.Run(0.5f);
        Assert.True(outline.GetFloat("_Outline") > 0);
        Click("OvenButton");
        // The click replaces the raw croissant with a baked clone, destroys the original and plays
        // the button's sound.
        Assert.Equal("BakedCroissant(Clone)", Get<Ingredient>("Oven").croissant.name);
        Assert.Null(Find("Croissant1"));
        Assert.True(Get<AudioSource>("OvenButton").isPlaying);

        Enter("Press", "Croissant2");
        Click("PressButton");
        GameObject pressed = Get<Ingredient>("Press").croissant;
        Assert.Equal("PressCroissant(Clone)", pressed.name);
        // A second press leaves the already pressed croissant as it is.
        Click("PressButton");
        Assert.Same(pressed, Get<Ingredient>("Press").croissant);
    }

    [Fact]
    public void DisabledOrEmptyMachinesConvertNothing()
    {
        PlayLevel();
        Host.Run(1.1f);
        Enter("Chocolate", "Croissant1");
        // Chocolate is not the machine in front, so its croissant stays unchanged.
        Click("ChocolateButton");
        Assert.Same(Find("Croissant1"), Get<Ingredient>("Chocolate").croissant);
        Click("OvenButton");
        // Clicking the empty oven still plays its animation, but there is no sound and no baked
        // croissant.
        Assert.True(Get<Animation>("Oven").isPlaying);
        Assert.False(Get<AudioSource>("OvenButton").isPlaying);
        Assert.Null(Find("BakedCroissant(Clone)"));
    }

    [Fact]
    public void LeverTurnsTheSusanToTheNextMachineAndRoundToTheFirst()
    {
        PlayLevel();
        Transform susan = Find("Susan").transform;
        Host.Run(0.5f);
        // Assert.Equal on a Vector3 uses the inherited exact Equals, not the approximate ==
        // operator.
        Assert.Equal(0, susan.localEulerAngles.y);
        Host.Run(0.6f);
        foreach (string machine in new[] { "Chocolate", "Ham", "Oven" })
        {
            Click("Lever");
            Host.Run(0.5f);
            // Half a second into a turn the susan is between positions. By 1.1 seconds only the
            // machine now in front is enabled, so starting from Oven the order is Chocolate, Ham,
            // Oven.
            Assert.NotEqual(Get<LazyController>("LazySusan").rotations[0], susan.localEulerAngles);
            Host.Run(0.6f);
            Assert.Equal(new[] { machine }, new[] { "Oven", "Chocolate", "Ham" }.Where(m => Get<Ingredient>(m).enabled));
        }
        Host.Run(1);
        // After the third pull the susan is back at the first machine. Even a stored 360 reads as
        // 0, because eulerAngles wraps into [0, 360).
        Assert.Equal(0, susan.localEulerAngles.y);
        Assert.Equal("click", Get<AudioSource>("LazySusan").clip.name);
    }

    [Fact]
    public void ExitButtonSendsTheReceptaclesCroissantAway()
    {
        PlayLevel();
        // The first click has no croissant to send, so it only checks that an empty receptacle is
        // handled.
        Click("ExitButton");
        Host.Run(1.1f);
        Enter("Receptacle", "Croissant1");
        Click("ExitButton");
        // The receptacle lets go of the croissant at once, but the croissant itself is destroyed
        // only a little later.
        Assert.False(Get<Receptacle>("Receptacle").croissant);
        Assert.NotNull(Find("Croissant1"));
        Host.Run(1.1f);
        Assert.Null(Find("Croissant1"));
    }

    [Fact]
    public void KillerDestroysOnlyCroissants()
    {
        PlayLevel();
        Enter("Killer", "Croissant1");
        Enter("Killer", "Receptacle");
        Assert.Null(Find("Croissant1"));
        // Receptacle is entered into the Killer too, yet it survives.
        Assert.NotNull(Find("Receptacle"));
    }

    [Fact]
    public void LoudspeakerTypesOutAndVoicesItsLines()
    {
        PlayLevel();
        Loudspeaker loudspeaker = Get<Loudspeaker>("Loudspeaker");
        AudioSource voice = Get<AudioSource>("Loudspeaker");
        Text text = Get<Text>("LoudspeakerText");
        Find("Loudspeaker").SendMessage("LoudspeakerSpeak", true);
        Host.Run(0.3f);
        // The chosen line is identified by the clip the voice is playing.
        PlayerVoiceItem line = loudspeaker.positiveAnswers.Single(l => l.sound == voice.clip);
        // At 0.3 seconds the line is still being typed. It is complete in the positive colour by
        // 2.3 seconds and hidden two seconds after that.
        Assert.True(voice.isPlaying && text.enabled && text.text.Length < line.text.Length);
        Host.Run(2);
        Assert.Equal((line.text, loudspeaker.positiveColor), (text.text, text.color));
        Host.Run(2);
        Assert.False(text.enabled);

        Find("Loudspeaker").SendMessage("Lateness");
        Host.Run(2.1f);
        Assert.Equal(loudspeaker.runningLate.Single(l => l.sound == voice.clip).text, text.text);

        Find("GameController").SendMessage("EndGameFinal");
        Host.Run(2);
        // The final line goes to EndText and is taken from positiveEnding.
        Assert.Equal(loudspeaker.positiveEnding.Single(l => l.sound == voice.clip).text, Get<Text>("EndText").text);
    }

    [Fact]
    public void EndOfLifeButtonEndsInThePositiveEndingAndUnlocksTheNextLevel()
    {
        PlayLevel();
        Click("EndOfLifeButton");
        // The ending sequence runs for 22 seconds, puts the ending screen up and moves the player
        // to EndPosition.
        Host.Run(22);
        Assert.Contains(Get<Text>("EndText").text, Get<Loudspeaker>("Loudspeaker").positiveEnding.Select(l => l.text));
        Assert.True(Get<Image>("EndBackground").enabled);
        Assert.Equal(Find("EndPosition").transform.position, Find("Player").transform.position);
        Host.Run(8);
        Click("Levels");
        // Back in the menu, level 1 shows as completed, 2 is next, and "1" has been saved.
        Assert.Equal(new[] { "CompletedLevel(Clone) 1", "Level(Clone) 2" }, LevelButtons);
        Assert.Contains("\"latestCode\":\"1\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerData.json")));
    }

    [Fact]
    public void HealthRunsOutAtTheLevelsFactorAndEndsTheRunOnce()
    {
        PlayLevel(0.5f);
        Host.Run(1.9f);
        // At a factor of 0.5 the run has not ended after 1.9 seconds, but it has by 4.9 seconds,
        // with a negative ending line.
        Assert.False(Get<Text>("EndText").enabled);
        Host.Run(3);
        Assert.Contains(Get<Text>("EndText").text, Get<Loudspeaker>("Loudspeaker").negativeEnding.Select(l => l.text));
        Host.Run(6);
        Assert.NotNull(Find("StartMenu"));
        // A lost run records no completed level, so nothing is unlocked.
        Assert.Null(Player.lastCompletedLevel);
    }

    [Fact]
    public void CancelPausesGameTimeButNotWhileItsInstructionsAreShown()
    {
        PlayLevel();
        Press("Cancel");
        Assert.True(Get<Canvas>("Pause").enabled);
        float time = Time.time;
        Host.Run(1);
        // While paused, Time.time does not advance.
        Assert.Equal(time, Time.time);
        Click("PauseInstructions");
        // While instructions are open from the pause screen, Cancel closes only them and timeScale
        // stays 0. The next Cancel unpauses and restores timeScale to 1.
        Press("Cancel");
        Assert.True(Get<Canvas>("Pause").enabled);
        Assert.Equal(0, Time.timeScale);
        Press("Cancel");
        Assert.False(Get<Canvas>("Pause").enabled);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EnabledOutlinesAreRegisteredWithEachCamerasEffect()
    {
        PlayLevel();
        Outline outline = Get<Outline>("Lever");
        // Only the Lever's outline is registered, and disabling it removes it from the camera's
        // effect.
        Assert.Equal(new[] { outline }, Get<OutlineEffect>("Camera").outlines);
        outline.enabled = false;
        Assert.Empty(Get<OutlineEffect>("Camera").outlines);
    }

    [Fact]
    public void ProgressIsSavedReadBackAndOnePlayerDataIsKept()
    {
        Load("start_menu");
        PlayerData kept = Player;
        kept.playerData.latestCode = "4";
        kept.savePlayerData();
        // The kept object is renamed so it can be told apart. After the reload the same object is
        // returned, and the scene's new PlayerData object is gone.
        kept.name = "Kept";
        Load("start_menu");
        Assert.Same(kept, Player);
        Assert.Null(Find("PlayerData"));

        Host.Reset();
        Load("start_menu");
        // After Host.Reset, the value 4 is expected to come back from the file that savePlayerData
        // wrote.
        Assert.Equal("4", Player.playerData.latestCode);
    }

    [Fact]
    public void JsonHelperRoundTripsAnArray()
    {
        Level[] levels = { new Level { name = "First", healthDecay = true }, new Level { name = "Second" } };
        Level[] read = JsonHelper.FromJson<Level>(JsonHelper.ToJson(levels));
        Assert.Equal(new[] { "First", "Second" }, read.Select(l => l.name));
        // The second level keeps its default healthDecay, and only the first one's true survives
        // the round trip.
        Assert.True(read[0].healthDecay);
    }
}
