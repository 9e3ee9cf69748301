using UnityEngine;

public class WwiseTester : AudioMaster {

    // Use this for initialization
    void Start () {
        // The bank is loaded before any key can post an event.
        LoadBank();
	}
	
	// Update is called once per frame
	void Update () {
	
        if(Input.GetKeyDown(KeyCode.F))
        {
            PlayEvent("Suzuki_Idle");
        }
        
        if(Input.GetKeyDown(KeyCode.G))
        {
            // G stops and H pauses the event F starts.
            StopEvent("Suzuki_Idle", 2);
        }
        
        if (Input.GetKeyDown(KeyCode.H))
        {
            PauseEvent("Suzuki_Idle", 2);
        }
    }
}
