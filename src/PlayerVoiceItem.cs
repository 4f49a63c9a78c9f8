using UnityEngine;

/// <summary>
/// A line that the loudspeaker types out while its sound plays.
/// </summary>
[System.Serializable]
public class PlayerVoiceItem
{
    public string text;
    public AudioClip sound;
}
