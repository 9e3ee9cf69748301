/*
 * A powerup holding a credit amount that reports itself completed to PowerupManager as soon as it
 * is applied.
 */
using UnityEngine;

public class BonusCredits : Powerup
{
	[Tooltip("The amount of credits to award")]
	public int bonusAmount = 500;
	public override void ApplyPowerup(){
		PowerupManager.OnPowerupCompleted(this);
	}
	
	public override void Cancel(){
		//Nothing to do here!
	}
}
