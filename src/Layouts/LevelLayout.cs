using UnityEngine;
using UnityEngine.UI;

// The level scenes, one builder under each Level entry's object name, and the SideChecker prefab.
public static class LevelLayout
{
    // Layer of the traffic colliders that the rays (layer 11) see, and of the fleeing car's own
    // collider, which its forward ray must not see.
    const int TrafficLayer = 11;
    const int RabbitLayer = 1;
    const int IgnoreRaycastLayer = 2;

    public static void Register ()
    {
        EngineHost.RegisterPrefab ("SideChecker", SideChecker);
        EngineHost.RegisterScene ("Level1", Build);
        EngineHost.RegisterScene ("Level2", Build);
    }

    // Probes one lane (3.8) to each side: child 0 left, child 1 right.
    static GameObject SideChecker ()
    {
        var checker = new GameObject ("SideChecker");
        checker.AddComponent<SideChecker> ();
        LayoutKit.Child (checker, "Left").transform.localPosition = new Vector3 (-3.8f, 0.5f, 0);
        LayoutKit.Child (checker, "Right").transform.localPosition = new Vector3 (3.8f, 0.5f, 0);
        return checker;
    }

    static void Build ()
    {
        // At the origin: PlayerControl parents the vehicle it loads keeping the vehicle's world place.
        new GameObject ("Player").AddComponent<PlayerControl> ();

        var controls = new GameObject ("CrossPlatform").AddComponent<CrossPlatformManager> ();
        controls.TiltCarControl = Control ("TiltCarControl");
        controls.TiltCarControl2 = Control ("TiltCarControl2");
        controls.SteeringCarControl = Control ("SteeringCarControl");
        controls.SteeringCarControl2 = Control ("SteeringCarControl2");

        // The canvas comes before the traffic, so that the HUD's panels have registered (Start) when the
        // first fleeing car reports its health.
        Canvas ();
        Road ();

        var traffic = new GameObject ("GamePlayController").AddComponent<GamePlayController> ();
        traffic.trafficCars2 = new[] {
            EngineHost.Prefab (() => Car<TrafficCar> ("Sedan", 60, 4.4f, "TrafficCarCollider", TrafficLayer)).GetComponent<TrafficCar> (),
            EngineHost.Prefab (() => Car<TrafficCar> ("Van", 80, 5.2f, "TrafficCarCollider", TrafficLayer)).GetComponent<TrafficCar> ()
        };
        var rabbit = EngineHost.Prefab (() => Car<RabbitCar> ("Thief", 50, 4.4f, "RabbitCar", RabbitLayer)).GetComponent<RabbitCar> ();
        rabbit.car_mask = 1 << TrafficLayer;
        traffic.rabbitCars = new TrafficCar[] { rabbit };

        var score = new GameObject ("ScoreManager").AddComponent<ScoreManager> ();
        score.closeCallEffect = EngineHost.Prefab (CloseCallEffect).GetComponent<CloseCallAnim> ();
    }

    static Transform Control (string name)
    {
        return EngineHost.Prefab (() => LayoutKit.Rect (null, name).gameObject).transform;
    }

