// Stand-in of the game engine, written from this project's callers: the frame loop, time, input and saved
// preferences. Engine is the host's side, not engine API: a host builds a scene in code and plays it here.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly List<Component> parts = new List<Component>();
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        /// <summary>The objects of the scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects;

        public static Shader LoadShader(string name) => shaders[name] = new Shader { name = name };

        public static void Hold(KeyCode key, bool held)
        {
            if (held) keys.Add(key);
            else keys.Remove(key);
        }

        /// <summary>Reports a contact starting or ending on obj, as collision detection would.</summary>
        public static void Contact(GameObject obj, bool starts, Vector3 relativeVelocity)
        {
            Collision collision = new Collision { relativeVelocity = relativeVelocity };
            foreach (Component component in obj.components.ToArray())
                Send(component, starts ? "OnCollisionEnter" : "OnCollisionExit", collision);
        }

        /// <summary>
        /// One frame: Start where not yet run, then unless time stands still FixedUpdate and the physics
        /// step, then Update, then the destroys of this frame, then the clocks.
        /// </summary>
        public static void Frame()
        {
            foreach (Component part in parts.ToArray())
            {
                if (part.started) continue;
                part.started = true;
                if (part is AudioSource source) source.Begin();
                else Send(part, "Start");
            }
            if (Time.timeScale != 0)
            {
                Each("FixedUpdate");
                foreach (Rigidbody body in parts.OfType<Rigidbody>().ToArray()) body.Step();
            }
            Each("Update");
            foreach (Object obj in doomed) obj.Kill();
            doomed.Clear();
            parts.RemoveAll(part => part.destroyed);
            objects.RemoveAll(obj => obj.destroyed);
            Time.time += FrameTime * Time.timeScale;
            foreach (AudioSource source in parts.OfType<AudioSource>()) source.Run(FrameTime);
        }

        /// <summary>Empties the scene for the next one: time 0, timeScale 1, no key held. PlayerPrefs stay.</summary>
        public static void Clear()
        {
            objects.Clear();
            doomed.Clear();
            keys.Clear();
            shaders.Clear();
            parts.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            RenderSettings.skybox = null;
        }

        static void Each(string message)
        {
            foreach (Component part in parts.ToArray()) Send(part, message);
        }

        internal static void Register(Component component)
        {
            if (component is Behaviour || component is Rigidbody) parts.Add(component);
        }

        /// <summary>Calls the script's method of that name, public or not, with or without the argument.</summary>
        internal static void Send(Component component, string message, object argument = null)
        {
            (System.Type, string) key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null,
                method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    public enum KeyCode { A, D, UpArrow, DownArrow, Mouse0 }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
    }

    /// <summary>Kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public static float GetFloat(string key) => floats.TryGetValue(key, out float value) ? value : 0;
        public static void SetFloat(string key, float value) => floats[key] = value;
    }
}
