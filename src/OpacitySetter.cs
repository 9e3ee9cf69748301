/*
 * Applies one colour with a chosen alpha to every Image and Text under this object, skipping the
 * object itself unless acceptParent is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpacitySetter : MonoBehaviour
{
    public bool acceptParent;
    /// <summary>
    /// Only the alpha channel is overwritten by SetOpacity; the other channels are applied
    /// unchanged.
    /// </summary>
    public Color halfOpacity = new Color (255f, 255f, 255f, 128f);

    public void SetOpacity (float opacity)
    {
        halfOpacity.a = opacity;
        foreach (Image image in GetComponentsInChildren<Image>()) {
            // GetComponentsInChildren includes components on this object, so the ID check excludes
            // them unless acceptParent is true.
            if (image.gameObject.GetInstanceID () != gameObject.GetInstanceID () || acceptParent) {
                image.color = halfOpacity;
            }
        }
        foreach (Text text in GetComponentsInChildren<Text>()) {
            if (text.gameObject.GetInstanceID () != gameObject.GetInstanceID () || acceptParent) {
                text.color = halfOpacity;
            }
        }
    }
}