    // The road: six pieces of 50 that wrap, windmills and lane-change pick-ups on them, barriers
    // outside the map at the road's edges (lanes at -5.6, -1.8, 1.8, 5.6).
    static void Road ()
    {
        var map = new GameObject ("Map");
        var level = new GameObject ("LevelManager").AddComponent<LevelManager> ();
        level.mapRoot = map.transform;
        level.roadPieces = new Transform[6];
        for (int i = 0; i < level.roadPieces.Length; i++) {
            GameObject piece = LayoutKit.Child (map, "Road" + i);
            piece.transform.localPosition = new Vector3 (0, 0, i * level.roadPieceLength);
            level.roadPieces [i] = piece.transform;
        }
        level.leftBarrier = LayoutKit.Child (level.gameObject, "LeftBarrier").transform;
        level.leftBarrier.position = new Vector3 (-7.5f, 0, 0);
        level.rightBarrier = LayoutKit.Child (level.gameObject, "RightBarrier").transform;
        level.rightBarrier.position = new Vector3 (7.5f, 0, 0);

        // Each windmill's fan is its first child's first child.
        var windmills = LayoutKit.Add<WindmillRotater> (map, "Road2/Windmills").gameObject;
        LayoutKit.Child (windmills, "Windmill0/Head/Fan");
        LayoutKit.Child (windmills, "Windmill0").transform.localPosition = new Vector3 (-14, 0, 10);
        LayoutKit.Child (windmills, "Windmill1/Head/Fan");
        LayoutKit.Child (windmills, "Windmill1").transform.localPosition = new Vector3 (14, 0, 30);

        // A traffic car that drives into a pick-up changes lane; what it hands on is harmless.
        Pickup (map, "Road3/LaneChange0", -1.8f).AddComponent<BonusCredits> ();
        Pickup (map, "Road4/LaneChange1", 1.8f).AddComponent<SlowMotionCollector> ();
        Pickup (map, "Road5/LaneChange2", 5.6f).AddComponent<BonusCredits> ();
        LayoutKit.Add<PowerupSpawnPoint> (map, "Road1/PowerupSpawnPoint").transform.localPosition = new Vector3 (-5.6f, 0.5f, 25);
    }

    static GameObject Pickup (GameObject map, string path, float x)
    {
        var collider = LayoutKit.Add<BoxCollider> (map, path);
        collider.center = new Vector3 (0, 0.5f, 0);
        collider.size = new Vector3 (1.5f, 1, 1.5f);
        collider.gameObject.tag = "ChangeLane";
        collider.transform.localPosition = new Vector3 (x, 0, 25);
        collider.gameObject.AddComponent<PowerupCollectable> ();
        collider.gameObject.AddComponent<PowerUpRotater> ().rotationSpeed = 90;
        return LayoutKit.Child (collider.gameObject, "Powerup");
    }

    // A traffic car: the solid TrafficCollider, a LogicCollider trigger ahead of it, a wider
    // close-call trigger around it, lights, wheels and a shadow projector.
    static GameObject Car<T> (string name, float speed, float length, string tag, int layer) where T : TrafficCar
    {
        var car = new GameObject (name);
        car.AddComponent<Rigidbody> ().isKinematic = true;
        car.AddComponent<T> ().actualSpeed = speed;

        Box (car, "TrafficCollider", new Vector3 (0, 0.75f, 0), new Vector3 (2, 1.5f, length), false, tag, layer);
        // The fleeing car steers by its own ray; its LogicCollider stays a plain trigger, as
        // LogicCollision would recycle it on any touch out of range.
        var logic = Box (car, "LogicCollider", new Vector3 (0, 0.75f, length / 2 + 5), new Vector3 (1.8f, 1.5f, 10), true, "Untagged", IgnoreRaycastLayer);
        if (typeof (T) != typeof (RabbitCar))
            logic.gameObject.AddComponent<LogicCollision> ();
        Box (car, "CloseCallCollider", new Vector3 (0, 0.75f, 0), new Vector3 (8, 1.5f, length + 1), true, "Untagged", IgnoreRaycastLayer)
            .gameObject.AddComponent<CloseCallCollision> ();

        LayoutKit.Renderer (car, "Body", "CarPaint");
        LayoutKit.Renderer (car, "Lights/BrakeLights/BrakeLight", "BrakeLight");
        LayoutKit.Renderer (car, "Lights/RightSignals/RightSignal", "Signal");
        LayoutKit.Renderer (car, "Lights/LeftSignals/LeftSignal", "Signal");
        foreach (string wheel in new[] { "FrontLeft", "FrontRight", "RearLeft", "RearRight" })
            LayoutKit.Add<Wheel> (car, "Wheels/" + wheel);
        LayoutKit.Add<Projector> (car, "Shadow");
        return car;
    }

