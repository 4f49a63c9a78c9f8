/*
 * Click resumes the parent Animator only when its speed is 0, then passes this object's
 * AudioSource to the parent Ingredient's Convert. Clicks made while the Animator is running do
 * nothing.
 */
using UnityEngine;

public class InteractableV2 : MonoBehaviour
{
    Animator actionAnimator;
    Ingredient ingredientController;
    // Start is called before the first frame update
    void Start()
    {
        actionAnimator = this.GetComponentInParent<Animator>();
        ingredientController = this.GetComponentInParent<Ingredient>();
    }

    public void Click()
    {
        if (actionAnimator.speed == 0)
        {
        actionAnimator.speed = 1;
        ingredientController.Convert(this.gameObject.GetComponent<AudioSource>());
        }
    }
}
