/*
 * Builds the MainMenu_Racer scene once EngineHost calls the Build method that Register hands it.
 * Build adds the managers, a main camera with four position markers, the turning vehicle stand
 * filled from VehicleLayout, and a MainCanvas carrying MenuSystem and MenuManager. Each screen
 * method builds one menu under the canvas and binds its buttons to the scripts it adds there. It
 * returns that menu's MenuScreen, or PopUpMenu, to Build, which passes it to K.Set with a
 * MenuSystem name. TopBar reads MenuManager back from the canvas, so MenuManager must be added
 * before TopBar is called.
 */
using UnityEngine;
using UnityEngine.UI;
using K = LayoutKit;

// The scene MainMenu_Racer: the objects, inspector values and button bindings the menu scripts read.
public static class MainMenuLayout
{
    public static void Register ()
    {
        EngineHost.RegisterScene ("MainMenu_Racer", Build);
    }

    static void Build ()
    {
        // vehicleListSize is 12, taken from VehicleLayout.ListSize, the bound below which
        // PlayerControl loads a saved VehicleNN id, so this scene and the race share one count.
        K.Add<GameManager> (null, "GameManager").vehicleListSize = VehicleLayout.ListSize;
        K.Add<SoundManagerWwise> (null, "SoundManagerWwise");
        K.Add<GarnorexJSONReader> (null, "GarnorexJSONReader");

        var camera = K.Add<Camera> (null, "Main Camera");
        camera.gameObject.tag = "MainCamera";
        var cameras = K.Add<CameraListManager> (null, "CameraList");
        // Four markers, Position0 to Position3; Position2 keeps the position K.Child gave it,
        // while the other three are set below.
        cameras.cameraPositions = new Transform[4];
        for (int i = 0; i < 4; i++)
            cameras.cameraPositions [i] = K.Child (cameras.gameObject, "Position" + i).transform;
        cameras.cameraPositions [1].position = new Vector3 (0, 1, -4);
        cameras.cameraPositions [3].position = new Vector3 (2, 0.5f, 0);
        // The chained assignment runs right to left: Position0 gets (0, 2, -6) first, then the
        // main camera is placed on the same point.
        camera.transform.position = cameras.cameraPositions [0].position = new Vector3 (0, 2, -6);
        var characterCamera = K.Add<Camera> (cameras.gameObject, "CharacterCamera");
        characterCamera.gameObject.SetActive (false);
        // Only index 2 holds a camera, the inactive CharacterCamera; indexes 0 and 1 are null.
        cameras.secondCameras = new Camera[] { null, null, characterCamera };

        // The vehicle stand: the root turns, its first child lists the vehicles.
        var stand = K.Add<Rotater> (null, "Vehicle3DList").gameObject;
        stand.AddComponent<Vehicle3DListChanger> ();
        var vehicles = K.Add<Vehicle3DList> (stand, "Vehicles").gameObject;
        // VehicleLayout.Ids is 0, 1, 11, so the stand gets three vehicles in that order, each
        // built by the same method that builds the race prefabs, race parts included.
        foreach (int id in VehicleLayout.Ids) {
            GameObject vehicle = VehicleLayout.Build (id);
            // Left active: Vehicle3DList's Awake disables the scripts of active vehicles only.
            vehicle.transform.SetParent (vehicles.transform, false);
        }
        // Added after Vehicles, so Vehicles stays the stand's first child.
        K.Add<ArrowEffect> (stand, "Arrow");

        // A phone-only hint, hidden on stand-alone builds, and a zone of the RALNEVAN PACS kit.
        K.Text (null, "TouchHint", "Swipe to turn the bike").gameObject.AddComponent<RALNEVAN.Basics.DisableOnStandAlone> ();
        K.Add<RALNEVAN.PACS.ScaryZone> (stand, "ScaryZone");

        var canvas = K.Child (null, "MainCanvas");
        // MenuSystem and MenuManager share the canvas object; TopBar finds MenuManager there with
        // GetComponent, so these two lines must stay ahead of the TopBar call.
        var menuSystem = canvas.AddComponent<MenuSystem> ();
        var menuManager = canvas.AddComponent<MenuManager> ();

        K.Set (menuSystem, "mainMenu", MainMenu (canvas));
        K.Set (menuSystem, "visualCustomizationMenu", VisualCustomizationMenu (canvas));
        K.Set (menuSystem, "levelScreenMenu", LevelScreenMenu (canvas));
        K.Set (menuSystem, "gameModeMenu", GameModeMenu (canvas));
        K.Set (menuSystem, "dailyBonusMenu", DailyBonusMenu (canvas));
        // CharacterMenu needs MenuManager to bind its confirm button to CloseCharacterMenu.
        K.Set (menuSystem, "characterMenu", CharacterMenu (canvas, menuManager));
        K.Set (menuSystem, "popUpMenu", PopUps (canvas));
        // Built after every screen, because its daily-bonus button later reads
        // MenuSystem.DailyBonusMenu; its returned TopMenuManager is not kept here.
        TopBar (canvas);

        var loading = K.Child (canvas, "LoadingScreen");
        K.Text (loading, "LoadingText", "Loading");
        K.Rect (loading, "LoadingBar").gameObject.AddComponent<LoadingEffect> ();
        // Deactivated only after its text and bar exist, so the loading screen starts hidden and
        // MenuManager receives it in that state.
        loading.SetActive (false);
        K.Set (menuManager, "loadingScreen", loading);

        var fader = K.Image (canvas, "Fader");
        // The fader starts fully black and opaque.
        fader.color = Color.black;
        fader.gameObject.AddComponent<Fader> ();
    }

