// Stand-in for the Unity engine: game objects, their transforms and the components that the
// scripts use. Sound and animation only record what was asked of them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Puts an active copy of original in the scene, its components copied with their field values.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name, where Unity appends "(Clone)"; components are
            // shallow copies, so references to the original's own objects are not redirected and
            // children are not copied, while Unity copies the whole hierarchy and remaps such
            // references.
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            foreach (Component component in original.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.started = false;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // The object leaves the scene at the end of the frame.
        public static void Destroy(GameObject obj) { obj.destroyed = true; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable message is sent, unlike Unity.
            activeSelf = value;
            if (!value) Engine.routines.RemoveAll(r => r.owner.gameObject == this);
        }

        /// <summary>
        /// Awake and OnEnable are not called here, where Unity calls them during AddComponent on an
        /// active object; Start waits for the next Engine.Frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return null;
        }

        // Active objects in the scene with this tag.
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy && !o.destroyed).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    // Position and angle are kept relative to the parent, so a child follows its parent.
    public class Transform : Component
    {
        private Vector3 localPosition;
        private float localAngle;
        private readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get
            {
                if (parent == null) return localPosition;
                Vector3 origin = parent.position, turned = turn(localPosition, parent.angle);
                return new Vector3(origin.x + turned.x, origin.y + turned.y, origin.z + localPosition.z);
            }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 origin = parent.position;
                Vector3 turned = turn(new Vector3(value.x - origin.x, value.y - origin.y), -parent.angle);
                localPosition = new Vector3(turned.x, turned.y, value.z - origin.z);
            }
        }

        private float angle
        {
            get => parent == null ? localAngle : parent.angle + localAngle;
            set => localAngle = parent == null ? value : value - parent.angle;
        }

        public Quaternion rotation { get => new Quaternion(angle); set => angle = value.z; }
        public Vector3 eulerAngles { get => new Vector3(0f, 0f, ((angle % 360f) + 360f) % 360f); set => angle = value.z; }
        public Vector3 up => turn(new Vector3(0f, 1f), angle);
        public Vector3 right => turn(new Vector3(1f, 0f), angle);
        public void Rotate(Vector3 eulers) { localAngle += eulers.z; }
        public Transform GetChild(int index) => children[index];
        internal IEnumerable<Transform> childList => children;

        // Keeps the world position and angle, as the engine does.
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            float worldAngle = angle;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            angle = worldAngle;
        }

        private static Vector3 turn(Vector3 v, float degrees)
        {
            float cos = Mathf.Cos(degrees * Mathf.Deg2Rad), sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(string methodName) { Engine.StartCoroutine(this, methodName); }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    // Colliders are circles about the object's position, and every one is a trigger.
    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    // A named blank placeholder.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioSource : Component
    {
        public int timesPlayed;
        public void Play() { timesPlayed++; }
    }

    // Keeps the last trigger set and not reset since.
    public class Animator : Component
    {
        public string trigger;
        /// <summary>
        /// Only one trigger is remembered, so a second SetTrigger replaces the first, while Unity
        /// keeps each trigger parameter separately.
        /// </summary>
        public void SetTrigger(string name) { trigger = name; }
        public void ResetTrigger(string name) { if (trigger == name) trigger = null; }
    }

    // Buttons and axes are held by the host; a button is down only in the frame it was pressed.
    public static class Input
    {
        private static readonly Dictionary<string, float> held = new Dictionary<string, float>();
        private static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static float GetAxisRaw(string axisName) => held.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool anyKey => held.Count > 0;

        public static void Hold(string name, float value)
        {
            if (!held.ContainsKey(name)) pressed.Add(name);
            held[name] = value;
        }

        public static void ReleaseAll()
        {
            held.Clear();
            pressed.Clear();
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }
    }
}
