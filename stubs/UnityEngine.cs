// Plain stand-in for the Unity engine, not Unity itself: one global scene of GameObjects and their components,
// run a frame at a time by a host through Engine. No rendering, sound or real physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class SpaceAttribute : Attribute { }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // An object of a scene that is gone counts as false, as a destroyed one does in Unity.
        public static implicit operator bool(Object o) => o != null && !Owner(o).destroyed;

        private static GameObject Owner(Object o) => o as GameObject ?? ((Component)o).gameObject;

        /// <summary>
        /// Copies the original's GameObject with its transform values and its components' field values,
        /// active and at the root of the scene, and returns the copy of what was passed.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var source = Owner(original);
            var copy = new GameObject(source.name);
            copy.components.Clear();
            foreach (var component in source.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.awake = clone.started = false;
                copy.components.Add(clone);
                if (clone is Transform t)
                {
                    copy.transform = t;
                    t.parent = null;
                }
            }
            return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original);
            var transform = Owner(copy).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; internal set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        // A Transform subclass, such as RectTransform, takes the place of the object's Transform.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // An inactive object is left out of the frames, so a prefab is an inactive GameObject.
        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        internal bool awake, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Start(routine);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        // Setting it keeps the local values, which are then relative to the new parent.
        public Transform parent;

        public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parent ? parent.TransformPoint(localPosition) : localPosition;
            set => localPosition = parent ? parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.TurnForwardTo(value);
        }

        public Vector3 right => rotation * Vector3.right;

        // Turns about its own axes.
        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);

        private Vector3 TransformPoint(Vector3 point)
        {
            var inParent = localRotation * Vector3.Scale(localScale, point) + localPosition;
            return parent ? parent.TransformPoint(inParent) : inParent;
        }

        private Vector3 InverseTransformPoint(Vector3 point)
        {
            var unturned = Quaternion.Inverse(localRotation) * ((parent ? parent.InverseTransformPoint(point) : point) - localPosition);
            return new Vector3(unturned.x / localScale.x, unturned.y / localScale.y, unturned.z / localScale.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class WaitForSeconds
    {
        internal readonly double until;

        public WaitForSeconds(float seconds) { until = Now + seconds; }

        // Scaled time, so it never ends while timeScale is 0.
        internal virtual double Now => Engine.time;
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds) { }

        internal override double Now => Engine.realTime;
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // The maximum is left out.
        public static int Range(int min, int max) => random.Next(min, max);

        // Both ends are in.
        public static float Range(float min, float max) => min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1));
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>
    /// What the host does in Unity's place: a new empty scene, the frames, the keys.
    /// </summary>
    public static class Engine
    {
        private const double FixedStep = 0.02;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static double time, realTime;
        internal static bool quit;
        private static double fixedTime;
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        private class Routine
        {
            internal IEnumerator body;
            internal object wait;
        }

        /// <summary>The active objects of the scene.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeSelf);

        public static void NewScene()
        {
            foreach (var o in objects)
                o.destroyed = true;
            objects.Clear();
            routines.Clear();
            pressed.Clear();
            time = realTime = fixedTime = 0;
            quit = false;
            Time.timeScale = 1;
        }

        /// <summary>The key reads as pressed down in the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        /// <summary>
        /// Advances one frame by realDelta seconds of real time: Awake on every new component of an active
        /// object, then Start, FixedUpdate once for each 0.02 s of scaled time, Update, then the coroutines.
        /// Returns false once Application.Quit has been called.
        /// </summary>
        public static bool Frame(float realDelta)
        {
            Input.down = pressed;
            pressed = new HashSet<KeyCode>();
            Time.unscaledDeltaTime = realDelta;
            Time.deltaTime = realDelta * Time.timeScale;
            realTime += realDelta;
            time += Time.deltaTime;

            foreach (var c in Live(c => !c.awake))
            {
                c.awake = true;
                Send(c, "Awake");
            }
            foreach (var c in Live(c => c.awake && !c.started))
            {
                c.started = true;
                Send(c, "Start");
            }
            for (fixedTime += Time.deltaTime; fixedTime >= FixedStep; fixedTime -= FixedStep)
                foreach (var c in Live(c => c.started))
                    Send(c, "FixedUpdate");
            foreach (var c in Live(c => c.started))
                Send(c, "Update");

            foreach (var r in routines.ToList())
                if (r.wait is WaitForSeconds w ? w.Now >= w.until : !(r.wait is WaitForEndOfFrame))
                    Step(r);
            foreach (var r in routines.ToList())
                if (r.wait is WaitForEndOfFrame)
                    Step(r);
            return !quit;
        }

        // Runs the body at once up to its first yield.
        internal static void Start(IEnumerator body)
        {
            var routine = new Routine { body = body };
            routines.Add(routine);
            Step(routine);
        }

        private static void Step(Routine routine)
        {
            if (routine.body.MoveNext())
                routine.wait = routine.body.Current;
            else
                routines.Remove(routine);
        }

        private static List<Component> Live(Func<Component, bool> due) =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components).Where(due).ToList();

        // Messages are found by name, private or public, as Unity finds them.
        private static void Send(Component component, string message)
        {
            if (!(component is MonoBehaviour))
                return;
            var key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(component, null);
        }
    }
}
