/*
 * A horn powerup that plays a horn sound, toggles the vehicle light selector and pushes traffic
 * cars ahead out of the way. Two parallel rays are cast along +z from x=+0.75 and x=-0.75 at
 * height 0.5, and each car they hit is told to change lane depending on which rays found it.
 */
using UnityEngine;

public class HornFlasher : Powerup {
	[Tooltip("Factor by which to slow down time")]
	public float speedFactor = 0.5f;
	[Tooltip("Duration of the effect")]
	public float duration  = 5f;
	[Tooltip("Fade in/out time for the effect")]
	public float fadeTime = 0.5f;
	[Tooltip("Fade in/out time for the effect")]
	public float fadeTimeOut = 2.5f;
	[Tooltip("Amount of credits to award the player for collecting the powerup")]
	public int creditBonus  = 200;

	SimpleTween.Tween tween;
	SimpleTween.Tween tween2;

    private Camera helmetCamera;
	bool isTruck;

	public float length = 25f;
	/// <summary>
	/// The default mask selects only layer 11, and both rays are filtered by it.
	/// </summary>
	public LayerMask car_mask = 1 << 11;

	RaycastHit car_hitLeft;
	RaycastHit car_hitRight;

	void Awake(){

		isTruck = false;
	}
		
	public override void ApplyPowerup()
	{
		SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.horn);
		GameManager.Player.VehicleLightManager.SelectorOnOff ();
		Vector3 p1 = new Vector3 (0.75f,0.5f,0);
		// The ray runs from z=0 to z=length+speed/5, so it points straight along +z and its
		// magnitude is the reach; for example length 25 at speed 100 gives 25+20=45 units.
		Vector3 p2 = (new Vector3 (0.75f,0.5f,length+GameManager.Player.SpeedWithoutEffects/5))-p1;
		Debug.DrawRay(p1, p2 , Color.red);

		// The ray at x=+0.75 is the one stored as the left hit.
		bool carAheadLeft = Physics.Raycast (p1, p2, out car_hitLeft, p2.magnitude , car_mask);

		p1 = new Vector3 (-0.75f,0.5f,0);
		p2 = (new Vector3 (-0.75f,0.5f,length+GameManager.Player.SpeedWithoutEffects/5))-p1;

		bool carAheadRight = Physics.Raycast (p1, p2, out car_hitRight, p2.magnitude , car_mask);


		// Two different cars are pushed apart, the +x one by +1 and the -x one by -1; a single car
		// blocking both rays gets ChangeLane(0).
		if (carAheadLeft && carAheadRight) {
			
			if (car_hitLeft.collider != car_hitRight.collider) {

				// The TrafficCar is looked up on the collider's parent, not on the hit object
				// itself.
				car_hitLeft.collider.transform.parent.GetComponent<TrafficCar> ().ChangeLane (1);
				car_hitRight.collider.transform.parent.GetComponent<TrafficCar> ().ChangeLane (-1);

			} else {
			
				car_hitLeft.collider.transform.parent.GetComponent<TrafficCar> ().ChangeLane (0);

			}
		} else if (carAheadLeft) {

			car_hitLeft.collider.transform.parent.GetComponent<TrafficCar> ().ChangeLane (1);

		} else if (carAheadRight) {

			car_hitRight.collider.transform.parent.GetComponent<TrafficCar> ().ChangeLane (-1);

		}
	}

	public override void Cancel()
	{	
	}
	public bool IsTruck{
		get{ 
			return isTruck;
		}
		set{ 
			isTruck = value;
		}
	}
}
