/*
 * Drives an in-game button that pulses its outline width and colour and, when clicked, runs a
 * scripted ending sequence. Click plays the button animation, zeroes the GameController's
 * healthDecayFactor and starts playerGoBye, and inProcess stops later clicks from starting it
 * again. The coroutine hides the arm, lifts the player, moves it to endPosition, plays the
 * congratulations clip and turns thumbsArm before handing over to GameController. Update uses both
 * materials, so Start must find a child renderer that has at least two.
 */
using UnityEngine;
using System.Collections;

public class EndOfLifeButton : MonoBehaviour {

    Animation actionAnimation;
    Receptacle receptacle;

    Material outline;
    Material button;

    public Color titleTextMinColour;
    public Color titleTextMaxColour;

    public float outlineMinWidth = 0.001f;
    public float outlineMaxWidth = 0.005f;

    public Transform endPosition;
    float swapTime;
    float swapInterval = 0.001f;

    bool inProcess = false;

    GameObject player;
    public AudioClip congratulations;
    public GameObject thumbsArm;
    GameController gameController;

    // Use this for initialization
    void Start () {
        actionAnimation = this.gameObject.GetComponent<Animation>();
        receptacle = GameObject.FindGameObjectWithTag("Receptacle").GetComponent<Receptacle>();

        // If several renderers have two or more materials, the last one found wins. Material 0
        // gets tinted and material 1 carries the _Outline property.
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
        // PINGPONG OUTLINE WIDTH
        if (swapTime < Time.time)
        {
            // PingPong with length 1 makes t run from 0 to 1 and back every two seconds. At
            // Time.time 1.5, t is 0.5 and the width is 0.003.
            outline.SetFloat("_Outline", Mathf.Lerp(outlineMinWidth, outlineMaxWidth, Mathf.PingPong(Time.time, 1)));
            button.color = Color.Lerp(titleTextMinColour, titleTextMaxColour, Mathf.PingPong(Time.time, 1));
            swapTime = Time.time + swapInterval;
        }
    }

    public void Click()
    {
        if (!inProcess)
        {
            actionAnimation.Play();
            inProcess = true;

            player = GameObject.FindGameObjectWithTag("Player");

            gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
            gameController.healthDecayFactor = 0f;

            // Started by its name, so StopCoroutine("playerGoBye") could halt it.
            StartCoroutine("playerGoBye");
        }
    }

    public IEnumerator playerGoBye()
    {
        GameObject arm = GameObject.FindGameObjectWithTag("Arm");
        arm.GetComponent<Animator>().enabled = false;
        
        arm.SetActive(false);

        yield return new WaitForSeconds(1);

        this.gameObject.GetComponent<AudioSource>().Play();

        // Translate defaults to Space.Self, so each fixed step moves the player 0.1 units along
        // its own up axis until its world y reaches 11.
        while (player.transform.position.y < 11)
        {
            player.transform.Translate(0, 0.1f, 0);
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(5);
        player.transform.position = endPosition.position;
        yield return new WaitForSeconds(5);

        this.gameObject.GetComponent<AudioSource>().clip = congratulations;
        this.gameObject.GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(1);

        Debug.Log(thumbsArm.transform.rotation.eulerAngles.x);
        Debug.Log(thumbsArm.transform.rotation.eulerAngles.x < 300);

        while (thumbsArm.transform.rotation.eulerAngles.x < 300)
        {
            thumbsArm.transform.Rotate(new Vector3(1, 0, 0));
            thumbsArm.transform.localEulerAngles = new Vector3(thumbsArm.transform.localEulerAngles.x, -85.75f, -78.6f);
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(5);
        gameController.EndGameFinal();
        // Started on the GameController, so that object owns and runs the coroutine rather than
        // this button.
        gameController.StartCoroutine(gameController.DeathAnimation());
        yield return new WaitForEndOfFrame();
        GameObject.FindGameObjectWithTag("EndBackground").GetComponent<UnityEngine.UI.Image>().enabled = true;

    }
}
