// A stand-in for the Unity engine (UnityEngine and its Events, UI, Audio and SceneManagement parts), not Unity's code:
// written from this project's callers, with only the members they call. Engine holds what Unity's player does:
// the loaded scene's objects, the player loop on its own clock, and the scenes that the example registers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool quit;
        static double time;
        internal static List<(MonoBehaviour owner, IEnumerator routine, double at)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
        // Lets the seconds pass and runs one frame: Start before a behaviour's first frame, Update, then the coroutines that are due.
        public static void Frame(double seconds)
        {
            time += seconds;
            foreach (var behaviour in objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                behaviour.Call("Update");
            }
            var due = coroutines.FindAll(c => c.at <= time);
            coroutines.RemoveAll(c => c.at <= time);
            foreach (var c in due)
                if (objects.Contains(c.owner.gameObject))
                    Step(c.owner, c.routine);
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Copies only the original's own components other than Transform and ignores the rotation,
        /// unlike Unity, which also clones the children and applies the rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            foreach (var component in original.components.Skip(1))
            {
                var clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            return copy;
        }
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = Instantiate(original, parent.position, Quaternion.identity);
            copy.transform.SetParent(parent);
            return copy;
        }
        /// <summary>
        /// Removes the object at once and leaves its children in the scene, unlike Unity, which
        /// destroys it and its children after the current frame's updates.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (obj == null) return;
            Engine.objects.Remove(obj);
            obj.transform.SetParent(null);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        /// <summary>
        /// Only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        /// <summary>
        /// Doesn't follow the parent, unlike Unity, where moving a parent moves its children.
        /// </summary>
        public Vector3 position;
        public Transform parent { get; private set; }
        List<Transform> children = new List<Transform>();

        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }
        internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Application
    {
        public static void Quit() { Engine.quit = true; }
    }

    public struct Resolution
    {
        public int width, height;
    }

    // The modes of a stand-in display.
    public static class Screen
    {
        public static Resolution[] resolutions = { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 }, new Resolution { width = 2560, height = 1440 } };
        public static Resolution currentResolution = resolutions[1];
        public static bool fullScreen;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level;
        public static int masterTextureLimit;
        public static int antiAliasing;
        /// <summary>
        /// Stores only the index, unlike Unity, which also applies that level's settings such as
        /// anti-aliasing and texture limit.
        /// </summary>
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() => level;
    }

    // Kept in a small file in the working directory, read and written at each call.
    public static class PlayerPrefs
    {
        public const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> Read() => File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        static string Get(string key) => Read().TryGetValue(key, out string value) ? value : "0";
        static void Set(string key, IFormattable value)
        {
            var prefs = Read();
            prefs[key] = value.ToString(null, CultureInfo.InvariantCulture);
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static int GetInt(string key) => int.Parse(Get(key), CultureInfo.InvariantCulture);
        public static float GetFloat(string key) => float.Parse(Get(key), CultureInfo.InvariantCulture);
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;
        public void AddListener(Action call) { calls += call; }
        public void Invoke() { calls?.Invoke(); }
    }

    public class UnityEvent<T>
    {
        Action<T> calls;
        public void AddListener(Action<T> call) { calls += call; }
        public void Invoke(T value) { calls?.Invoke(value); }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    // A control that holds a value and calls its listeners when the value changes.
    public class Selectable<T> : Component
    {
        protected T current;
        public UnityEvent<T> onValueChanged = new UnityEvent<T>();
        protected void Set(T value)
        {
            if (EqualityComparer<T>.Default.Equals(value, current)) return;
            current = value;
            onValueChanged.Invoke(value);
        }
    }

    public class Slider : Selectable<float>
    {
        /// <summary>
        /// No clamping, unlike Unity's Slider, which keeps the value between its minValue and
        /// maxValue.
        /// </summary>
        public float value { get => current; set => Set(value); }
    }

    public class Toggle : Selectable<bool>
    {
        public bool isOn { get => current; set => Set(value); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// Accepts any name and returns true, unlike Unity, which returns false for a parameter the
        /// mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The loaded scene's objects are gone with their coroutines; the example's builder for the name builds the next.
        public static void LoadScene(string sceneName)
        {
            // Swaps the scene at once, unlike Unity, where a LoadScene load completes in the next
            // frame.
            Engine.objects.Clear();
            Engine.coroutines.Clear();
            Engine.scenes[sceneName]();
        }
    }
}
