/*
 * Turns one of two circles 45 degrees further back around Y each time RotateCircles is called with
 * 1 or 2. The angle is eased through LerpRotation. TargetAngles holds each circle's accumulated
 * goal, and StartAngles holds the goal of the previous turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateCircle : MonoBehaviour
{
    public GameObject[] InnerOuterCircles;

    Vector3[] TargetAngles = new Vector3[]
    {
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f)
    };

    Vector3[] StartAngles = new Vector3[]
    {
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f)
    };

    public void RotateCircles(int InnerOuter)
    {
        // The argument 1 picks the first circle and 2 the second. Any other value falls outside
        // the two-entry arrays.
        int index = InnerOuter - 1;
        // Both circles start at Y 90. Successive calls aim at 45, 0, -45 and so on, because each
        // turn starts from the last target rather than from the transform.
        StartAngles[index] = TargetAngles[index];
        TargetAngles[index].y -= 45;
            // No flag blocks a call while a turn is still running, so each call starts its own
            // coroutine.
            StartCoroutine(LerpRotation(StartAngles[index], TargetAngles[index], index, 0.5f));
    }

    IEnumerator LerpRotation(Vector3 startRotation, Vector3 targetRotation, int index, float duration)
    {
        float time = 0;
        Vector3 newRotation = startRotation;
        while (time < duration)
        {
            // Lerps from the current value rather than the start, so the turn eases out; the line
            // after the loop snaps to the exact target.
            newRotation.y = Mathf.Lerp(newRotation.y, targetRotation.y, time / duration);
            InnerOuterCircles[index].transform.eulerAngles = newRotation;
            time += Time.deltaTime;
            yield return null;
        }
        Debug.Log("lerp enm");
        // Because of the ease-out, the loop ends short of the target. This assignment lands the
        // circle exactly on it.
        InnerOuterCircles[index].transform.eulerAngles = targetRotation;
        if (TargetAngles[index].y == -40)
        {
            TargetAngles[index].y = 320f;
        }
        else if (TargetAngles[index].y == 360)
        {
            TargetAngles[index].y = 0f;
        }
    }
}