    static MenuScreen MainMenu (GameObject canvas)
    {
        var screen = K.Child (canvas, "MainMenu");
        var list = screen.AddComponent<VehicleListManager> ();
        var locker = screen.AddComponent<ItemLocker> ();
        // The lock object is made first, so Lock/CoinText is its child and both show or hide
        // together.
        locker.lockItem = K.Child (screen, "Lock");
        locker.coinsToUnlockText = K.Text (screen, "Lock/CoinText");
        K.Text (screen, "MotorbikeNameText");
        K.Button (screen, "ArrowContainerRight", list.NextVehicle);
        K.Button (screen, "ArrowContainerLeft", list.PrevVehicle);
        K.Button (screen, "BottomMenuBar/ChooseOrBuyContainer/ChooseOrBuyButton", list.ChooseOrBuyVehicle);
        K.Image (screen, "BottomMenuBar/ChooseOrBuyContainer/ChooseOrBuyButton/Arrow");
        K.Image (screen, "BottomMenuBar/ChooseOrBuyContainer/ChooseOrBuyButton/Basket");
        K.Button (screen, "VisualCustomizationContainer/VisualCustomizationButton", list.VisualCustomizationButtonAction)
            .gameObject.AddComponent<OpacitySetter> ();
        K.Text (screen, "VisualCustomizationContainer/VisualCustomizationButton/Label", "Paint & Rims");

        // The engine upgrades, in points.
        var engine = K.Add<EngineCustomization> (screen, "VehicleCustomization/VehicleCustomization");
        for (int i = 0; i < 4; i++) {
            // The loop counter is copied because a C# for variable is shared by all iterations;
            // without the copy every lambda would see 4. With the copy, row 2's button calls
            // OnIncreaseCustomizationClick(2).
            int id = i;
            GameObject row = Row (engine.gameObject, id);
            K.Image (row, "Bar/BarFill");
            K.Image (row, "Bar/BarPotential");
            K.Button (row, "IncreaseButton", () => engine.OnIncreaseCustomizationClick (id));
            K.Text (row, "IncreaseButton/MoneyContainer/CoinText");
        }
        return screen.AddComponent<MenuScreen> ();
    }

    // An upgrade row: CustomizationType with the children it finds.
    static GameObject Row (GameObject panel, int id)
    {
        // id indexes this array, so it must be 0 to 3; for example, id 1 gives Row1 with custName
        // and label Acceleration, and id 4 would throw IndexOutOfRangeException.
        string[] names = { "Speed", "Acceleration", "Handling", "Nitro" };
        var type = K.Add<CustomizationType> (panel, "Row" + id);
        type.custID = id;
        type.custName = names [id];
        K.Text (type.gameObject, "CustomizationText", names [id]);
        K.Text (type.gameObject, "IndicatorText");
        K.Image (type.gameObject, "CheckedImage");
        return type.gameObject;
    }

