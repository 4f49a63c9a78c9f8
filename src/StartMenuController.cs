/*
 * Fades the start menu in on its first frame and passes scene exits to the fader.
 */
using System.Collections;
using UnityEngine;

public class StartMenuController : MonoBehaviour
{
    public FaderController fader;

    void Start()
    {
        StartCoroutine(fader.FadeIn());
    }

    public IEnumerator FadeStart(string scene)
    {
        return fader.FadeExit(scene);
    }
}
