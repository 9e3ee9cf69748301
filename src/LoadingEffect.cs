/*
 * Slides the attached UI element toward anchored position (100, 0) over three seconds each time it
 * is enabled, and snaps it back to the origin when disabled.
 */
using UnityEngine;
using System.Collections;

public class LoadingEffect : MonoBehaviour
{
    private RectTransform rectTransform;
    private Vector2 target = new Vector2(100, 0);
    // Use this for initialization
    void Awake ()
    {
        rectTransform = transform.GetComponent<RectTransform>();
    }
	
    void OnEnable()
    {
        StartCoroutine(MoveRectTransform(rectTransform, 100, 3.0f));
    }

    void OnDisable()
    {
        // Stopping the coroutine first keeps a later frame from overwriting the reset position.
        StopAllCoroutines();
        rectTransform.anchoredPosition = Vector3.zero;
    }

    IEnumerator MoveRectTransform(RectTransform rect, float distance, float overTime)
    {
        float startTime = Time.time;
        while (Time.time < startTime + overTime)
        {
            // Lerps from the current position with a growing fraction, so motion eases out. At 1.5
            // of 3 seconds, each frame covers half the remaining gap.
            rectTransform.anchoredPosition = Vector2.Lerp(rectTransform.anchoredPosition, target, (Time.time - startTime) / overTime);
            yield return null;
        }
    }
}
