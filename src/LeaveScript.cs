/*
 * Runs the exit check when CheckForLights is called. LightCheck reveals a green or red lamp for
 * each of the three Singleton light flags, half a second apart. If all three flags are set, it
 * activates EndDirector. If only some are set, it flashes the red lamps and then clears them all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeaveScript : MonoBehaviour
{
    bool canCheck = true;
    public GameObject RedLight1, RedLight2, RedLight3, GreenLight1, GreenLight2, GreenLight3, EndDirector;
    public Animator anim;

    public void CheckForLights()
    {
        Debug.Log("shibidi");
        // canCheck stays false until LightCheck ends, so calls made during a running check are
        // ignored.
        if(canCheck)
        {
            StartCoroutine(LightCheck());
        }
    }

    IEnumerator LightCheck()
    {
        canCheck = false;
        anim.SetTrigger("ButtonClick");
        yield return new WaitForSeconds(0.5f);
        // Each light is reported in order, 1 then 2 then 3, with 0.5 s before each. The verdict
        // comes 2 s after the call.
        if (Singleton.instance.Light1Activated)
        {
            GreenLight1.SetActive(true);
        }
        else if (!Singleton.instance.Light1Activated)
        {
            RedLight1.SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);
        if (Singleton.instance.Light2Activated)
        {
            GreenLight2.SetActive(true);
        }
        else if (!Singleton.instance.Light2Activated)
        {
            RedLight2.SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);
        if (Singleton.instance.Light3Activated)
        {
            GreenLight3.SetActive(true);
        }
        else if (!Singleton.instance.Light3Activated)
        {
            RedLight3.SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);
        if (Singleton.instance.Light1Activated && Singleton.instance.Light2Activated && Singleton.instance.Light3Activated)
        {
            EndGame();
        }else if (Singleton.instance.Light1Activated || Singleton.instance.Light2Activated || Singleton.instance.Light3Activated)
        {
            GreenLight3.SetActive(false);
            RedLight3.SetActive(false);
            GreenLight2.SetActive(false);
            RedLight2.SetActive(false);
            GreenLight1.SetActive(false);
            RedLight1.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            RedLight3.SetActive(true);
            RedLight2.SetActive(true);
            RedLight1.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            GreenLight3.SetActive(false);
            RedLight3.SetActive(false);
            GreenLight2.SetActive(false);
            RedLight2.SetActive(false);
            GreenLight1.SetActive(false);
            RedLight1.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            RedLight3.SetActive(true);
            RedLight2.SetActive(true);
            RedLight1.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            GreenLight3.SetActive(false);
            RedLight3.SetActive(false);
            GreenLight2.SetActive(false);
            RedLight2.SetActive(false);
            GreenLight1.SetActive(false);
            RedLight1.SetActive(false);
            yield return new WaitForSeconds(0.5f);
        }
        // This runs in both outcomes, so another check can be started even after EndGame.
        canCheck = true;
        yield return null;
    }

    void EndGame()
    {
        EndDirector.gameObject.SetActive(true);
    }
}