    static MenuScreen VisualCustomizationMenu (GameObject canvas)
    {
        var screen = K.Child (canvas, "VisualCustomizationMenu");
        var custom = screen.AddComponent<VehicleCustomization> ();
        K.Add<ScrollRect> (screen, "CustomizationScrollRectangle");
        var container = K.Rect (screen, "CustomizationScrollRectangle/CustomizationElementContainer").gameObject;
        container.AddComponent<GridLayoutGroup> ();
        // Thirty item slots are named with two digits by D2, Item00 to Item29; i = 7 gives Item07.
        for (int i = 0; i < 30; i++) {
            var item = K.Child (container, string.Format ("Item{0:D2}", i));
            var button = item.AddComponent<Button> ();
            // button is declared inside the loop, so each listener passes its own Button to
            // CustomizationButtonAction.
            button.onClick.AddListener (() => custom.CustomizationButtonAction (button));
            item.AddComponent<CustomizationIndex> ();
            // The selection frame starts hidden.
            K.Image (item, "SelectionFrame").enabled = false;
            // A Mask clips its child graphics to its own image, so RimImage shows only inside
            // ImageContainer.
            K.Image (item, "ImageContainer").gameObject.AddComponent<Mask> ();
            K.Image (item, "ImageContainer/RimImage");
            K.Text (item, "CoinTextImageHolder/CostText");
        }
        K.Button (screen, "BottomMenu/ChooseOrBuyButtonContainer", custom.CheckoutShoppingBasket);
        K.Text (screen, "BottomMenu/ChooseOrBuyButtonContainer/ChooseOrBuyButtonText");
        K.Image (screen, "BottomMenu/ChooseOrBuyButtonContainer/ShoppingIcon");
        K.Image (screen, "BottomMenu/ChooseOrBuyButtonContainer/SaveIcon");
        K.Text (screen, "ShoppingCart/Price");
        // 0 is the paint list and 1 the rim list, the same numbering as the paint and rim slots of
        // customizationItemIndexes in VehicleLayout.
        K.Button (screen, "ButtonHolder/PaintButton", () => custom.CreateCustomizationButtonsFromInt (0));
        K.Image (screen, "ButtonHolder/PaintButton/Pressed");
        K.Button (screen, "ButtonHolder/RimButton", () => custom.CreateCustomizationButtonsFromInt (1));
        K.Image (screen, "ButtonHolder/RimButton/Pressed");
        return screen.AddComponent<MenuScreen> ();
    }

    static MenuScreen LevelScreenMenu (GameObject canvas)
    {
        var screen = K.Child (canvas, "LevelScreenMenu");
        var list = screen.AddComponent<LevelListManager> ();
        var info = K.Child (screen, "LevelInfoContainer");
        // This ItemLocker sits on LevelInfoContainer rather than on the screen, so Lock and its
        // coin text are children of the info panel.
        var locker = info.AddComponent<ItemLocker> ();
        locker.lockItem = K.Child (info, "Lock");
        locker.coinsToUnlockText = K.Text (info, "Lock/CoinText");
        K.Image (info, "LevelImage");
        K.Text (info, "LevelContainer/LevelName");
        // The choose button is kept so it can also become the ExperienceLocker's actionButton
        // below.
        var choose = K.Button (screen, "BottomMenu/ChooseOrBuyContainer/ChooseOrBuyButton", list.ChooseOrBuyLevel);
        choose.gameObject.AddComponent<OpacitySetter> ();
        K.Image (choose.gameObject, "Arrow");
        K.Image (choose.gameObject, "Basket");
        K.Button (screen, "ArrowContainerRight", list.NextLevel);
        K.Button (screen, "ArrowContainerLeft", list.PrevLevel);

        // Shown over the level while the player's experience level is below the level's.
        var experienceLock = K.Add<ExperienceLocker> (info, "LockExperience");
        experienceLock.actionButton = choose;
        K.Text (experienceLock.gameObject, "LockStrap/Experience/ExperienceBarContainer/LevelNumberText");

        // Each Level's object name is the scene it races: Level1, Highway, costs 0 coins and needs
        // experience level 0, while Level2, Desert, costs 2000 and needs level 2.
        Level (screen, "Level1", "Highway", 0, 0);
        Level (screen, "Level2", "Desert", 2000, 2);
        return screen.AddComponent<MenuScreen> ();
    }

