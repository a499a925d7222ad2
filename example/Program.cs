// The host's part that Unity's player plays in the game: it loads the scenes, runs the frames and
// turns typed lines into the messages that buttons and the native ad SDK send.
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Console = System.Console;
using Exception = System.Exception;
using Type = System.Type;

/// <summary>
/// Reads lines of "OBJECT METHOD [ARGUMENT]", "wait SECONDS", "drive KMH" or "crash SPEED", and
/// prints what the screen shows after each.
/// </summary>
public static class Program
{
    const float FrameTime = 0.02f;

    static bool quit;

    public static void Main()
    {
        Application.quitting += () => quit = true;
        Start();
        Show();

        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }

            if (!quit)
                Show();
        }
    }

    /// <summary>Loads the main menu and runs its first frame.</summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame(FrameTime);
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', 3);
        if (words[0] == "wait")
        {
            Wait(Number(words[1]));
            return;
        }

        if (words[0] == "drive" || words[0] == "crash")
        {
            TCS_PlayerHandler player = Object.FindObjectOfType<TCS_PlayerHandler>();
            Vector3 velocity = player.transform.rotation * new Vector3(0f, 0f, Number(words[1]));
            if (words[0] == "drive")
                player.GetComponent<Rigidbody>().velocity = velocity * (1f / 3.6f);
            else
                player.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = velocity });
        }
        else
        {
            GameObject target = GameObject.Find(words[0]);
            if (target == null)
                throw new System.ArgumentException("no active object " + words[0]);

            if (words.Length < 3)
                target.SendMessage(words[1]);
            else
                target.SendMessage(words[1], Argument(target, words[1], words[2]));
        }

        Engine.Frame(FrameTime);
    }

    static void Wait(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds / FrameTime); i++)
            Engine.Frame(FrameTime);
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    //The argument takes the type of the method's parameter: an object of the scene by its name, a number, true/false or text
    static object Argument(GameObject target, string method, string text)
    {
        Type type = target.GetComponents<MonoBehaviour>()
            .SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(m => m.Name == method && m.GetParameters().Length > 0)
            .Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault() ?? typeof(string);

        if (type == typeof(GameObject))
            return Resources.FindObjectsOfTypeAll<GameObject>().First(g => g.name == text);
        if (type == typeof(string) || type == typeof(object))
            return text;
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Show()
    {
        Console.WriteLine("[" + SceneManager.GetActiveScene().name + "] open: " + string.Join(", ", Scenes.screens.Where(s => s && s.activeInHierarchy).Select(s => s.name)));
        foreach (Text text in Object.FindObjectsOfType<Text>())
            Console.WriteLine("  " + text.name + ": " + text.text);
        foreach (Slider slider in Object.FindObjectsOfType<Slider>())
            Console.WriteLine("  " + slider.name + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
    }
}
