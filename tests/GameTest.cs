/*
 * Base class for the game tests. xUnit builds a new instance per test, so the constructor's reset
 * and start run before every test. The helpers feed command lines to Program.Run and look up
 * objects by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from cleared PlayerPrefs and a freshly loaded main menu, and drives the game
/// with the example's lines.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        Program.Start();
    }

    protected static List<string> Calls => AndroidJavaClass.activity.calls;

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Program.Run(line);
    }

    /// <summary>
    /// Finds inactive objects too, so closed panels can be checked; First throws when no object has
    /// the name.
    /// </summary>
    protected static GameObject Find(string name) => Resources.FindObjectsOfTypeAll<GameObject>().First(g => g.name == name);

    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as closed.
    /// </summary>
    protected static bool Open(string name) => Find(name).activeInHierarchy;

    protected static string Text(string name) => Find(name).GetComponent<Text>().text;

    protected static float Slider(string name) => Find(name).GetComponent<Slider>().value;

    /// <summary>
    /// 0, 1 and 2 are the car, the police car and the chopper, in the showroom's order.
    /// </summary>
    protected static void StartArena(int vehicle)
    {
        PlayerPrefs.SetInt("SelectedVehicleIndex", vehicle);
        Run("MenuHandler SelectScene Arena", "MenuHandler StartScene", "wait 0.1");
    }

    protected static void AssertSoundToggles()
    {
        Run("MenuHandler EnableSound");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerVolume"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("Sound Off", Find("Sound").GetComponent<Image>().sprite.name);

        Run("MenuHandler EnableSound");
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerVolume"));
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("Sound On", Find("Sound").GetComponent<Image>().sprite.name);
    }
}
