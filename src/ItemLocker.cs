using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lock overlay of a vehicle or level and its price.
/// </summary>
public class ItemLocker : MonoBehaviour
{
    public GameObject lockItem;
    public Text coinsToUnlockText;

    public void SetCoinsToUnlock(int coins)
    {
        // Same grouping as the pop-up prices: 1500 shows as "1,500".
        coinsToUnlockText.text = string.Format("{0:0,0}", coins);
    }

    public void ActivateTheLockItem(bool condition)
    {
        lockItem.SetActive(condition);
    }
}
