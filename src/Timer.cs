using UnityEngine;

/// <summary>
/// Plain class, so the owner must call Update every frame or no time accrues.
/// </summary>
public class Timer{

    //Total time
    float totalTime;
    /// <summary>
    /// Starts stopped. Time is scaled by SpeedMultiplier, e.g. deltaTime 0.02 × 0.5 adds 0.01.
    /// </summary>
    bool stop=true;

    //Start timer
    public void StartTimer(){

        //Run timer
        stop = false;

        //Set total time to zero
        totalTime = 0;

        //Update total time
        Update();
    }

    //Updates the total time
    public void Update(){

        //If it is stopped
        if (stop)
            return;

        //Update total time
        totalTime += Time.deltaTime * GameManager.Player.SpeedMultiplier;
    }

    //Stop the timer
    public void FinishTimer(){

        //Stop stopper
        stop = true;
    }

    //Reset total time
    public void ResetTotalTime(){
        totalTime = 0.0f;
    }

    //Get set properties
    public float TotalTime {
        set
        {
            totalTime = value;
        }
        get
        {
            return totalTime;
        }
    }


}
