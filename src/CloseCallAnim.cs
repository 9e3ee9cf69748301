/*
 * Runs a one-shot floating UI label. Awake caches the rect, the image on this object and the first
 * child text. OnEnable makes both fully opaque again, so a reused instance starts visible.
 * StartCloseCallEffect then raises the label over one second while fading the image and text out,
 * and calls Recycle once the text fade ends.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the behaviour of the "close call" text effect
/// </summary>
public class CloseCallAnim : MonoBehaviour
{
    private Text activeText;
    private RectTransform activeRectTransform;
    private Image currentImage;
    private Color tempColor;
    private Vector2 tempVector;

    public Text ActiveText
    {
        get
        {
            return activeText;
        }

        set
        {
            activeText = value;
        }
    }

    public RectTransform ActiveRectTransform
    {
        get
        {
            return activeRectTransform;
        }

        set
        {
            activeRectTransform = value;
        }
    }

    private void Awake()
    {
        activeRectTransform = GetComponent<RectTransform>();
        currentImage = GetComponent<Image>();
        activeText = GetComponentInChildren<Text>();
    }

    private void OnEnable()
    {
        // The previous run left both alphas at 0, so without this reset a reused instance would
        // animate while invisible.
        tempColor = currentImage.color;
        tempColor.a = 1;
        currentImage.color = tempColor;
        tempColor = activeText.color;
        tempColor.a = 1;
        activeText.color = tempColor;
    }

    /// <summary>
    /// Moves the effect up, fades it out and recycles it when done
    /// </summary>
    public void StartCloseCallEffect()
    {
        // The target is relative to the current position, so a rect at y 300 tweens to y 420.
        tempVector = activeRectTransform.anchoredPosition;
        tempVector.y += 120;

        SimpleTween.SimpleTweener.AddTween(() => activeRectTransform.anchoredPosition,
            (x) => activeRectTransform.anchoredPosition = x,
            tempVector, 1).Ease(SimpleTween.Easing.EaseOut);

        tempColor = currentImage.color;
        tempColor.a = 0;

        SimpleTween.SimpleTweener.AddTween(() => currentImage.color, (x) => currentImage.color = x,
            tempColor, 1.2f).Ease(SimpleTween.Easing.EaseIn);

        tempColor = activeText.color;
        tempColor.a = 0;

        // Only this tween calls Recycle. The 1 s move and the 1.2 s image fade have both finished
        // by the time it completes.
        SimpleTween.SimpleTweener.AddTween(() => activeText.color,
            (x) => activeText.color = x,
            tempColor, 1.2f).Ease(SimpleTween.Easing.EaseIn).OnCompleted(() => this.Recycle());
    }
}
