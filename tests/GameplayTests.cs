/*
 * Plays the arena through command lines. Each test starts it with one vehicle, then drives,
 * crashes, waits or presses menu buttons. It then reads the HUD, the time scale, the sound state
 * and the ad calls that result.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class GameplayTests : GameTest
{
    static Transform Player => Object.FindObjectOfType<TCS_PlayerHandler>().transform;

    [Fact]
    public void SelectedVehicleSpawnsAndTheHudFollowsIt()
    {
        StartArena(0);
        Assert.Equal("Car(Clone)", Player.name);
        Assert.Equal(new Vector3(10f, 0f, 5f), Player.position);
        Assert.Equal(1f, Slider("Energy"));
        Assert.Equal(1f, Slider("NOS"));
        Assert.Equal("0", Text("Points"));
        Assert.Equal("0/3", Text("Enemies"));
        Assert.False(Find("Overspeed Bar").GetComponent<Animator>().GetBool("BarEnabled"));

        Run("drive 150", "wait 1");
        Assert.True(Find("Overspeed Bar").GetComponent<Animator>().GetBool("BarEnabled"));
        // Overspeed coins build while the speed stays high; 49 to 51 leaves room for the frame
        // steps of the one-second wait.
        Assert.InRange(int.Parse(Text("Overspeed Coins")), 49, 51);

        Run("crash 30", "wait 0.1");
        // A crash of 30 takes 0.3 of the full bar: 1 - 0.3 = 0.7, compared to three decimals.
        Assert.Equal(0.7f, Slider("Energy"), 3);
    }

    [Fact]
    public void OverspeedCoinsAreBankedOnceThePlayerSlows()
    {
        StartArena(0);
        Run("drive 150", "wait 1", "drive 50", "wait 0.1");
        // Slowing to 50 hides the bar and moves the overspeed coins into Points.
        Assert.Equal("51", Text("Points"));
        Assert.False(Find("Overspeed Bar").GetComponent<Animator>().GetBool("BarEnabled"));
    }

    [Fact]
    public void DestroyedAICarIsCounted()
    {
        StartArena(0);
        Object.Destroy(GameObject.Find("AI Car 2"));
        // The wait gives the game frames in which to see the destroyed car.
        Run("wait 0.1");
        Assert.Equal("1/3", Text("Enemies"));
    }

    [Fact]
    public void PauseFreezesTimeAndAudioUntilClosed()
    {
        StartArena(0);
        Run("MenuHandler OptionsMenu");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.True(Open("Pause Menu"));
        Assert.Equal("UShowInterstitialAd(1001)", Calls.Last());

        // Unpausing restores this value rather than 1, so setting 0.8 shows where the restored
        // time scale comes from.
        Find("Properties").GetComponent<TCS_Properties>().timeScale = 0.8f;
        Run("MenuHandler OptionsMenu");
        Assert.Equal(0.8f, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.False(Open("Pause Menu"));
        Assert.Equal("UShowInterstitialAd(2001)", Calls.Last());
    }

    [Fact]
    public void EnableSoundFlipsTheSoundInGame()
    {
        StartArena(0);
        AssertSoundToggles();
    }

    [Fact]
    public void PlayerOutOfEnergyEndsTheGameOnce()
    {
        StartArena(0);
        Run("crash 60");
        Assert.True(Open("Gameplay Canvas"));
        // Crashes of 60 and 60 empty the bar; the crash of 10 comes after game over and must not
        // show a second 1001 ad.
        Run("crash 60", "crash 10");
        Assert.False(Open("Gameplay Canvas"));
        Assert.True(Open("Game Over Canvas"));
        Assert.Single(Calls, "UShowInterstitialAd(1001)");
    }

    [Fact]
    public void ResetCarReturnsToTheSpawnPointAtRest()
    {
        StartArena(0);
        Run("drive 50", "wait 1");
        Rigidbody body = Player.GetComponent<Rigidbody>();
        // Spin and rotation are disturbed first, so the spawn position, the yaw of 90 and the zero
        // velocities asserted below are what the reset itself restores.
        body.angularVelocity = new Vector3(0f, 1f, 0f);
        Player.rotation = Quaternion.identity;
        Run("MenuHandler ResetCar");
        Assert.Equal(new Vector3(10f, 0f, 5f), Player.position);
        Assert.Equal(90f, Player.eulerAngles.y, 3);
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.Equal(Vector3.zero, body.angularVelocity);
    }

    [Fact]
    public void RestartAndMainMenuLoadTheirScenesWithAnAd()
    {
        StartArena(0);
        GameObject handler = GameObject.Find("MenuHandler");
        Run("MenuHandler RestartScene");
        Assert.Equal("Arena", SceneManager.GetActiveScene().name);
        // The old reference is still held, so the check uses ==, which reports a destroyed Unity
        // object as null, where Assert.Null would see a live reference.
        Assert.True(handler == null);
        Assert.Equal("UShowInterstitialAd(2001)", Calls.Last());

        Calls.Clear();
        Run("MenuHandler MainMenu");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { "UShowInterstitialAd(2001)" }, Calls);
    }

    [Fact]
    public void ChopperShowsTiltInfoHidesThePlatformAndHasNoNos()
    {
        StartArena(2);
        Assert.True(Open("Tilt Info"));
        Assert.Null(GameObject.Find("platform02"));
        Assert.Equal(0f, Slider("NOS"));
    }

    [Fact]
    public void SirenAndFlashPatternsDriveTheLights()
    {
        StartArena(1);
        Light red = Player.Find("Siren Red").GetComponent<Light>();
        Light blue = Player.Find("Siren Blue").GetComponent<Light>();
        // Running extremes: Clamp(x, high, 3) is the larger of x and high while x is at most 3.
        // For example, high 1.2 with intensity 2 gives 2, and intensity 0.5 keeps 1.2; the lows
        // work the same way downwards, over 100 frames of 0.02 s.
        float redHigh = 0f, redLow = 3f, blueHigh = 0f, blueLow = 3f;
        for (int i = 0; i < 100; i++)
        {
            Run("wait 0.02");
            redHigh = Mathf.Clamp(red.intensity, redHigh, 3f);
            redLow = Mathf.Clamp(red.intensity, 0f, redLow);
            blueHigh = Mathf.Clamp(blue.intensity, blueHigh, 3f);
            blueLow = Mathf.Clamp(blue.intensity, 0f, blueLow);
        }
        Assert.Equal(3f, redHigh, 3);
        Assert.Equal(3f, blueHigh, 3);
        Assert.InRange(redLow, 0f, 0.1f);
        Assert.InRange(blueLow, 0f, 0.1f);

        TCS_LightsSiren siren = Player.GetComponent<TCS_LightsSiren>();
        siren.sirenOn = false;
        siren.flashLightsOn = true;
        // With the siren off and flashing on, red must still reach 3 within a second while blue
        // keeps its exact value.
        float blueBefore = blue.intensity;
        redHigh = 0f;
        for (int i = 0; i < 50; i++)
        {
            Run("wait 0.02");
            redHigh = Mathf.Clamp(red.intensity, redHigh, 3f);
        }
        Assert.Equal(3f, redHigh, 3);
        Assert.Equal(blueBefore, blue.intensity);
    }
}
