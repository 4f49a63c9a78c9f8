using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the croissant in its trigger until the exit button sends it away.
/// </summary>
public class Receptacle : MonoBehaviour
{
    public GameObject croissant;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Croissant")
        {
            croissant = other.gameObject;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == croissant)
        {
            croissant = null;
        }
    }

    /// <summary>
    /// The receptacle is empty at once; the croissant moves off over a second and is destroyed.
    /// </summary>
    public IEnumerator croissantGoBye()
    {
        GameObject leaving = croissant;
        croissant = null;
        for (float time = 0; time < 1; time += Time.deltaTime)
        {
            leaving.transform.Translate(0, 0, 2 * Time.deltaTime);
            yield return null;
        }
        Destroy(leaving);
    }
}
