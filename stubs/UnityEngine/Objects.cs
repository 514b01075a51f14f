// Stand-in of the game engine, written from this project's callers: objects, components and transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Objects, their components and a tree of transforms, kept as state only, with destroys
    /// deferred to the frame's end and copies made by cloning each component and re-adopting copied
    /// children.
    /// </summary>
    public enum HideFlags { None, DontSave }

    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        /// <summary>False for null and, once its frame has ended, for a destroyed object.</summary>
        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        /// <summary>Takes effect at the end of the frame; a GameObject takes its children along.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.doomed.Add(obj);
        }

        /// <summary>Copies the original's object with its components and children, named "name(Clone)", placed at position.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.Copy(source.name + "(Clone)");
            // The rotation argument is ignored in this stub, unlike Unity, which gives the clone
            // that rotation.
            copy.transform.position = position;
            return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
        }

        internal virtual void Kill() => destroyed = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        /// <summary>With typeof(RectTransform) among the components, the transform is a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
            : this(name, Array.IndexOf(components, typeof(RectTransform)) < 0 ? new Transform() : new RectTransform())
        {
            foreach (Type type in components)
                if (type != typeof(RectTransform)) AddComponent(type);
        }

        GameObject(string name, Transform transform)
        {
            this.name = name;
            this.transform = transform;
            Attach(transform);
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.Find(obj => obj.name == name);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            Engine.Send(component, "Awake");
            return component;
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Register(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found) return found;
            return default;
        }

        internal GameObject Copy(string copyName)
        {
            GameObject copy = new GameObject(copyName, (Transform)transform.Copy());
            foreach (Component component in components)
                if (component != transform) copy.Attach(component.Copy());
            foreach (Transform child in transform.children)
                copy.transform.Adopt(child.gameObject.Copy(child.gameObject.name).transform);
            foreach (Component component in copy.components)
                Engine.Send(component, "Awake");
            return copy;
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (Component component in components) component.Kill();
            foreach (Transform child in transform.children) child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>This object's components of type T, then those of all below it.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Gather(transform, found);
            return found.ToArray();
        }

        static void Gather<T>(Transform at, List<T> found)
        {
            foreach (Component component in at.gameObject.components)
                if (component is T match) found.Add(match);
            foreach (Transform child in at.children) Gather(child, found);
        }

        internal virtual Component Copy()
        {
            Component copy = (Component)MemberwiseClone();
            copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    /// <summary>
    /// Keeps its position as an offset from the parent, so children move with it. Rotation and scale
    /// of the parent are not applied to the children.
    /// </summary>
    public class Transform : Component
    {
        internal Vector3 local;
        Vector3 euler;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Each angle is kept in 0..360.</summary>
        public Vector3 localEulerAngles
        {
            get => euler;
            set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;

        public Matrix4x4 localToWorldMatrix => new Matrix4x4(position, localScale);

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                value?.Adopt(this);
                position = world;
            }
        }

        internal void Adopt(Transform child)
        {
            child.parentTransform = this;
            children.Add(child);
        }

        public Transform GetChild(int index) => children[index];

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>The x and y of the offset from the parent.</summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(local.x, local.y);
            set => local = new Vector3(value.x, value.y, local.z);
        }
    }
}
