/*
 * Plays whole races of the same game, starting from the menu's buttons and then going frame by
 * frame, and checks HUD texts, game state, saved coins and scores. StartRace saves a returning
 * player's values, picks a mode on the first level and waits out the countdown. Ride holds a
 * throttle and steps the engine, asking a driver function each frame for a target lane and
 * stopping early when its condition holds. The drivers read traffic positions, with cars ahead of
 * the bike at positive z. Dodge and Hunt also set the throttle themselves.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The race jobs from the menu's buttons through a level, then the rules they rest on.
public class RaceTests : IDisposable
{
    const string Modes = "MainCanvas/GameModeMenu/";
    const string Hud = "Canvas/HudMenu/";
    const string Pause = "Canvas/PauseMenu/";
    const string Results = "Canvas/RestartMenu/";
    const string Coins = "MainCanvas/TopMenu/TopRightMenu/GoToInAppButton/MoneyContainer/CoinText";
    /// <summary>
    /// Centre x of the four lanes, left to right. They are 3.6 apart in the middle and 3.8 from the
    /// inner lanes to the outer ones, so x = 0 is the centre line between lanes 1 and 2.
    /// </summary>
    static readonly float[] lanes = { -5.6f, -1.8f, 1.8f, 5.6f };

    /// <summary>
    /// xUnit makes a new instance for each test, so each race test has its own prefs file, and
    /// Dispose deletes it.
    /// </summary>
    readonly string prefs = Path.Combine (Path.GetTempPath (), "race-" + Guid.NewGuid () + ".prefs");

    public void Dispose ()
    {
        File.Delete (prefs);
    }

    // A returning player (past the first launch, with these saved values) starts the mode on the first
    // level from the menu's buttons; returns when the 3-2-1 is over.
    void StartRace (string modeToggle, params object[] save)
    {
        // The order is fixed: the save must exist before the start, and the mode must be picked
        // before Go presses Start. Go's 4.2 s wait covers the loading and the 3-2-1, which the
        // first race test shows reaching Playing by 3.5 s.
        Launch (save);
        PickMode (modeToggle);
        Go ();
    }

    void Launch (params object[] save)
    {
        // Two slots go ahead of the given values, so every race save starts with FirstLaunch = 0.
        // For example, ("Coins", 1000) becomes ("FirstLaunch", 0, "Coins", 1000).
        var values = new object[save.Length + 2];
        values [0] = "FirstLaunch";
        values [1] = 0;
        save.CopyTo (values, 2);
        Harness.Save (prefs, values);
        Harness.Start (prefs);
        // The fixed seed of 7 is set after the start and before any menu click, so every race here
        // starts from the same seed.
        EngineHost.Seed (7);
    }

    static void PickMode (string modeToggle)
    {
        // The main menu's choose button opens the level screen, and the level screen's button
        // opens the game-mode menu; each gets 0.4 s. The level is the one the screen opens on.
        Harness.Click ("MainCanvas/MainMenu/BottomMenuBar/ChooseOrBuyContainer/ChooseOrBuyButton");
        Harness.Wait (0.4f);
        Harness.Click ("MainCanvas/LevelScreenMenu/BottomMenu/ChooseOrBuyContainer/ChooseOrBuyButton");
        Harness.Wait (0.4f);
        Harness.Click (Modes + "GameModesToggleGroup/" + modeToggle);
    }

    static void Go ()
    {
        Harness.Click (Modes + "StartButton");
        Harness.Wait (4.2f);
    }

    static PlayerControl Player { get { return GameManager.Player; } }

    /// <summary>
    /// Reads the HUD speedometer, so it follows what the player sees. int.Parse fails the test if
    /// the text is not a plain integer.
    /// </summary>
    static int Speed { get { return int.Parse (Harness.Text (Hud + "Speedometer/DigitalSpeed/SpeedText")); } }

    static int Score { get { return int.Parse (Harness.Text (Hud + "ScorePanel/ScoreText")); } }

    // Rides for the given seconds and throttle, each frame steering toward the lane that the
    // driver picks (a lane index, or -1 to hold the line), until done is true.
    static void Ride (float seconds, float throttle, Func<int> driver = null, Func<bool> done = null)
    {
        // The throttle is set once and stays for the whole ride, unless a driver sets Vertical
        // itself, as Dodge and Hunt do each frame.
        EngineHost.SetAxis ("Vertical", throttle);
        // Time is counted in engine frames, at most seconds / FrameTime steps. done is checked
        // before each step, so a ride that starts with done already true takes no step.
        for (float t = 0; t < seconds && (done == null || !done ()); t += EngineHost.FrameTime) {
            int lane = driver != null ? driver () : -1;
            float x = Player.transform.position.x;
            // Steering is proportional and clamped. From x = 0 toward lane 2 at 1.8 the input is
            // (1.8 − 0) × 2 = 3.6, clamped to 1; at x = 1.5 it is 0.6, so it eases off near the
            // lane centre. A lane of −1 gives 0 and the bike holds its line.
            EngineHost.SetAxis ("Horizontal", lane < 0 ? 0 : Mathf.Clamp ((lanes [lane] - x) * 2f, -1, 1));
            EngineHost.Step ();
        }
        // Resetting the steering keeps later waits from drifting the bike sideways. The throttle
        // is left as it is.
        EngineHost.SetAxis ("Horizontal", 0);
    }

    // The traffic on the road (cars live under the map while they drive).
    static System.Collections.Generic.List<TrafficCar> Traffic ()
    {
        // Only children active in the hierarchy count, so inactive cars under the map root, such
        // as those sent back to the pool, are skipped.
        var cars = new System.Collections.Generic.List<TrafficCar> ();
        foreach (Transform child in GameManager.LevelManager.MapRoot) {
            TrafficCar car = child.GetComponent<TrafficCar> ();
            if (car != null && child.gameObject.activeInHierarchy)
                cars.Add (car);
        }
        return cars;
    }

    static int LaneOf (float x)
    {
        // Picks the nearest lane centre. The strict less-than keeps the lower index on a tie, so x
        // = 0, which is 1.8 from both lanes 1 and 2, gives lane 1.
        int best = 0;
        for (int i = 1; i < lanes.Length; i++)
            if (Mathf.Abs (lanes [i] - x) < Mathf.Abs (lanes [best] - x))
                best = i;
        return best;
    }

    // The nearest traffic car ahead of the bike (within the range), or null.
    static TrafficCar CarAhead (float range, Func<TrafficCar, bool> filter = null)
    {
        // Cars below z = 3 are beside or behind the bike and are skipped, as are cars past the
        // range or rejected by the filter. Of the rest, the smallest z wins.
        TrafficCar nearest = null;
        foreach (TrafficCar car in Traffic ()) {
            float z = car.transform.position.z;
            if (z < 3 || z > range || (filter != null && !filter (car)))
                continue;
            if (nearest == null || z < nearest.transform.position.z)
                nearest = car;
        }
        return nearest;
    }

    // Steers into the lane of the nearest car ahead.
    static int Chase ()
    {
        // With no car within 200 the driver returns −1 and the bike rides straight.
        TrafficCar car = CarAhead (200);
        return car == null ? -1 : LaneOf (car.transform.position.x);
    }

    // Keeps its lane while it has room ahead, else moves to a neighbouring lane with more room
    // (counting cars alongside); holds about 120 km/h.
    static int Dodge ()
    {
        // Room in the bike's own lane is counted from 2 ahead, while a neighbour's is counted from
        // 8 behind, so a car just beside the bike blocks moving into its lane.
        int current = LaneOf (Player.transform.position.x);
        float best = Room (current, 2);
        int choice = current;
        // Below 160 of room it looks sideways, and a neighbour must offer more than 10 extra. With
        // 100 ahead, a lane with 115 wins and one with 105 does not. The right lane is checked
        // after the left and wins only if it is better still.
        if (best < 160) {
            foreach (int lane in new[] { current - 1, current + 1 }) {
                if (lane < 0 || lane >= lanes.Length)
                    continue;
                float room = Room (lane, -8);
                if (room > best + 10) {
                    best = room;
                    choice = lane;
                }
            }
        }
        // Boxed in: brake until a way opens.
        EngineHost.SetAxis ("Vertical", best < 70 ? -1 : Player.Speed < 120 ? 1 : 0);
        // Ride sets Vertical only once, so the throttle set here each frame governs the speed:
        // brake below 70 of room on the chosen lane, full throttle under 120 and none at or above
        // it.
        return choice;
    }

    static float Room (int lane, float from)
    {
        // 400 is the cap when no car is found. A car counts when its x is within 2.6 of the lane
        // centre, so a car on the centre line at x = 0, 1.8 from both lanes 1 and 2, blocks both
        // lanes.
        float room = 400;
        foreach (TrafficCar car in Traffic ()) {
            Vector3 p = car.transform.position;
            if (Mathf.Abs (p.x - lanes [lane]) < 2.6f && p.z > from && p.z - from < room)
                room = p.z - from;
        }
        return room;
    }

    [Fact]
    public void RaceCountsDownThenRidesWithThrottleSteeringAndScore ()
    {
        // Start is clicked by hand rather than through Go, so the checks land inside the
        // countdown: at 0.3 s it shows 3 with the state Paused, and 3.2 s later the race is
        // Playing.
        Launch ();
        PickMode ("OneWayToggle");
        Harness.Click (Modes + "StartButton");
        // Loading then the 3-2-1 with time stopped.
        Harness.Wait (0.3f);
        Assert.Equal ("3", Harness.Text (Pause + "PauseCountText"));
        Assert.Equal (GameManager.GameState.Paused, GameManager.state);
        Harness.Wait (3.2f);
        Assert.Equal (GameManager.GameState.Playing, GameManager.state);
        Assert.Equal ("kmh", Harness.Text (Hud + "Speedometer/SpeedUnit"));

        // Four seconds at full throttle must add more than 20 to the shown speed and bring the
        // score above 50, with traffic on the road.
        int startSpeed = Speed;
        Ride (4, 1);
        Assert.True (Speed > startSpeed + 20, "speed " + Speed);
        Assert.True (Score > 50, "score " + Score);
        Assert.NotEmpty (Traffic ());

        float x = Player.transform.position.x;
        // Steering is set directly and held through a plain one-second wait; the bike must move
        // more than 1 to the left.
        EngineHost.SetAxis ("Horizontal", -1);
        Harness.Wait (1);
        Assert.True (Player.transform.position.x < x - 1, "x " + Player.transform.position.x);
    }

    // Rides up to speed, then into the nearest car ahead until the run ends.
    static void CrashIntoTraffic ()
    {
        // The first 8 s build speed in a straight line. The chase then has up to 90 s to crash and
        // end the run, and the assert fails if the time runs out first.
        Ride (8, 1);
        Ride (90, 1, Chase, () => GameManager.state == GameManager.GameState.Dead);
        Assert.Equal (GameManager.GameState.Dead, GameManager.state);
    }

    [Fact]
    public void CrashEndsAOneWayRunWithResultsThenTheMenuAndASecondRace ()
    {
        // No coins are saved, so after one run the saved balance equals the coins earned. The
        // results show the One Way best rounded up, the new-best field and a request for an
        // interstitial.
        StartRace ("OneWayToggle");
        string output = Harness.Output (() => {
            CrashIntoTraffic ();
            Harness.Wait (1.5f);
        });
        int earned = int.Parse (Harness.Text (Results + "Money/EarnedCoins/CoinText").Replace (",", ""));
        Assert.True (earned > 0);
        Assert.Equal (earned, SaveManager.CoinCount);
        float best = SaveManager.GetGameModeScore ("OneWay");
        Assert.True (best > 0);
        Assert.Equal (string.Format ("{0:0,0}", Mathf.CeilToInt (best)), Harness.Text (Results + "ScoreArea/BestScore/BestScoreText"));
        Assert.True (Harness.Active (Results + "NewTextField"));
        Assert.Contains ("ShowInterstitialAd(", output);
        Assert.True (Harness.Active (Results + "BottomMenu"));

        output = Harness.Output (() => {
            // Going back to the menu hides the banner exactly once. The top bar then shows the
            // earned coins and the game-mode menu the new best, both in the 0,0 pattern.
            Harness.Click (Results + "BottomMenu/MenuButton");
            Harness.Wait (0.5f);
        });
        Assert.Single (System.Text.RegularExpressions.Regex.Matches (output, "HideBannerAd"));
        Assert.Equal (string.Format ("{0:0,0}", earned), Harness.Text (Coins));
        Assert.Equal (string.Format ("{0:0,0}", best), Harness.Text (Modes + "GameModesToggleGroup/OneWayToggle/Score/HighestScore"));

        // The second race starts once: one level start, one count from 3.
        PickMode ("OneWayToggle");
        output = Harness.Output (Go);
        Assert.Single (System.Text.RegularExpressions.Regex.Matches (output, "HideBannerAd"));
        Assert.Equal (GameManager.GameState.Playing, GameManager.state);
    }

    [Fact]
    public void ACrashInFreeRideBrakesTheBikeAndTheRideGoesOn ()
    {
        // In Free Ride a crash shows the crash screen and hides the HUD without ending the run.
        // 2.1 s later the countdown reads 3 and the bike's base speed is between 40 and 50. After
        // the count the race plays on with no results screen and speeds up again.
        StartRace ("FreeRideToggle");
        Ride (8, 1);
        Ride (60, 1, Chase, () => Harness.Active ("Canvas/CrashScreen"));
        Assert.False (Harness.Active (Hud.TrimEnd ('/')));
        Harness.Wait (2.1f);
        Assert.Equal ("3", Harness.Text (Pause + "PauseCountText"));
        Assert.InRange (Player.SpeedWithoutEffects, 40, 50);
        Harness.Wait (3.1f);
        Assert.Equal (GameManager.GameState.Playing, GameManager.state);
        Assert.False (Harness.Active (Results.TrimEnd ('/')));
        int speed = Speed;
        Ride (3, 1);
        Assert.True (Speed > speed, "speed " + Speed);
    }

    [Fact]
    public void PauseStopsTheRaceAndResumeCountsDownAgain ()
    {
        StartRace ("FreeRideToggle");
        Ride (2, 1);
        // While paused, the distance must not change at all over one second of waiting; it is
        // compared exactly. Resume hides the pause buttons and counts down from 3 again.
        Harness.Click (Hud + "PauseButton");
        Assert.Equal (GameManager.GameState.Paused, GameManager.state);
        Assert.True (Harness.Active (Pause + "BottomMenu"));
        float distance = GameManager.LevelManager.TotalDistance;
        Harness.Wait (1);
        Assert.Equal (distance, GameManager.LevelManager.TotalDistance);

        Harness.Click (Pause + "BottomMenu/ResumeButton");
        Assert.False (Harness.Active (Pause + "BottomMenu"));
        Assert.Equal ("3", Harness.Text (Pause + "PauseCountText"));
        Harness.Wait (3.1f);
        Assert.Equal (GameManager.GameState.Playing, GameManager.state);

        // A minute below 40 pauses by itself.
        Ride (70, -1, null, () => GameManager.state == GameManager.GameState.Paused);
        // The done condition stops the ride as soon as the state turns Paused, with the pause
        // buttons shown and the base speed at 40 or less.
        Assert.True (Harness.Active (Pause + "BottomMenu"));
        Assert.True (Player.SpeedWithoutEffects <= 40);
    }

    [Fact]
    public void PastFiveKilometresACrashOffersAPaidContinue ()
    {
        // The Dodge ride stops past 5,000 of distance or at any end of play, and the assert then
        // reports where it ended. The chase that follows runs until the continue panel shows.
        StartRace ("OneWayToggle", "Coins", 1000);
        Ride (300, 1, Dodge, () => GameManager.LevelManager.TotalDistance > 5000 || GameManager.state != GameManager.GameState.Playing);
        Assert.True (GameManager.LevelManager.TotalDistance > 5000, "ended at " + GameManager.LevelManager.TotalDistance);
        Ride (60, 1, Chase, () => Harness.Active (Pause + "ContinuePanel"));

        // 5000 m or more costs (300 / 50 + 1) x 50 = 350 and up.
        int price = int.Parse (Harness.Text (Pause + "ContinuePanel/ButtonHolder/ApproveButton/MoneyContainer/CoinsToUnlock").Replace (",", ""));
        Assert.InRange (price, 350, 500);
        Harness.Wait (1);
        // One second after the panel opens, its countdown reads 4. Paying takes the price from the
        // saved 1,000, and after the 3-2-1 the race is Playing again.
        Assert.Equal ("4", Harness.Text (Pause + "ContinuePanel/RemainingSeconds"));
        Harness.Click (Pause + "ContinuePanel/ButtonHolder/ApproveButton");
        Assert.Equal (1000 - price, SaveManager.CoinCount);
        Harness.Wait (3.1f);
        Assert.Equal (GameManager.GameState.Playing, GameManager.state);

        // A second crash has no continue.
        Ride (90, 1, Chase, () => GameManager.state == GameManager.GameState.Dead);
        Assert.Equal (GameManager.GameState.Dead, GameManager.state);
    }

    [Fact]
    public void AnUnpaidContinueRunsOutToTheResults ()
    {
        // The same route as the paid continue, but with no saved coins. 5.5 s after the panel
        // opens without payment, the run is Dead and the results show.
        StartRace ("OneWayToggle");
        Ride (300, 1, Dodge, () => GameManager.LevelManager.TotalDistance > 5000 || GameManager.state != GameManager.GameState.Playing);
        Ride (60, 1, Chase, () => Harness.Active (Pause + "ContinuePanel"));
        Assert.True (Harness.Active (Pause + "ContinuePanel"));
        // Too few coins: no approve button.
        Assert.False (Harness.Active (Pause + "ContinuePanel/ButtonHolder/ApproveButton"));
        Harness.Wait (5.5f);
        Assert.Equal (GameManager.GameState.Dead, GameManager.state);
        Assert.True (Harness.Active (Results.TrimEnd ('/')));
    }

    [Fact]
    public void NearMissesScoreCloseCallPointsAndTheCombo ()
    {
        StartRace ("FreeRideToggle");
        // Each frame the combo panel is shown, the done lambda records its text, and it stops the
        // ride at the first non-empty one. If the panel never shows within 60 s, combo stays empty
        // and int.Parse throws, failing the test. A combo of 2 or more must come with at least 3
        // close-call points and a close-call animation in the scene.
        string combo = "";
        Ride (8, 1);
        Ride (60, 1, Dodge, () => {
            if (Harness.Active (Hud + "ComboPanel"))
                combo = Harness.Text (Hud + "ComboPanel/ComboText");
            return combo != "";
        });
        Assert.True (int.Parse (combo) >= 2, "combo " + combo);
        Assert.True (GameManager.ScoreManager.CloseCallScore >= 3);
        Assert.NotNull (UnityEngine.Object.FindObjectOfType<CloseCallAnim> ());
    }

    [Fact]
    public void HighSpeedAndWrongWayStreaksAreTimedAndPaid ()
    {
        StartRace ("TwoWayToggle");
        // Two dips over the centre line, each left before the panel's 0.5 s slide ends: no time.
        WrongWayPanel wrongWay = GameManager.MenuManager.HUD.WrongWayPanel;
        // Lane 0 is the far left and lane 3 the far right. Each pass steers left until the
        // wrong-way flag turns on, steers right until it turns off, then rides straight for a
        // second.
        for (int i = 0; i < 2; i++) {
            Ride (1, 1, () => 0, () => wrongWay.WrongWayActive);
            Ride (1, 1, () => 3, () => !wrongWay.WrongWayActive);
            Ride (1, 1);
        }
        Assert.Equal (0, GameManager.ScoreManager.WrongWayDuration);
        // Then straight on, just right of the centre line: not wrong way.
        Ride (30, 1, null, () => Speed >= 100);
        Assert.False (wrongWay.WrongWayActive);
        Assert.Equal (0, GameManager.ScoreManager.WrongWayDuration);
        Ride (2, 1, () => 2);
        Assert.True (Harness.Active (Hud + "HighSpeedPanel"));
        Assert.True (float.Parse (Harness.Text (Hud + "HighSpeedPanel/HighSpeedText")) > 0);

        // Lane 1 at x = −1.8, left of the centre line, turns wrong way on. Returning to lane 2
        // leaves a recorded wrong-way duration, and after the crash both streaks show on the
        // results as more than 0.0 s.
        Ride (3, 1, () => 1);
        Assert.True (GameManager.MenuManager.HUD.WrongWayPanel.WrongWayActive);
        Ride (2, 1, () => 2);
        Assert.True (GameManager.ScoreManager.WrongWayDuration > 0);

        CrashIntoTraffic ();
        Harness.Wait (1.5f);
        Assert.True (Harness.Active (Results + "ScoreDetailArea/WrongWay"));
        Assert.NotEqual ("0.0 Sec", Harness.Text (Results + "ScoreDetailArea/HighSpeed/HighSpeed/HighSpeedText"));
        Assert.NotEqual ("0.0 Sec", Harness.Text (Results + "ScoreDetailArea/WrongWay/WrongWay/WrongWayText"));
    }

    [Fact]
    public void NitroWhileHeldSlowMotionAndTheHornPushingCarsAside ()
    {
        // A bought nitro upgrade (one step: level 69 of 180).
        StartRace ("FreeRideToggle", "Vehicle00Customization-3", 69);
        // Holding the nitro button through a 2 s ride must lift the speed multiplier above 1.02
        // and the speed above its base. After release, a nitro duration is recorded.
        Ride (5, 1);
        Assert.True (Harness.Active (Hud + "NitroButton"));
        EngineHost.PointerDown (Hud + "NitroButton");
        Ride (2, 1);
        Assert.True (Player.SpeedMultiplier > 1.02f && Player.Speed > Player.SpeedWithoutEffects);
        Assert.True (float.Parse (Harness.Text (Hud + "NitroScorePanel/NitroText")) > 0);
        EngineHost.PointerUp (Hud + "NitroButton");
        Harness.Wait (0.1f);
        Assert.True (GameManager.ScoreManager.NitroDuration > 0);

        Ride (7, 1);
        // One second after the slow-motion button, the multiplier is exactly 0.5 and the grayscale
        // effect on the active camera is on.
        Harness.Click (Hud + "SlowMotionButton");
        Harness.Wait (1);
        Assert.Equal (0.5f, Player.SpeedMultiplier);
        Assert.True (Player.VehicleCameraController.ActiveCamera.GetComponent<UnityStandardAssets.ImageEffects.Grayscale> ().enabled);

        // The horn's rays run along x = +-0.75 from the bike's line ahead.
        TrafficCar car = null;
        // The filter keeps cars within 2.5 of x = 0, that is, cars in lanes 1 and 2. Assigning car
        // inside the condition keeps the car found when the ride stops.
        Ride (30, 1, null, () => (car = CarAhead (40, c => Mathf.Abs (c.transform.position.x) < 2.5f)) != null);
        Assert.NotNull (car);
        // A car changes lane only when the side checker's ray finds none beside it.
        SideChecker checker = GameManager.instance.SideChecker.Spawn ().GetComponent<SideChecker> ();
        // 3.8 to the right puts the checker a lane's width beside the car, so its left-side check
        // must find that car. The checker comes from the pool and goes back straight after.
        checker.transform.position = car.transform.position + new Vector3 (3.8f, 0, 0);
        Assert.True (checker.AnyCarOnLeft ());
        checker.gameObject.Recycle ();
        float x = car.transform.position.x;
        // The horn writes its sound event to the output. Two seconds later the car's x must have
        // changed.
        string output = Harness.Output (() => Harness.Click (Hud + "HornFlasherButton"));
        Assert.Contains ("Play_Horn", output);
        Harness.Wait (2);
        Assert.NotEqual (x, car.transform.position.x);
    }

    [Fact]
    public void TimeAttackCountsDownLosesFiveSecondsACrashAndEndsWithStars ()
    {
        // Time Attack shows the remaining-time panel. After the countdown and 8 s of riding, the
        // clock reads between 85 and 97.
        StartRace ("TimeAttackToggle");
        Assert.True (Harness.Active (Hud + "RemainingTimePanel"));
        Ride (8, 1);
        int before = int.Parse (Harness.Text (Hud + "RemainingTimePanel/RemainingtimeText"));
        Assert.InRange (before, 85, 97);
        Ride (60, 1, Chase, () => Harness.Active ("Canvas/CrashScreen"));
        int atCrash = int.Parse (Harness.Text (Hud + "RemainingTimePanel/RemainingtimeText"));
        // The clock stands while the crash screen hides the HUD, then runs and shows through the
        // 3-2-1: 1.5 s in, 1.5 s gone and the crash's 5.
        Harness.Wait (3.5f);
        int counting = int.Parse (Harness.Text (Hud + "RemainingTimePanel/RemainingtimeText"));
        Assert.InRange (counting, atCrash - 8, atCrash - 6);
        // 3.5 s gone by the end of the count.
        Harness.Wait (2);
        int left = int.Parse (Harness.Text (Hud + "RemainingTimePanel/RemainingtimeText"));
        Assert.InRange (left, atCrash - 10, atCrash - 8);
        // Waiting 100 s runs the clock down to 0, which ends the run. 3 s later the results show
        // stars and no watch-video button.
        Harness.Wait (100);
        Assert.Equal (GameManager.GameState.Dead, GameManager.state);
        Assert.Equal ("0", Harness.Text (Hud + "RemainingTimePanel/RemainingtimeText"));
        Harness.Wait (3);
        Assert.True (Harness.Active (Results + "ScoreArea/StarField"));
        Assert.False (Harness.Active (Results + "Money/DoubleCoin/WatchVideoButton"));
    }

    [Fact]
    public void ABrakingTrafficCarSlowsSteadilyToAQuarterThenBlinksOut ()
    {
        StartRace ("FreeRideToggle");
        // Takes the nearest car ahead within 1000 after 3 s of riding and starts its braking while
        // the bike brakes too. The loop steps until the car turns inactive, its CrashOccured flag
        // clears or 40 s pass, recording the largest single-frame drop and the lowest speed. If
        // the flag is already false, no step runs and the inactive assert fails.
        Ride (3, 1);
        TrafficCar car = CarAhead (1000);
        float start = car.actualSpeed, lowest = start, drop = 0;
        car.SlowDownTheTrafficCar (0);
        EngineHost.SetAxis ("Vertical", -1);
        // Three quarters of the drop over three quarters of the brake time, then (outside OneWay and
        // TwoWay) it blinks and goes back to the pool.
        for (float t = 0; t < 40 && car.gameObject.activeInHierarchy && car.CrashOccured; t += EngineHost.FrameTime) {
            float speed = car.actualSpeed;
            EngineHost.Step ();
            drop = Mathf.Max (drop, speed - car.actualSpeed);
            lowest = Mathf.Min (lowest, car.actualSpeed);
        }
        Assert.False (car.gameObject.activeInHierarchy);
        Assert.True (drop < 1, "drop " + drop);
        Assert.InRange (lowest, 0, start / 4);
    }

    static RabbitCar Rabbit ()
    {
        foreach (TrafficCar car in Traffic ())
            if (car is RabbitCar)
                return (RabbitCar)car;
        return null;
    }

    // Police chase: into the fleeing car's lane, full throttle while it is ahead; once past it,
    // slower than it so that it runs into the bike.
    static int Hunt ()
    {
        RabbitCar rabbit = Rabbit ();
        if (rabbit == null)
            return -1;
        bool ahead = rabbit.transform.position.z > 0;
        // Behind the fleeing car (z ≤ 0), it brakes while the bike is faster than the car's speed
        // minus 10 and coasts otherwise, keeping the bike near 10 slower. With no fleeing car it
        // returns −1 before setting any throttle.
        EngineHost.SetAxis ("Vertical", ahead ? 1 : Player.Speed > rabbit.actualSpeed - 10 ? -1 : 0);
        return LaneOf (rabbit.transform.position.x);
    }

    /// <summary>
    /// HUD texts for the police chase: the gap to the fleeing car, its health and the player's
    /// lives.
    /// </summary>
    const string Thief = Hud + "DistanceWithThiefPanel/RemainingDistanceText";
    const string Health = Hud + "HealthBarPanel/HealthText";
    const string Lives = Hud + "LifeCountPanel/LifeCountText";

    [Fact]
    public void PoliceChaseHitsTheFleeingCarTillCaughtAndTheNextOneComes ()
    {
        // The toggle name PoliceChase is passed as it stands. The chase HUD replaces the time
        // panel, the first gap after a second is between 100 and 260, and there are 3 lives.
        StartRace ("PoliceChase");
        Assert.True (Harness.Active (Hud + "DistanceWithThiefPanel"));
        Assert.False (Harness.Active (Hud + "RemainingTimePanel"));
        Ride (1, 1);
        float gap = float.Parse (Harness.Text (Thief));
        Assert.InRange (gap, 100, 260);
        Assert.Equal ("3", Harness.Text (Lives));

        // Hunting until health leaves 100 must shrink the gap and bring health to 80 or less. An
        // empty health text keeps the ride going.
        Ride (60, 1, Hunt, () => Harness.Text (Health) != "100" && Harness.Text (Health) != "");
        Assert.True (float.Parse (Harness.Text (Thief)) < gap);
        int health = int.Parse (Harness.Text (Health));
        Assert.InRange (health, 0, 80);

        RabbitCar first = Rabbit ();
        // A catch shows as the rabbit object changing. Health then reads 0, the next fleeing car
        // arrives within 2 s of coasting, and its health reads 100 with no life lost.
        Ride (90, 1, Hunt, () => Rabbit () != first);
        Assert.Equal ("0", Harness.Text (Health));
        Ride (2, 0, null, () => Rabbit () != null);
        Assert.NotNull (Rabbit ());
        Harness.Wait (0.2f);
        Assert.Equal ("100", Harness.Text (Health));
        Assert.Equal ("3", Harness.Text (Lives));
    }

    [Fact]
    public void EachFleeingCarThatGetsAwayCostsALifeAndTheLastEndsTheChase ()
    {
        StartRace ("PoliceChase");
        // Past it in another lane: it falls far behind and gets away after 5 s.
        Func<int> overtake = () => {
            RabbitCar rabbit = Rabbit ();
            // Two lanes over, modulo 4: lanes 0, 1, 2 and 3 map to 2, 3, 0 and 1, never the
            // fleeing car's own lane.
            return rabbit == null ? -1 : (LaneOf (rabbit.transform.position.x) + 2) % lanes.Length;
        };
        // The first escape drops the lives to 2 while the race stays Playing. Riding on until Dead
        // leaves 0 lives and the results screen.
        Ride (120, 1, overtake, () => Harness.Text (Lives) == "2");
        Assert.Equal ("2", Harness.Text (Lives));
        Assert.Equal (GameManager.GameState.Playing, GameManager.state);
        Ride (240, 1, overtake, () => GameManager.state == GameManager.GameState.Dead);
        Assert.Equal ("0", Harness.Text (Lives));
        Harness.Wait (1.5f);
        Assert.True (Harness.Active (Results.TrimEnd ('/')));
    }

    [Fact]
    public void AWatchedVideoDoublesTheRaceCoins ()
    {
        // No coins are saved, so the balance after the run equals the coins earned. The
        // rewarded-video call, with argument 1, doubles the saved balance at once and swaps the
        // button for the completed mark. The coin text shows the doubled sum 1.5 s later.
        StartRace ("OneWayToggle");
        CrashIntoTraffic ();
        Harness.Wait (1.5f);
        int earned = SaveManager.CoinCount;
        Assert.True (earned > 0);
        string output = Harness.Output (() => Harness.Click (Results + "Money/DoubleCoin/WatchVideoButton"));
        Assert.Contains ("ShowRewardedAd(1)", output);
        Assert.Equal (2 * earned, SaveManager.CoinCount);
        Assert.False (Harness.Active (Results + "Money/DoubleCoin/WatchVideoButton"));
        Assert.True (Harness.Active (Results + "Money/DoubleCoin/VideoCompleted"));
        Harness.Wait (1.5f);
        Assert.Equal (string.Format ("{0:0,0}", 2 * earned), Harness.Text (Results + "Money/EarnedCoins/CoinText"));
    }

    [Fact]
    public void RemoteSettingsSetTheInterstitialRateAndSaveTheirVersion ()
    {
        // The settings file sits beside the prefs file and is named by the GARNOREX_SETTINGS
        // environment variable. The variable is process-wide, so the finally block clears it and
        // deletes the file even when an assert fails.
        string settings = prefs + ".json";
        File.WriteAllText (settings, @"{
            ""FloatValues"": [ { ""UnitValue"": 1 }, { ""UnitValue"": 2 }, { ""UnitValue"": 3 }, { ""UnitValue"": 4 } ],
            ""IntegerValues"": [ { ""UnitValue"": 9 }, { ""UnitValue"": 0 }, { ""UnitValue"": 40 }, { ""UnitValue"": 30 }, { ""UnitValue"": 0 } ],
            ""BoolValues"": [ { ""UnitValue"": true }, { ""UnitValue"": false }, { ""UnitValue"": false }, { ""UnitValue"": false } ],
            ""StringValues"": [ { ""UnitValue"": """" } ] }");
        Environment.SetEnvironmentVariable ("GARNOREX_SETTINGS", settings);
        try {
            StartRace ("OneWayToggle");
            // The only 9 in the file is the first integer value, and the saved JSON version must
            // match it.
            Assert.Equal (9, SaveManager.GetJSONVersion ());
            string output = Harness.Output (() => {
                CrashIntoTraffic ();
                Harness.Wait (1.5f);
            });
            // A run under 2000 m asks at 55 % of the normal rate: 40 gives 22.
            Assert.True (GameManager.LevelManager.TotalDistance < 2000);
            Assert.Contains ("ShowInterstitialAd(22)", output);
        } finally {
            Environment.SetEnvironmentVariable ("GARNOREX_SETTINGS", null);
            File.Delete (settings);
        }
    }
}
