/*
 * Moves the Player to the next room when the door is clicked, but only after the door has opened.
 * Once Light1Activated and Light2Activated are both set on the Singleton, Update starts openDoor,
 * which plays the door animation and then marks the door as opened. The trigger callbacks track
 * whether the Player is close enough to click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    bool CanInteract;
    private bool DoorOpened;
    private bool DoorOpening;
    public Vector3 NextRoomPosition;
    public GameObject Player;
    public Animator anim;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && CanInteract && Singleton.instance.Light1Activated && Singleton.instance.Light2Activated && DoorOpened)
        {
            Player.transform.position = NextRoomPosition;
        }

        if (Singleton.instance.Light1Activated && Singleton.instance.Light2Activated && !DoorOpened && !DoorOpening)
        {
            // The flag is set before the coroutine starts so that later frames, which still see
            // both lights on, do not start a second one.
            DoorOpening = true;
            StartCoroutine(openDoor());
        }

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

    IEnumerator openDoor()
    {
        // Clicking is enabled only about 5.5 s after the lights are set: 2 s before the animation
        // trigger and 3.5 s after it.
        yield return new WaitForSeconds(2f);
        anim.SetTrigger("DoorOpen");
        yield return new WaitForSeconds(3.5f);
        DoorOpened = true;
    }
}
