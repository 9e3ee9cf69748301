/*
 * Drives the main menu of a Unity game through a test harness, one xUnit test at a time. Each test
 * taps UI objects found by their hierarchy paths, then checks texts, active flags, values saved
 * through ObscuredPrefs and SaveManager, and the 3D vehicle on show. Each test writes its own
 * prefs file of starting keys and values and starts the game on it. Tap pairs every click with one
 * second of waiting, so the checks that follow see the menu after it has reacted.
 */
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The main-menu jobs driven through their buttons, then the rules they rest on.
public class MenuTests : IDisposable
{
    /// <summary>
    /// Paths are slash-separated hierarchy paths from the canvas root. Engine, Purchase and Coins
    /// are built on Main, PopUp and Bar, so renaming one of those parent objects means changing
    /// only that constant.
    /// </summary>
    const string Main = "MainCanvas/MainMenu/";
    const string Engine = Main + "VehicleCustomization/VehicleCustomization/";
    const string Paint = "MainCanvas/VisualCustomizationMenu/";
    const string Levels = "MainCanvas/LevelScreenMenu/";
    const string PopUp = "MainCanvas/PopUpMenu/";
    const string Purchase = PopUp + "PopUpPurchase/PopUpFrame/";
    const string Bonus = "MainCanvas/DailyBonusMenu/ScrollMain/ScrollRect/ContentPanel/";
    const string Bar = "MainCanvas/TopMenu/";
    /// <summary>
    /// The coin counter in the top bar, read after purchases and claims to check the balance the
    /// player sees.
    /// </summary>
    const string Coins = Bar + "TopRightMenu/GoToInAppButton/MoneyContainer/CoinText";

    /// <summary>
    /// xUnit builds a new instance of the class for each test, so each test gets its own temporary
    /// prefs file under a fresh GUID and no saved state passes between tests.
    /// </summary>
    readonly string prefs = Path.Combine (Path.GetTempPath (), "menu-" + Guid.NewGuid () + ".prefs");

    public void Dispose ()
    {
        // File.Delete does not throw when the file is absent, which covers a test whose harness
        // never wrote one.
        File.Delete (prefs);
    }

    // A later launch of a player whose save holds these values.
    void Launch (params object[] keysAndValues)
    {
        // The values go in as alternating key and value arguments, for example ("Coins", 6000)
        // saves 6000 under Coins. The file is written before Start so that the game finds it on
        // startup.
        Harness.Save (prefs, keysAndValues);
        Harness.Start (prefs);
    }

    static void Tap (string path)
    {
        Harness.Click (path);
        // The one-second wait after each click lets the following asserts see the screen as it
        // stands after the tap's response.
        Harness.Wait (1f);
    }

    /// <summary>
    /// With no saved values, the first start shows the profile menu with no back button, a zero
    /// balance and player level 1. The balance reads "00" because coin texts use the 0,0 pattern,
    /// which prints two digits for zero.
    /// </summary>
    [Fact]
    public void FirstLaunchOpensTheProfileMenuThenTheMainMenu ()
    {
        Harness.Start (prefs);
        Assert.True (Harness.Active ("MainCanvas/CharacterMenu"));
        Assert.False (Harness.Active (Bar + "BackButton"));
        Assert.Equal ("00", Harness.Text (Coins));
        Assert.Equal ("1", Harness.Text (Bar + "Experience/ExperienceBarContainer/LevelNumberContainer/LevelNumberText"));

        Tap ("MainCanvas/CharacterMenu/ConfirmButton");
        Assert.True (Harness.Active ("MainCanvas/MainMenu"));
        Assert.False (Harness.Active ("MainCanvas/CharacterMenu"));

        // Starting again on the same prefs file must skip the profile menu, so confirming it has
        // written the first-launch state to the save.
        Harness.Start (prefs);
        Assert.True (Harness.Active ("MainCanvas/MainMenu"));
        Assert.False (Harness.Active ("MainCanvas/CharacterMenu"));
    }

