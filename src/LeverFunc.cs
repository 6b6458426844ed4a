/*
 * Turns on a light from a lever the Player clicks while standing in the trigger. TurnOnLights
 * plays the lever animation, flickers LightToTurnOn and then sets Light1Activated on the
 * Singleton. The ladders and the door check that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeverFunc : MonoBehaviour
{
    bool CanInteract;
    bool HasInteracted;
    public Animator LeverAnim;
    public GameObject LightToTurnOn;

    // Update is called once per frame
    void Update()
    {
        // The lever works only once: HasInteracted is never cleared.
        if (Input.GetMouseButtonDown(0) && CanInteract && HasInteracted==false)
        {
            StartCoroutine(TurnOnLights());
        }
    }

    IEnumerator TurnOnLights()
    {
        // The flag is set before the first yield, so a click on the next frame cannot start a
        // second coroutine.
        HasInteracted = true;
        LeverAnim.SetTrigger("LeverOn");
        // Waits 2 s for the lever animation. Then the light goes on, off, on, off, on, with 0.1 s
        // steps.
        yield return new WaitForSeconds(2f);
        LightToTurnOn.gameObject.SetActive(true);
        LightToTurnOn.gameObject.SetActive(false);
        LightToTurnOn.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        LightToTurnOn.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        LightToTurnOn.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        LightToTurnOn.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        LightToTurnOn.gameObject.SetActive(true);
        // The flag is set only at the end, about 2.3 s after the click, so anything gated on
        // Light1 unlocks after the flicker.
        Singleton.instance.Light1Activated = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            CanInteract = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            CanInteract = false;
        }
    }
}
