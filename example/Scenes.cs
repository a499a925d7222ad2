// The example's two scenes, built in code the way the game's Unity scenes wire the scripts of src/
// (the engine's scene files are not written); sprites and materials are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Registers the scenes "Main Menu" (build index 0) and "Arena" (1) with the engine stand-in.
/// </summary>
public static class Scenes
{
    /// <summary>The menus and canvases of the loaded scene.</summary>
    public static readonly List<GameObject> screens = new List<GameObject>();

    /// <summary>
    /// Only maps build indexes to their builders; Program.Start calls this before it loads build
    /// index 0.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene(0, "Main Menu", BuildMainMenu);
        SceneManager.AddScene(1, "Arena", BuildArena);
    }

    /// <summary>
    /// The parent is set before SetActive, so the active flag is judged against the parent's state.
    /// While Engine.building is set, neither call wakes a behaviour; Engine.Build wakes the
    /// finished objects afterwards.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Screens start hidden unless asked otherwise. Each one also goes into screens, which
    /// Program.Show filters down to the live, active ones when it prints the open menus.
    /// </summary>
    static GameObject Screen(string name, Transform parent, bool active = false)
    {
        GameObject screen = Make(name, parent, active);
        screens.Add(screen);
        return screen;
    }

    //Buttons show through their label
    static Text Label(string name, Transform parent, string text, bool active = true)
    {
        Text label = Add<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Both sprites are handed back through out parameters so the caller can store them in its own
    /// menu fields; the image starts on the Sound On sprite.
    /// </summary>
    static Image SoundButton(Transform parent, out Sprite on, out Sprite off)
    {
        on = new Sprite { name = "Sound On" };
        off = new Sprite { name = "Sound Off" };
        Image sound = Add<Image>("Sound", parent);
        sound.sprite = on;
        return sound;
    }

    //Each scene holds its own settings and vehicle list; the vehicles are prefabs kept inactive
    static void Common()
    {
        // Cleared at the start of each build so the list holds only the screens of the scene being
        // built; entries from an unloaded scene would read as false in Show but would pile up.
        screens.Clear();
        Add<TCS_Properties>("Properties");

        // Vehicle makes each one inactive with a Rigidbody and a TCS_PlayerHandler, so these act
        // as templates: Engine's Instantiate returns an active copy, as in
        // TCS_GameplayHandler.Start for the selected one.
        GameObject car = Vehicle("Car");
        car.AddComponent<RCC_CarControllerV3>();

        GameObject policeCar = Vehicle("Police Car");
        policeCar.AddComponent<RCC_CarControllerV3>();
        TCS_LightsSiren siren = policeCar.AddComponent<TCS_LightsSiren>();
        siren.sirenOn = true;
        // The siren lights are children of the police car, so Instantiate copies them and Remap
        // points the copy's light arrays at the copied lights, not at the template's.
        siren.lightGroup1 = new[] { Add<Light>("Siren Red", policeCar.transform) };
        siren.lightGroup2 = new[] { Add<Light>("Siren Blue", policeCar.transform) };
        siren.headLights = new[] { Add<Light>("Head Light", policeCar.transform) };

        GameObject chopper = Vehicle("Chopper");
        chopper.AddComponent<ChopperController>();

        // Array order is the vehicle index that TCS_GameplayHandler reads from the
        // SelectedVehicleIndex pref. Index 0 is the car, unlocked and selectable in both modes; 1
        // is the police car at 2500.5, highway only; 2 is the chopper at 8000, arena only. Flags
        // that are not set stay false, and an unset price is 0.
        Add<TCS_PlayerVehicles>("PlayerVehicles").vehicles = new[]
        {
            new TCS_PlayerVehicles.PlayerVehicle { vehicle = car.GetComponent<TCS_PlayerHandler>(), unlocked = true, selectableForArena = true, selectableForHighway = true },
            new TCS_PlayerVehicles.PlayerVehicle { vehicle = policeCar.GetComponent<TCS_PlayerHandler>(), price = 2500.5f, selectableForHighway = true },
            new TCS_PlayerVehicles.PlayerVehicle { vehicle = chopper.GetComponent<TCS_PlayerHandler>(), price = 8000f, selectableForArena = true },
        };
    }

    static GameObject Vehicle(string name)
    {
        GameObject vehicle = Make(name, null, false);
        vehicle.AddComponent<Rigidbody>();
        vehicle.AddComponent<TCS_PlayerHandler>();
        return vehicle;
    }

    static void BuildMainMenu()
    {
        Common();
        //SDKManager's Awake names it "SDKManager"
        Add<SDKManager>("SDK Bridge");

        Transform canvas = Make("Canvas").transform;
        TCS_Error error = Add<TCS_Error>("Error");
        error.errorPanel = Screen("Error Panel", canvas);
        // The error text is active itself but sits under the hidden Error Panel, so
        // GameObject.Find cannot reach it until ShowError turns the panel on.
        error.errorText = Label("Error Text", error.errorPanel.transform, "");

        TCS_MenuHandlerMainMenu menu = Add<TCS_MenuHandlerMainMenu>("MenuHandler");
        menu.coinsText = Label("Coins", canvas, "0");
        // Only Background and Main Menu start open; every other menu is a hidden screen.
        menu.backgroundMenu = Screen("Background", canvas, true);
        menu.entranceMenu = Screen("Main Menu", canvas, true);
        menu.optionsMenu = Screen("Options", canvas);
        menu.soundSprite = SoundButton(menu.optionsMenu.transform, out menu.soundsONSprite, out menu.soundsOFFSprite);
        menu.graphicsMenu = Screen("Graphics", canvas);
        menu.gameTypeMenu = Screen("Game Type", canvas);
        menu.selectVehicleMenu = Screen("Select Vehicle", canvas);
        menu.selectButton = Label("Select", menu.selectVehicleMenu.transform, "Select").gameObject;
        // Select starts shown, while Can't Select and Buy start hidden; Price is a child of Buy,
        // so it shows only when Buy does.
        menu.cantSelectThisVehicle = Label("Can't Select", menu.selectVehicleMenu.transform, "Not for this mode", false).gameObject;
        menu.buyThisVehicle = Label("Buy", menu.selectVehicleMenu.transform, "Buy", false).gameObject;
        menu.priceText = Label("Price", menu.buyThisVehicle.transform, "");
        menu.freeRideStagesMenu = Screen("Free Ride Levels", canvas);
        menu.parkingStagesMenu = Screen("Highway Levels", canvas);
        menu.getCoinsMenu = Screen("Get Coins", canvas);
        menu.loadingMenu = Screen("Loading", canvas);

        // The showroom is a root screen with no parent, so it is hidden on its own, and its spot
        // and lights show together with it.
        menu.showroom = Screen("Showroom", null);
        menu.spawnTransform = Make("Showroom Spot", menu.showroom.transform).transform;
        TCS_LightsShowroom lights = menu.showroom.AddComponent<TCS_LightsShowroom>();
        lights.illuminMaterial = new Material();
        lights.lightsMain = Make("Showroom Lights", menu.showroom.transform);
        lights.lightsMain.AddComponent<MeshRenderer>();
        Add<Light>("Left Light", lights.lightsMain.transform);
        Add<Light>("Right Light", lights.lightsMain.transform);

        // The camera's target is the same transform as menu.spawnTransform, and the camera is
        // turned 20 degrees about the x axis.
        TCS_OrbitCamera showroomCamera = Add<TCS_OrbitCamera>("Showroom Camera");
        showroomCamera.target = menu.spawnTransform;
        showroomCamera.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
        menu.showroomCamera = showroomCamera.gameObject;

        TCS_LevelHandler levels = Add<TCS_LevelHandler>("LevelHandler");
        levels.modes = new GameObject[3];
        string[] modeNames = { "Free Ride", "Highway", "Arena" };
        // Each mode sits under the hidden Game Type menu with a BoxCollider and a Price Label
        // reading 10000. The three labels share one name, so GameObject.Find("Price Label")
        // returns the first active one in creation order.
        for (int i = 0; i < modeNames.Length; i++)
        {
            levels.modes[i] = Make(modeNames[i], menu.gameTypeMenu.transform);
            levels.modes[i].AddComponent<BoxCollider>();
            Label("Price Label", levels.modes[i].transform, "10000");
        }
    }

    static void BuildArena()
    {
        // The arena runs Common again, so it has its own Properties and its own vehicle list; the
        // selected index must still fall inside this three-entry list.
        Common();
        TCS_GameplayHandler gameplay = Add<TCS_GameplayHandler>("GameplayHandler");
        gameplay.spawnPoint = Make("Spawn Point").transform;
        // The selected vehicle's copy is placed here. The drive command turns its speed by the
        // copy's rotation and divides km/h by 3.6, so drive 36 sets 10 m/s.
        gameplay.spawnPoint.position = new Vector3(10f, 0f, 5f);
        gameplay.spawnPoint.rotation = Quaternion.Euler(0f, 90f, 0f);

        // The AI cars are plain objects. TCS_ArenaHandler counts every destroyed one because it
        // reads as null, so once all three are gone the count is 3.
        Add<TCS_ArenaHandler>("ArenaHandler").aiCars = new[] { Make("AI Car 1"), Make("AI Car 2"), Make("AI Car 3") };
        Add<TCS_MagicBox>("Magic Box");
        Make("platform02");

        TCS_MenuHandlerGameplay menu = Add<TCS_MenuHandlerGameplay>("MenuHandler");
        // The HUD lives under this active root canvas; the pause menu and the game over canvas
        // below it start hidden.
        menu.gameplayCanvas = Screen("Gameplay Canvas", null, true);
        Transform hud = menu.gameplayCanvas.transform;
        menu.totalEnergyBar = Add<Slider>("Energy", hud);
        menu.nosBar = Add<Slider>("NOS", hud);
        menu.totalPointsLabel = Label("Points", hud, "0");
        menu.enemiesLeftLabel = Label("Enemies", hud, "");
        menu.overSpeedBarAnimator = Add<Animator>("Overspeed Bar", hud);
        menu.overSpeedBarText = Label("Overspeed Coins", menu.overSpeedBarAnimator.transform, "0");
        menu.tiltInfo = Label("Tilt Info", hud, "Tilt to steer", false).gameObject;
        menu.optionsMenu = Screen("Pause Menu", null);
        menu.soundSprite = SoundButton(menu.optionsMenu.transform, out menu.soundsONSprite, out menu.soundsOFFSprite);
        menu.gameoverCanvas = Screen("Game Over Canvas", null);
        Label("Game Over", menu.gameoverCanvas.transform, "Game Over");
    }
}
