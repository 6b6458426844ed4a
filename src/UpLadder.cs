/*
 * Moves the Player to Room2Position on a left click while it stands in this trigger and
 * Light1Activated is set. The Player-tagged trigger callbacks set and clear CanInteract.
 */
using UnityEngine;

public class UpLadder : MonoBehaviour
{
    bool CanInteract;
    public Vector3 Room2Position;
    public GameObject Player;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && CanInteract && Singleton.instance.Light1Activated)
        {
            Player.transform.position = Room2Position;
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
