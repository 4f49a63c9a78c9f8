/*
 * Click plays this object's Animation and turns the parent LazyController one step. Clicks made
 * while the animation is still playing are ignored, so each playback triggers at most one rotate.
 */
using UnityEngine;

public class LazyInteractable : MonoBehaviour
{
    Animation actionAnimation;
    LazyController lazyController;
    // Start is called before the first frame update
    void Start()
    {
        actionAnimation = this.gameObject.GetComponent<Animation>();
        lazyController = this.GetComponentInParent<LazyController>();
    }

    public void Click()
    {
        Debug.Log("lazy susan hit!!!");
        if (!actionAnimation.isPlaying)
        {
            actionAnimation.Play();
            lazyController.rotate();

        }
    }
}
