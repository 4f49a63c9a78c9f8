/*
 * Plays spoken feedback. Each coroutine picks a random line from a list, waits until the shared
 * AudioSource is silent, plays the clip and types the text out. LoudspeakerSpeak and Lateness
 * write to a text and background found by tag in Start, then hide both after a pause.
 * LoudspeakerSpeakEnd writes into the Text passed to it and leaves that text visible. Each list
 * must be non-empty, because Random.Range(0, 0) returns 0 and indexing an empty list throws.
 * Callers must start these methods with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Loudspeaker : MonoBehaviour
{
    public List<PlayerVoiceItem> positiveAnswers;
    public List<PlayerVoiceItem> negativeAnswers;
    public List<PlayerVoiceItem> positiveEnding;
    public List<PlayerVoiceItem> negativeEnding;
    public List<PlayerVoiceItem> runningLate;

    AudioSource loudspeakerAudioSource;
    Text loudspeakerText;
    Image loudspeakerBackground;

    public Color positiveColor;
    public Color negativeColor; 
    Text endText;
    void Start()
    {
        loudspeakerAudioSource = this.gameObject.GetComponent<AudioSource>();
        loudspeakerText = GameObject.FindGameObjectWithTag("LoudspeakerText").GetComponent<Text>();
        loudspeakerBackground = GameObject.FindGameObjectWithTag("LoudspeakerBackground").GetComponent<Image>();
    }

    /// <summary>
    /// The endText parameter hides the unused field of the same name. The text is cleared first
    /// because letters are appended to it later.
    /// </summary>
    public IEnumerator LoudspeakerSpeakEnd(bool win, Text endText, float wait=1.7f)
    {
        endText.text = "";
        endText.fontSize = 41;
        PlayerVoiceItem message;
        if (win)
        {
            message = positiveEnding[Random.Range(0, positiveEnding.Count)];
            endText.color = positiveColor;
        } else
        {
            message = negativeEnding[Random.Range(0, negativeEnding.Count)];
            endText.color = negativeColor;
        }

        // Polling every 0.2 s keeps this message from cutting off one that is already playing.
        while (loudspeakerAudioSource.isPlaying)
        {
            yield return new WaitForSeconds(.2f);
        }

        endText.enabled = true;

        loudspeakerAudioSource.clip = message.sound;
        loudspeakerAudioSource.Play();

        // Letters appear every 0.1 s while the clip plays, so a 20-character line takes about two
        // seconds to type out.
        foreach (char letter in message.text)
        {
            endText.text = endText.text + letter;

            yield return new WaitForSeconds(.1f);
        }

        endText.text = message.text;

        // The ending text stays on screen after this wait. Only the wait delays the caller, if it
        // yields on this coroutine.
        yield return new WaitForSeconds(wait);
    }
    public IEnumerator LoudspeakerSpeak(bool correct, float wait=1.7f)
    {
        // The background appears before the wait for silence, but the text appears only once this
        // message can start.
        loudspeakerBackground.enabled=true;
        PlayerVoiceItem message;
        if (correct)
        {
            message = positiveAnswers[Random.Range(0, positiveAnswers.Count)];
            loudspeakerText.color = positiveColor;
        } else
        {
            message = negativeAnswers[Random.Range(0, negativeAnswers.Count)];
            loudspeakerText.color = negativeColor;
        }

        Debug.Log(message.text);

        while (loudspeakerAudioSource.isPlaying)
        {
            yield return new WaitForSeconds(.2f);
        }

        loudspeakerText.enabled = true;

        loudspeakerAudioSource.clip = message.sound;
        loudspeakerAudioSource.Play();
        loudspeakerText.text = "";

        foreach (char letter in message.text)
        {
            loudspeakerText.text = loudspeakerText.text + letter;
            
            yield return new WaitForSeconds(.1f);
        }

        loudspeakerText.text = message.text;

        // After the wait, the text and background are hidden again so the next message starts from
        // a blank panel.
        yield return new WaitForSeconds(wait);
        loudspeakerText.enabled = false;
        loudspeakerBackground.enabled=false;
    }

        /// <summary>
        /// Works like LoudspeakerSpeak for the runningLate list, always in the negative colour and
        /// with a fixed 1.7 s hold.
        /// </summary>
        public IEnumerator Lateness()
    {
        PlayerVoiceItem message;
            message = runningLate[Random.Range(0, runningLate.Count)];
            loudspeakerText.color = negativeColor;

        Debug.Log(message.text);
        loudspeakerBackground.enabled=true;

        while (loudspeakerAudioSource.isPlaying)
        {
            yield return new WaitForSeconds(.2f);
        }

        loudspeakerText.enabled = true;

        loudspeakerAudioSource.clip = message.sound;
        loudspeakerAudioSource.Play();
        loudspeakerText.text = "";

        foreach (char letter in message.text)
        {
            loudspeakerText.text = loudspeakerText.text + letter;
            
            yield return new WaitForSeconds(.1f);
        }

                loudspeakerText.text = message.text;


        yield return new WaitForSeconds(1.7f);
        loudspeakerText.enabled = false;
        loudspeakerBackground.enabled=false;
    }
}