    static BoxCollider Box (GameObject car, string path, Vector3 center, Vector3 size, bool trigger, string tag, int layer)
    {
        var box = LayoutKit.Add<BoxCollider> (car, path);
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        box.gameObject.tag = tag;
        box.gameObject.layer = layer;
        return box;
    }

    static GameObject CloseCallEffect ()
    {
        var effect = LayoutKit.Rect (null, "CloseCallEffect").gameObject;
        effect.AddComponent<Image> ();
        effect.AddComponent<CloseCallAnim> ();
        LayoutKit.Text (effect, "Text");
        return effect;
    }

    // The race's canvas: HUD, pause and continue menu, results, crash and loading screens, top bar.
    static void Canvas ()
    {
        var canvas = LayoutKit.Rect (null, "Canvas").gameObject;
        var menu = canvas.AddComponent<MenuManager> ();
        LayoutKit.Set (menu, "crashScreen", LayoutKit.Rect (canvas, "CrashScreen").gameObject);
        LayoutKit.Set (menu, "loadingScreen", LayoutKit.Rect (canvas, "LoadingScreen").gameObject);
        LayoutKit.Add<LoadingEffect> (canvas, "LoadingScreen/LoadingBar");

        Hud (canvas, menu);
        PauseMenu (canvas, menu);
        RestartMenu (canvas, menu);
        // The menu's top bar (its menu-only buttons hide themselves here), with no way back from a race.
        MainMenuLayout.TopBar (canvas);
        LayoutKit.Child (canvas, "TopMenu/BackButton").SetActive (false);
    }

    static void Hud (GameObject canvas, MenuManager menu)
    {
        var hud = LayoutKit.Add<HUD> (canvas, "HudMenu").gameObject;
        LayoutKit.Text (hud, "AutoBrakeWarning", "AUTO BRAKE");

        Panel<ScorePanel> (hud, "ScorePanel", "ScoreText");
        Panel<ComboPanel> (hud, "ComboPanel", "ComboText");
        Panel<NitroScorePanel> (hud, "NitroScorePanel", "NitroText");
        Panel<HighSpeedPanel> (hud, "HighSpeedPanel", "HighSpeedText");
        Panel<WrongWayPanel> (hud, "WrongWayPanel", "WrongWayText");
        Panel<LifeCountPanel> (hud, "LifeCountPanel", "LifeCountText");
        Panel<HealthBarPanel> (hud, "HealthBarPanel", "HealthText");
        LayoutKit.Image (hud, "HealthBarPanel/HealthBar");
        Panel<RemainingTimePanel> (hud, "RemainingTimePanel", "RemainingtimeText");
        LayoutKit.Image (hud, "RemainingTimePanel/SlowTimeRemaining");

        var thief = Panel<DistanceWithThiefPanel> (hud, "DistanceWithThiefPanel", "RemainingDistanceText");
        LayoutKit.Image (thief, "RabbitOutTimer/RabbitOutRemaining");
        LayoutKit.Text (thief, "RabbitOutTimer/RemainingTimeText");
        LayoutKit.Child (thief, "RabbitOutTimer").SetActive (false);
        LayoutKit.Rect (thief, "CarIconGroup/RabbitCarIcon");
        LayoutKit.Rect (thief, "CarIconGroup/PoliceCarIcon");

        // Speedometers: a digital speed and bar, an rpm needle and the unit (GaugeBarManager), and a
        // 2D needle.
        var gauges = LayoutKit.Add<GaugeBarManager> (hud, "Speedometer").gameObject;
        var digital = LayoutKit.Add<GaugeBar> (gauges, "DigitalSpeed");
        digital.digitalSpeedometer = true;
        digital.fullBarSpeed = 300;
        LayoutKit.Text (digital.gameObject, "SpeedText", "0");
        LayoutKit.Image (digital.gameObject, "BarHolder/Bar");
        var rpm = LayoutKit.Add<GaugeBar> (gauges, "RpmNeedle");
        rpm.isRPM = true;
        rpm.fullBarSpeed = 8000;
        LayoutKit.Text (gauges, "SpeedUnit").gameObject.AddComponent<SpeedUnit> ();
        LayoutKit.Add<GaugeBar2D> (hud, "Speedometer2D");
        LayoutKit.Rect (hud, "Speedometer2D/SpeedIndicator");

        LayoutKit.Button (hud, "PauseButton", menu.PauseGame);
        var horn = LayoutKit.Add<HornFlasher> (hud, "HornFlasherButton");
        LayoutKit.Button (hud, "HornFlasherButton", () => PowerupManager.OnPowerupCollected (horn));
        var slowMotion = LayoutKit.Add<SlowMotion> (hud, "SlowMotionButton");
        LayoutKit.Button (hud, "SlowMotionButton", () => PowerupManager.OnPowerupCollected (slowMotion));
        LayoutKit.Add<SpeedBoost> (hud, "NitroButton");
    }

