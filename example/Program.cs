using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does Unity's part: builds the scene, then runs frames of 1/60 s on the play script read
// from standard input (one command a line, # comments), until its end or Application.Quit.
// An argument names the data folder (Application.persistentDataPath).
public static class Program
{
    public const float Step = 1f / 60;
    static bool quit;

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            Application.persistentDataPath = args[0];
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        quit = false;
        Application.quitting += () => quit = true;
        // One seed, so that a play repeats from run to run.
        UnityEngine.Random.InitState(58);
        Scene.Build();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length > 0 && !line.StartsWith("#"))
            {
                Run(line);
            }
        }
        if (quit)
        {
            Console.WriteLine("quit at t=" + UnityEngine.Time.time.ToString("F2", CultureInfo.InvariantCulture));
            quit = false; // a later run in the same process plays on
        }
    }

    public static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = command.Substring(command.IndexOf(' ') + 1);
        switch (words[0])
        {
            case "wait":
                for (int i = Mathf.RoundToInt(Number(words[1]) / Step); i > 0 && !quit; i--)
                {
                    SceneManager.Frame(Step);
                }
                break;
            case "press":
            case "drag":
            case "release":
                EventSystem.Pointer(Number(words[1]), Number(words[2]), words[0] != "release");
                SceneManager.Frame(Step);
                break;
            case "click":
                UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == rest).onClick.Invoke();
                SceneManager.Frame(Step);
                break;
            case "send":
                Send(words[1].Replace('_', ' '), words[2], words.Length > 3 ? words[3] : null);
                break;
            case "type":
                EventSystem.Type(rest.Replace("\\b", "\b"));
                SceneManager.Frame(Step);
                break;
            case "status":
                Console.WriteLine(Status());
                break;
            default:
                throw new ArgumentException("unknown command: " + command);
        }
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // What the scene's UI wiring does: calls a public method of a component on the active object.
    static void Send(string name, string method, string arg)
    {
        foreach (Component component in GameObject.Find(name).GetComponents<Component>())
        {
            MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (info != null)
            {
                Type type = info.GetParameters().FirstOrDefault()?.ParameterType;
                object[] args = type == null ? new object[0] : new[] { Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) };
                info.Invoke(component, args);
                return;
            }
        }
        throw new ArgumentException("no method " + method + " on " + name);
    }

    // One line of what the screen shows and plays.
    public static string Status()
    {
        LevelController level = Scene.Level;
        LeafController leaf = Scene.Leaf.GetComponent<LeafController>();
        string[] tags = { "Wind", "Branch", "Background Branch", "Twig", "Bird", "Cloud", "Particle" };
        var counts = tags.Select(Count);
        var panels = Scene.Panels.Where(p => p.activeInHierarchy).Select(p => p.name + Shows(p));
        Transform celestial = GameObject.Find("Celestial").transform;
        var clips = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name);
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:F2} {1} | score {2} high {3} | leaf {4}/{5} {6} at {7} | camera {8} | {9} | panels: {10} | {11} at {12} | clips: {13} | gui: {14}",
            UnityEngine.Time.time, level.isPlayingTheGame ? "playing" : "title",
            Texts(GameObject.Find("Score") ?? GameObject.Find("Score In Game")),
            Texts(GameObject.Find("HighScore") ?? GameObject.Find("HighScore In Game")),
            leaf.LeafHealth, leaf.MaximumLeafHealth, Scene.Leaf.activeSelf ? "shown" : "hidden", Scene.Leaf.transform.position,
            Camera.main.transform.position, string.Join(", ", counts), string.Join(", ", panels),
            celestial.GetComponent<SpriteRenderer>().sprite.name, celestial.position,
            string.Join(", ", clips), string.Join(" ", GUI.drawn)) + Settings() + Ads();
    }

    // The time scale and the wind's state, the volumes, the screen's size (and the shown list of
    // resolutions with the chosen one) and the quality level.
    static string Settings()
    {
        Dropdown list = UnityEngine.Object.FindObjectsOfType<Dropdown>().FirstOrDefault(d => d.transform.parent.name == "Resolution");
        return string.Format(CultureInfo.InvariantCulture, " | timeScale {0} wind {1} | volume music {2:F2} ambience {3:F2} | screen {4}x{5}{6} quality {7}",
            UnityEngine.Time.timeScale, GameObject.Find("Wind Controller").GetComponent<WindController>().enabled ? "on" : "off",
            Scene.Level.GetComponent<AudioSource>().volume, GameObject.Find("Ambience Controller").GetComponent<AudioSource>().volume,
            Screen.width, Screen.height, list == null ? "" : " of " + string.Join("/", list.options.Select(o => o.text)) + " chosen " + list.value,
            QualitySettings.level);
    }

    // The deaths counted toward the next ad, and whether premium has turned ads off.
    static string Ads()
    {
        AdController ads = GameObject.Find("Ad Controller").GetComponent<AdController>();
        return " | ads: deaths " + ads.deathNumber + " of " + ads.adDeathCountMax + (ads.adsOffUnlocked ? ", premium" : string.Empty);
    }

    // How many shown objects carry the tag, and where the obstacles and clouds are.
    static string Count(string tag)
    {
        GameObject[] found = GameObject.FindGameObjectsWithTag(tag);
        var at = found.Where(go => tag != "Particle" && tag != "Wind" && go.GetComponent<SpriteRenderer>() != null).Select(go => string.Format(CultureInfo.InvariantCulture, " ({0:F1} {1:F1})", go.transform.position.x, go.transform.position.y));
        return tag + " " + found.Count(go => go.GetComponent<SpriteRenderer>() != null) + string.Concat(at);
    }

    static string Texts(GameObject go)
    {
        return string.Join(", ", go.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t.Length > 0));
    }

    // A panel's texts, or the sprite it shows and how opaque it is.
    static string Shows(GameObject go)
    {
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        string shows = sprite != null ? string.Format(CultureInfo.InvariantCulture, "{0} alpha {1:F2}", sprite.sprite?.name, sprite.material.color.a) : Texts(go);
        return shows.Length > 0 ? " (" + shows + ")" : string.Empty;
    }
}
