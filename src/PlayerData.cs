using System.IO;
using UnityEngine;

public class PlayerData : MonoBehaviour
{
    public PlayerSaveData playerData;
    public string lastCompletedLevel;
    public bool fromStory;
    static PlayerData kept;

    /// <summary>
    /// Loads the saved data, or starts from fresh data. A later scene's copy gives way to the one
    /// kept across scene loads.
    /// </summary>
    void Awake()
    {
        if (kept)
        {
            // Deactivated at once, so FindGameObjectWithTag finds only the kept copy.
            gameObject.SetActive(false);
            Destroy(gameObject);
            return;
        }
        kept = this;
        string path = SavePath();
        if (File.Exists(path))
        {
            playerData = JsonUtility.FromJson<PlayerSaveData>(File.ReadAllText(path));
        } else
        {
            playerData = new PlayerSaveData();
        }
    }

    public void savePlayerData()
    {
        File.WriteAllText(SavePath(), JsonUtility.ToJson(playerData));
    }

    static string SavePath()
    {
        return Path.Combine(Application.persistentDataPath, "playerData.json");
    }
}
