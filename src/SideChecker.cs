/*
 * Detects cars beside the vehicle by casting a ray along +z past the first child (left) or the
 * second child (right), filtered by the car layer mask.
 */
using UnityEngine;

public class SideChecker : MonoBehaviour 
{
	public LayerMask car_mask = 1 << 11; 
	
	Transform[] positions;

	RaycastHit car_hit;

	void Awake(){
		// At least two children are expected, and their order decides which side is left and which
		// is right.
		positions = new Transform[transform.childCount];
		for (int i = 0; i < positions.Length; i++) {
			positions [i] = transform.GetChild (i);
		}
	}
	public bool AnyCarOnLeft(){
		return CheckCarHit (positions [0].position);
	}
	public bool AnyCarOnRight(){
		return CheckCarHit (positions [1].position);
	}

	bool CheckCarHit(Vector3 rayStart){
		Vector3 rayEnd = rayStart;
		// The ray starts 6 units behind the point and ends 16 units ahead of it, a span of 22
		// units.
		rayStart.z -=6f;
		rayEnd.z += 16f;

		Vector3 direction = rayEnd  - rayStart;
	

		return Physics.Raycast (rayStart, direction, out car_hit, direction.magnitude , car_mask);
	}
}
