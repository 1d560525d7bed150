// Stand-in for the game engine (UnityEngine): a scene of GameObjects and components, run one frame
// at a time, with no rendering; sound and logs are printed lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public string name;

        /// <summary>
        /// Destroy here takes only a GameObject (a component fails the cast) and takes it out of
        /// the scene at once; Unity also destroys components, and it does so at the end of the
        /// frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var go = (GameObject)obj;
            go.transform.SetParent(null);
            Scene.Roots.Remove(go);
        }

        /// <summary>
        /// Clones the whole tree of original; references inside the tree point at the clones.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var clone = source.Clone(map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(Members))
                    {
                        // Every instance field is copied, private and unmarked ones too, and field
                        // objects outside the tree, such as a serializable settings class, end up
                        // shared; Unity copies only serialized fields and gives serializable
                        // classes their own copies. No Awake runs on the clone here either, as it
                        // would in Unity.
                        field.SetValue(pair.Value, Map(field.GetValue(pair.Key), map));
                    }
                }
            }
            clone.name = source.name + "(Clone)";
            clone.transform.SetParent(parent);
            return (Object)map[original];
        }

        private static object Map(object value, Dictionary<object, object> map)
        {
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
                return copy;
            }
            return value != null && map.TryGetValue(value, out var mapped) ? mapped : value;
        }
    }

    /// <summary>
    /// The live root GameObjects; prefabs and assets are kept out of it.
    /// </summary>
    public static class Scene
    {
        public static readonly List<GameObject> Roots = new List<GameObject>();

        public static IEnumerable<T> Components<T>() => Roots.ToList().SelectMany(go => go.transform.GetComponentsInChildren<T>());

        public static void Frame()
        {
            foreach (var behaviour in Components<MonoBehaviour>().ToList())
            {
                if (behaviour.gameObject.activeInHierarchy) behaviour.Call("Update");
            }
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Scene.Roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity, which sends them when activity
        /// changes.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() => _components.Prepend(transform).OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// A GameObject with no such method is silently skipped; Unity's SendMessage logs an error
        /// by default when nothing receives it.
        /// </summary>
        public void SendMessage(string method) => _components.ToList().ForEach(c => c.Call(method));

        internal IEnumerable<GameObject> Tree() => transform.Cast<Transform>().SelectMany(child => child.gameObject.Tree()).Prepend(this);

        internal GameObject Clone(Dictionary<object, object> map)
        {
            var clone = new GameObject(name) { activeSelf = activeSelf };
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.localPosition = transform.localPosition;
            _components.ForEach(c => map[c] = clone.AddComponent(c.GetType()));
            foreach (Transform child in transform) child.gameObject.Clone(map).transform.SetParent(clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are included here; Unity's GetComponentsInChildren and
        /// GetComponentInChildren skip them unless asked.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => gameObject.Tree().Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray();

        public T GetComponentInParent<T>()
        {
            // With no match up the chain, this loop reaches a null parent and throws, where Unity
            // returns null.
            var t = transform;
            while (t.GetComponent<T>() == null) t = t.parent;
            return t.GetComponent<T>();
        }

        internal void Call(string method)
        {
            for (var type = GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetMethod(method, Members, Type.EmptyTypes);
                if (info != null)
                {
                    info.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }

        public void SetParent(Transform value)
        {
            if (parent != null) parent._children.Remove(this); else Scene.Roots.Remove(gameObject);
            parent = value;
            if (parent != null) parent._children.Add(this); else Scene.Roots.Add(gameObject);
        }

        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public void Play() => Console.WriteLine($"[sound] {clip.name} (volume {volume}, loop {loop})");

        public void PlayOneShot(AudioClip sound, float volumeScale) => Console.WriteLine($"[sound] {sound.name} (volume {volumeScale})");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Kept in a small text file in the working folder, so values last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";
        private static readonly Dictionary<string, int> Values = File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }
}
