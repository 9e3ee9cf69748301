/*
 * Drives the chase target in police-chase play: a TrafficCar subclass that, from OnEnable, runs a
 * steering loop a little over every 0.1 s which casts a ray ahead, dodges or matches a blocking
 * car, eases toward its base speed and reports its z distance to the HUD. All speed decisions
 * write targetSpeed, which the loop applies at the end of each tick; the crash slowdown and the
 * player-close ramp are coroutines that write it in between, and the playerIsClose and
 * crashOccured flags keep the loop from fighting them. Health falls through DecreaseHealth until
 * the catch event fires and another rabbit is requested.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RabbitCar : TrafficCar
{

    private Vector3 rayStartPos; // Starting position of the Raycast       
    private Vector3 rayDirection; // Direction the Raycast should go in     
    private RaycastHit car_hit;
    private RaycastHit car_hit2;
    public LayerMask car_mask;

    private IEnumerator instanceIEnumPlayerIsClose;
    private IEnumerator instanceIEnumOutTime;
    private IEnumerator instanceIEnumControlTheWay;
    /// <summary>
    /// Lerp rate per second used when easing targetSpeed in ControlTheFront.
    /// </summary>
    private float tiltSpeed = 5;

    private bool playerIsClose;

    /// <summary>
    /// Length of the forward ray.
    /// </summary>
    private float lenght=35;
    /// <summary>
    /// Speed applied to the car on every steering tick; the branches and coroutines below all write
    /// it.
    /// </summary>
    private float targetSpeed;

    /// <summary>
    /// Reset to 100 in OnEnable; the rabbit counts as caught once it goes below 0.
    /// </summary>
    private int health;

    public override void ChangeSpeed(float actualSpeed)
    {
        base.ChangeSpeed(actualSpeed);

    }

    private void ControlTheFront()
    {

        // Origin sits half a car length ahead of the centre and 0.5 up.
        rayStartPos = transform.localPosition + new Vector3(0, 0.5f, halfSizeOfTheCar);     // Setting ray's start location Up
        // The start position cancels out, leaving the fixed direction (0, 0.5, 35), so the ray
        // reaches just over 35 units.
        rayDirection = (rayStartPos + new Vector3(0, 0.5f, lenght)) - rayStartPos; // This calculates a direction based on a target
        Debug.DrawRay(rayStartPos, rayDirection, Color.red);                                // Visual representation of the raycast         

        if (Physics.Raycast(rayStartPos, rayDirection, out car_hit, rayDirection.magnitude, car_mask))
        {                                                   // Send a raycast and place results in car_hit
            // Skips while a lane move is already running.
            if (instanceIEnumMovePosition == null)
            {
                // Tries its own lane change first; if that fails it asks the blocking traffic car
                // to move, else slows to 2 below that car, or to 2 below the player when the hit
                // is not a traffic collider.
                if (!ChangeLane(0))
                {
                    if (car_hit.collider.name.Contains("TrafficCollider") && car_hit.collider.transform.parent.GetComponent<TrafficCar>().ChangeLane(0))
                    {
                        //do nothing
                    }
                    else if (car_hit.collider.name.Contains("TrafficCollider"))
                    {
                        ChangeSpeed(car_hit.collider.transform.parent.GetComponent<TrafficCar>().actualSpeed - 2);
                    }
                    else
                    {
                        ChangeSpeed(GameManager.Player.SpeedWithoutEffects - 2);
                    }
                }
            }
        }
        else if (!playerIsClose)
        {
            // Beyond twice the spawn distance ahead or behind, the escape countdown starts; back
            // inside that band it is cancelled.
            if (transform.localPosition.z > GameManager.instance.RangeForCreation * 2)
            {
                CheckRabbitOut();
            }
            else if (transform.localPosition.z < GameManager.instance.RangeForCreationBack * 2)
            {
                CheckRabbitOut();
            }
            else
            {
                if (instanceIEnumOutTime != null)
                {
                    StopCoroutine(instanceIEnumOutTime);
                    instanceIEnumOutTime = null;
                }

                if (!crashOccured)
                {
                    // With deltaTime 0.02 the factor is 0.1, so from 60 toward a goal of 70
                    // targetSpeed becomes 61; the goal is 10 above base speed when the base is
                    // below the player's, else 10 below.
                    if (initialActualSpeed < GameManager.Player.SpeedWithoutEffects)
                    {
                        targetSpeed = Mathf.Lerp(targetSpeed, initialActualSpeed + 10, tiltSpeed * Time.deltaTime);
                    }
                    else
                    {
                        targetSpeed = Mathf.Lerp(targetSpeed, initialActualSpeed - 10, tiltSpeed * Time.deltaTime);
                    }                    
                }
            }
        }

        if (GameManager.MenuManager != null && GameManager.MenuManager.HUD && GameManager.MenuManager.HUD.DistanceWithThiefPanel)
        {
            GameManager.MenuManager.HUD.DistanceWithThiefPanel.ChangeDistanceValue(transform.localPosition.z);
        }

        // Applied every tick even when no branch above changed targetSpeed, so coroutines that set
        // it take effect here.
        ChangeSpeed(targetSpeed);

    }

    private void CheckRabbitOut()
    {
        // Only one countdown runs at a time.
        if (instanceIEnumOutTime == null)
        {
            instanceIEnumOutTime = CheckRabbitOutTime();
            StartCoroutine(instanceIEnumOutTime);
        }
    }

    private IEnumerator CheckRabbitOutTime()
    {
        // Waits for the HUD's remaining-time routine to finish, then clears the handle so
        // CheckRabbitOut can start a new countdown.
        yield return GameManager.MenuManager.HUD.DistanceWithThiefPanel.UpdateRemainingTime();

        instanceIEnumOutTime = null;
    }

    public override void SlowDownTheTrafficCar(float endValue)
    {
        // Unity cannot start coroutines on an inactive object, so calls on a disabled car do
        // nothing; an earlier slowdown is replaced rather than stacked.
        if (isActiveAndEnabled)
        {           
            if (instanceIEnumSlowDown != null)
            {
                StopCoroutine(instanceIEnumSlowDown);
            }            
            instanceIEnumSlowDown = SlowDownTrafficCar(endValue);
            StartCoroutine(instanceIEnumSlowDown);
        }
    }

    public void DestroyJobs(int fromWhere)
    {
        // A positive fromWhere (hit from behind, so just ahead of the bike) leaves the steering loop
        // running: the car keeps the loop's speed ahead of the bike until FlashObject recycles it.
        if (instanceIEnumControlTheWay != null && fromWhere <= 0)
        {
            StopCoroutine(instanceIEnumControlTheWay);
        }

        // If the steering loop survives, this zero speed lasts only until its next tick applies
        // targetSpeed.
        TurnOnBrakes();
        TurnFlashersOn();
        ChangeSpeed(0);

        StartCoroutine(FlashObject());

        
    }

    protected override IEnumerator SlowDownTrafficCar(float endValue)
    {

        // Stops ControlTheFront's easing and PlayerIsClose from overriding this slowdown until it
        // ends.
        crashOccured = true;
        if (instanceIEnumPlayerIsClose != null)
        {
            StopCoroutine(instanceIEnumPlayerIsClose);
            playerIsClose = false;
        }

        float startTime = Time.time;
        // Starts 20 above the player, brakes for one second, then eases toward 30 above base
        // speed; the one-second wait counts toward the braking duration, so with a duration of 1 s
        // or less the easing loop never runs.
        targetSpeed = GameManager.Player.SpeedWithoutEffects + 20;

        float overTime = GameManager.Player.VehicleEngine.GetBrakingDuration();

        TurnOnBrakes();
        yield return new WaitForSeconds(1);
        TurnOffBrakes();

        while (Time.time < startTime + overTime)
        {
            // The fraction is elapsed over total time: with a 3 s duration, a frame at 1.5 s
            // closes half the remaining gap.
            targetSpeed = Mathf.Lerp(targetSpeed, initialActualSpeed + 30, (Time.time - startTime) / overTime);
            yield return null;
        }

        // Snaps to the goal, since the per-frame Lerp can stop short of it.
        targetSpeed = initialActualSpeed + 30;
        crashOccured = false;

    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // A car can be enabled again, so a leftover steering loop is stopped before a new one
        // starts.
        if (instanceIEnumControlTheWay != null)
        {
            StopCoroutine(instanceIEnumControlTheWay);
        }

        instanceIEnumControlTheWay = ControlTheWay();
        StartCoroutine(instanceIEnumControlTheWay);
        targetSpeed = initialActualSpeed;

        playerIsClose = false;
        health = 100;

        if (GameManager.MenuManager.HUD.HealthBarPanel != null)
        {
            GameManager.MenuManager.HUD.HealthBarPanel.OnRabbitHit(health, 2f);
        }

        overTimeMult = 0.75f;
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag.Contains("TrafficCarCollider"))
        {
            otherTrafficCar = collision.collider.transform.parent.GetComponent<TrafficCar>();

            // Outside the spawn band the other car is removed; inside it, a car ahead (greater
            // collider centre z) makes the rabbit drop to 2 below it, while a car behind is sped
            // up by 2 and given its own slowdown.
            if (transform.localPosition.z > GameManager.instance.RangeForCreation || transform.localPosition.z < GameManager.instance.RangeForCreationBack)
            {
                otherTrafficCar.DestroyTheTrafficCar();
            }
            else if (collision.collider.bounds.center.z > transform.localPosition.z)
            {
                ChangeSpeed(otherTrafficCar.actualSpeed - 2);
                // Setting targetSpeed too keeps the next steering tick from restoring the old
                // speed.
                targetSpeed = otherTrafficCar.actualSpeed - 2;
            }
            else
            {
                otherTrafficCar.ChangeSpeed(otherTrafficCar.actualSpeed + 2);
                otherTrafficCar.SlowDownTheTrafficCar(0);

            }
        }
    }


    public void DecreaseHealth(int healthVal, int fromWhere)
    {
        health -= healthVal;

        if (GameManager.MenuManager.HUD.HealthBarPanel != null)
        {
            GameManager.MenuManager.HUD.HealthBarPanel.OnRabbitHit(health, 2f);
        }

        // Strictly below 0: from 100, hits of 25 trigger the catch on the fifth hit, not the
        // fourth.
        if (health < 0) {

            if (GameManager.instance.OnRabbitCatch != null)
            {
                GameManager.instance.OnRabbitCatch(true);
            }
            GameManager.LevelManager.CallAnotherRabbit(fromWhere);
        }
    }

    public void PlayerIsClose(float value)
    {                
        if (instanceIEnumPlayerIsClose != null)
        {
            StopCoroutine(instanceIEnumPlayerIsClose);
            playerIsClose = false;
        }

        // A running ramp is cancelled in any case, but no new one starts during a crash slowdown.
        if (!crashOccured)
        {
            instanceIEnumPlayerIsClose = PlayerIsCloseIEnum(initialActualSpeed + value);
            StartCoroutine(instanceIEnumPlayerIsClose);
        }     
    }

    IEnumerator PlayerIsCloseIEnum(float endValue)
    {
        // While set, ControlTheFront skips its own easing and out-of-range checks.
        playerIsClose = true;
        float startTime = Time.time;
        float overTime = 3;
        

        while (Time.time < startTime + overTime)
        {
            // t rises from 0 to 1 over 3 s while the start value keeps moving toward the goal, so
            // targetSpeed closes in fast; it is not snapped to endValue when the ramp ends.
            targetSpeed = Mathf.Lerp(targetSpeed, endValue, (Time.time - startTime) / overTime);
            yield return null;
        }

        playerIsClose = false;
    }

    IEnumerator ControlTheWay()
    {
        yield return null;
        while (true)
        {
            ControlTheFront();
            // Each tick waits 0.1 s and then for the end of a frame, so ticks come a little over
            // 0.1 s apart.
            yield return new WaitForSeconds(.1f);
            yield return new WaitForEndOfFrame();
        }
    }

}
