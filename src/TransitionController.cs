/*
 * Shows a level intro. Start reads the name and description from the tagged Settings object, keeps
 * that object across scene loads and types the description out. Update pulses the child text
 * colours and lets the Action button skip the typing. Once typing ends, the start and return
 * objects appear, and Begin or Return fades to black before loading a scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TransitionController : MonoBehaviour {

	public GameObject Fader;
	public Text levelTitle;
	public Text levelDescription;
	public float swapInterval = 0.001f;
	public GameObject startObject;		//objects to switch on after writing has complete
	public GameObject returnObject;
	public Color titleTextMinColour;	//start colour of the title text
	public Color titleTextMaxColour;	//end colour of the title text
	private Settings settings;
	private float swapTime;
	private bool skipWriting;
	public EventSystem eventSystem;
	public Texture2D cursor;

		
	void Start () {
		GameObject settingsObject = GameObject.FindGameObjectWithTag ("Settings"); //Retrieve Settings GameObject
		settings = settingsObject.GetComponent<Settings>(); //Retrieve Settings
		// Kept so the next scene can still read it; Return destroys it before going to the menu.
		DontDestroyOnLoad (settingsObject);
		levelTitle.text = settings.levelName;
		StartCoroutine (WriteDescription(settings.description));
		startObject.SetActive (false);
		returnObject.SetActive (false);
		// Centres the hotspot, so a 32x32 cursor gets (16, 16).
		Vector2 cursorOffset = new Vector2 (cursor.width / 2, cursor.height / 2);
		Cursor.SetCursor (cursor, cursorOffset, CursorMode.Auto);
	}
	
	void Update () {
		if ( Time.time > swapTime )
		{
			Text[] texts = gameObject.GetComponentsInChildren<Text>();
			foreach( var text in texts )
			{
				// PingPong goes from 0 to 1 and back every two seconds, so at 1.5 s the colour
				// sits halfway; swapTime limits this to once per swapInterval.
				text.color = Color.Lerp(titleTextMinColour, titleTextMaxColour, Mathf.PingPong(Time.time, 1));
			}
			swapTime = Time.time + swapInterval;
		}
		
		if (Input.GetButtonDown ("Action")) {
			skipWriting = true;
		}
	
		// With a joystick connected, puts the selection back on the first element whenever it is
		// lost.
		if( Input.GetJoystickNames ().Length > 0 && eventSystem.currentSelectedGameObject == null )
		{
			eventSystem.SetSelectedGameObject (eventSystem.firstSelectedGameObject);
		}
	}

	public void Begin() {
		StartCoroutine (FadeStart(settings.scene));
	}

	public void Return() {
		Destroy (settings.gameObject);
		StartCoroutine (FadeStart("start_menu"));
	}

	public IEnumerator FadeStart(String scene = "main") {
		var image = Fader.GetComponent<Image>();
		var audio = gameObject.GetComponentInChildren<AudioSource>();
		image.enabled = true;
		yield return new WaitForSeconds (0.5f);
		// Each 0.1 s step adds 0.05 alpha and takes 0.05 volume away, so a fade from clear takes
		// 20 steps, about 2 s.
		while( image.color.a < 1 )
		{
			image.color = new Color( 0.0f, 0f, 0f, image.color.a + 0.05f );
			audio.volume -= 0.05f;
			yield return new WaitForSeconds (0.1f);
		}
		yield return new WaitForSeconds (0.5f);
		SceneManager.LoadScene (scene);
	}
	
	public IEnumerator WriteDescription(String description, float wait = 1.7f) {
		Debug.Log (description);
		levelDescription.enabled = true;
		levelDescription.text = "";
		foreach (var letter in description) {
			levelDescription.text += letter;
			if (skipWriting) {
				break;
			}
			yield return new WaitForSeconds (0.02f);
			// Pauses an extra 0.5 s after a newline, but not after a newline that is the first
			// character, since lastLetter must exceed 0.
			int lastLetter = levelDescription.text.Length-1;
			if( lastLetter > 0 && levelDescription.text.Substring(lastLetter) == "\n") {
				yield return new WaitForSeconds (0.5f);
			}
		}
		// Shows the full text even when Action broke the loop early.
		levelDescription.text = description;
		startObject.SetActive (true);
		returnObject.SetActive (true);
		eventSystem.SetSelectedGameObject (startObject);
	}

}