    [Fact]
    public void ArrowsBrowseTheVehiclesWithNameLockPriceAndStats ()
    {
        // Saving FirstLaunch as 0 starts a returning player straight in the main menu, on the
        // first vehicle, which is already unlocked.
        Launch ("FirstLaunch", 0);
        Assert.Equal ("Nippon Cyan", Harness.Text (Main + "MotorbikeNameText"));
        Assert.False (Harness.Active (Main + "Lock"));
        Assert.Equal ("-1 / 240", Harness.Text (Engine + "Row1/IndicatorText"));

        // One right tap moves to Vehicle01, locked at 5,000. Its first stat row draws a potential
        // of 280 as a bar fill of 280 / 300 ≈ 0.933, compared to three decimal places, and the row
        // has no upgrade button while the vehicle is locked.
        Tap (Main + "ArrowContainerRight");
        Assert.Equal ("Scion Red", Harness.Text (Main + "MotorbikeNameText"));
        Assert.True (Harness.Active (Main + "Lock"));
        Assert.Equal ("5,000", Harness.Text (Main + "Lock/CoinText"));
        Assert.Equal ("-1 / 280", Harness.Text (Engine + "Row1/IndicatorText"));
        Assert.Equal (280 / 300f, Harness.Find (Engine + "Row1/Bar/BarPotential").GetComponent<Image> ().fillAmount, 3);
        Assert.False (Harness.Active (Engine + "Row1/IncreaseButton"));

        // Left taps move back through the list: two from Scion Red end on Grey & Grey.
        Tap (Main + "ArrowContainerLeft");
        Tap (Main + "ArrowContainerLeft");
        Assert.Equal ("Grey & Grey", Harness.Text (Main + "MotorbikeNameText"));
    }

    [Fact]
    public void BuyingALockedVehicleTakesItsPriceAndUnlocksIt ()
    {
        // With 6,000 coins the 5,000 vehicle is affordable. Confirming leaves 6,000 − 5,000 =
        // 1,000, shown as "1,000", stores unlock value 1 for Vehicle01, removes the lock and
        // closes the whole pop-up menu.
        Launch ("FirstLaunch", 0, "Coins", 6000);
        Tap (Main + "ArrowContainerRight");
        Tap (Main + "BottomMenuBar/ChooseOrBuyContainer/ChooseOrBuyButton");
        Assert.Equal ("5,000", Harness.Text (Purchase + "OnlyOneItem/OnlyOneItem2/MoneyContainer/CoinsToUnlockText"));
        Assert.Equal ("Scion Red", Harness.Text (Purchase + "OnlyOneItem/OnlyOneItem2/Image/ItemText"));

        Tap (Purchase + "ConfirmButton");
        Assert.Equal (1000, ObscuredPrefs.GetInt ("Coins"));
        Assert.Equal ("1,000", Harness.Text (Coins));
        Assert.Equal (1, SaveManager.GetUnlockValue ("Vehicle01"));
        Assert.False (Harness.Active (Main + "Lock"));
        Assert.False (Harness.Active ("MainCanvas/PopUpMenu"));
    }

    [Fact]
    public void TooFewCoinsShowTheInsufficientCoinsPopUpAndBuyNothing ()
    {
        // 4,999 is one coin under the 5,000 price, the smallest shortfall. The buy button then
        // opens the insufficient-coins pop-up in place of the purchase pop-up, and after OK the
        // balance and the unlock value of 0 are unchanged.
        Launch ("FirstLaunch", 0, "Coins", 4999);
        Tap (Main + "ArrowContainerRight");
        Tap (Main + "BottomMenuBar/ChooseOrBuyContainer/ChooseOrBuyButton");
        Assert.True (Harness.Active (PopUp + "PopUpInsufficientCoins"));
        Assert.False (Harness.Active (PopUp + "PopUpPurchase"));

        Tap (PopUp + "PopUpInsufficientCoins/OkButton");
        Assert.False (Harness.Active ("MainCanvas/PopUpMenu"));
        Assert.Equal (4999, ObscuredPrefs.GetInt ("Coins"));
        Assert.Equal (0, SaveManager.GetUnlockValue ("Vehicle01"));
    }

