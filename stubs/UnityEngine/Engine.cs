// Stands in for Unity's engine services: Time, Input, Resources, JsonUtility,
// Application, Screen, QualitySettings, Camera and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float fixedTime { get; private set; }
        internal static float unscaledTime;

        internal static void Advance(float step)
        {
            // fixedTime moves with every frame's scaled step here, so it always equals time. In
            // Unity it moves in whole steps of Time.fixedDeltaTime, once for each FixedUpdate.
            deltaTime = step * timeScale;
            time += deltaTime;
            fixedTime += deltaTime;
            unscaledTime += step;
        }

        internal static void Restart()
        {
            timeScale = 1;
            deltaTime = time = fixedTime = unscaledTime = 0;
        }
    }

    // The mouse is set by the host (UnityEngine.EventSystems.EventSystem) before each frame.
    public static class Input
    {
        internal static bool held;
        internal static bool down;
        internal static bool up;

        public static Vector3 mousePosition { get; internal set; }
        public static string inputString { get; internal set; } = string.Empty;

        public static bool GetMouseButton(int button)
        {
            // Only the left button (0) is tracked in this stub, so any other button reads false.
            // Unity reports the right and middle buttons too.
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        internal static void EndFrame()
        {
            down = up = false;
            inputString = string.Empty;
        }
    }

    // Assets by path, as the host registers them.
    public static class Resources
    {
        static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();

        public static void Add(string path, Object asset)
        {
            if (asset is GameObject prefab)
            {
                SceneManager.Asset(prefab);
            }
            // An asset of the same name at the same path is replaced, as when the host builds its scene again.
            assets.RemoveAll(a => a.path == path && a.asset.name == asset.name);
            assets.Add((path, asset));
        }

        public static Object Load(string path)
        {
            return assets.FirstOrDefault(a => a.path == path).asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return assets.Where(a => a.path == path || a.path.StartsWith(path + "/")).Select(a => a.asset).OfType<T>().ToArray();
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            // With IncludeFields set, System.Text.Json writes public properties as well as public
            // fields. Unity's ToJson writes only serializable fields and never properties.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        // Malformed text throws ArgumentException, as Unity's does.
        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LeafDown");
        public static event Action quitting;

        public static void Quit()
        {
            // Quit only raises quitting here and then returns, so the caller runs on. In a built
            // Unity player it also ends the application.
            quitting?.Invoke();
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static Resolution[] resolutions = new Resolution[0];

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // This stub ignores the fullscreen argument and changes the size at once. Unity
            // applies the fullscreen mode too, and switches only when the current frame has
            // finished.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class QualitySettings
    {
        public static int level;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // The enabled camera tagged MainCamera.
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        // Orthographic: the screen's height spans twice orthographicSize.
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float unit = 2 * orthographicSize / Screen.height;
            var offset = new Vector3((screen.x - Screen.width / 2f) * unit, (screen.y - Screen.height / 2f) * unit, screen.z);
            return transform.position + transform.rotation * offset;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
