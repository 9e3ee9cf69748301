/*
 * Moves the object's local position up and down forever: a coroutine alternates a 0.4 s rise and a
 * 0.5 s fall between a point 2 units up and one 0.5 above it. Start and OnEnable restart the loop,
 * and OnDisable stops it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ArrowEffect : MonoBehaviour {

    private Vector3 initialPosition;

    Vector3 endPosition;

    void Start()
    {
        initialPosition = new Vector3(0, 2f, 0);
        endPosition = initialPosition;
        endPosition.y += 0.5f;
        // OnEnable runs before Start and has already started the loop with zeroed positions;
        // stopping it here restarts it with the values just set.
        StopCoroutine("ArrowPong");
        StartCoroutine("ArrowPong");
    }

    void OnEnable()
    {
        StopCoroutine("ArrowPong");
        StartCoroutine("ArrowPong");
    }

    void OnDisable()
    {
        StopCoroutine("ArrowPong");
    }

    private IEnumerator ArrowPong()
    {
        while (true)
        {
            yield return LerpIEnumerator(0.4f, initialPosition, endPosition);
            yield return LerpIEnumerator(0.5f, endPosition, initialPosition);
        }
    }

    private IEnumerator LerpIEnumerator(float overTime, Vector3 startValue, Vector3 endValue)
    {
        float startTime = Time.time;
        while (Time.time < startTime + overTime)
        {
            transform.localPosition = Vector3.Lerp(startValue, endValue, (Time.time - startTime) / overTime);
            yield return null;
        }
        // The last frame's fraction stays below 1, so the end value is set explicitly to land
        // exactly on it.
        transform.localPosition = endValue;
    }
}
