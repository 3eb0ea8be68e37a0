// Stand-in for the Unity engine, which can't be had here: only the members that src/ calls, plus
// the player loop (Engine) and the settable input and device that the example needs to play the
// engine's part. Written from its callers; no rendering, collisions or real physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool self = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active => activeInHierarchy;
        /// <summary>
        /// This stub only flips the flag, while Unity also calls OnEnable or OnDisable on the
        /// object's behaviours when the state changes.
        /// </summary>
        public void SetActive(bool value) => self = value;
        /// <summary>
        /// A tag that is not defined just gives false in this stub, unlike Unity, which reports an
        /// error for it.
        /// </summary>
        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Unlike Unity, which runs Awake on a new behaviour as soon as it is added, this stub runs
        /// no message on the added component.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localEulerAngles;
        public Transform parent;
        public void Rotate(Vector3 angles) => localEulerAngles = localEulerAngles + angles;
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        // A force on a unit mass changes the velocity over the step; Engine's step moves the body.
        public void AddForce(Vector3 force) => velocity = velocity + force * Time.deltaTime;
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        public bool playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string method, float time) => Engine.At(time, () => Engine.Send(this, method));
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    /// <summary>The player loop: loads scenes, runs the frames, invokes and coroutines.</summary>
    public static class Engine
    {
        /// <summary>Scene builders by build index, registered by the host; Application.LoadLevel runs them.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static double time;
        public static bool quit;
        static readonly List<(double due, Action run)> timers = new List<(double, Action)>();

        internal static void At(float delay, Action run) => timers.Add((time + delay, run));
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext()) At((routine.Current as WaitForSeconds)?.seconds ?? 0, () => Resume(routine));
        }

        /// <summary>Calls a message by name, public or not, where the behaviour declares it.</summary>
        public static void Send(object target, string message, params object[] args) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Drops the old scene, builds the new one and runs Main, then Start, on its behaviours.</summary>
        public static void Load(int level)
        {
            Application.pending = -1;
            objects.Clear();
            timers.Clear();
            Application.loadedLevel = level;
            scenes[level]();
            var all = Behaviours();
            all.ForEach(b => Send(b, "Main"));
            all.ForEach(b => Send(b, "Start"));
        }

        /// <summary>One frame of one fixed step: FixedUpdate, the physics step, Update, then due timers and a pending load.</summary>
        public static void Frame()
        {
            Behaviours().ForEach(b => Send(b, "FixedUpdate"));
            foreach (var body in objects.Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null))
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            Behaviours().ForEach(b => Send(b, "Update"));
            time += Time.deltaTime;
            foreach (var t in timers.Where(t => t.due <= time + 1e-6).OrderBy(t => t.due).ToList())
            {
                timers.Remove(t);
                t.run();
            }
            Input.down.Clear();
            if (Application.pending >= 0) Load(Application.pending);
        }

        public static void Run(double seconds)
        {
            for (double end = time + seconds - 1e-6; time < end && !quit;) Frame();
        }

        /// <summary>What the physics would report: other enters a trigger on target.</summary>
        public static void Trigger(GameObject target, Collider other) =>
            target.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, "OnTriggerEnter", other));
    }

    public static class Time
    {
        /// <summary>
        /// This stub fixes the value at 0.02 for every frame, while Unity measures each frame and
        /// gives the fixed step only inside FixedUpdate.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 acceleration;
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static bool GetKey(string name) => held.Contains(Enum.Parse<KeyCode>(name, true));
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public enum DeviceType { Handheld, Desktop }

    public static class SystemInfo
    {
        public static DeviceType deviceType = DeviceType.Desktop;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the life of the process, unlike Unity, which saves them
        /// to the device's storage between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteKey(string key) => ints.Remove(key);
    }

    public static class Application
    {
        public static int loadedLevel;
        internal static int pending = -1;
        /// <summary>The load happens at the end of the current frame.</summary>
        public static void LoadLevel(int level) => pending = level;
        public static void Quit() => Engine.quit = true;
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }
}
