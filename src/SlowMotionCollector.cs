/*
 * A powerup whose apply simply destroys its own game object, which is also what Cancel does.
 */
using UnityEngine;

public class SlowMotionCollector : Powerup {
	public override void ApplyPowerup(){
		Cancel ();
	}
	
	public override void Cancel(){
		Destroy (gameObject);

	}
}
