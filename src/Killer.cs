/*
 * Destroys any object tagged "Croissant" that enters this trigger.
 */
using UnityEngine;

public class Killer : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Croissant") {
            Destroy(other.gameObject);
        }
    }
}
