/// <summary>
/// The progress and options that PlayerData saves between runs.
/// </summary>
[System.Serializable]
public class PlayerSaveData
{
    public bool easyMode;
    public string latestCode;
    public bool firstCampaignComplete;
    public bool fifthCampaignComplete;
    public bool allMainLevelsComplete;
    public bool bonusComplete;
    public float MusicVolume = 1;
}
