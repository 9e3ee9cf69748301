/*
 * Spawns traffic and, in police-chase mode, a single rabbit car ahead of the player, placing each
 * vehicle at one of four lane x positions under the map root. Start launches an endless coroutine
 * that reads the player's speed, spawns a batch of traffic through GenerateTrafficVehicles, and
 * waits less time the faster the player goes. Each spawn picks a prefab with GetRandomVehicle,
 * computes a z distance, and hands placement to VehicleLocationArrangementLogic. The count of
 * cleared rabbits raises the speed of each new rabbit.
 */
using Framework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayController : MonoBehaviour
{
    private PlayerControl playerControl;
    /// <summary>
    /// Counts rabbits destroyed while one was set; each adds 5 to the next rabbit's base speed.
    /// </summary>
    private int clearedRabbitCount;

    /// <summary>
    /// Cycles 1 to 5 in CalculateRangeSolution, spacing fast cars ahead in steps of their own
    /// speed.
    /// </summary>
    private float generatedVehicleCount;

    private Transform mapRoot;
    private GameObject trafficObj;
    private GameObject rabbitCar;
    /// <summary>
    /// Shared by both prefab arrays, so the repeat check compares indices across rabbit and traffic
    /// picks.
    /// </summary>
    private int lastRandom;
    /// <summary>
    /// Lane x positions; each spawn call selects a sub-range of these by index.
    /// </summary>
    private float[] trafficPositions = new float[4] { -5.6f, -1.8f, 1.8f, 5.6f };

    private int trafficDensity;
    private float vehicleSpeed;

    public TrafficCar[] rabbitCars;
    public TrafficCar[] trafficCars2;

    void Start() {

        playerControl = GameManager.Player;
        mapRoot = GameManager.LevelManager.MapRoot;
        generatedVehicleCount = 0;
        vehicleSpeed = 0;
        trafficDensity = 1;
        clearedRabbitCount = 0;

        StartCoroutine(GenerateVehicles());

        if (GameManager.gameMode == GameManager.GameMode.PoliceChase 
            && rabbitCars != null 
            && rabbitCars.Length > 0)
        {
            GenerateRabbitCar();
        }
           
    }

    public void DestroyRabbitCar(int fromWhere) {

        // rabbitCar is not cleared here, so a later call still finds it non-null.
        if (rabbitCar != null) {
            
            clearedRabbitCount++;
            rabbitCar.GetComponent<RabbitCar>().DestroyJobs(fromWhere);
        }       
    }

    public void GenerateRabbitCar() {

        rabbitCar = rabbitCars[GetRandomVehicle(rabbitCars)].Spawn().gameObject;

        VehicleLocationArrangementLogic(rabbitCar, 0, 4, GameManager.instance.RangeForCreation + Random.Range(0, 50));

        // Speed grows 5 per cleared rabbit up to 120, then is raised to at least 40 below the
        // player: with 3 cleared and the player at 130, min gives 65 and max gives 90.
        rabbitCar.GetComponent<TrafficCar>().InitialActualSpeed = Mathf.Min(50 + clearedRabbitCount * 5, 120);
        rabbitCar.GetComponent<TrafficCar>().InitialActualSpeed = Mathf.Max(rabbitCar.GetComponent<TrafficCar>().InitialActualSpeed, GameManager.Player.SpeedWithoutEffects - 40);
        
    }

    IEnumerator GenerateVehicles() {

        yield return null;
        while (true)
        {

            vehicleSpeed = playerControl.Speed;
            GenerateTrafficVehicles(trafficDensity, vehicleSpeed);

            // At speed 150 the wait is 1.6 - 0.5 = 1.1 s, so faster play spawns batches more
            // often.
            yield return new WaitForSeconds(1.6f - vehicleSpeed / 300);
        }

    }

    public void ChangeTrafficDensity(int density) {

        trafficDensity = density;

    }
       
    private int GetRandomVehicle(TrafficCar[] cars) {

        // The integer overload of Random.Range excludes the upper bound, giving 0 to Length - 1.
        int i =  Random.Range(0, cars.Length);

        if (i == lastRandom)
        {
            // Moves a repeat to the next index; at the last index the clamp returns the same
            // value, so a repeat can still occur.
            i = Mathf.Clamp(i + 1, 0, cars.Length - 1);
        }

        lastRandom = i;
        return i;
    }

    float CalculateRangeSolution(float trafficCarSpeed, float vehicleSpeed) {

        // Cars at most 10 slower than the player, or faster, are placed at half the player speed
        // plus their speed times the cycling counter: player 100, car 95, counter 2 becoming 3
        // gives 50 + 285 = 335.
        if (trafficCarSpeed > vehicleSpeed - 10) {
 
            generatedVehicleCount = (generatedVehicleCount % 5) + 1; // 1, to 5

            return vehicleSpeed / 2 + trafficCarSpeed * generatedVehicleCount;

        }
        else {

            // Slower cars land near half the player speed: at 100, between 40 and 70.
            return Random.Range(vehicleSpeed / 2 - 10, vehicleSpeed / 2 + 20);

        }

    }

    private void VehicleLocationArrangementLogic(GameObject trafficObj, int xMinIndex, int xMaxIndex, float zLoc)
    {

        // The car itself picks x from the positions between the two indices.
        float xPosSelection = trafficObj.GetComponent<TrafficCar>().SetSuitablePositionsReturnRandomVal(trafficPositions, xMinIndex, xMaxIndex);
        
        trafficObj.transform.parent = mapRoot;
        trafficObj.transform.position = new Vector3(xPosSelection, 0, zLoc);
        
    }

    private void GenerateTrafficVehicles(int count, float vehicleSpeed)
    {
        // Outside two-way mode all lanes carry same-direction traffic; below speed 50 a second
        // batch also spawns behind, 0 to 50 units short of RangeForCreationBack.
        if (GameManager.gameMode != GameManager.GameMode.TwoWay)
        {
            for (int i = 0; i < count; i++)
            {
                trafficObj = trafficCars2[GetRandomVehicle(trafficCars2)].Spawn().gameObject;
                VehicleLocationArrangementLogic(trafficObj, 0, 4, GameManager.instance.RangeForCreation + CalculateRangeSolution(trafficObj.GetComponent<TrafficCar>().actualSpeed, vehicleSpeed));
            }

            if (vehicleSpeed < 50)
            {
                for (int i = 0; i < count; i++)
                {
                    trafficObj = trafficCars2[GetRandomVehicle(trafficCars2)].Spawn().gameObject;
                    VehicleLocationArrangementLogic(trafficObj, 0, 4, GameManager.instance.RangeForCreationBack - Random.Range(0, 50));
                }
            }
        }
        else
        {
            // Two-way mode: same-direction cars use indices 2 to 4, oncoming cars use 0 to 2 and
            // are reversed.
            for (int i = 0; i < count; i++)
            {
                trafficObj = trafficCars2[GetRandomVehicle(trafficCars2)].Spawn().gameObject;
                VehicleLocationArrangementLogic(trafficObj, 2, 4, GameManager.instance.RangeForCreation + CalculateRangeSolution(trafficObj.GetComponent<TrafficCar>().actualSpeed, vehicleSpeed));
            }

            // The bound is redrawn on every check, so the number of oncoming cars varies and can
            // be zero.
            for (int z = 0; z < Random.Range(0, count+1); z++)
            {
                
                trafficObj = trafficCars2[GetRandomVehicle(trafficCars2)].Spawn().gameObject;
                VehicleLocationArrangementLogic(trafficObj, 0, 2, GameManager.instance.RangeForCreation + CalculateRangeSolution(trafficObj.GetComponent<TrafficCar>().actualSpeed, vehicleSpeed));
                trafficObj.GetComponent<TrafficCar>().ReverseDirection();
                
            }
            if (vehicleSpeed < 50)
            {
                for (int i = 0; i < count; i++)
                {
                    trafficObj = trafficCars2[GetRandomVehicle(trafficCars2)].Spawn().gameObject;
                    VehicleLocationArrangementLogic(trafficObj, 2, 4, GameManager.instance.RangeForCreationBack - Random.Range(0, 50));
                }
            }


        }
    }
}
