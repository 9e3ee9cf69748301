using UnityEngine;

public class WheelRotater : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Speed × 10 degrees per second about local X, e.g. speed 20 turns 200°/s.
        transform.Rotate(GameManager.Player.Speed * Time.deltaTime * 10f, 0, 0);
	}
}
