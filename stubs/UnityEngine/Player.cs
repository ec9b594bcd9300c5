// Stand-in for the Unity player: the frame loop (Engine, the host's part), Time, Input, Screen,
// Application, PlayerPrefs, Resources and Random. Only what the scripts and the example call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's part: runs one frame of 0.02 s in Unity's order.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> destroying = new List<GameObject>();
        static GameObject pressed;
        static int frames;

        public static void Frame()
        {
            frames++;
            Time.time = frames * Time.deltaTime;
            MonoBehaviour[] starting;
            while ((starting = Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour behaviour in starting)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            Started().ForEach(b => b.Call("FixedUpdate"));
            Physics.Step();
            Pointer();
            Started().ForEach(b => b.Call("Update"));
            Started().ForEach(b => b.RunDue());
            destroying.ForEach(g => g.DestroyNow());
            destroying.Clear();
            SceneManager.LoadPending();
            Input.Set(Input.mousePosition, false, false, KeyCode.None);
        }

        static List<MonoBehaviour> Started()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started).ToList();
        }

        /// <summary>
        /// OnMouseDown to the collider under the pointer, OnMouseDrag while the button stays down,
        /// OnMouseUpAsButton when it is released over the same collider.
        /// </summary>
        static void Pointer()
        {
            RaycastHit hit;
            GameObject under = null;
            if (Camera.main != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                under = Physics.Raycast(ray.origin, ray.direction, out hit) ? hit.collider.gameObject : null;
            }
            if (Input.GetMouseButtonDown(0))
            {
                pressed = under;
                pressed?.SendMessage("OnMouseDown");
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (pressed != null && pressed == under)
                {
                    pressed.SendMessage("OnMouseUpAsButton");
                }
                pressed = null;
            }
            else if (pressed != null)
            {
                pressed.SendMessage("OnMouseDrag");
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            get { return 0.02f; }
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        static bool down, up;
        static KeyCode key;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// The host's part: the pointer and the key of the next frame.
        /// </summary>
        public static void Set(Vector3 position, bool buttonDown, bool buttonUp, KeyCode keyDown)
        {
            mousePosition = position;
            down = buttonDown;
            up = buttonUp;
            key = keyDown;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up;
        }

        public static bool GetKeyDown(KeyCode keyCode)
        {
            return key == keyCode;
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform;

        /// <summary>
        /// Set by Quit: the host ends the program.
        /// </summary>
        public static bool hasQuit;

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }

        public static void Quit()
        {
            hasQuit = true;
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object value) && value is string text ? text : "";
        }

        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out object value) && value is float number ? number : 0;
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : 0;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    /// <summary>
    /// Loads from the Resources folder beside the program: the file whose path, less its extension,
    /// is the path asked for, as an asset named after the file.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, name + ".*").Length == 0)
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }
}
