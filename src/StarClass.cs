using UnityEngine;

/// <summary>
/// A results star (under RestartMenu ScoreArea/StarField); starLoc is its rest position, taken
/// when it first wakes.
/// </summary>
public class StarClass : MonoBehaviour
{
    public Vector2 starLoc;
    private RectTransform starRectTransform;

    public RectTransform StarRectTransform
    {
        get
        {
            if (starRectTransform == null)
                starRectTransform = GetComponent<RectTransform>();
            return starRectTransform;
        }
    }

    void Awake()
    {
        starLoc = StarRectTransform.anchoredPosition;
    }
}
