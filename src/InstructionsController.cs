/*
 * Runs an instructions canvas that can be opened from another canvas and closed back to it. open
 * hides the calling canvas, remembers it in backCanvas, shows this canvas and points the
 * EventSystem at its first button. back reverses those steps, so open must have run first. While
 * the canvas is shown, Update closes it on Cancel and restores a selection for joystick players.
 * Separately, all child texts pulse between two colours.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using UnityEngine.UI;

public class InstructionsController : MonoBehaviour
{
    public Color titleTextMinColour;
    public Color titleTextMaxColour;
    Canvas backCanvas;
    float swapTime;
    public Color currentColor;
    Text[] texts;

    public float multiplyFactor = 1f;
    public float swapInterval = .001f;
    public EventSystem eventSystem;
    public GameObject instructionsButton;
    PauseController pauseController;

    void Start()
    {

        // If no object is tagged "Pause", pauseController stays null and open and back skip
        // setting the inInstructions flag.
        GameObject pauseCanvas = GameObject.FindGameObjectWithTag("Pause");
        if (pauseCanvas) {
            pauseController =  pauseCanvas.GetComponent<PauseController>();
        }
    }
    

    void Update()
    {
        // With the default swapInterval of 0.001 s, the colours refresh about once per frame.
        if (swapTime < Time.time)
        {
            foreach (Text text in this.gameObject.GetComponentsInChildren<Text>())
        {
            // PingPong(Time.time, 1) goes 0 to 1 and back every two seconds, so at Time.time 1.5
            // the colour sits halfway. multiplyFactor scales every channel, alpha included.
            text.color = Color.Lerp(titleTextMinColour, titleTextMaxColour, Mathf.PingPong(Time.time, 1)) * multiplyFactor;
            // After the loop this holds the colour of the last child text.
            currentColor = text.color;
        }
            swapTime = Time.time + swapInterval;
        }

        // Input is only read while this canvas is enabled, so Cancel has no effect while it is
        // hidden.
        if (this.gameObject.GetComponent<Canvas>().enabled)
        {
            if (Input.GetButtonDown("Cancel"))
            {
                back();
            }

            // If a joystick is connected and the selection is lost, this selects the remembered
            // first object again so the controller can still navigate.
            if (Input.GetJoystickNames().Length!=0 && eventSystem.currentSelectedGameObject == null)
            {
                eventSystem.SetSelectedGameObject(eventSystem.firstSelectedGameObject);
            }
        }
    }

    public void open(Canvas originatingCanvas)
    {
        originatingCanvas.enabled = false;
        Debug.Log (originatingCanvas);
        backCanvas = originatingCanvas;
        this.gameObject.GetComponent<Canvas>().enabled = true;
        eventSystem.SetSelectedGameObject(this.gameObject.GetComponentInChildren<Button>().gameObject);
        // This also becomes the object that Update selects again when the selection is lost.
        eventSystem.firstSelectedGameObject = this.gameObject.GetComponentInChildren<Button>().gameObject;
        
        if (pauseController) {
            pauseController.inInstructions = true;
        }
        
    }


    public void back()
    {
        this.gameObject.GetComponent<Canvas>().enabled = false;
        backCanvas.enabled = true;
        // The focus goes back to the button that opened the instructions, and it also becomes the
        // fallback selection for Update.
        eventSystem.SetSelectedGameObject(instructionsButton);
        eventSystem.firstSelectedGameObject = instructionsButton;
        if (pauseController) {
        pauseController.inInstructions = false;
        }
    }
}
