/*
 * In "MainMenu_Racer", enabling the truck calls MoveCamera(1, 1) and disabling it calls
 * MoveCamera(0, 0.5). In other scenes, Start enlarges the initial barriers by 0.5 when a
 * LevelManager exists and sets the HUD horn button's IsTruck; any exception from that lookup is
 * logged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TruckSpecial : MonoBehaviour {
	
	void OnEnable () {
		if (SceneManager.GetActiveScene().name == "MainMenu_Racer")
			CameraListManager.instance.MoveCamera(1, 1);
	}

	void Start () {
		if (SceneManager.GetActiveScene().name != "MainMenu_Racer") {
			LevelManager levelManager = FindObjectOfType<LevelManager>();
			if (levelManager != null)
				levelManager.EnlargeInitialBarriers(0.5f);

			try {
				GameManager.MenuManager.transform.Find("HudMenu/HornFlasherButton").GetComponent<HornFlasher>().IsTruck = true;
			}
			catch (System.Exception e) {
				Debug.Log(e);
			}
		}
	}

	void OnDisable () {
		if (SceneManager.GetActiveScene().name == "MainMenu_Racer")
			CameraListManager.instance.MoveCamera(0, 0.5f);
	}
}
