using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the road of a level scene: the player stays near z 0 while the map moves back by its speed,
/// the road pieces wrap round to the front, far traffic goes back to its pool and the distance
/// grows. The steer moves the player sideways between the barriers.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public Transform mapRoot;
    public Transform[] roadPieces;
    public float roadPieceLength = 50f;
    public Transform leftBarrier;
    public Transform rightBarrier;
    public float barrierMargin = 1f;
    public float steerToSideSpeed = 0.5f;

    private float totalDistance;
    private bool rightLocked;
    private bool leftLocked;
    private GamePlayController gamePlayController;
    private bool rabbitOnItsWay;
    private readonly List<TrafficCar> farCars = new List<TrafficCar>();

    public Transform MapRoot
    {
        get { return mapRoot; }
    }

    public float TotalDistance
    {
        get { return totalDistance; }
    }

    private void Awake()
    {
        gamePlayController = FindObjectOfType<GamePlayController>();
    }

    /// <summary>
    /// Readies a new run: no distance, no locks.
    /// </summary>
    public void StartGame()
    {
        totalDistance = 0;
        UnlockTheMovement();
    }

    private void Update()
    {
        if (GameManager.state != GameManager.GameState.Playing)
            return;

        PlayerControl player = GameManager.Player;
        float speed = player.Speed;
        totalDistance += speed / 3.6f * Time.deltaTime;

        float back = speed * GameManager.instance.speedDecreaserRatio * Time.deltaTime;
        foreach (Transform child in mapRoot)
            child.localPosition -= new Vector3(0, 0, back);

        WrapRoad();
        RecycleFarTraffic();
        MoveSideways(player);
    }

    private void WrapRoad()
    {
        float roadLength = roadPieceLength * roadPieces.Length;
        foreach (Transform piece in roadPieces)
        {
            if (piece.localPosition.z < -roadPieceLength)
                piece.localPosition += new Vector3(0, 0, roadLength);
        }
    }

    private void RecycleFarTraffic()
    {
        // The fleeing car is left to its own escape countdown.
        farCars.Clear();
        foreach (Transform child in mapRoot)
        {
            TrafficCar car = child.GetComponent<TrafficCar>();
            if (car == null || car is RabbitCar || !child.gameObject.activeSelf)
                continue;
            float z = child.localPosition.z;
            // New cars are placed up to RangeForCreation plus five times their own speed ahead.
            if (z < GameManager.instance.RangeForCreationBack * 2 || z > GameManager.instance.RangeForCreation * 5)
                farCars.Add(car);
        }
        foreach (TrafficCar car in farCars)
            car.DestroyTheTrafficCar();
    }

    private void MoveSideways(PlayerControl player)
    {
        float step = player.Steer * steerToSideSpeed * Time.deltaTime;
        if ((step > 0 && rightLocked) || (step < 0 && leftLocked))
            return;

        Vector3 position = player.transform.position;
        position.x = Mathf.Clamp(position.x + step, leftBarrier.position.x + barrierMargin, rightBarrier.position.x - barrierMargin);
        player.transform.position = position;
    }

    /// <summary>
    /// True blocks moving right (something is on the right), false blocks moving left.
    /// </summary>
    public void LockTheMovement(bool condition)
    {
        if (condition)
            rightLocked = true;
        else
            leftLocked = true;
    }

    public void UnlockTheMovement()
    {
        rightLocked = false;
        leftLocked = false;
    }

    /// <summary>
    /// Police chase: the fleeing car stops (caught or escaped) and a new one comes a second later.
    /// </summary>
    public void CallAnotherRabbit(int fromWhere)
    {
        // Hits on a car already caught do not send more cars.
        if (rabbitOnItsWay)
            return;
        rabbitOnItsWay = true;
        gamePlayController.DestroyRabbitCar(fromWhere);
        StartCoroutine(SendNewRabbit());
    }

    private IEnumerator SendNewRabbit()
    {
        yield return new WaitForSeconds(1f);
        rabbitOnItsWay = false;
        if (GameManager.state != GameManager.GameState.Dead)
            gamePlayController.GenerateRabbitCar();
    }

    /// <summary>
    /// Moves each barrier outward by the given amount, giving a wide vehicle the same room as a bike.
    /// </summary>
    public void EnlargeInitialBarriers(float amount)
    {
        leftBarrier.position -= new Vector3(amount, 0, 0);
        rightBarrier.position += new Vector3(amount, 0, 0);
    }
}
