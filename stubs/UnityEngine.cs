// A plain stand-in for the Unity engine: only the members that the scripts, host and tests call.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        // Copies the object and its components into the scene and calls Awake.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            GameObject copy = new GameObject("Clone");
            copy.components = original.gameObject.components.ConvertAll(c => (Component)c.MemberwiseClone());
            copy.components.ForEach(c => c.gameObject = copy);
            copy.transform.position = position;
            copy.SendMessage("Awake");
            return copy.GetComponent<T>();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new();

        /// <summary>
        /// The name is dropped here, while Unity keeps it as the object's name.
        /// </summary>
        public GameObject(string name)
        {
            AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => SceneManager.objects.Where(o => o.tag == tag).ToArray();

        // Calls the scripts' private method of that name.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                // Public methods are not found here, and a missing receiver passes silently; Unity
                // also calls public methods and by default reports an error when no component has
                // one.
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, value == null ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public static Vector3 zero;
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => System.Math.Max(a, b);
    }

    public static class Random
    {
        private static System.Random random = new();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed here at 0.1 s per frame, while Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime = 0.1f;
    }

    public enum KeyCode { Space, Escape, X, Joystick1Button0, Joystick1Button1 }

    public static class Input
    {
        // This frame's keys.
        public static HashSet<KeyCode> down = new(), up = new();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    }

    public static class Application
    {
        public static bool quit;

        public static void Quit() => quit = true;
    }

    // Kept in a file of the working folder, read anew on each call.
    public static class PlayerPrefs
    {
        public const string file = "PlayerPrefs.txt";

        private static Dictionary<string, float> Read() => File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1])) : new();

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static float GetFloat(string key) => Read().GetValueOrDefault(key);

        public static void SetFloat(string key, float value)
        {
            Dictionary<string, float> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class AudioClip { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class Sprite
    {
        public Bounds bounds = new Bounds { max = new Vector3(0.5f, 0.5f, 0), size = new Vector3(1, 1, 0) };
    }

    public struct Bounds
    {
        public Vector3 max, size;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public bool isTrigger;
    }

    public class Animator : Component
    {
        private Dictionary<string, bool> bools = new();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Canvas : Component
    {
        public bool enabled = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene's objects, and the scene to load when the frame ends.
        public static List<GameObject> objects = new();
        public static string loading;

        public static void LoadScene(string name) => loading = name;
    }
}
