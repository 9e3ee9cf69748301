using UnityEngine;

/// <summary>
/// A screen of the menus. Show activates it and fades it in; Hide fades it out and deactivates
/// it. The fade runs on the screen's CanvasGroup (added when missing). Plain screens carry this
/// component itself; PopUpMenu and RestartMenu extend it.
/// </summary>
public class MenuScreen : MonoBehaviour
{
    public enum TransitionDirection
    {
        Forward,
        Back,
        In
    }

    private CanvasGroup canvasGroup;
    private SimpleTween.Tween fadeTween;

    protected virtual void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
    }

    public virtual void Show(float fade, TransitionDirection direction, SimpleTween.Callback callback)
    {
        // A hide still fading is dropped, so it cannot deactivate the screen after this.
        SimpleTween.SimpleTweener.RemoveTween(fadeTween);
        fadeTween = null;
        gameObject.SetActive(true);

        canvasGroup.alpha = 0;
        fadeTween = SimpleTween.SimpleTweener.AddTween(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1f, fade)
            .OnCompleted(() =>
            {
                fadeTween = null;
                if (callback != null)
                    callback();
            });
    }

    public virtual void Hide(float fade, TransitionDirection direction, SimpleTween.Callback callback)
    {
        SimpleTween.SimpleTweener.RemoveTween(fadeTween);
        fadeTween = null;
        if (!gameObject.activeSelf)
        {
            if (callback != null)
                callback();
            return;
        }

        fadeTween = SimpleTween.SimpleTweener.AddTween(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0f, fade)
            .OnCompleted(() =>
            {
                fadeTween = null;
                // The screen may have gone with its scene while fading.
                if (this != null)
                    gameObject.SetActive(false);
                if (callback != null)
                    callback();
            });
    }
}
