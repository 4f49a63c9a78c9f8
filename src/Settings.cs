using UnityEngine;

/// <summary>
/// The chosen level's values, carried from the start menu through the transition into the level.
/// </summary>
public class Settings : MonoBehaviour
{
    public string levelName;
    public string MachineConfigString;
    public float healthDecayFactor;
    public int totalOrders;
    public bool plainOrders;
    public bool junkPresent;
    public float timeLimit;
    public string scene;
    public string description;
    public string levelCode;
    public bool orderAddsTime;
    public int maxOrders;
    public float croissantSpawnInterval;
    public string hint;

    void Awake()
    {
        // Outlives the load of the transition scene; Return and the level's ending destroy it.
        DontDestroyOnLoad(gameObject);
    }
}
