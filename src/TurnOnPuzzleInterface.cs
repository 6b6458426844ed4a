/*
 * Opens and closes a puzzle screen and zooms on notes within it. A left click inside the trigger,
 * with Light1Activated set, hides the Player, shows PuzzleInterface and frees the cursor. Escape
 * reverses all three. PressNoteButtonZoom and PressNoteButtonUnzoom swap between UIBefore and
 * UINew around an Animator bool for the chosen note.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurnOnPuzzleInterface : MonoBehaviour
{
    public GameObject Player, PuzzleInterface;
    bool CanInteract, IsInInterface;
    public Animator Anim;
    public GameObject UIBefore, UINew;
    int NoteToZoomUnzoom;


    // Update is called once per frame
    void Update()
    {
        // IsInInterface keeps repeated clicks from reopening a screen that is already open.
        if (Input.GetMouseButtonDown(0) && CanInteract && Singleton.instance.Light1Activated && IsInInterface==false)
        {
            Player.SetActive(false);
            PuzzleInterface.SetActive(true);
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            IsInInterface = true;
        }
        // This is checked after the open branch in the same Update, so a click and Escape in one
        // frame open the screen and close it again.
        if (Input.GetKeyDown(KeyCode.Escape) && IsInInterface)
        {
            Player.SetActive(true);
            PuzzleInterface.SetActive(false);
            Cursor.visible = false;
            // Closing locks and hides the cursor again, in the reverse order of opening.
            Cursor.lockState = CursorLockMode.Locked;
            IsInInterface = false;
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

    public void PressNoteButtonZoom(int note)
    {
        NoteToZoomUnzoom = note;
        StartCoroutine(ZoomIn(NoteToZoomUnzoom));
    }

    public void PressNoteButtonUnzoom()
    {
        StartCoroutine(ZoomOut());
    }

    IEnumerator ZoomIn(int NoteIn)
    {
        UIBefore.SetActive(false);
        // Only notes 1 to 3 set an Animator bool. Any other number still hides UIBefore and shows
        // UINew without moving the camera.
        switch (NoteIn)
        {
            case 1: Anim.SetBool("Note1",true); break;    
            case 2: Anim.SetBool("Note2", true); break;    
            case 3: Anim.SetBool("Note3", true); break;    
        }
        // The 0.1 s wait lets the animation begin before the new UI appears.
        yield return new WaitForSeconds(0.1f);
        UINew.SetActive(true);
    }

    IEnumerator ZoomOut()
    {
        UINew.SetActive(false);
        // All three bools are cleared, so zooming out works whichever note was chosen.
        Anim.SetBool("Note1",false);
        Anim.SetBool("Note2",false);
        Anim.SetBool("Note3",false);
        yield return new WaitForSeconds(0.1f);
        UIBefore.SetActive(true);
    }
}
