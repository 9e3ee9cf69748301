using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Police chase: the fleeing car's health (out of 100). Children: HealthBar (Image, filled),
/// HealthText (Text).
/// </summary>
public class HealthBarPanel : MonoBehaviour
{
    private Image healthBar;
    private Text healthText;
    private SimpleTween.Tween healthTween;

    private void Awake()
    {
        healthBar = transform.Find("HealthBar").GetComponent<Image>();
        healthText = transform.Find("HealthText").GetComponent<Text>();
    }

    private void Start()
    {
        GameManager.MenuManager.HUD.HealthBarPanel = this;
    }

    /// <summary>
    /// Shows the new health at once in the text and lets the bar run down to it over the given
    /// seconds. Health below zero shows as 0.
    /// </summary>
    public void OnRabbitHit(int health, float overTime)
    {
        int shown = Mathf.Max(health, 0);
        healthText.text = shown.ToString();

        SimpleTween.SimpleTweener.RemoveTween(healthTween);
        healthTween = SimpleTween.SimpleTweener.AddTween(() => healthBar.fillAmount, x => healthBar.fillAmount = x, shown / 100f, overTime)
            .Ease(SimpleTween.Easing.EaseOut);
    }
}
