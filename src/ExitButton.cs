/*
 * Shows the same pulsing outline as the end button, but only while receptacle.croissant is truthy.
 * Otherwise it holds zero outline width and the minimum colour. Click plays the button animation
 * unless it is already playing, and if a croissant is present, starts the receptacle's
 * croissantGoBye coroutine on this component.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour {

    Animation actionAnimation;
    Receptacle receptacle;

    Material outline;
    Material button;

    public Color titleTextMinColour;
    public Color titleTextMaxColour;

    public float outlineMinWidth = 0.001f;
    public float outlineMaxWidth = 0.005f;

    float swapTime;
    float swapInterval = 0.001f;

    // Use this for initialization
    void Start () {
        actionAnimation = this.gameObject.GetComponent<Animation>();
        receptacle = GameObject.FindGameObjectWithTag("Receptacle").GetComponent<Receptacle>();

        foreach(MeshRenderer child in this.gameObject.GetComponentsInChildren<MeshRenderer>())
        {
            if (child.materials.Length > 1)
            {
                button = child.materials[0];
                outline = child.materials[1];
            }
        }
    }
    
    // Update is called once per frame
    void Update () {
        // Skips everything when Start found no renderer with two materials, because button is set
        // alongside outline.
        if (outline)
        {
            if (receptacle.croissant)
            {
                // PINGPONG OUTLINE WIDTH
                if (swapTime < Time.time)
                {
                    outline.SetFloat("_Outline", Mathf.Lerp(outlineMinWidth, outlineMaxWidth, Mathf.PingPong(Time.time, 1)));
                    button.color = Color.Lerp(titleTextMinColour, titleTextMaxColour, Mathf.PingPong(Time.time, 1));
                    swapTime = Time.time + swapInterval;
                }
            }
            else
            {
                outline.SetFloat("_Outline", 0f);
                button.color = titleTextMinColour;
            }
        }
    }

    public void Click()
    {
        // isPlaying works as a debounce, so clicks during the press animation are ignored.
        if (!actionAnimation.isPlaying)
        {
            actionAnimation.Play();
            if (receptacle.croissant)
            {
                // The coroutine runs on this button, so it stops if this object is disabled or
                // destroyed.
                StartCoroutine(receptacle.croissantGoBye());
            }
        }
    }
}
