/*
 * Moves the Player to Room1Position on a left click while it stands in this trigger and
 * Light1Activated is set. The trigger enter and exit callbacks, filtered by the Player tag, set
 * and clear CanInteract.
 */
using UnityEngine;

public class DownLadder : MonoBehaviour
{
    bool CanInteract;
    public Vector3 Room1Position;
    public GameObject Player;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && CanInteract && Singleton.instance.Light1Activated)
        {
            Player.transform.position = Room1Position;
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
}
