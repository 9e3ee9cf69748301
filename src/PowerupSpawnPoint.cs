/*
 * Marks a spawn position in the editor with a red sphere gizmo of radius 0.5.
 */
using UnityEngine;

public class PowerupSpawnPoint : MonoBehaviour {
	void OnDrawGizmos(){
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 0.5f);
	}	
}