    [Fact]
    public void AnEngineUpgradeTakesItsPriceAndRaisesThePoints ()
    {
        // Row 0 of the engine rows is the speed item, and the purchase pop-up repeats its 500
        // price. Confirming takes 1,000 − 500 = 500, moves the row to 79 of 210 and saves 79 as
        // item 0 of Vehicle00. The button then offers the next step at 396.
        Launch ("FirstLaunch", 0, "Coins", 1000);
        Assert.Equal ("500", Harness.Text (Engine + "Row0/IncreaseButton/MoneyContainer/CoinText"));
        Tap (Engine + "Row0/IncreaseButton");
        Assert.Equal ("500", Harness.Text (Purchase + "OnlyOneItem/OnlyOneItem2/MoneyContainer/CoinsToUnlockText"));
        Assert.Equal ("Speed Customisation Item", Harness.Text (Purchase + "OnlyOneItem/OnlyOneItem2/Image/ItemText"));

        Tap (Purchase + "ConfirmButton");
        Assert.Equal (500, ObscuredPrefs.GetInt ("Coins"));
        Assert.Equal ("79 / 210", Harness.Text (Engine + "Row0/IndicatorText"));
        Assert.Equal ("396", Harness.Text (Engine + "Row0/IncreaseButton/MoneyContainer/CoinText"));
        Assert.Equal (79, SaveManager.GetCustomizationItem ("Vehicle00", 0));
    }

    [Fact]
    public void AnUpgradeStopsAtTheVehiclesMax ()
    {
        // The key Vehicle00Customization-0 seeds row 0 of Vehicle00 at 190. One purchase then ends
        // exactly at the 210 maximum and swaps the upgrade button for the checked image. It costs
        // 3,579, leaving 1,421.
        Launch ("FirstLaunch", 0, "Coins", 5000, "Vehicle00Customization-0", 190);
        Tap (Engine + "Row0/IncreaseButton");
        Tap (Purchase + "ConfirmButton");
        Assert.Equal ("210 / 210", Harness.Text (Engine + "Row0/IndicatorText"));
        Assert.False (Harness.Active (Engine + "Row0/IncreaseButton"));
        Assert.True (Harness.Active (Engine + "Row0/CheckedImage"));
        Assert.Equal (5000 - 3579, ObscuredPrefs.GetInt ("Coins"));
    }

