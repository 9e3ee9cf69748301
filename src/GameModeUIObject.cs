using UnityEngine;

/// <summary>
/// Helper class for game mode,
/// separating custom levels into three different modes
/// </summary>
public class GameModeUIObject : MonoBehaviour
{
    /// <summary>
    /// Stored only; nothing in this class reads it.
    /// </summary>
    public int gameModeId;
}
