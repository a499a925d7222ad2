/*
 * Runs the in-game HUD and pause menu. While enabled, it listens to the gameplay handler's spawn
 * and death events and caches the spawned player. A looping coroutine copies energy, nitro, coins,
 * enemy count and overspeed state into the UI. The options toggle pauses time and audio, and death
 * swaps to the game-over canvas. Several actions also send an ad request through the SDK manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TCS_MenuHandlerGameplay : MonoBehaviour
{
    static TCS_MenuHandlerGameplay _Instance;

    //Text Variables
    internal TCS_PlayerHandler playerHandler;
    RCC_CarControllerV3 playerCar;
    public Slider totalEnergyBar, nosBar;

    public Text totalPointsLabel, enemiesLeftLabel;

    //Animator and Text of the Overspeed Bar
    public Animator overSpeedBarAnimator;
    public Text overSpeedBarText;

    //Our Canvases are stroted for enabling and disabling at will
    public GameObject gameplayCanvas, gameoverCanvas, optionsMenu;

    //Controller Options
    public Image soundSprite;
    public Sprite soundsONSprite, soundsOFFSprite;
    public bool optionsMenuOn, soundsOn;

    //Tilt Information
    public GameObject tiltInfo;

    /// <summary>
    /// Lazily finds the first instance in the scene and caches it. Returns null if there is none.
    /// </summary>
    public static TCS_MenuHandlerGameplay Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = (TCS_MenuHandlerGameplay)FindObjectOfType(typeof(TCS_MenuHandlerGameplay));

            return _Instance;
        }
    }

    void Start()
    {

        //Audio
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            AudioListener.volume = 1.0f;
            soundSprite.sprite = soundsONSprite;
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

        //Audio
        AudioListener.pause = false;

        StartCoroutine("LateDisplay");
    }

    void OnEnable()
    {
        TCS_GameplayHandler.OnPlayerSpawned += GameplayHandler_OnPlayerSpawned;
        TCS_GameplayHandler.OnPlayerDied += GameplayHandler_OnPlayerDied;

        // Stops any display loop still running, so that re-enabling the component does not stack a
        // second loop.
        StopAllCoroutines();
        StartCoroutine("LateDisplay");
    }
    void GameplayHandler_OnPlayerSpawned(TCS_PlayerHandler player)
    {
        playerHandler = player;

        // A spawned player without a car controller leaves playerCar unchanged.
        if (player.GetComponent<RCC_CarControllerV3>())
            playerCar = player.GetComponent<RCC_CarControllerV3>();

        if (player.GetComponent<ChopperController>())
        {
            if (tiltInfo)
                tiltInfo.SetActive(true);

            // GameObject.Find returns only active objects, so nothing happens if platform02 is
            // already hidden or absent.
            if (GameObject.Find("platform02"))
                GameObject.Find("platform02").SetActive(false);
        }
    }

    void GameplayHandler_OnPlayerDied()
    {
        // We disable the Gameplay UI Canvas and enable gameover Canvas
        gameplayCanvas.SetActive(false);
        gameoverCanvas.SetActive(true);

        SDKManager.GetInstance().AdShowRequest_Unity(7, 1001);
    }

    IEnumerator LateDisplay()
    {
        while (true)
        {
            // WaitForSeconds uses scaled time, so the loop stalls while the options menu holds
            // timeScale at 0.
            yield return new WaitForSeconds(.04f);

            if (playerHandler)
            {
                // Values on a 0 to 100 scale are divided by 100, so energy 75 sets the bar to
                // 0.75.
                totalEnergyBar.value = playerHandler.totalEnergy / 100f;

                if (playerCar)
                    nosBar.value = playerCar.NoS / 100f;
                else
                    nosBar.value = 0f;

                totalPointsLabel.text = playerHandler.totalCoins.ToString();

                if (TCS_ArenaHandler.Instance)
                    enemiesLeftLabel.text = TCS_ArenaHandler.Instance.diedAICars.ToString() + "/" + TCS_ArenaHandler.Instance.aiCars.Length.ToString();

                // Once speed reaches the configured minimum, the bar animates in and shows
                // overSpeedCoins.
                if (playerHandler.speed >= TCS_Properties.Instance.minimumSpeedForOverSpeed)
                {
                    overSpeedBarAnimator.SetBool("BarEnabled", true);
                    overSpeedBarText.text = playerHandler.overSpeedCoins.ToString();
                }
                else
                {
                    overSpeedBarAnimator.SetBool("BarEnabled", false);
                }
            }
        }
    }

    public void EnableMenu(GameObject activeMenu)
    {
        // Null only hides the options menu. Any other object is shown after the options menu is
        // hidden, so passing optionsMenu itself shows it.
        if (activeMenu == null)
        {
            optionsMenu.SetActive(false);
            return;
        }

        optionsMenu.SetActive(false);
        activeMenu.SetActive(true);
    }

    public void OptionsMenu()
    {
        if (!optionsMenuOn)
        {
            EnableMenu(optionsMenu);

            // Resuming restores the time scale from TCS_Properties rather than 1.
            Time.timeScale = 0;
            optionsMenuOn = true;

            //Audio
            AudioListener.pause = true;

            SDKManager.GetInstance().AdShowRequest_Unity(7, 1001);
        }
        else
        {
            EnableMenu(null);

            Time.timeScale = TCS_Properties.Instance.timeScale;
            optionsMenu.SetActive(false);
            optionsMenuOn = false;

            //Audio
            AudioListener.pause = false;

            SDKManager.GetInstance().AdShowRequest_Unity(7, 2001);
        }
    }

    public void EnableSound()
    {
        // Flips the stored flag. A value of 0 becomes 1 and mutes the listener; any other value
        // becomes 0 and restores full volume.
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

    public void ResetCar()
    {
        // Moves the first TCS_PlayerHandler found to the spawn point and zeroes both velocities so
        // it keeps no old momentum. That object must have a Rigidbody.
        FindObjectOfType<TCS_PlayerHandler>().transform.position = TCS_GameplayHandler.Instance.spawnPoint.transform.position;
        FindObjectOfType<TCS_PlayerHandler>().transform.rotation = TCS_GameplayHandler.Instance.spawnPoint.transform.rotation;
        FindObjectOfType<TCS_PlayerHandler>().GetComponent<Rigidbody>().velocity = Vector3.zero;
        FindObjectOfType<TCS_PlayerHandler>().GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

    public void RestartScene()
    {
        //restart
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        // LoadScene completes on the next frame, so this request still runs.
        SDKManager.GetInstance().AdShowRequest_Unity(7, 2001);
    }

    public void MainMenu()
    {
        SceneManager.LoadScene(0);
        SDKManager.GetInstance().AdShowRequest_Unity(7, 2001);
    }

    void OnDisable()
    {
        // The events are static, so without this they would keep calling this component after it
        // is gone.
        TCS_GameplayHandler.OnPlayerSpawned -= GameplayHandler_OnPlayerSpawned;
        TCS_GameplayHandler.OnPlayerDied -= GameplayHandler_OnPlayerDied;
    }
}
