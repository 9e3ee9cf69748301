// Stands in for Unity UI (UnityEngine.UI): Graphic, Text, Image, Selectable, Button, Mask, GridLayoutGroup,
// ScrollRect and CanvasGroup as plain data; Button.onClick as a UnityEvent; the pointer events.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Keeps Unity UI components as plain stored values; nothing is drawn, laid out, masked or
    /// scrolled.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01 (value); } }
    }

    public class Selectable : Behaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent ();
    }

    public class Mask : Behaviour { }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2 (100f, 100f);
        public Vector2 spacing { get; set; }
    }

    public class ScrollRect : Behaviour
    {
        public bool vertical { get; set; } = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction ();
    public delegate void UnityAction<T0, T1> (T0 arg0, T1 arg1);

    public class UnityEvent
    {
        UnityAction listeners;
        public void AddListener (UnityAction call) { listeners += call; }
        public void Invoke () { listeners?.Invoke (); }
    }

}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity's, this event data holds no fields at all, such as position or button.
    /// </summary>
    public class PointerEventData
    {
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown (PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp (PointerEventData eventData); }
}
