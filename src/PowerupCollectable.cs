/*
 * On collection, detaches the child powerup, hands it to PowerupManager and recycles this pickup
 * object.
 */
using UnityEngine;

public class PowerupCollectable : MonoBehaviour {
	Powerup powerup;
	
	void Start(){
		powerup = GetComponentInChildren<Powerup>();
		gameObject.layer = LayerMask.NameToLayer("Powerup");
	}
	
	public void OnCollected(){
		if (powerup != null) {
			// Unparenting keeps the powerup out of the pickup object that is recycled below.
			powerup.transform.parent = null;
			PowerupManager.OnPowerupCollected (powerup);
		}
		gameObject.Recycle();
	}
}
