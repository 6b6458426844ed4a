/*
 * Shakes this object's position around a resting point for Duration seconds. The offset is a
 * random point in the unit sphere, scaled by Curve at the normalized elapsed time. A shake starts
 * by calling StartShaking or by ticking the public Start field, which Update clears after one use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShakeScript : MonoBehaviour
{
    public bool Start;
    public AnimationCurve Curve;
    public float Duration = 1f;
    private Vector3 startPos, shakenPos;

    private void Update()
    {
        if (Start)
        {
            Start = false;
            StartCoroutine(Shaking());
        }
    }

    public void StartShaking()
    {
        StartCoroutine(Shaking());
    }

    IEnumerator Shaking()
    {
        // Still where a running shake put it: keep that shake's resting place.
        if (transform.position != shakenPos) startPos = transform.position;
        float elapsedTime = 0f;

        // With a Duration of 0 or less, the loop is skipped and the object simply returns to
        // startPos.
        while (elapsedTime < Duration)
        {
            elapsedTime += Time.deltaTime;
            float strength = Curve.Evaluate(elapsedTime / Duration);
            transform.position = shakenPos = startPos + Random.insideUnitSphere * strength;
            yield return null;
        }
        transform.position = startPos;
    }
}
