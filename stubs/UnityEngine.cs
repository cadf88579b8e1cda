// Stand-in for the Unity engine (UnityEngine): only the members that src/ and example/ call.
// Objects live in plain memory; the host (example/) builds the scene and drives Player's frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        internal virtual bool isDestroyed => destroyed;

        /// <summary>Clones the whole hierarchy with its components; the clone is named "name(Clone)".</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject clone = Clone(original, parent);
            clone.name = original.name + "(Clone)";
            Player.AwakeActive();
            return clone;
        }

        private static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                copy.Attach(component.Copy());
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Player.toDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            obj.Remove();
        }

        internal virtual void Remove()
        {
            destroyed = true;
        }
    }

    public class GameObject : Object
    {
        public string name;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal override bool isDestroyed => destroyed || (transform.parent != null && transform.parent.gameObject.isDestroyed);

        /// <summary>Wakes the behaviours that this makes active for the first time.</summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Player.AwakeActive();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            Player.AwakeActive();
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.awoken = behaviour.started = false;
                Player.behaviours.Add(behaviour);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>The object itself first, then its active children depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            if (!activeSelf)
            {
                return;
            }
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found);
            }
        }

        /// <summary>Calls the method of that name on each behaviour of this object that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = behaviour.GetType().GetMethod(methodName, MonoBehaviour.Flags);
                if (method != null)
                {
                    Player.Safely(() => method.Invoke(behaviour, new[] { value }));
                }
            }
        }

        internal override void Remove()
        {
            destroyed = true;
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool isDestroyed => destroyed || gameObject.isDestroyed;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }

        internal override void Remove()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public int childCount => children.Count;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        private Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        /// <summary>The position in world terms, through the parents' positions and scales.</summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parent.lossyScale;
                Vector3 offset = value - parent.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, localPosition.z);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Finds a descendant by a path "a/b/c", inactive ones too; null when there is none.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
            {
                found = found.children.FirstOrDefault(child => child.gameObject.name == name);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }
    }

    public class MonoBehaviour : Component
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal bool awoken, started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal void Send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, Flags, null, Type.EmptyTypes, null);
            if (method != null)
            {
                Player.Safely(() => method.Invoke(this, null));
            }
        }
    }

    public class Sprite : Object
    {
        public string name;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static int Min(int a, int b) => Math.Min(a, b);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>An int from min up to, but not including, max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Time
    {
        public static float deltaTime => Player.FrameTime;
    }

    public enum KeyCode
    {
        Space
    }

    public static class Input
    {
        internal static KeyCode? down;

        public static bool GetKeyDown(KeyCode key) => down == key;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The host puts in what a Resources folder would hold: the scene's prefabs.</summary>
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
        }

        /// <summary>A sprite path gives a blank placeholder sprite named by the path: no art ships.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite))
            {
                return new Sprite { name = path } as T;
            }
            return assets.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    public static class Application
    {
        /// <summary>The setting PERSISTENT_DATA_PATH, else a folder in this user's local data.</summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CardGame");

        public static void Quit()
        {
            Player.quitting = true;
        }
    }

    /// <summary>
    /// Unity's player loop, driven by the host: Awake when a behaviour's object is first active,
    /// Start once before its first update, then per frame of 0.02 s FixedUpdate, Update, the
    /// tweens, and the destroys of that frame.
    /// </summary>
    public static class Player
    {
        public const float FrameTime = 0.02f;
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> toDestroy = new List<Object>();
        private static KeyCode? pressed;

        /// <summary>Set by Application.Quit: the host ends its loop.</summary>
        public static bool quitting { get; internal set; }

        /// <summary>GetKeyDown answers true for the key during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed = key;
        }

        public static void Frame()
        {
            Input.down = pressed;
            pressed = null;
            behaviours.RemoveAll(behaviour => behaviour.isDestroyed);
            List<MonoBehaviour> active = behaviours.Where(behaviour => behaviour.gameObject.activeInHierarchy).ToList();
            foreach (MonoBehaviour behaviour in active.Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            active.ForEach(behaviour => behaviour.Send("FixedUpdate"));
            active.ForEach(behaviour => behaviour.Send("Update"));
            DG.Tweening.DOTween.Update(FrameTime);
            Input.down = null;
            List<Object> ending = toDestroy.ToList();
            toDestroy.Clear();
            ending.ForEach(obj => obj.Remove());
        }

        internal static void AwakeActive()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                if (!behaviour.awoken && !behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    behaviour.Send("Awake");
                }
            }
        }

        /// <summary>As in Unity, an exception in a script is logged and the loop goes on.</summary>
        internal static void Safely(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only here so that the namespace exists; nothing in it is called.</summary>
    public static class SceneManager
    {
    }
}
