using UnityEngine;

/// <summary>
/// One level entry of the level list (children of LevelScreenMenu/LevelList). The object's name is
/// the scene that races it ("Level1", "Level2"). Inspector: levelImageSprite, levelName (a
/// localization term), levelPrice, experienceUnlockLevel.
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