    [Fact]
    public void PaintIsPreviewedPricedAndBoughtInTheBasket ()
    {
        // Paint item 1 costs 300. Tapping it previews it: the body material turns red (200, 30,
        // 30), the basket shows the price and the button reads Buy. Colours are compared as
        // Color32, which rounds each channel to a byte, so float noise in the material colour does
        // not fail the check.
        Launch ("FirstLaunch", 0, "Coins", 1000);
        Tap (Main + "VisualCustomizationContainer/VisualCustomizationButton");
        Assert.Equal ("300", Harness.Text (Paint + "CustomizationScrollRectangle/CustomizationElementContainer/Item01/CoinTextImageHolder/CostText"));
        // The row of items is centred: shifted left by half its width.
        Vector2 row = Harness.Find (Paint + "CustomizationScrollRectangle/CustomizationElementContainer").GetComponent<RectTransform> ().anchoredPosition;
        Assert.True (row.x < 0 && row.y == 0, "row at " + row);

        Tap (Paint + "CustomizationScrollRectangle/CustomizationElementContainer/Item01");
        Assert.Equal ("300", Harness.Text (Paint + "ShoppingCart/Price"));
        Assert.Equal ("Buy", Harness.Text (Paint + "BottomMenu/ChooseOrBuyButtonContainer/ChooseOrBuyButtonText"));
        Assert.Equal (new Color32 (200, 30, 30, 255), (Color32)BodyColour ());

        // The basket lists only a paint line of 300 and a total of 300. The rim line stays hidden
        // because no rim was chosen.
        Tap (Paint + "BottomMenu/ChooseOrBuyButtonContainer");
        Assert.Equal ("300", Harness.Text (Purchase + "Basket/TopInfoContainer/PaintContainer/PriceText"));
        Assert.Equal ("300", Harness.Text (Purchase + "Basket/PopUpTotalMoneyContainer/CoinsToUnlockText"));
        Assert.False (Harness.Active (Purchase + "Basket/TopInfoContainer/RimContainer"));

        // Confirming leaves 1,000 − 300 = 700, saves paint index 1 in visual slot 0 of
        // VehicleVisual00 and marks that paint unlocked. The item's price holder is then hidden
        // because the paint is owned.
        Tap (Purchase + "ConfirmButton");
        Assert.Equal (700, ObscuredPrefs.GetInt ("Coins"));
        Assert.Equal (1, SaveManager.GetCustomizationItem ("VehicleVisual00", 0));
        Assert.Equal (1, SaveManager.GetUnlockValue ("VehicleVisual00Customization-0--1"));
        Assert.False (Harness.Active (Paint + "CustomizationScrollRectangle/CustomizationElementContainer/Item01/CoinTextImageHolder"));
    }

    [Fact]
    public void GoingBackFromThePaintScreenDropsThePreview ()
    {
        // The rim tab switches the row to rims. There item 1 costs 400, and its preview swaps the
        // rear wheel to a Rim1 mesh.
        Launch ("FirstLaunch", 0, "Coins", 1000);
        Tap (Main + "VisualCustomizationContainer/VisualCustomizationButton");
        Tap (Paint + "ButtonHolder/RimButton");
        Tap (Paint + "CustomizationScrollRectangle/CustomizationElementContainer/Item01");
        Assert.Equal ("400", Harness.Text (Paint + "ShoppingCart/Price"));
        Assert.StartsWith ("Rim1", WheelMesh ());

        // Back leaves the paint screen without buying. The rim choice (visual slot 1) stays 0 in
        // the save, the wheel returns to a Rim0 mesh and the balance stays 1,000, so an unbought
        // preview is undone.
        Tap (Bar + "BackButton");
        Assert.True (Harness.Active ("MainCanvas/MainMenu"));
        Assert.False (Harness.Active ("MainCanvas/VisualCustomizationMenu"));
        Assert.Equal (0, SaveManager.GetCustomizationItem ("VehicleVisual00", 1));
        Assert.StartsWith ("Rim0", WheelMesh ());
        Assert.Equal (1000, ObscuredPrefs.GetInt ("Coins"));
    }

    /// <summary>
    /// Reads the name of the shared mesh on the rear wheel of the menu's Vehicle00 model. Callers
    /// check only the start of the name.
    /// </summary>
    static string WheelMesh ()
    {
        return Harness.Find ("Vehicle3DList/Vehicles/Vehicle00/Visuals/Moto/Main/Rear/WheelBack").GetComponent<MeshFilter> ().sharedMesh.name;
    }

    /// <summary>
    /// Reads the colour of the first material on the body of the menu's Vehicle00 model, where
    /// paint previews show.
    /// </summary>
    static Color BodyColour ()
    {
        return Harness.Find ("Vehicle3DList/Vehicles/Vehicle00/Visuals/Moto/Main/Body/BodyMesh").GetComponent<Renderer> ().materials [0].color;
    }

