using UnityEngine;

/// <summary>
/// A machine: it holds the croissant in its trigger and turns it into its product.
/// </summary>
public class Ingredient : MonoBehaviour
{
    public GameObject croissant;
    public GameObject product;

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

    public void Convert(AudioSource sound)
    {
        // Only the machine at the front is enabled, and only a held croissant is converted.
        if (enabled && croissant)
        {
            sound.Play();
            GameObject converted = Instantiate(product);
            converted.transform.position = croissant.transform.position;
            Destroy(croissant);
            croissant = converted;
        }
    }
}
