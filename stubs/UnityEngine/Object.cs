// Stand-in for the Unity engine's objects: UnityEngine.Object, GameObject, Component, Transform and
// MonoBehaviour with its invokes and coroutines. Only what the scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object target)
        {
            // Only a GameObject can be destroyed here: passing a component throws
            // InvalidCastException, whereas Unity removes just that component.
            Engine.destroying.Add((GameObject)target);
        }

        /// <summary>
        /// Copies the object with its components and children. The copy's renderers get materials of
        /// their own.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            // The copied scripts do not get Awake here, whereas Unity runs Awake on an active
            // clone's scripts during Instantiate.
            GameObject copy = original.Copy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>
        /// The active GameObjects, or the components of type T on them.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => new Object[] { g }.Concat(g.components)).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity would also call OnEnable or OnDisable, and would
            // run a pending Awake on first activation.
            active = value;
        }

        /// <summary>
        /// Runs the new component's Awake at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake runs even when the object is inactive, whereas Unity puts it off until the
            // object is first activated.
            T component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method of that name, of any visibility, on each script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }

        /// <summary>
        /// Finds an active object by name, or by a "parent/child" path.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            return FindObjectsOfType<GameObject>().FirstOrDefault(g => g.Matches(path, path.Length - 1));
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return FindObjectsOfType<GameObject>().Where(g => g.tag == tag).ToArray();
        }

        bool Matches(string[] path, int index)
        {
            return name == path[index] && (index == 0 || transform.parent != null && transform.parent.gameObject.Matches(path, index - 1));
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.position = transform.position;
            foreach (Component component in components)
            {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy().transform.parent = copy.transform;
            }
            return copy;
        }

        internal void DestroyNow()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            all.Remove(this);
            transform.children.ToList().ForEach(c => c.gameObject.DestroyNow());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component CopyTo(GameObject target)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = target;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localPosition;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Re-parents the object; it keeps its place in the world.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class MonoBehaviour : Component
    {
        class Invocation
        {
            public string method;
            public float due;
            public float rate;
        }

        internal bool started;
        List<Invocation> invokes = new List<Invocation>();
        List<IEnumerator> coroutines = new List<IEnumerator>();

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Invocation { method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.method == methodName);
        }

        /// <summary>
        /// Runs the routine to its first yield at once, then on each frame's coroutine step.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
            return new Coroutine();
        }

        internal void RunDue()
        {
            foreach (Invocation invocation in invokes.ToList())
            {
                // A little slack keeps float sums of the frame time from slipping a tick to the next frame.
                if (invokes.Contains(invocation) && invocation.due <= Time.time + 0.001f)
                {
                    invocation.due += invocation.rate;
                    Call(invocation.method);
                }
            }
            foreach (IEnumerator routine in coroutines.ToList())
            {
                WaitUntil wait = routine.Current as WaitUntil;
                if ((wait == null || wait.predicate()) && !routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
        }

        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] arguments = method?.GetParameters().Length == 1 ? new[] { value } : null;
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal override Component CopyTo(GameObject target)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyTo(target);
            copy.started = false;
            copy.invokes = new List<Invocation>();
            copy.coroutines = new List<IEnumerator>();
            return copy;
        }
    }

    public class Coroutine
    {
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
