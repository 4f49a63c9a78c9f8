/*
 * Fades a child UI Image to or from black while adjusting music volume, and callers run both
 * methods as coroutines. FadeExit raises alpha, lowers a parent AudioSource and then loads the
 * given scene. FadeIn drops alpha to zero, clears running, then ramps the BackgroundMusic source
 * up to the player's MusicVolume. Both set the music controller's fading flag while they work.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FaderController : MonoBehaviour {

    public bool running = false;

    public IEnumerator FadeExit(string scene = "start_menu")
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 left over from a pause would stall
        // the fade.
        Time.timeScale = 1f;
        UnityEngine.UI.Image image = this.gameObject.GetComponentInChildren<UnityEngine.UI.Image>();
        AudioSource audio = this.gameObject.GetComponentInParent<AudioSource>();
        BackgroundMusicController backgroundMusic = GameObject.FindGameObjectWithTag("BackgroundMusic").GetComponent<BackgroundMusicController>();

        image.color = new Color(0, 0, 0, 0.05f);
        image.enabled = true;

        backgroundMusic.fading = true;

        // Alpha starts at 0.05 and gains 0.05 every 0.1 s, which takes about 19 or 20 steps,
        // roughly two seconds.
        while (image.color.a < 1)
        {
            image.color = new Color(0, 0, 0, image.color.a + 0.05f);
            audio.volume -= 0.05f;
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.5f);

        backgroundMusic.fading = false;

        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
    }

    public IEnumerator FadeIn()
    {
        running = true;

        Time.timeScale = 1f;
        UnityEngine.UI.Image image = this.gameObject.GetComponentInChildren<UnityEngine.UI.Image>();
        BackgroundMusicController backgroundMusic = GameObject.FindGameObjectWithTag("BackgroundMusic").GetComponent<BackgroundMusicController>();
        AudioSource audio = GameObject.FindGameObjectWithTag("BackgroundMusic").GetComponent<AudioSource>();

        backgroundMusic.fading = true;
        audio.volume = 0;

        image.enabled = true;
        image.color = new Color(0, 0, 0, 1);

        // Alpha drops by 0.03 every 0.1 s, so it needs 34 steps, about 3.4 s, and ends slightly
        // below zero.
        while (image.color.a > 0)
        {
            image.color = new Color(0, 0, 0, image.color.a - 0.03f);

            yield return new WaitForSeconds(0.1f);
        }
        image.enabled = false;
        // Cleared once the image is hidden, before the music ramp below has finished.
        running = false;

        // Volume rises by 0.01 every 0.05 s, so reaching 0.5 takes 50 steps (2.5 s). The null test
        // ends the loop if the source has been destroyed.
        while (audio != null && audio.volume < backgroundMusic.playerData.MusicVolume)
        {
            audio.volume += 0.01f;
            yield return new WaitForSeconds(0.05f);
        }

        backgroundMusic.fading = false;
    }
}
