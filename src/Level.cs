using UnityEngine;

/// <summary>
/// One level entry of the level list: its name, picture, price and the experience level that
/// unlocks it. The object's name is the scene that races it.
/// </summary>
public class Level : MonoBehaviour
{
    public Sprite levelImageSprite;
    public string levelName;
    public int levelPrice;
    public int experienceUnlockLevel;

    public string GetLevelName()
    {
        return I2.Loc.ScriptLocalization.Get(levelName);
    }
}
