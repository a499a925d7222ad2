using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu: menu switching, mode and level choice, showroom browsing and buying vehicles with
/// coins.
/// </summary>
public class TCS_MenuHandlerMainMenu : MonoBehaviour
{
    static TCS_MenuHandlerMainMenu _Instance;

    public enum GameType
    {
        freeRoamMode,
        highwayMode,
        arenaMode
    }

    GameType _gameType;

    [Header("UI Texts")]
    public Text coinsText;
    public Text priceText;

    //Our Canvases are stroted for enabling and disabling at will
    [Header("UI Menus")]
    public GameObject backgroundMenu;
    public GameObject entranceMenu, optionsMenu, graphicsMenu, gameTypeMenu, selectVehicleMenu, showroom, freeRideStagesMenu, parkingStagesMenu, getCoinsMenu, loadingMenu;

    [Header("UI Buttons")]
    public GameObject selectButton;
    public GameObject cantSelectThisVehicle, buyThisVehicle;

    [Header("UI Bools")]
    public bool optionsMenuOn;
    public bool graphicsMenuOn, showroomMenuOn, soundsOn;

    [Header("UI Sprites")]
    public Image soundSprite;
    public Sprite soundsONSprite, soundsOFFSprite;

    List<GameObject> spawnedPlayerVehicles = new List<GameObject>();

    public GameObject showroomCamera;
    public Transform spawnTransform;
    internal int vehicleIndex;

    public static TCS_MenuHandlerMainMenu Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = (TCS_MenuHandlerMainMenu)FindObjectOfType(typeof(TCS_MenuHandlerMainMenu));

