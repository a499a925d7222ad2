/*
 * Checks the bridge between the game and the Android ad activity. SDKManager stays one instance
 * across scene loads, and every call it makes is read back as text from Calls, the list the
 * activity stub records. The tests cover Start's initialisations, the mapping of ad request types,
 * the platform gate, and the logged callbacks.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class AdTests : GameTest
{
    [Fact]
    public void OnlyTheFirstSdkManagerSurvivesSceneLoads()
    {
        SDKManager first = GameObject.Find("SDKManager").GetComponent<SDKManager>();
        Assert.Same(first, SDKManager.GetInstance());

        StartArena(0);
        Run("MenuHandler MainMenu", "wait 0.1");
        // Going to the arena and back rebuilds the menu's SDKManager; Assert.Single checks that
        // only the first one is left and returns it for the identity check.
        Assert.Same(first, Assert.Single(Object.FindObjectsOfType<SDKManager>()));
        Assert.Same(first, SDKManager.GetInstance());
    }

    [Fact]
    public void GetInstanceBeforeAwakeReturnsTheSceneObject()
    {
        Engine.Reset();
        SDKManager early = null;
        // Engine.Reset dropped the menu, so this scene holds the only SDKManager, and GetInstance
        // runs inside the build, before Engine.Frame gives it a first frame.
        SceneManager.AddScene(2, "Early", () =>
        {
            new GameObject("SDK Bridge").AddComponent<SDKManager>();
            early = SDKManager.GetInstance();
        });
        SceneManager.LoadScene(2);
        Engine.Frame(0.02f);
        Assert.Same(early, Assert.Single(Object.FindObjectsOfType<SDKManager>()));
        Assert.Same(early, SDKManager.GetInstance());
        Calls.Clear();
        early.ShowToast("hello");
        Assert.Equal(new[] { "showToast(hello)" }, Calls);
    }

    [Fact]
    public void StartInitialisesTheXiaomiAds()
    {
        // Calls is not cleared, so these are all the calls made while the constructor started the
        // game, in order; 1001, 2001 and 3001 reappear as arguments of show calls in other tests.
        Assert.Equal(new[]
        {
            "UInitInterstitialAd(activity, XIAOMI_SMALL_INTERSTITIAL_AD_ID, 2144, 1001, 2)",
            "UInitInterstitialAd(activity, XIAOMI_LARGE_INTERSTITIAL_AD_ID, 2143, 2001, 2)",
            "UInitReward(activity, XIAOMI_REWARD_AD_ID, 2145, 3001, 2)",
        }, Calls);
    }

    [Fact]
    public void AdRequestTypesCallTheActivity()
    {
        Calls.Clear();
        // Eight request types give seven calls, so one type makes none, and two types both end in
        // UShowInterstitialAd(0).
        for (int type = 1; type <= 8; type++)
            Run("SDKManager AdShowRequest_Unity " + type);
        Assert.Equal(new[]
        {
            "UShowBanner()", "UCloseBanner()", "UShowInterstitialAd(0)", "UShowInterstitialAd2(0)",
            "UShowReward(0)", "UShowNativeInterstitialAd(0)", "UShowInterstitialAd(0)",
        }, Calls);
    }

    [Fact]
    public void OtherPlatformsCallNothing()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        Calls.Clear();
        // Each line reaches the activity on Android in other tests, so an empty list shows all
        // three are gated by platform.
        Run("SDKManager AdShowRequest_Unity 1", "SDKManager Quit_Unity", "MenuHandler EnableMenu Game Type");
        Assert.Empty(Calls);
    }

    [Fact]
    public void QuitToastAndChannelReachTheActivity()
    {
        Calls.Clear();
        Run("SDKManager Quit_Unity", "SDKManager ShowToast hello", "SDKManager showAd");
        Assert.Equal(new[] { "UQuitGame(activity)", "showToast(hello)", "getChannel()" }, Calls);
    }

    [Fact]
    public void AdCallbacksPrintTheirArgument()
    {
        // Debug.Log writes to the console, so output is captured here; the finally restores it
        // even if a line throws.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run("SDKManager onAdReady a", "SDKManager onAdClose b", "SDKManager onAdShow c", "SDKManager onAdFailed d");
        }
        finally
        {
            Console.SetOut(console);
        }
        foreach (string line in new[] { "onAdReady--obj:a", "onAdClose--obj:b", "onAdShow--obj:c", "onAdFailed--obj:d" })
            Assert.Contains("WD_LOG--" + line, output.ToString());
    }
}
