using UnityEngine;

public class BackgroundMusicController : MonoBehaviour
{
    public bool fading;
    public PlayerSaveData playerData;
    AudioSource music;

    void Start()
    {
        music = this.gameObject.GetComponent<AudioSource>();
        playerData = GameObject.FindGameObjectWithTag("PlayerData").GetComponent<PlayerData>().playerData;
    }

    void Update()
    {
        // A running fade owns the volume; otherwise it is held at the saved one.
        if (!fading)
        {
            music.volume = playerData.MusicVolume;
        }
    }
}