            return _Instance;
        }
    }

    public int playerCoins
    {
        get
        {
            // Coins live only in PlayerPrefs; a missing key reads as 0.
            return PlayerPrefs.GetInt("PlayerCoins");
        }
    }

    void Start()
    {
        Time.timeScale = TCS_Properties.Instance.timeScale;

        //To prevent the game from dying on Mobile or UI issues on PC.
        Application.targetFrameRate = 50;

        showroomCamera.SetActive(false);
        // Defaults to vehicle 0 when nothing was saved.
        vehicleIndex = PlayerPrefs.GetInt("SelectedVehicleIndex");

        if (TCS_Properties.Instance._1MMoneyForTesting && !PlayerPrefs.HasKey("PlayerCoins"))
            PlayerPrefs.SetInt("PlayerCoins", 0);

        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            // On the first launch the key is written as 0, meaning sound on.
            PlayerPrefs.SetInt("PlayerVolume", 0);
            soundsOn = true;
        }
        else
        {
            if (PlayerPrefs.GetInt("PlayerVolume") == 0)
            {
                AudioListener.volume = 1.0f;
                soundSprite.sprite = soundsONSprite;
                soundsOn = true;
            }
            else
            {
                AudioListener.volume = 0.0f;
                soundSprite.sprite = soundsOFFSprite;
                soundsOn = false;
            }
        }

        // Spawns one hidden copy of every vehicle at the showroom spot; list order matches the
        // vehicle list, so vehicleIndex indexes both.
        for (int i = 0; i < TCS_PlayerVehicles.Instance.vehicles.Length; i++)
        {
            GameObject go = Instantiate(TCS_PlayerVehicles.Instance.vehicles[i].vehicle.gameObject, spawnTransform.position, spawnTransform.rotation);
            // Stops each showroom copy from being driven; objects without the handler ignore the
            // message.
            go.SendMessage("DisableController", SendMessageOptions.DontRequireReceiver);
            go.SetActive(false);
            spawnedPlayerVehicles.Add(go);
        }
    }

    void Update()
    {
        DisplayingUI();
    }

    //This function takes our Active Menu and sets that Menu ON while setting every other Menu OFF - this is to avoid
    //Functions toggling object OFF/ON/OFF/ON/OFF... and to make things smooth
    public void EnableMenu(GameObject activeMenu)
    {
        Debug.LogError("activeMenu  " + activeMenu);

        // These named menus request an ad on opening; the check is by object name, so renaming one
        // changes this.
        if (activeMenu.name == "Game Type" || activeMenu.name == "Free Ride Levels" || activeMenu.name == "Highway Levels" || activeMenu.name == "Select Vehicle"
            || activeMenu.name == "Main Menu" || activeMenu.name == "Select Vehicle" || activeMenu.name == "Loading")
        {
            SDKManager.GetInstance().AdShowRequest_Unity(7, 2001);
        }
 

        //We set every menu off
        entranceMenu.SetActive(false);
        optionsMenu.SetActive(false);
        graphicsMenu.SetActive(false);
        gameTypeMenu.SetActive(false);
        selectVehicleMenu.SetActive(false);
        freeRideStagesMenu.SetActive(false);
        parkingStagesMenu.SetActive(false);
        getCoinsMenu.SetActive(false);
        loadingMenu.SetActive(false);

        //Then set our Active Menu's value to true to enable ONLY that Active Menu
        activeMenu.SetActive(true);
    }

    //This function will disable or enable our Options Menu and will set the bool optionsMenuOn either true/false...
    public void OptionsMenu()
    {
        if (!optionsMenuOn)
        {
            optionsMenu.SetActive(true);
            optionsMenuOn = true;

            graphicsMenu.SetActive(false);
            graphicsMenuOn = false;

            SDKManager.GetInstance().AdShowRequest_Unity(7, 2001);
        }
        else
        {
            optionsMenu.SetActive(false);
            optionsMenuOn = false;
        }
    }

    //This function will disable or enable our Graphics Menu and will set the bool 1) optionsMenuOn either false and 2) graphicsMenuOn either true/false...
    public void GraphicsMenu()
    {
        if (!graphicsMenuOn)
        {
            graphicsMenu.SetActive(true);
            graphicsMenuOn = true;

            optionsMenu.SetActive(false);
            optionsMenuOn = false;

            SDKManager.GetInstance().AdShowRequest_Unity(7, 2001);
        }
        else
        {
            graphicsMenu.SetActive(false);
            graphicsMenuOn = false;
        }
    }

    //This function is for enabling or disabling the sound
    public void EnableSound()
    {
        if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            PlayerPrefs.SetInt("PlayerVolume", 1);
            AudioListener.volume = 0f;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
        else
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            AudioListener.volume = 1f;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
    }

    public void EnableBackground()
    {
        backgroundMenu.SetActive(true);
    }
    public void DisableBackground()
    {
        backgroundMenu.SetActive(false);
    }

    //This function will disable or enable our Showroom menu...
    public void ShowroomMenu()
    {
        if (!showroomMenuOn)
        {
            showroom.SetActive(true);
            showroomMenuOn = true;
            showroomCamera.SetActive(true);

            SpawnCar();
        }
        else
        {
            showroom.SetActive(false);
            showroomMenuOn = false;
            showroomCamera.SetActive(false);
        }
    }

    public void SelectCar()
    {
        PlayerPrefs.SetInt("SelectedVehicleIndex", vehicleIndex);
    }

    //This function is for Clicking on our sceneIndex of our game (from main menu to the next level) in our Level Select Menu
    public void SelectScene(string selectedLevelIndex)
    {
        PlayerPrefs.SetString("SceneIndex", selectedLevelIndex);
    }

    //This function is for Clicking on Game Type (So either Free Play Mode, Highway Mode or Arena Mode)...
    public void SelectMode(int selectedModeIndex)
    {
        // Any index outside 0 to 2 is still saved, but the game type stays as it was.
        PlayerPrefs.SetInt("ModeIndex", selectedModeIndex);

        switch (selectedModeIndex)
        {
            default:
                break;

            //If the Mode Index is 0 then we have selected FREE RIDE MODE
            case 0:
                _gameType = GameType.freeRoamMode;
                break;

            //If the Mode Index is 1 then we have selected HIGHWAY MODE
            case 1:
                _gameType = GameType.highwayMode;
                break;

            //If the Mode Index is 2 then we have selected ARENA MODE
            case 2:
                _gameType = GameType.arenaMode;
                break;
        }
    }

    //This function is for loading our selected Scene (Level)
    public void StartScene()
    {
        // SceneIndex holds a scene name or path string, not a build number.
        SceneManager.LoadScene(PlayerPrefs.GetString("SceneIndex"));
    }

    public void DisplayingUI()
    {
        // Writes the text only when the coin count changed, avoiding a new UI layout each frame.
        if (coinsText.text != playerCoins.ToString())
        {
            coinsText.text = playerCoins.ToString();
        }
    }

    //These are for changing the graphic quality (In the Graphics Options Menu)
    public void LowGraphics()
    {
        QualitySettings.SetQualityLevel(0);
    }

    public void MedGraphics()
    {
        QualitySettings.SetQualityLevel(1);
    }

    public void HighGraphics()
    {
        QualitySettings.SetQualityLevel(2);
    }

    public void EarnVirtualItem(bool successful)
    {
        if (successful)
        {
            // Each successful reward adds 1500 coins.
            PlayerPrefs.SetInt("PlayerCoins", playerCoins + 1500);
        }
    }

    /// <summary>
    /// Shows only the current vehicle and sets the select, buy or locked buttons for it and the
    /// chosen mode.
    /// </summary>
    public void SpawnCar()
    {
        //disable all cars
        for (int i = 0; i < spawnedPlayerVehicles.Count; i++)
        {
            spawnedPlayerVehicles[i].SetActive(false);
        }
        spawnedPlayerVehicles[vehicleIndex].SetActive(true);

        buyThisVehicle.SetActive(false);
        selectButton.SetActive(true);
        cantSelectThisVehicle.SetActive(false);

        // A vehicle counts as owned if it was bought or marked unlocked; locked ones show only the
        // buy button and price.
        if (PlayerPrefs.HasKey("OwnedCarIndex" + vehicleIndex) || TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].unlocked)
        {
            // Owned vehicles may still be barred from the chosen mode, which hides the select
            // button.
            if (_gameType == GameType.arenaMode && !TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].selectableForArena)
            {
                cantSelectThisVehicle.SetActive(true);
                selectButton.SetActive(false);
            }

            if (_gameType == GameType.highwayMode && !TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].selectableForHighway)
            {
                cantSelectThisVehicle.SetActive(true);
                selectButton.SetActive(false);
            }

            buyThisVehicle.SetActive(false);
        }
        else
        {
            buyThisVehicle.SetActive(true);
            selectButton.SetActive(false);
            cantSelectThisVehicle.SetActive(false);
            priceText.text = TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].price.ToString();
        }
    }

    //Positive Index Effect On Vehicle Selection(Showroom Selection)
    public void positiveCarIndex()
    {
        // Wraps from the last vehicle back to the first, and the reverse below.
        if (vehicleIndex < spawnedPlayerVehicles.Count - 1)
            vehicleIndex = vehicleIndex + 1;
        else
            vehicleIndex = 0;

        SpawnCar();
    }

    //Negative Index Effect On Vehicle Selection(Showroom Selection)
    public void negativeCarIndex()
    {
        if (vehicleIndex > 0)
            vehicleIndex = vehicleIndex - 1;
        else
            vehicleIndex = spawnedPlayerVehicles.Count - 1;

        SpawnCar();
    }

    public void BuyVehicle()
    {
        // The price is cast to int when subtracted, so any fraction is dropped from the charge.
        if (playerCoins >= TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].price)
        {
            PlayerPrefs.SetInt("OwnedCarIndex" + vehicleIndex, 1);
            PlayerPrefs.SetInt("PlayerCoins", playerCoins - (int)TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].price);
            // Re-running SpawnCar swaps the buy button for the select button now that the key
            // exists.
            SpawnCar();
        }
        else
        {
            TCS_Error.Instance.ShowError("你没有足够的金币", TCS_Error.ErrorType.NotEnoughCoins);
        }
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void FreeCoin()
    {
        PlayerPrefs.SetInt("Add", 1);
        SDKManager.GetInstance().AdShowRequest_Unity(5, 3001);
    }
}
