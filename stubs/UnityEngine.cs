// Stand-in for the Unity engine's scripting API (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement):
// only the members that the game's scripts call, with their Unity meaning, and the host's side in
// Engine (frames, scenes). It is not the engine: nothing renders, and the host sends the physics
// messages (OnTriggerEnter, OnTriggerExit) itself with SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(b, null)) return ReferenceEquals(a, null) || a.destroyed;
            if (ReferenceEquals(a, null)) return b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => base.GetHashCode();

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        public static void Destroy(Object obj)
        {
            // Marks the object destroyed at once, so it compares equal to null straight away,
            // whereas Unity delays destruction to the end of the frame. Objects parented under its
            // Transform are not destroyed here, while Unity destroys them with the parent.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                Engine.objects.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
            }
        }

        /// <summary>
        /// Casts to GameObject, so passing a component throws InvalidCastException here, while
        /// Unity accepts a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public string tag = "Untagged";

        public bool activeSelf { get; private set; } = true;

        public Transform transform { get; }

        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only sets the flag. No OnEnable or OnDisable is sent, and objects parented under it are
        /// still found and updated, unlike Unity, where deactivating a parent deactivates its
        /// children in the hierarchy.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Matches the whole name only, while Unity also accepts a slash-separated path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        /// <summary>
        /// A tag that matches nothing gives null here, while Unity throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);

        // Calls the method, public or not, on each behaviour of this object.
        public void SendMessage(string methodName, object value)
        {
            // An object with no behaviour defining the method gets no error here, unlike Unity,
            // which by default logs an error for a message with no receiver.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Calls the method after the delay, in scaled time.
        public void Invoke(string methodName, float time)
        {
            Engine.timers.Add((this, methodName, Engine.time + time));
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// position and localPosition are separate fields, and setting parent moves nothing, while
        /// in Unity they are linked through the parent's transform.
        /// </summary>
        public Vector3 position;
        public Vector3 localPosition;
        public Quaternion rotation;
        public Transform parent;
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

        public static Vector3 zero => new Vector3(0, 0, 0);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public class Collider : Component
    {
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
    }

    // Prints what it plays, since nothing here makes a sound.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play() => Console.WriteLine(gameObject.name + ": Play " + clip?.name);

        public void PlayOneShot(AudioClip clip) => Console.WriteLine(gameObject.name + ": PlayOneShot " + clip?.name);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static bool HasKey(string key) => ints.ContainsKey(key);

        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// The host's side: the loaded objects, scaled time, Invoke timers and coroutines, and the frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> timers = new List<(MonoBehaviour, string, double)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
        internal static double time;

        /// <summary>
        /// Runs one frame that lasts the given seconds: Awake on new behaviours, Start before the first
        /// Update, Update, the due Invoke timers and coroutines, then a scene load asked for in the frame.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Awake();
            foreach (var behaviour in Behaviours().Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator routine)
                    Resume(behaviour, routine);
            }
            foreach (var behaviour in Behaviours().Where(b => b.enabled && !b.destroyed))
                Call(behaviour, "Update");
            foreach (var timer in timers.Where(t => t.at <= time).ToList())
            {
                timers.Remove(timer);
                if (!timer.owner.destroyed)
                    Call(timer.owner, timer.method);
            }
            foreach (var coroutine in coroutines.Where(c => c.at <= time).ToList())
            {
                coroutines.Remove(coroutine);
                if (!coroutine.owner.destroyed)
                    Resume(coroutine.owner, coroutine.routine);
            }
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>
        /// Destroys every object and forgets the scenes, timers and time, as at a fresh start.
        /// </summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            timers.Clear();
            coroutines.Clear();
            time = 0;
            Time.timeScale = 1;
            Application.loadedLevelName = null;
            SceneManagement.SceneManager.Clear();
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        internal static void Awake()
        {
            foreach (var behaviour in Behaviours().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        internal static object Call(MonoBehaviour behaviour, string method, object value = null)
        {
            var info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null)
                return null;
            var arguments = info.GetParameters().Length == 0 ? null : new[] { value };
            return info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }
}

namespace UnityEngine.Serialization
{
    // Keeps the value that a scene stored under the field's old name.
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static string pending;

        /// <summary>
        /// The host registers each scene's builder; its place in this list is the scene's build index.
        /// </summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        // Carried out at the end of the frame.
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            string name = pending;
            pending = null;
            // Clears the unkept objects and sets the level name even when no builder has that name
            // (index -1), while Unity refuses to load a scene missing from the build settings and
            // keeps the current one.
            Engine.objects.Where(o => !o.kept).ToList().ForEach(Object.Destroy);
            Application.loadedLevelName = name;
            int index = scenes.FindIndex(s => s.name == name);
            if (index >= 0)
                scenes[index].build();
            Engine.Awake();
            foreach (var behaviour in Engine.Behaviours())
                Engine.Call(behaviour, "OnLevelWasLoaded", index);
        }

        internal static void Clear()
        {
            scenes.Clear();
            pending = null;
        }
    }
}
