/*
 * Swaps the crosshair while the player overlaps a collider tagged Interactable. The large reticle
 * shows on enter and the small one on exit. Leaving any interactable restores the small reticle.
 */
using UnityEngine;

public class PlayerInteractSript : MonoBehaviour
{
    public GameObject SmallRetical;
    public GameObject LargeRetical;

    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Interactable")
        {
            SmallRetical.gameObject.SetActive(false);
            LargeRetical.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Interactable")
        {
            SmallRetical.gameObject.SetActive(true);
            LargeRetical.gameObject.SetActive(false);
        }   
    }
}
