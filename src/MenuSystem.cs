using UnityEngine;

/// <summary>
/// Sits on the menu canvas and holds its screens; the screens find it with GetComponentInParent.
/// </summary>
public class MenuSystem : MonoBehaviour
{
    [SerializeField] private MenuScreen mainMenu;
    [SerializeField] private MenuScreen characterMenu;
    [SerializeField] private MenuScreen gameModeMenu;
    [SerializeField] private MenuScreen levelScreenMenu;
    [SerializeField] private MenuScreen visualCustomizationMenu;
    [SerializeField] private MenuScreen dailyBonusMenu;
    [SerializeField] private PopUpMenu popUpMenu;

    public MenuScreen MainMenu { get { return mainMenu; } }
    public MenuScreen CharacterMenu { get { return characterMenu; } }
    public MenuScreen GameModeMenu { get { return gameModeMenu; } }
    public MenuScreen LevelScreenMenu { get { return levelScreenMenu; } }
    public MenuScreen VisualCustomizationMenu { get { return visualCustomizationMenu; } }
    public MenuScreen DailyBonusMenu { get { return dailyBonusMenu; } }
    public PopUpMenu PopUpMenu { get { return popUpMenu; } }

    /// <summary>
    /// Every screen that the back stack moves between.
    /// </summary>
    public MenuScreen[] Screens
    {
        get { return new MenuScreen[] { mainMenu, characterMenu, gameModeMenu, levelScreenMenu, visualCustomizationMenu, dailyBonusMenu }; }
    }
}
