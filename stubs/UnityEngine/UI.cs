// Stand-in for Unity's UI, scene management and events: the controls keep their state and fire their
// events as Unity's do; SceneManager builds a scene with the builder the host registered for it.
// Only what the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Component
    {
        float current;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>
        /// A new value fires onValueChanged.
        /// </summary>
        public float value
        {
            get { return current; }
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Toggle : Component
    {
        bool on;

        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>
        /// A change fires onValueChanged; turning one on first turns the others of its group off.
        /// </summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                {
                    return;
                }
                on = value;
                if (on && group != null)
                {
                    foreach (Toggle other in group.ActiveToggles().Where(t => t != this).ToList())
                    {
                        other.isOn = false;
                    }
                }
                onValueChanged.Invoke(on);
            }
        }
    }

    public class ToggleGroup : Component
    {
        public IEnumerable<Toggle> ActiveToggles()
        {
            return Object.FindObjectsOfType<Toggle>().Where(t => t.group == this && t.isOn);
        }
    }

    public class GridLayoutGroup : Component
    {
        public Vector2 cellSize;
    }

    public class CanvasScaler : Component
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active, pending;

        /// <summary>
        /// The host's part: what builds the objects of a scene.
        /// </summary>
        public static void Register(string name, Action build)
        {
            builders[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(string name)
        {
            pending = name;
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            GameObject.all.ToList().ForEach(g => g.DestroyNow());
            active = pending;
            pending = null;
            builders[active]();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call)
        {
            calls += call;
        }

        public void Invoke(T0 arg0)
        {
            calls?.Invoke(arg0);
        }
    }
}
