/*
 * Controls the pause overlay: a countdown text, a bottom menu and a continue panel, all found by
 * child path in Awake and hidden at start. The continue panel shows a coin price derived from
 * distance travelled, and it shows the approve button only when the player can afford that price.
 * The price and the panel state are exposed for other code to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour 
{
	Text pauseCountText;
	Transform bottomMenu;
	Transform continueMenu;
	Text continueRemainingTime;
	Text coinText;
	int calculatedContinueCoins;
	bool isConinueMenu;
	Button continueApproveButton;
    void Awake()
	{
		// Each child path must exist in this hierarchy, since the lookups are chained without
		// checks.
		pauseCountText =transform.Find ("PauseCountText").GetComponent<Text>();
		bottomMenu=transform.Find("BottomMenu");
		continueMenu = transform.Find("ContinuePanel");
		continueApproveButton =continueMenu.Find("ButtonHolder/ApproveButton").GetComponent<Button>();
		continueRemainingTime = continueMenu.Find("RemainingSeconds").GetComponent<Text>();
		coinText = continueMenu.Find ("ButtonHolder/ApproveButton/MoneyContainer/CoinsToUnlock").GetComponent<Text> ();
		continueMenu.gameObject.SetActive(false);
		pauseCountText.gameObject.SetActive(false);
		bottomMenu.gameObject.SetActive(false);
		isConinueMenu = false;
		calculatedContinueCoins = 0;
	}

	public void ChangeToContinueMenu(bool condition){
		continueMenu.gameObject.SetActive(condition);
		// The price rounds distance*0.06 down to a multiple of 50, adds 50 and caps at 500; for
		// example distance 2000 gives 120, 120/50=2, (2+1)*50=150. It is recomputed even when
		// condition is false.
		calculatedContinueCoins =Mathf.Min (((int)(GameManager.LevelManager.TotalDistance *0.06f)/50 +1)*50,500);
		// With too few coins the approve button is hidden and the coin text keeps its previous
		// value.
		if (SaveManager.HasSufficientCoins(calculatedContinueCoins)) {

			// The 0,0 format adds group separators and shows at least two digits.
			coinText.text = string.Format ("{0:0,0}", calculatedContinueCoins);
			continueApproveButton.gameObject.SetActive (true);
		} else {
			continueApproveButton.gameObject.SetActive (false);
		}
		// Mirrors the panel's visibility so callers can tell which overlay is up.
		isConinueMenu = condition;
	}
	public void ChangePauseCount(string value, bool onOff){
		pauseCountText.gameObject.SetActive(onOff);
		pauseCountText.text = value;
	}
	public void ChangeToPauseMenu(bool onOff){
		bottomMenu.gameObject.SetActive(onOff);
	}
	public void ChangeContinueRemainingTimeText(string text){
		continueRemainingTime.text = text;
	}
	public bool IsConinueMenu{
		get{ 
			return isConinueMenu;
		}
	}
	public int CalculatedContinueCoins{
		get{ 
			return calculatedContinueCoins;
		}
		set{
			calculatedContinueCoins = value;
		}
	}
}