    [Fact]
    public void ALevelIsBoughtOnceTheExperienceAllowsAndLeadsToTheGameModes ()
    {
        // The choose button opens the level screen on Highway. The saved 200 experience points
        // leave Desert with only its 2,000-coin lock and no experience lock. Buying takes 3,000 −
        // 2,000 = 1,000. The same button then opens the game-mode menu and saves 1 as the last
        // played level, for Desert, the second level.
        Launch ("FirstLaunch", 0, "Coins", 3000, "ExperiencePoints", 200f);
        Tap (Main + "BottomMenuBar/ChooseOrBuyContainer/ChooseOrBuyButton");
        Assert.Equal ("Highway", Harness.Text (Levels + "LevelInfoContainer/LevelContainer/LevelName"));

        Tap (Levels + "ArrowContainerRight");
        Assert.Equal ("Desert", Harness.Text (Levels + "LevelInfoContainer/LevelContainer/LevelName"));
        Assert.True (Harness.Active (Levels + "LevelInfoContainer/Lock"));
        Assert.Equal ("2,000", Harness.Text (Levels + "LevelInfoContainer/Lock/CoinText"));
        Assert.False (Harness.Active (Levels + "LevelInfoContainer/LockExperience"));

        Tap (Levels + "BottomMenu/ChooseOrBuyContainer/ChooseOrBuyButton");
        Assert.Equal ("Level 02", Harness.Text (Purchase + "OnlyOneItem/OnlyOneItem2/Image/ItemText"));
        Tap (Purchase + "ConfirmButton");
        Assert.Equal (1000, ObscuredPrefs.GetInt ("Coins"));
        Assert.False (Harness.Active (Levels + "LevelInfoContainer/Lock"));

        Tap (Levels + "BottomMenu/ChooseOrBuyContainer/ChooseOrBuyButton");
        Assert.True (Harness.Active ("MainCanvas/GameModeMenu"));
        Assert.Equal (1, SaveManager.GetLastPlayedLevel ());
    }

    [Fact]
    public void ALevelAboveThePlayersExperienceLevelCannotBeChosen ()
    {
        // With no saved experience the player is at level 1, as on a first start, while Desert
        // needs level 2. The experience lock shows that number and the choose button cannot be
        // pressed.
        Launch ("FirstLaunch", 0, "Coins", 3000);
        Tap (Main + "BottomMenuBar/ChooseOrBuyContainer/ChooseOrBuyButton");
        Tap (Levels + "ArrowContainerRight");
        Assert.True (Harness.Active (Levels + "LevelInfoContainer/LockExperience"));
        Assert.Equal ("2", Harness.Text (Levels + "LevelInfoContainer/LockExperience/LockStrap/Experience/ExperienceBarContainer/LevelNumberText"));
        Assert.False (Harness.Interactable (Levels + "BottomMenu/ChooseOrBuyContainer/ChooseOrBuyButton"));
    }

    [Fact]
    public void AGameModeIsChosenAndTheRaceLoadsWithTheSavedPaint ()
    {
        const string modes = "MainCanvas/GameModeMenu/GameModesToggleGroup/";
        // The save holds a One Way best of 1234, shown as "1,234". It selects paint 2 in visual
        // slot 0, with paints 0 and 2 marked unlocked. One Way is checked by default, and clicking
        // Two Way moves the single check mark to it.
        Launch ("FirstLaunch", 0, "OneWayBestScore", 1234f, "VehicleVisual00Customization-0", 2,
            "VehicleVisual00Customization-0--0Unlocked", 1, "VehicleVisual00Customization-0--2Unlocked", 1);
        Tap (Main + "BottomMenuBar/ChooseOrBuyContainer/ChooseOrBuyButton");
        Tap (Levels + "BottomMenu/ChooseOrBuyContainer/ChooseOrBuyButton");
        Assert.Equal ("1,234", Harness.Text (modes + "OneWayToggle/Score/HighestScore"));
        Assert.True (Harness.Find (modes + "OneWayToggle/Background/Checkmark").GetComponent<Image> ().enabled);

        Harness.Click (modes + "TwoWayToggle");
        Assert.True (Harness.Find (modes + "TwoWayToggle/Background/Checkmark").GetComponent<Image> ().enabled);
        Assert.False (Harness.Find (modes + "OneWayToggle/Background/Checkmark").GetComponent<Image> ().enabled);

        // EngineHost.Click is used in place of Tap, so no second passes before the loading screen
        // is checked. Half a second later the Level1 scene is active and the mode is Two Way.
        EngineHost.Click ("MainCanvas/GameModeMenu/StartButton");
        Assert.True (Harness.Active ("MainCanvas/LoadingScreen"));
        Harness.Wait (0.5f);
        Assert.Equal ("Level1", SceneManager.GetActiveScene ().name);
        Assert.Equal (GameManager.GameMode.TwoWay, GameManager.gameMode);
        // Unity names instantiated objects with a "(Clone)" suffix, hence this path under the
        // player. The saved paint 2 shows there as the dark (20, 20, 20) body colour.
        Renderer body = GameManager.Player.transform.Find ("Vehicle00(Clone)/Visuals/Moto/Main/Body/BodyMesh").GetComponent<Renderer> ();
        Assert.Equal (new Color32 (20, 20, 20, 255), (Color32)body.materials [0].color);
    }