    static void Level (GameObject screen, string scene, string name, int price, int experience)
    {
        // The object lands at LevelList/ plus the scene name, for example LevelList/Level2.
        var level = K.Add<Level> (screen, "LevelList/" + scene);
        level.levelName = name;
        level.levelPrice = price;
        level.experienceUnlockLevel = experience;
    }

    static MenuScreen GameModeMenu (GameObject canvas)
    {
        var screen = K.Child (canvas, "GameModeMenu");
        var modes = screen.AddComponent<GameModeListManager> ();
        // A toggle's array index is its game mode: it is passed to ChangeGameMode, stored as
        // gameModeId and cast to GameManager.GameMode for the label, so this order must match that
        // enum.
        string[] toggles = { "OneWayToggle", "TwoWayToggle", "TimeAttackToggle", "PoliceChase", "FreeRideToggle" };
        for (int i = 0; i < toggles.Length; i++) {
            // Copied for the same capture reason as in the upgrade rows: without the copy, every
            // toggle would pass 5.
            int mode = i;
            var toggle = K.Button (screen, "GameModesToggleGroup/" + toggles [i], () => modes.ChangeGameMode (mode)).gameObject;
            toggle.AddComponent<GameModeUIObject> ().gameModeId = i;
            // The label is the enum member's name; a value with no member would print as its
            // number.
            K.Text (toggle, "Label", ((GameManager.GameMode)i).ToString ());
            K.Image (toggle, "Background");
            K.Image (toggle, "Background/Checkmark");
            // Only indexes 0 to 3 get a high-score text; FreeRideToggle, index 4, has none.
            if (i < 4)
                K.Text (toggle, "Score/HighestScore");
        }
        K.Button (screen, "StartButton", modes.ChooseOrBuyLevel);
        return screen.AddComponent<MenuScreen> ();
    }

    static MenuScreen DailyBonusMenu (GameObject canvas)
    {
        var screen = K.Child (canvas, "DailyBonusMenu");
        screen.AddComponent<DailyBonusManager> ();
        // Two cards of the days before, then today's and the two after it.
        for (int i = 0; i < 5; i++) {
            // Days 0 and 1 go under OldBonusses and days 2 to 4 under NewBonusses; i = 3 gives
            // ScrollMain/ScrollRect/ContentPanel/NewBonusses/Day3.
            var card = K.Child (screen, "ScrollMain/ScrollRect/ContentPanel/" + (i < 2 ? "OldBonusses" : "NewBonusses") + "/Day" + i);
            var bonus = card.AddComponent<DailyBonus> ();
            // The whole card is the button, and clicking it calls ClaimBonus on the card's own
            // DailyBonus.
            card.AddComponent<Button> ().onClick.AddListener (bonus.ClaimBonus);
            var face = K.Child (card, "DeactiveBonus");
            face.AddComponent<OpacitySetter> ();
            K.Text (face, "DayNumber");
            K.Text (face, "ImageAndCoinText/TextAndCoinIcon/CoinValueText");
            K.Text (face, "RemainingTime");
            K.Image (card, "CheckImage");
        }
        return screen.AddComponent<MenuScreen> ();
    }

    static MenuScreen CharacterMenu (GameObject canvas, MenuManager menuManager)
    {
        var screen = K.Child (canvas, "CharacterMenu");
        screen.AddComponent<GamePlayData> ();
        // Each stat string serves both as the row's path segment and as its label text.
        foreach (string stat in new[] { "TotalTimePlayed", "TotalDistance", "TotalOpposingLane", "TotalHighSpeedTime", "TotalNitroTime" }) {
            K.Text (screen, "PlayerDataTable/" + stat + "/Label", stat);
            K.Text (screen, "PlayerDataTable/" + stat + "/Value");
        }
        K.Button (screen, "ConfirmButton", menuManager.CloseCharacterMenu);
        return screen.AddComponent<MenuScreen> ();
    }

