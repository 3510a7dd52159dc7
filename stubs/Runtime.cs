// Stand-in for the Unity engine's runtime services and built-in components (Time, Input,
// Application, PlayerPrefs, Debug, Camera, ParticleSystem, Rigidbody, Collider, RaycastHit): only
// the members that the game's scripts, the example and the tests call. Unity itself can't be had
// here. Input's keys, tilt and touches, and the platform, are set by whoever plays (the example or
// a test), as a device would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public struct Touch
    {
    }

    public static class Input
    {
        /// <summary>Names of the keys (KeyCode names) and buttons held down this frame.</summary>
        public static readonly HashSet<string> held = new HashSet<string>();
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key.ToString());
        }

        public static bool GetButton(string buttonName)
        {
            return held.Contains(buttonName);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> Strings = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue)
        {
            return Strings.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Strings[key] = value;
        }

        public static void DeleteAll()
        {
            Strings.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Camera : Component
    {
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
    }

    public class ParticleSystem : Component
    {
        public float startSize;
    }

    public class Collider : Component
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>A body of mass 1; the host moves it by its velocity each frame.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>Pushes for one frame; the turn the position would give is not modelled.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            velocity += force * Time.deltaTime;
        }
    }

    /// <summary>What the Unity host does for a scene: runs its frames and starts a new one.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<(GameObject target, float dueTime)> Destroys = new List<(GameObject, float)>();
        private static readonly HashSet<MonoBehaviour> Started = new HashSet<MonoBehaviour>();

        /// <summary>Clears the scene, the clock and the device's input for a new run.</summary>
        public static void NewScene()
        {
            Objects.Clear();
            Coroutines.Clear();
            Destroys.Clear();
            Started.Clear();
            Time.time = 0;
            Input.held.Clear();
            Input.acceleration = Vector3.zero;
            Input.touches = new Touch[0];
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        /// <summary>One frame: Awake then Start for new active behaviours, FixedUpdate and Update on
        /// active ones, rigidbodies moved, coroutines stepped, due destroys done.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var fresh = Object.FindObjectsOfType<MonoBehaviour>().Where(b => !Started.Contains(b)).ToList();
            Started.UnionWith(fresh);
            fresh.ForEach(b => Call(b, "Awake"));
            fresh.ForEach(b => Call(b, "Start"));
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>()) Call(behaviour, "FixedUpdate");
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>()) Call(behaviour, "Update");
            foreach (var body in Object.FindObjectsOfType<Rigidbody>()) body.transform.position += body.velocity * deltaTime;
            foreach (var coroutine in Coroutines.ToList().Where(c => c.owner.gameObject.activeInHierarchy)) coroutine.Step();
            Coroutines.RemoveAll(c => c.done);
            foreach (var due in Destroys.Where(d => d.dueTime <= Time.time).ToList())
            {
                Destroys.Remove(due);
                Remove(due.target);
            }
        }

        private static void Call(MonoBehaviour behaviour, string methodName)
        {
            if (behaviour && behaviour.gameObject.activeInHierarchy) behaviour.Receive(methodName);
        }

        private static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            Objects.Remove(gameObject);
            gameObject.transform.children.ToList().ForEach(c => Remove(c.gameObject));
            gameObject.transform.parent = null;
        }
    }
}
