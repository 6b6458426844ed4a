/*
 * Runs a four-dial combination lock. UpNumber and DownNumber change one digit in Number and turn
 * that dial 40 degrees on X through the LerpRotation coroutine. The shared locked flag rejects
 * every button until the turn finishes. After each turn, CheckIfCodeIsDone compares the digits. On
 * a match it lights the green lamps and sets Light2Activated, and locked is then left true so the
 * dials freeze.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NumbersLockPuzzle : MonoBehaviour
{
    public GameObject[] Dails;
    public GameObject[] GreenLight;
    public GameObject[] RedLight;
    bool locked = false;
    /// <summary>
    /// Digits stay in 1..9 and start as 1, 2, 3, 4. Every dial starts at X rotation 0 whatever its
    /// digit.
    /// </summary>
    int[] Number = new int[]
    {
        1,2,3,4
    };
    Vector3[] TargetAngles = new Vector3[]
    {
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f)
    };

    Vector3[] StartAngles = new Vector3[]
    {
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f)
    };
    bool isSolved;

    public void UpNumber(int ButtonNumber)
    {
        // Buttons are numbered 1 to 4 and map to indexes 0 to 3. Any other value, or any press
        // during a turn, is ignored.
        if (ButtonNumber < 1 || ButtonNumber > 4 || locked) return;
        int index = ButtonNumber - 1;
        // Up wraps from 9 to 1. Since 9 steps of 40 degrees make 360, the dial face comes back
        // around with it.
        if (Number[index] < 9)
        {
            Number[index] += 1;
        }
        else
        {
            Number[index] = 1;
        }
        // The last target becomes the new start, so turns add up. An up press at 0 aims at -40.
        StartAngles[index] = TargetAngles[index];
        TargetAngles[index].x -= 40;
        locked = true;
        StartCoroutine(LerpRotation(StartAngles[index], TargetAngles[index], index, 0.5f));
    }

    public void DownNumber(int ButtonNumber)
    {
        if (ButtonNumber < 1 || ButtonNumber > 4 || locked) return;
        int index = ButtonNumber - 1;
        if (Number[index] > 1)
        {
            Number[index] -= 1;
        }
        else
        {
            Number[index] = 9;
        }
        StartAngles[index] = TargetAngles[index];
        TargetAngles[index].x += 40;
        locked = true;
        StartCoroutine(LerpRotation(StartAngles[index], TargetAngles[index], index, 0.5f));
    }

    IEnumerator LerpRotation(Vector3 startRotation, Vector3 targetRotation, int index, float duration)
    {
        float time = 0;
        Vector3 newRotation = startRotation;
        while (time < duration)
        {
            newRotation.x = Mathf.Lerp(newRotation.x, targetRotation.x, time / duration);
            Dails[index].transform.eulerAngles = newRotation;
            time += Time.deltaTime;
            yield return null;
        }
        Dails[index].transform.eulerAngles = targetRotation;
        // Keeps stored angles in range. The first up press from 0 ends at -40 and is stored as
        // 320, the same orientation. A down press from 320 reaches 360 and is stored as 0.
        if (TargetAngles[index].x == -40)
        {
            TargetAngles[index].x = 320f;
        }else if(TargetAngles[index].x == 360)
        {
            TargetAngles[index].x = 0f;
        }
        CheckIfCodeIsDone();
        yield return new WaitForSeconds(0.01f);
        // Once solved, locked stays true and no button works again.
        if (!isSolved)
        {
            locked = false;
        }
    }

    void CheckIfCodeIsDone()
    {
        Debug.Log(Number[0]);
        Debug.Log(Number[1]);
        Debug.Log(Number[2]);
        Debug.Log(Number[3]);
        // The combination that is accepted is 6, 8, 1, 3 on dials 1 to 4.
        if (Number[0] == 6 && Number[1] == 8 && Number[2] == 1 && Number[3] == 3)
        {
            isSolved = true;
            GreenLight[0].SetActive(true);
            RedLight[0].SetActive(false);
            GreenLight[1].SetActive(true);
            RedLight[1].SetActive(false);
            Singleton.instance.Light2Activated = true;
        }
    }
}
