using UnityEngine;

public class PauseController : MonoBehaviour
{
    public bool inInstructions;

    void Update()
    {
        // Cancel opens and closes the pause menu, except while the instructions opened from it are
        // shown; their own Cancel closes them.
        if (Input.GetButtonDown("Cancel") && !inInstructions)
        {
            Canvas canvas = this.gameObject.GetComponent<Canvas>();
            canvas.enabled = !canvas.enabled;
            // Game time stops while the menu is open.
            Time.timeScale = canvas.enabled ? 0 : 1;
        }
    }
}