    // A HUD panel: a RectTransform with its text child.
    static GameObject Panel<T> (GameObject hud, string name, string text) where T : Component
    {
        GameObject panel = LayoutKit.Rect (hud, name).gameObject;
        panel.AddComponent<T> ();
        LayoutKit.Text (panel, text);
        return panel;
    }

    static void PauseMenu (GameObject canvas, MenuManager menu)
    {
        var pause = LayoutKit.Add<PauseMenu> (canvas, "PauseMenu").gameObject;
        LayoutKit.Text (pause, "PauseCountText");
        LayoutKit.Button (pause, "BottomMenu/ResumeButton", menu.ResumeGame);
        LayoutKit.Button (pause, "BottomMenu/MenuButton", menu.GoToMainMenu);
        LayoutKit.Text (pause, "ContinuePanel/RemainingSeconds");
        LayoutKit.Button (pause, "ContinuePanel/ButtonHolder/ApproveButton", menu.ApproveContinue);
        LayoutKit.Text (pause, "ContinuePanel/ButtonHolder/ApproveButton/MoneyContainer/CoinsToUnlock");
        LayoutKit.Button (pause, "ContinuePanel/ButtonHolder/DeclineButton", menu.DeclineContinue);
    }

    static void RestartMenu (GameObject canvas, MenuManager menu)
    {
        var results = LayoutKit.Add<RestartMenu> (canvas, "RestartMenu");
        GameObject root = results.gameObject;
        foreach (string row in new[] { "Distance", "HighSpeed", "NitroBonus", "WrongWay", "CloseCall" }) {
            LayoutKit.Text (root, "ScoreDetailArea/" + row + "/" + row + "/" + row + "Text");
            LayoutKit.Text (root, "ScoreDetailArea/" + row + "/" + row + "Coin/CoinText");
        }
        LayoutKit.Child (root, "ScoreDetailArea/WrongWay").SetActive (false);

        LayoutKit.Text (root, "ScoreArea/ScoreField/ScoreText");
        LayoutKit.Text (root, "ScoreArea/BestScore/BestScoreText");
        for (int i = 0; i < 5; i++) {
            LayoutKit.Rect (root, "ScoreArea/StarField/Star" + i).anchoredPosition = new Vector2 ((i - 2) * 120, 0);
            LayoutKit.Add<StarClass> (root, "ScoreArea/StarField/Star" + i);
        }
        LayoutKit.Text (root, "NewTextField", "NEW");
        LayoutKit.Text (root, "LevelNameArea/LevelNameText");
        LayoutKit.Text (root, "ExperienceGained/ExpGainedText");
        LayoutKit.Text (root, "Money/EarnedCoins/CoinText");
        LayoutKit.Button (root, "Money/DoubleCoin/WatchVideoButton", results.WatchVideoToDoubleCoins);
        LayoutKit.Child (root, "Money/DoubleCoin/VideoCompleted").SetActive (false);

        LayoutKit.Button (root, "BottomMenu/RestartButton", menu.RestartRace);
        LayoutKit.Button (root, "BottomMenu/MenuButton", menu.GoToMainMenu);
        LayoutKit.Child (root, "BottomMenu").SetActive (false);
    }
}
