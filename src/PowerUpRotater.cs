using UnityEngine;

public class PowerUpRotater : MonoBehaviour {
    public int rotationSpeed;
	// Update is called once per frame
	void Update () {
        // Spins equally on all three axes. The rate is rotationSpeed degrees per second per axis,
        // independent of frame rate.
        transform.Rotate(Vector3.one * rotationSpeed * Time.deltaTime);
	}
}
