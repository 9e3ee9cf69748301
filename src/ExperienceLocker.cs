/*
 * Shows or hides this lock overlay by comparing requiredLevel with the player's experience level.
 * It also toggles an optional button (interactable, opacity 1 or 0.5) and an optional companion
 * object. Awake applies the state once, and other code can call Lock_UnlockItem again to refresh
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Locker controller for UI objects
/// </summary>
public class ExperienceLocker : MonoBehaviour
{
    public Button actionButton;
    private GameObject lockGameObject;
    public GameObject anotherObjectToLock;
    public int requiredLevel;
    private Text levelText;

    public bool intvertedLock;

    private void Awake()
    {
        lockGameObject = gameObject;
        // If the path is missing, Find returns null and GetComponent throws. The exception is only
        // logged, and levelText stays null, which the lock branch checks for.
        try
        {
            levelText = transform.Find("LockStrap/Experience/ExperienceBarContainer/LevelNumberText").GetComponent<Text>();
        }
        catch (System.Exception _e)
        {
            Debug.Log(_e);
        }

        Lock_UnlockItem();
    }

    /// <summary>
    /// It is locking and unlocking the actual item
    /// </summary>
    public void Lock_UnlockItem()
    {
        bool unlockedLockState = false;
        bool lockedLockState = true;

        if (requiredLevel <= GameManager.instance.ExperienceHolder.GetExperienceLevel())
        {
            // The XOR flips the result when intvertedLock is set. Unlocked with inversion gives
            // false ^ true, so the overlay becomes active.
            lockGameObject.SetActive(unlockedLockState ^ intvertedLock);
            if (actionButton != null)
            {
                actionButton.interactable = true;

                if (null != actionButton.GetComponent<OpacitySetter>())
                    actionButton.GetComponent<OpacitySetter>().SetOpacity(1);
            }

            if (anotherObjectToLock != null)
                anotherObjectToLock.SetActive(true);
        }
        else
        {
            if (levelText != null)
                levelText.text = requiredLevel.ToString();

            // Locked with inversion gives true ^ true = false, so the overlay is hidden.
            lockGameObject.SetActive(lockedLockState ^ intvertedLock);

            if (actionButton != null)
            {
                actionButton.interactable = false;

                if (null != actionButton.GetComponent<OpacitySetter>())
                    actionButton.GetComponent<OpacitySetter>().SetOpacity(0.5f);
            }

            if (anotherObjectToLock != null)
                anotherObjectToLock.SetActive(false);
        }
    }
}
