/*
 * Tests the main menu scene: the settings applied at start, which panels open together, and the
 * showroom's vehicle cycling with its buy and select buttons. It also covers purchases and rewards
 * saved in PlayerPrefs, mode locks, graphics levels, and the showroom lights and camera over time.
 * Each test begins on a freshly loaded menu with empty prefs, so coins and owned items are set
 * before the buttons are pressed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class MainMenuTests : GameTest
{
    [Fact]
    public void StartSetsTimeFrameRateSoundAndHiddenShowroomCopies()
    {
        // Prefs start empty, so HasKey shows that start wrote this 0, not GetInt's default for a
        // missing key.
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerVolume"));
        Assert.True(PlayerPrefs.HasKey("PlayerVolume"));
        // Start clones each vehicle for the showroom and keeps the copies inactive; the null
        // filter skips a copy without a car controller.
        TCS_PlayerHandler[] copies = Resources.FindObjectsOfTypeAll<TCS_PlayerHandler>().Where(v => v.name.EndsWith("(Clone)")).ToArray();
        Assert.Equal(new[] { "Car(Clone)", "Police Car(Clone)", "Chopper(Clone)" }, copies.Select(c => c.name));
        Assert.All(copies, c => Assert.False(c.gameObject.activeSelf));
        Assert.All(copies.Select(c => c.GetComponent<RCC_CarControllerV3>()).Where(c => c != null), c => Assert.False(c.enabled));

        // Each value is moved away from what Start sets, then scene 0 is reloaded and run one
        // frame. The asserts show Start restoring 1 and 50 and turning the saved PlayerVolume of 1
        // into silence.
        Time.timeScale = 0f;
        Application.targetFrameRate = 0;
        PlayerPrefs.SetInt("PlayerVolume", 1);
        SceneManager.LoadScene(0);
        Run("wait 0.02");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(50, Application.targetFrameRate);
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void MenusOpenOneAtATimeWithTheirAds()
    {
        Run("MenuHandler EnableMenu Game Type");
        Assert.True(Open("Game Type"));
        Assert.False(Open("Main Menu"));
        Assert.Equal("UShowInterstitialAd(2001)", Calls.Last());

        // Get Coins opens with no ad call, while Options and Graphics each add one, counted from
        // here.
        int calls = Calls.Count;
        Run("MenuHandler EnableMenu Get Coins");
        Assert.True(Open("Get Coins"));
        Assert.False(Open("Game Type"));
        Assert.Equal(calls, Calls.Count);

        Run("MenuHandler OptionsMenu");
        Assert.True(Open("Options"));
        Assert.Equal(calls + 1, Calls.Count);
        Run("MenuHandler GraphicsMenu");
        Assert.True(Open("Graphics"));
        Assert.False(Open("Options"));
        Assert.Equal(calls + 2, Calls.Count);
        Run("MenuHandler OptionsMenu", "MenuHandler OptionsMenu");
        Assert.False(Open("Options"));
        Assert.False(Open("Graphics"));

        Run("MenuHandler DisableBackground");
        Assert.False(Open("Background"));
        Run("MenuHandler EnableBackground");
        Assert.True(Open("Background"));
    }

    [Fact]
    public void EnableSoundFlipsTheSound() => AssertSoundToggles();

    [Fact]
    public void ShowroomShowsTheCurrentVehicleAndItsButtons()
    {
        Run("MenuHandler EnableMenu Select Vehicle", "MenuHandler ShowroomMenu");
        Assert.True(Open("Showroom"));
        Assert.True(Open("Showroom Camera"));
        Assert.True(Open("Car(Clone)"));
        Assert.True(Open("Select"));
        // The first vehicle is owned from the start, so Select shows; the next is not, so Buy
        // shows with its price of 2500.5.
        Assert.False(Open("Buy"));

        Run("MenuHandler positiveCarIndex");
        Assert.False(Open("Car(Clone)"));
        Assert.True(Open("Police Car(Clone)"));
        Assert.True(Open("Buy"));
        Assert.False(Open("Select"));
        Assert.Equal("2500.5", Text("Price"));

        Run("MenuHandler ShowroomMenu");
        Assert.False(Open("Showroom"));
        Assert.False(Open("Showroom Camera"));
    }

    [Fact]
    public void ShowroomWrapsAtBothEnds()
    {
        // From index 0, negative wraps to the last vehicle, the chopper (2), and positive from
        // there wraps back to 0.
        Run("MenuHandler ShowroomMenu", "MenuHandler negativeCarIndex");
        Assert.True(Open("Chopper(Clone)"));
        Run("MenuHandler positiveCarIndex");
        Assert.True(Open("Car(Clone)"));
        Assert.False(Open("Chopper(Clone)"));
    }

    [Fact]
    public void OwnedVehicleBarredFromTheModeCannotBeSelected()
    {
        // Both other vehicles are owned, so only the mode bars them: mode 2 bars the police car
        // (1), while mode 1 bars the chopper (2) but not the police car, reached again by
        // negativeCarIndex.
        PlayerPrefs.SetInt("OwnedCarIndex1", 1);
        PlayerPrefs.SetInt("OwnedCarIndex2", 1);
        Run("MenuHandler EnableMenu Select Vehicle", "MenuHandler SelectMode 2", "MenuHandler ShowroomMenu", "MenuHandler positiveCarIndex");
        Assert.True(Open("Can't Select"));
        Assert.False(Open("Select"));
        Assert.False(Open("Buy"));

        Run("MenuHandler SelectMode 1", "MenuHandler positiveCarIndex");
        Assert.True(Open("Chopper(Clone)"));
        Assert.True(Open("Can't Select"));
        Assert.False(Open("Select"));

        Run("MenuHandler negativeCarIndex");
        Assert.True(Open("Select"));
        Assert.False(Open("Can't Select"));
    }

    [Fact]
    public void BuyingSavesTheVehicleAndChargesThePriceWithoutItsFraction()
    {
        PlayerPrefs.SetInt("PlayerCoins", 3000);
        Run("MenuHandler EnableMenu Select Vehicle", "MenuHandler ShowroomMenu", "MenuHandler positiveCarIndex", "MenuHandler BuyVehicle");
        Assert.Equal(1, PlayerPrefs.GetInt("OwnedCarIndex1"));
        // The price of 2500.5 is charged as 2500: 3000 - 2500 = 500.
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.True(Open("Select"));
        Assert.False(Open("Buy"));
    }

    [Fact]
    public void BuyingWithTooFewCoinsShowsTheError()
    {
        PlayerPrefs.SetInt("PlayerCoins", 2500);
        // 2500 coins is below the full price of 2500.5, so the buy fails even though 2500 is what
        // a buy would take.
        Run("MenuHandler ShowroomMenu", "MenuHandler positiveCarIndex", "MenuHandler BuyVehicle");
        Assert.True(Open("Error Panel"));
        Assert.Equal("你没有足够的金币", Text("Error Text"));
        Assert.False(PlayerPrefs.HasKey("OwnedCarIndex1"));
        Assert.Equal(2500, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void ChoicesAreSavedAndTheChosenSceneStarts()
    {
        // Selects the police car (1), mode 2 and the Arena scene, then starts; SceneIndex holds
        // the scene's name, not a number.
        Run("MenuHandler ShowroomMenu", "MenuHandler positiveCarIndex", "MenuHandler SelectCar", "MenuHandler SelectMode 2", "MenuHandler SelectScene Arena", "MenuHandler StartScene");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedVehicleIndex"));
        Assert.Equal(2, PlayerPrefs.GetInt("ModeIndex"));
        Assert.Equal("Arena", PlayerPrefs.GetString("SceneIndex"));
        Assert.Equal("Arena", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("Police Car(Clone)"));
    }

    [Fact]
    public void CoinsLabelFollowsTheSavedCoins()
    {
        PlayerPrefs.SetInt("PlayerCoins", 42);
        // One frame is enough for the label to pick up the changed prefs.
        Run("wait 0.02");
        Assert.Equal("42", Text("Coins"));
    }

    [Fact]
    public void GraphicsButtonsSetTheQualityLevel()
    {
        Run("MenuHandler HighGraphics");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Run("MenuHandler MedGraphics");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Run("MenuHandler LowGraphics");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void AdsEarnCoins()
    {
        // EarnVirtualItem true grants 1500; a reward click after FreeCoin's reward ad grants 5000
        // more: 1500 + 5000 = 6500.
        Run("MenuHandler EarnVirtualItem true");
        Assert.Equal(1500, PlayerPrefs.GetInt("PlayerCoins"));

        Run("MenuHandler FreeCoin");
        Assert.Equal("UShowReward(3001)", Calls.Last());
        Run("SDKManager onAdClick reward");
        Assert.Equal(6500, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void RewardsGrantNothingUnlessEarnedAndOnlyOncePerVideo()
    {
        // A false result, and a reward click with no reward ad shown, grant nothing; after one
        // FreeCoin, two clicks grant 5000 only once.
        Run("MenuHandler EarnVirtualItem false", "SDKManager onAdClick reward");
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerCoins"));

        Run("MenuHandler FreeCoin", "SDKManager onAdClick reward", "SDKManager onAdClick reward");
        Assert.Equal(5000, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void ExitQuits()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is removed before the assert, so a failed assert does not leave it on the
        // static event.
        Application.quitting += onQuit;
        Run("MenuHandler Exit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    /// <summary>
    /// Reads the Price Label child's own active flag, not its parents'.
    /// </summary>
    static bool PriceShown(string mode) => Find(mode).transform.Find("Price Label").gameObject.activeSelf;

    [Fact]
    public void ModesNotOwnedShowTheirPriceUntilPurchased()
    {
        // Free Ride and Highway start open; Arena, mode 2, shows its price and has its collider
        // off until purchased.
        Assert.False(PriceShown("Free Ride"));
        Assert.False(PriceShown("Highway"));
        Assert.True(Find("Highway").GetComponent<BoxCollider>().enabled);
        Assert.True(PriceShown("Arena"));
        Assert.False(Find("Arena").GetComponent<BoxCollider>().enabled);

        Run("LevelHandler Purchase 2");
        Assert.False(PriceShown("Arena"));
        Assert.True(Find("Arena").GetComponent<BoxCollider>().enabled);
        Assert.True(PlayerPrefs.HasKey("OwnedModeIndex2"));
    }

    [Fact]
    public void ShowroomLightsEaseTowardARandomColour()
    {
        // After 2.9 s the colour is a grey part way between 0 and 1; after 6 s more it is no
        // longer grey, and Left Light's blue is within 0.05 of the material's.
        Run("MenuHandler ShowroomMenu", "wait 2.9");
        Material material = Find("Showroom").GetComponent<TCS_LightsShowroom>().illuminMaterial;
        Assert.InRange(material.color.r, 0.01f, 0.99f);
        Assert.True(material.color.r == material.color.g && material.color.g == material.color.b);

        Run("wait 6");
        Assert.False(material.color.r == material.color.g && material.color.g == material.color.b);
        Assert.InRange(Find("Left Light").GetComponent<Light>().color.b - material.color.b, -0.05f, 0.05f);
    }

    /// <summary>
    /// 85 lies past the upper pitch limit and is pulled back to 80; -10 lies within the limits and
    /// reads back as 350, since eulerAngles gives 0 to 360.
    /// </summary>
    [Theory]
    [InlineData(85f, 80f)]
    [InlineData(-10f, 350f)]
    public void ShowroomCameraCirclesItsTargetWithinItsPitchLimits(float startPitch, float pitch)
    {
        Transform showroomCamera = Find("Showroom Camera").transform;
        showroomCamera.rotation = Quaternion.Euler(startPitch, 0f, 0f);
        Run("MenuHandler ShowroomMenu", "wait 10");
        Vector3 start = showroomCamera.position;
        // The camera keeps a radius of 10 from the Showroom Spot, to three decimals.
        Assert.Equal(10f, (start - Find("Showroom Spot").transform.position).magnitude, 3);
        Assert.InRange(showroomCamera.eulerAngles.x, pitch - 0.1f, pitch + 0.01f);

        Run("wait 1");
        // A further second moves it, so it is still circling.
        Assert.NotEqual(start, showroomCamera.position);
    }
}
