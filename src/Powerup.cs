/*
 * Base for all powerups: a display message plus abstract apply and cancel hooks.
 */
using UnityEngine;

public abstract class Powerup : MonoBehaviour {
	[Tooltip("A message to display when the powerup is collected")]
	public string infoText;
	public abstract void ApplyPowerup();
	public abstract void Cancel();
}
