// Stand-in of the game engine, written from this project's callers: physics, rendering state and audio state.
// Nothing is drawn or heard, and there is no collision detection: the host reports contacts.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Acceleration }

    /// <summary>
    /// Forces and torques gather until the physics step after FixedUpdate, which adds them to the
    /// velocities (divided by mass, but relative torques of ForceMode.Acceleration) and then moves the
    /// body. No gravity of its own and no drag.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass = 1;
        public float maxAngularVelocity = 7;
        public Vector3 velocity, angularVelocity;
        Vector3 force, torque, angularAcceleration;

        public void AddForce(float x, float y, float z) => force += new Vector3(x, y, z);
        public void AddTorque(float x, float y, float z) => torque += new Vector3(x, y, z);

        /// <summary>In the body's own axes, which are the world's: rotation is not tracked.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => angularAcceleration += torque;

        internal void Step()
        {
            velocity += force * (Engine.FrameTime / mass);
            angularVelocity += (torque * (1 / mass) + angularAcceleration) * Engine.FrameTime;
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
            transform.position += velocity * Engine.FrameTime;
            force = torque = angularAcceleration = new Vector3();
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size, center;
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>A shader the host has loaded, else null.</summary>
        public static Shader Find(string name) => Engine.shaders.TryGetValue(name, out Shader shader) ? shader : null;

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        /// <summary>Nothing is drawn, so the shader is not kept.</summary>
        public Material(Shader shader) { }

        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<int, float>(source.floats);
        }

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(string name) => floats.TryGetValue(Shader.PropertyToID(name), out float value) ? value : 0;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool ownMaterial;

        /// <summary>The first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) sharedMaterial = new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];

        /// <summary>Takes each instance's vertices through its transform; instances with no mesh are skipped.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> merged = new List<Vector3>();
            foreach (CombineInstance instance in combine)
                if (instance.mesh != null)
                    foreach (Vector3 vertex in instance.mesh.vertices) merged.Add(instance.transform.MultiplyPoint(vertex));
            vertices = merged.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class AudioClip : Object
    {
        /// <summary>In seconds.</summary>
        public float length { get; }

        public AudioClip(float length) => this.length = length;
    }

    /// <summary>
    /// Plays at its first frame when playOnAwake and a clip is set. A playing source's time runs on with
    /// each frame, whatever the time scale, and it stops at the clip's end.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;
        public float volume = 1;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        bool paused;

        public void Play()
        {
            isPlaying = clip != null;
            paused = false;
        }

        public void Pause()
        {
            paused |= isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        internal void Begin()
        {
            if (playOnAwake) Play();
        }

        internal void Run(float seconds)
        {
            if (!isPlaying) return;
            time += seconds;
            if (time >= clip.length) (time, isPlaying) = (0, false);
        }
    }
}