    [Fact]
    public void TodaysBonusIsClaimedOnceAndTheBadgeCountsDown ()
    {
        // A returning player with no bonus saved has one bonus waiting, counted on the badge. The
        // open card, object Day2, offers day 1 for 500 coins. Claiming pays 500, adds the claimed
        // day to the old bonuses, relabels the card for day 2 and disables it. It also starts a
        // countdown just under 24 hours and hides the badge.
        Launch ("FirstLaunch", 0);
        Assert.Equal ("1", Harness.Text (Bar + "MenuButtons/DailyBonusButton/Notification/Count"));
        Tap (Bar + "MenuButtons/DailyBonusButton");
        Assert.Equal ("Day 1", Harness.Text (Bonus + "NewBonusses/Day2/DeactiveBonus/DayNumber"));
        Assert.Equal ("500", Harness.Text (Bonus + "NewBonusses/Day2/DeactiveBonus/ImageAndCoinText/TextAndCoinIcon/CoinValueText"));
        Assert.False (Harness.Active (Bonus + "OldBonusses/Day1"));

        Tap (Bonus + "NewBonusses/Day2");
        Assert.Equal (500, ObscuredPrefs.GetInt ("Coins"));
        Assert.Equal ("500", Harness.Text (Coins));
        Assert.True (Harness.Active (Bonus + "OldBonusses/Day1"));
        Assert.Equal ("Day 2", Harness.Text (Bonus + "NewBonusses/Day2/DeactiveBonus/DayNumber"));
        Assert.False (Harness.Interactable (Bonus + "NewBonusses/Day2"));
        Assert.StartsWith ("23:59:", Harness.Text (Bonus + "NewBonusses/Day2/DeactiveBonus/RemainingTime"));
        Assert.False (Harness.Find (Bar + "MenuButtons/DailyBonusButton/Notification").GetComponent<Image> ().enabled);
    }

    [Fact]
    public void AClaimADayLaterContinuesTheStreak ()
    {
        // The bonus time is saved as DateTime.ToBinary text from 25 hours ago, just over a day,
        // with index 2. The card then reads day 3, the index plus one. Claiming pays 2,000 and
        // moves the index to 3, so the streak goes on rather than restarting.
        long dayAgo = (DateTime.Now - TimeSpan.FromHours (25)).ToBinary ();
        Launch ("FirstLaunch", 0, "BonusDateTime", dayAgo.ToString (), "BonusIndex", 2);
        Tap (Bar + "MenuButtons/DailyBonusButton");
        Assert.True (Harness.Active (Bonus + "OldBonusses/Day0"));
        Assert.Equal ("Day 3", Harness.Text (Bonus + "NewBonusses/Day2/DeactiveBonus/DayNumber"));

        Tap (Bonus + "NewBonusses/Day2");
        Assert.Equal (2000, ObscuredPrefs.GetInt ("Coins"));
        Assert.Equal (3, SaveManager.GetBonusIndex ());
    }

