/*
 * Builds the level-select screen and launches levels from it. It reads the level list from a JSON
 * file in streaming assets, choosing the easy or normal file from the player data. It then works
 * out the furthest level reached and creates a button for each completed level plus the next one.
 * It also wires explicit controller navigation between these buttons and the back button. A click
 * copies that level's parameters into the shared Settings object and starts the start menu's fade
 * coroutine, while open() and back() swap this canvas with the one that opened it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.IO;
public class LevelSelectorController : MonoBehaviour
{
    public StartMenuController startMenuController;
    public Settings settings;
    public PlayerData playerData;
    public GameObject buttonHolder;
    public GameObject buttonTemplate;
    public GameObject completedButtonTemplate;
    public Button backButton;
    public EventSystem eventSystem;
    public GameObject levelsButton;

    /// <summary>
    /// Index into levels of the furthest level reached; -1 when no level code matched.
    /// </summary>
    private int currentLevel=-1;
    private Canvas backCanvas;
    private Level[] levels;


    public void Start(){
        InitLevels();
    }

    public void InitLevels(){
        playerData = GameObject.FindGameObjectWithTag ("PlayerData").GetComponent<PlayerData>();
        string dataAsJson;
        if(playerData.playerData.easyMode){
            dataAsJson = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "levels_easy.json"));
            Debug.Log(dataAsJson);
        }else{
            dataAsJson = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "levels.json"));
            Debug.Log(dataAsJson);
        }
        levels = JsonHelper.FromJson<Level>(dataAsJson);
        // If the last completed level lies beyond the saved latest code, progress moves forward to
        // it and is saved. For example, latestCode at index 2 and lastCompletedLevel at index 3
        // make currentLevel 3.
        int lastCompletedIndex =-1;

        for (int i = 0; i < levels.Length; i++)
        {
            if(levels[i].code==playerData.playerData.latestCode){
                currentLevel=i;
            }
            if(levels[i].code==playerData.lastCompletedLevel){
                lastCompletedIndex=i;
            }
        }
        if(lastCompletedIndex > currentLevel){
            currentLevel=lastCompletedIndex;
            playerData.playerData.latestCode=playerData.lastCompletedLevel;
            // Milestone flags are set only when the newly reached index is 0, 4, 7 or 8.
            switch(lastCompletedIndex)
            {
                case 0:
                    playerData.playerData.firstCampaignComplete=true;
                break;
                case 4:
                    playerData.playerData.fifthCampaignComplete=true;
                break;
                case 7:
                    playerData.playerData.allMainLevelsComplete=true;
                break;
                case 8: 
                    playerData.playerData.bonusComplete=true;
                break;
                
            }
            playerData.savePlayerData();
        }

        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // runs.
        for (var i = 0; i < buttonHolder.transform.childCount; i++){
            Destroy(buttonHolder.transform.GetChild(i).gameObject);
        }

        // Create main level buttons
        Navigation backNavigation = new Navigation();
        backNavigation.mode = Navigation.Mode.Explicit;
        // One slot per completed level plus one for the next level. With currentLevel 3 there are
        // 5 slots: indices 0–3 use the completed template and 4 uses the open one.
        Button[] levelButtons = new Button[currentLevel+2];
        for (int i = 0; i <= currentLevel+1; i++)
        {
            // When every level is completed, the next level would be past the end of the list, so
            // no button is made for it.
            if (i == levels.Length)
            {
                break;
            }
            GameObject newButton;
            if (i == currentLevel+1)
            {
                newButton = Instantiate(buttonTemplate);
            }else{
                newButton = Instantiate(completedButtonTemplate);
            }
            newButton.transform.SetParent(buttonHolder.transform);
            // SetParent keeps the world transform by default, so the scale is reset to match the
            // holder.
            newButton.transform.localScale = new Vector3(1,1,1);

            // A per-iteration copy, so each listener launches its own level rather than the shared
            // loop variable's final value.
            int index = i;
            Button thisLevelButton = newButton.GetComponent<Button>();
            levelButtons[i]= thisLevelButton;
            thisLevelButton.onClick.AddListener(delegate {launchLevel(index);});
            // Buttons past index 7 are labelled 0.
            if(i <=7){
                newButton.GetComponentInChildren<Text>().text = (i + 1).ToString();
            }else{
                newButton.GetComponentInChildren<Text>().text = 0.ToString();
            }
        }
        

        int maxLevels;
        if(playerData.playerData.latestCode=="end"){
            maxLevels=8;
        }else{
            maxLevels = currentLevel+1;
        }
        for (int i = 0; i <=maxLevels; i++)
        {
            Navigation navigation = new Navigation();
            navigation.mode = Navigation.Mode.Explicit;
            // A right link is set only when a button exists at i+1 in the array.
            if(currentLevel >= i){
                navigation.selectOnRight = levelButtons[i+1];
            }
            if(i!=0){
                navigation.selectOnLeft = levelButtons[i-1];
            }
            // Buttons are laid out in rows of four. With fewer than four buttons there is a single
            // row, and every button leads down to the back button.
            if((currentLevel+1)<4){
                navigation.selectOnDown=backButton;
                if(i==0){
                    backNavigation.selectOnUp=levelButtons[i];
                }
            }else if((currentLevel+1)<8){
                if(i==4){
                    backNavigation.selectOnUp=levelButtons[i];
                    navigation.selectOnUp=levelButtons[i-4];
                    navigation.selectOnDown=backButton;


                }else if(i>4){
                    navigation.selectOnDown=backButton;
                    navigation.selectOnUp=levelButtons[i-4];

                }else if(i+4>levelButtons.Length-1){
                    navigation.selectOnDown=backButton;
                }else if(i<4){
                    Debug.Log(i);
                    Debug.Log(levelButtons.Length);
                    navigation.selectOnDown=levelButtons[i+4];
                }
            }else{
                if(i==8){
                    backNavigation.selectOnUp=levelButtons[i];
                    navigation.selectOnUp=levelButtons[i-4];
                    navigation.selectOnDown=backButton;


                }else if(i<4){
                    navigation.selectOnDown=levelButtons[i+4];
                }else if(i>3){

                    navigation.selectOnUp=levelButtons[i-4];
                    navigation.selectOnDown=levelButtons[8];
                }
            }
            
            levelButtons[i].navigation = navigation;
        }
        backButton.navigation = backNavigation;

        // Keeps the player data object alive across the scene load that launchLevel triggers.
        DontDestroyOnLoad(playerData);
    }

    public void Update()
    {
        // Cancel acts only while this canvas is visible.
        if (GetComponent<Canvas>().enabled && Input.GetButtonDown("Cancel"))
        {
            back();
        }
    }

    /// <summary>
    /// Marks the run as coming from the story, then copies the chosen level's parameters into
    /// Settings. A level without health decay gets a decay factor of 0.
    /// </summary>
    public void launchLevel(int levelIndex){
        playerData.fromStory=true;
        Level level=levels[levelIndex];
        settings.levelName=level.name;
        settings.MachineConfigString=level.machineConfigString;
        settings.healthDecayFactor=level.healthDecayFactor;
        if(!level.healthDecay){
            settings.healthDecayFactor=0;
        }
        settings.totalOrders=level.totalOrders;
        settings.plainOrders=level.plainOrders;
        settings.junkPresent=level.junkPresent;

        settings.timeLimit=level.timeLimit;
        settings.scene=level.scene;
        settings.description=level.description;
        settings.levelCode=level.code;
        settings.orderAddsTime=level.orderAddsTime;
        settings.maxOrders=level.maxOrders;
        settings.croissantSpawnInterval=level.croissantSpawnInterval;
        settings.hint=level.hint;
        StartCoroutine(startMenuController.FadeStart("transition"));
    
    }

    /// <summary>
    /// Rebuilds the buttons on every open so they reflect current progress. It also focuses the
    /// back button for controller input.
    /// </summary>
    public void open(Canvas originatingCanvas){
        InitLevels();
        originatingCanvas.enabled = false;
        backCanvas = originatingCanvas;
        GetComponent<Canvas>().enabled=true;
        eventSystem.SetSelectedGameObject(backButton.gameObject);
    }
    /// <summary>
    /// Depends on open() having set backCanvas. Focus returns to the levels button on the restored
    /// canvas.
    /// </summary>
    public void back(){
        GetComponent<Canvas>().enabled=false;
        backCanvas.enabled=true;
        eventSystem.SetSelectedGameObject(levelsButton);
    }

}
