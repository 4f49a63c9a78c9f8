using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a level: health decays at the level's factor, and the run ends in a positive ending from
/// the end-of-life button or a negative one when health runs out.
/// </summary>
public class GameController : MonoBehaviour
{
    public float healthDecayFactor;
    public Loudspeaker loudspeaker;
    public Text endText;
    public FaderController fader;

    float health = 1;
    Settings settings;

    void Start()
    {
        settings = GameObject.FindGameObjectWithTag("Settings").GetComponent<Settings>();
        healthDecayFactor = settings.healthDecayFactor;
        StartCoroutine(fader.FadeIn());
    }

    void Update()
    {
        // Health falls by healthDecayFactor each second. Zeroing the factor ends the decay, so the
        // negative ending runs once.
        health -= healthDecayFactor * Time.deltaTime;
        if (health <= 0 && healthDecayFactor > 0)
        {
            healthDecayFactor = 0;
            StartCoroutine(loudspeaker.LoudspeakerSpeakEnd(false, endText));
            StartCoroutine(DeathAnimation());
        }
    }

    /// <summary>
    /// Records the level as completed for the level selector and speaks the positive ending.
    /// </summary>
    public void EndGameFinal()
    {
        GameObject.FindGameObjectWithTag("PlayerData").GetComponent<PlayerData>().lastCompletedLevel = settings.levelCode;
        StartCoroutine(loudspeaker.LoudspeakerSpeakEnd(true, endText));
    }

    public IEnumerator DeathAnimation()
    {
        // Leaves time to read the ending, then drops the level's settings and returns to the menu.
        yield return new WaitForSeconds(5);
        Destroy(settings.gameObject);
        yield return fader.FadeExit();
    }
}