    [Fact]
    public void TheProfileMenuShowsTheTotalsOfEarlierRaces ()
    {
        const string table = "MainCanvas/CharacterMenu/PlayerDataTable/";
        // Times are saved in seconds. 3725 s is 1 h 2 min 5 s and shows as 01:02:05; 61 s shows as
        // 00:01:01 and 90 s as 00:01:30. The distance keeps its one decimal. Tapping the
        // experience bar opens this profile menu, and its confirm button leads back to the main
        // menu.
        Launch ("FirstLaunch", 0, "TotalPlayTime", 3725f, "TotalDistance", 12345.6f, "TotalOpposingLaneTime", 61f,
            "TotalHighSpeedTime", 90f, "TotalNitroTime", 5f);
        Tap (Bar + "Experience");
        Assert.Equal ("01:02:05", Harness.Text (table + "TotalTimePlayed/Value"));
        Assert.Equal ("12345.6", Harness.Text (table + "TotalDistance/Value"));
        Assert.Equal ("00:01:01", Harness.Text (table + "TotalOpposingLane/Value"));
        Assert.Equal ("00:01:30", Harness.Text (table + "TotalHighSpeedTime/Value"));
        Assert.Equal ("00:00:05", Harness.Text (table + "TotalNitroTime/Value"));

        Tap ("MainCanvas/CharacterMenu/ConfirmButton");
        Assert.True (Harness.Active ("MainCanvas/MainMenu"));
    }

    [Fact]
    public void TheQuitPopUpQuitsAndTheServiceButtonsReachTheGameServices ()
    {
        Launch ("FirstLaunch", 0);
        // Harness.Output collects the text the game writes while the action runs. The leaderboard
        // and achievements buttons each leave their call name in it.
        string output = Harness.Output (() => {
            Tap (Bar + "MenuButtons/LeaderboardButton");
            Tap (Bar + "MenuButtons/AchievementsButton");
        });
        Assert.Contains ("ShowLeaderBoard", output);
        Assert.Contains ("ShowAchievements", output);

        // No closes the quit pop-up together with the whole pop-up menu. Yes, after a second
        // opening, sets EngineHost.HasQuit.
        Tap (Bar + "MenuButtons/QuitButton");
        Assert.True (Harness.Active (PopUp + "PopUpForQuit"));
        Tap (PopUp + "PopUpForQuit/NoButton");
        Assert.False (Harness.Active ("MainCanvas/PopUpMenu"));
        Tap (Bar + "MenuButtons/QuitButton");
        Tap (PopUp + "PopUpForQuit/YesButton");
        Assert.True (EngineHost.HasQuit);
    }

    [Fact]
    public void TheSoundTestPlaysStopsAndPausesItsEvent ()
    {
        // Starts the named test scene with no prefs file. F, G and H each write one line, in that
        // order: post, stop and pause, all for the same event. RemoveEmptyEntries drops the empty
        // piece after the last newline, so the count is three.
        Harness.Start (null, "WwiseTester");
        string output = Harness.Output (() => {
            Harness.Key (KeyCode.F);
            Harness.Key (KeyCode.G);
            Harness.Key (KeyCode.H);
        });
        string[] lines = output.Split ('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal (3, lines.Length);
        Assert.Contains ("PostEvent", lines [0]);
        Assert.Contains ("Stop", lines [1]);
        Assert.Contains ("Pause", lines [2]);
        Assert.All (lines, line => Assert.Contains ("Suzuki_Idle", line));
    }

    [Fact]
    public void RalnevanComponentsHideTheirObjectAndAddAGenericObject ()
    {
        Launch ("FirstLaunch", 0);
        Assert.False (Harness.Find ("TouchHint").activeSelf);
        Assert.NotNull (Harness.Find ("Vehicle3DList/ScaryZone").GetComponent<RALNEVAN.PACS.GenericObject> ());
    }
}
