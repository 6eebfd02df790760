// A stand-in for the Unity engine, not the engine itself: only the members that the game's scripts
// call, with real math and object handling, and the player loop that the engine runs. No renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public float magnitude => MathF.Sqrt(x * x + y * y);

        // A vector too short to have a direction normalizes to zero.
        public Vector2 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : zero;

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public class Time
    {
        /// <summary>
        /// The game time of the current frame in seconds, set by the player loop.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public class Transform
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        internal Transform(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
        public Vector2 localPosition;
        public Vector2 localScale = new Vector2(1, 1);

        /// <summary>
        /// The position in the world: the parent's position plus the local one.
        /// </summary>
        public Vector2 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        /// <summary>
        /// Setting the parent keeps the position in the world.
        /// </summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                var worldPosition = position;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = worldPosition;
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public class GameObject
    {
        public string name;
        public Transform transform { get; }
        internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        /// <summary>
        /// A new object is part of the open scene until it is destroyed.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform(this);
            PlayerLoop.objects.Add(this);
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Looks in this object first, then in its children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            var found = components.OfType<T>().FirstOrDefault();
            for (int i = 0; found == null && i < transform.children.Count; i++)
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            return found;
        }
    }

    public class MonoBehaviour
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

        /// <summary>
        /// A new object in the scene, cloned from the original with its place, scale and children.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = original.transform.position;
            clone.transform.localScale = original.transform.localScale;
            foreach (var child in original.transform.children)
                Instantiate(child.gameObject).transform.parent = clone.transform;
            return clone;
        }

        /// <summary>
        /// The object and its children leave the scene.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.parent = null;
            Remove(obj);
        }

        static void Remove(GameObject obj)
        {
            PlayerLoop.objects.Remove(obj);
            foreach (var child in obj.transform.children)
                Remove(child.gameObject);
        }
    }

    /// <summary>
    /// The engine's side, which the host drives: the open scene's objects and the frames that run
    /// their scripts. Awake, Start and Update are called by name, as the engine does.
    /// </summary>
    public static class PlayerLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// Gives every behaviour not yet started its Awake, then its Start: all Awakes first.
        /// </summary>
        public static void Start()
        {
            var starting = Behaviours().Where(b => !b.started).ToList();
            foreach (var behaviour in starting)
                Call(behaviour, "Awake");
            foreach (var behaviour in starting)
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        /// <summary>
        /// One frame: new behaviours start, then every behaviour still in the scene updates.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Start();
            Time.deltaTime = deltaTime;
            foreach (var behaviour in Behaviours())
            {
                if (objects.Contains(behaviour.gameObject))
                    Call(behaviour, "Update");
            }
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components).ToList();

        static void Call(MonoBehaviour behaviour, string method)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            behaviour.GetType().GetMethod(method, flags, Type.EmptyTypes)?.Invoke(behaviour, null);
        }
    }
}
