/*
 * Shows a pulsing outline on the second material while the parent Ingredient holds a croissant,
 * and sets the outline width to 0 otherwise. Click plays the parent Animation and calls Convert
 * with this object's AudioSource. Clicks made while that animation is playing are ignored.
 */
using UnityEngine;

public class interactable : MonoBehaviour
{

    public float outlineMinWidth = .001f;
    public float outlineMaxWidth = .005f;
    float swapInterval = .001f;
    float swapTime;

    Animation actionAnimation;
    Ingredient ingredientController;
    Material outline;
    // Start is called before the first frame update
    void Start()
    {
        actionAnimation = this.GetComponentInParent<Animation>();
        ingredientController = this.GetComponentInParent<Ingredient>();
        MeshRenderer mesh = this.gameObject.GetComponent<MeshRenderer>();
        // Meshes with only one material get no outline, and Update then skips all outline work.
        if (mesh.materials.Length > 1)
        {
            outline = mesh.materials[1];
        }
        
    }

    void Update() {
        if (outline) {
            if (ingredientController.croissant) {
                if (swapTime < Time.time) {
                // The width swings between the minimum and maximum every two seconds. At Time.time
                // 0.5 it is Lerp(0.001, 0.005, 0.5) = 0.003.
                outline.SetFloat("_Outline", Mathf.Lerp(outlineMinWidth, outlineMaxWidth, Mathf.PingPong(Time.time, 1)));
                swapTime = Time.time + swapInterval;
            }

            } else
            {
                outline.SetFloat("_Outline", 0);
            }
            
            
        }
    }

    public void Click()
    {
        Debug.Log ("interactable hit!!!");
        // The isPlaying check stops repeated clicks from restarting the animation or converting
        // twice during one playback.
        if (!actionAnimation.isPlaying)
        {
            actionAnimation.Play();
            ingredientController.Convert(this.gameObject.GetComponent<AudioSource>());
        }
    }




}
