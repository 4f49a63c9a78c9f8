/*
 * Drives a turntable with one target rotation per machine. Only the machine at currentIndex has
 * its Ingredient and interactable enabled. rotate moves that index forward, wrapping past the end,
 * and records a start time and start angle. Update then eases the turntable toward the new target
 * and swaps the looping gear sound for a click near the end. Update and rotate use the same index
 * into rotations and machines, so rotations needs at least as many entries as machines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LazyController : MonoBehaviour
{
    public GameObject susan;
    public List<GameObject> machines;
    public List<Vector3> rotations;
    public int currentIndex;
    public float rotateStartTime;
    public AudioClip gears;
    public AudioClip click;
    Vector3 previousRotation;
    AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("startUp");
        audioSource = this.gameObject.GetComponent<AudioSource>();
    }

    IEnumerator startUp()
    {
        // For the first second after Start, every machine keeps its original enabled state. After
        // that, only the current one is active.
        yield return new WaitForSeconds(1);

        foreach (GameObject machine in machines)
        {
            machine.GetComponentInChildren<Ingredient>().enabled = false;
            machine.GetComponentInChildren<interactable>().enabled = false;
        }

        machines[currentIndex].GetComponentInChildren<Ingredient>().enabled = true;
        machines[currentIndex].GetComponentInChildren<interactable>().enabled = true;

    }

    // Update is called once per frame
    void Update()
    {
        if (susan.transform.localEulerAngles != rotations[currentIndex])
        {
            // Suppose the target y is 360 and the angle reads back as 0. They differ by exactly
            // 360, so this counts the turn as finished instead of moving again.
            if (rotations[currentIndex].y - susan.transform.rotation.eulerAngles.y !=360)
            {
                // The lerp factor is the number of seconds since rotate, clamped to 1, so each
                // turn takes one second. For example, with a start y of 90 and a target of 180,
                // half a second in gives y 135.
                susan.transform.localRotation = Quaternion.Euler(new Vector3(Mathf.Lerp(previousRotation.x, rotations[currentIndex].x, Time.time - rotateStartTime), Mathf.Lerp(previousRotation.y, rotations[currentIndex].y, Time.time - rotateStartTime), Mathf.Lerp(previousRotation.z, rotations[currentIndex].z, Time.time - rotateStartTime)));
                if (audioSource.isPlaying && audioSource.clip==gears)
                {
                // When less than 20 degrees remain, the gear loop is replaced by a single click.
                // For example, a target of 180 and a current 165 leaves 15.
                if  (rotations[currentIndex].y - susan.transform.localEulerAngles.y < 20)
                {
                    audioSource.loop = false;
                    audioSource.clip = click;
                    audioSource.Play();
                }
                }

                // A reading of exactly 360 is snapped to the zero rotation.
                if (susan.transform.localEulerAngles.y == 360)
                {
                    susan.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
            }   
        } 
    }

    public void rotate()
    {
        machines[currentIndex].GetComponentInChildren<Ingredient>().enabled = false;
        machines[currentIndex].GetComponentInChildren<interactable>().enabled = false;

        currentIndex++;

        // With three machines, index 2 advances to 3 and wraps to 0.
        if (currentIndex == machines.Count)
        {
            currentIndex = 0;
        }

        machines[currentIndex].GetComponentInChildren<Ingredient>().enabled = true;
        machines[currentIndex].GetComponentInChildren<interactable>().enabled = true;

        rotateStartTime = Time.time;
        // The current angle becomes the starting point for Update's interpolation.
        previousRotation = susan.transform.localEulerAngles;

        audioSource.clip = gears;
        audioSource.loop = true;
        audioSource.Play();
    }
}