    static PopUpMenu PopUps (GameObject canvas)
    {
        var root = K.Child (canvas, "PopUpMenu");
        var popUp = root.AddComponent<PopUpMenu> ();
        var frame = K.Child (root, "PopUpPurchase/PopUpFrame");
        K.Text (frame, "OnlyOneItem/OnlyOneItem2/MoneyContainer/CoinsToUnlockText");
        K.Text (frame, "OnlyOneItem/OnlyOneItem2/Image/ItemText");
        K.Text (frame, "Basket/TopInfoContainer/VehicleContainer/HeaderText");
        K.Text (frame, "Basket/TopInfoContainer/VehicleContainer/PriceText");
        K.Text (frame, "Basket/TopInfoContainer/PaintContainer/PriceText");
        K.Text (frame, "Basket/TopInfoContainer/RimContainer/PriceText");
        K.Text (frame, "Basket/PopUpTotalMoneyContainer/CoinsToUnlockText");
        // Confirm goes to OnConfirmation; every cancel, OK, No and close button except the
        // reward's OK calls Hide.
        K.Button (frame, "ConfirmButton", popUp.OnConfirmation);
        K.Button (frame, "CancelButton", popUp.Hide);
        K.Text (root, "PopUpInsufficientCoins/Message", "Insufficient coins");
        K.Button (root, "PopUpInsufficientCoins/OkButton", popUp.Hide);
        K.Text (root, "PopUpForQuit/Message", "Quit the game?");
        K.Button (root, "PopUpForQuit/YesButton", popUp.QuitPopUpApprove);
        K.Button (root, "PopUpForQuit/NoButton", popUp.Hide);
        K.Button (root, "PopUpRateUs/CloseButton", popUp.Hide);
        K.Text (root, "PopUpReward/Message", "30,000 coins for the update");
        K.Button (root, "PopUpReward/OkButton", popUp.QuitRewardPopUp);
        // After all pop-ups are built, each direct child of PopUpMenu is deactivated so none
        // starts shown; the root and the objects nested deeper keep their active state.
        foreach (Transform popUpChild in root.transform)
            popUpChild.gameObject.SetActive (false);
        return popUp;
    }

    // The top bar: coins, experience, back; the menu-only buttons hide themselves in other scenes.
    public static TopMenuManager TopBar (GameObject canvas)
    {
        // This is null unless MenuManager was added to the canvas beforehand, and the bindings
        // below dereference it.
        var menuManager = canvas.GetComponent<MenuManager> ();
        var bar = K.Add<TopMenuManager> (canvas, "TopMenu");
        bar.gameObject.AddComponent<TopMenu> ();
        K.Text (bar.gameObject, "TopRightMenu/GoToInAppButton/MoneyContainer/CoinText");
        K.Button (bar.gameObject, "Experience", menuManager.OnEnterCharacterMenu);
        K.Text (bar.gameObject, "Experience/ExperienceBarContainer/LevelNumberContainer/LevelNumberText");
        K.Image (bar.gameObject, "Experience/ExperienceBarContainer/BarHolder/Bar");
        K.Image (bar.gameObject, "Experience/ExperienceBarContainer/ProfilePicHolder/OutlineImage");
        K.Button (bar.gameObject, "BackButton", menuManager.GoBack);

        var buttons = K.Add<ObjectDeactivator> (bar.gameObject, "MenuButtons");
        buttons.ShowInMenu = true;
        K.Button (buttons.gameObject, "LeaderboardButton", bar.ShowLeaderBoard);
        K.Button (buttons.gameObject, "AchievementsButton", bar.ShowAchievements);
        // A lambda, so GameManager.instance is read at click time rather than while the scene is
        // built.
        K.Button (buttons.gameObject, "QuitButton", () => GameManager.instance.ActivateQuitPopUp ());
        // MenuSystem.DailyBonusMenu is likewise read at click time, after Build has given
        // MenuSystem its screens.
        K.Button (buttons.gameObject, "DailyBonusButton", () => menuManager.ShowScreen (menuManager.MenuSystem.DailyBonusMenu));
        var badge = K.Image (buttons.gameObject, "DailyBonusButton/Notification");
        // The notification badge sits on the daily-bonus button, with its Count text as a child.
        badge.gameObject.AddComponent<NotificationService> ();
        K.Text (badge.gameObject, "Count");
        return bar;
    }
}
