using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Police chase lives: each escaped car costs one, and the run ends when none are left. Child:
/// LifeCountText (Text).
/// </summary>
public class LifeCountPanel : MonoBehaviour
{
    public int lifeCount = 3;
    private Text lifeCountText;

    private void Awake()
    {
        lifeCountText = transform.Find("LifeCountText").GetComponent<Text>();
        lifeCountText.text = lifeCount.ToString();
    }

    private void Start()
    {
        GameManager.MenuManager.HUD.LifeCountPanel = this;
    }

    public void OnMiss()
    {
        // A miss after the run has ended (the rabbit's countdown outlives it) costs nothing.
        if (GameManager.state == GameManager.GameState.Dead)
            return;

        lifeCount--;
        lifeCountText.text = Mathf.Max(lifeCount, 0).ToString();

        if (lifeCount <= 0)
            GameManager.instance.GameOver();
    }
}
