// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): only the members these
// scripts use, and the player loop that runs them. There is no renderer, so screenshots are blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using SkiaSharp;

namespace UnityEngine
{
    /// <summary>
    /// An object of the scene. Every object gets a RectTransform as its transform.
    /// </summary>
    public class GameObject
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf = true;

        public GameObject() { AddComponent<RectTransform>(); }

        public GameObject gameObject => this;

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
                if (component is T found) return found;
            return default;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.GetComponent<Transform>();
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    /// <summary>
    /// Its messages (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable) are found by name and
    /// called by the PlayerLoop; setting enabled calls OnEnable or OnDisable once it is awake.
    /// </summary>
    public class MonoBehaviour : Component
    {
        bool isEnabled = true;
        internal bool awake, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (awake && gameObject.activeSelf) Send(value ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Calls the named message if the behaviour has one; what it throws is logged, as Unity does.
        /// </summary>
        internal void Send(string message)
        {
            try { GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
    }

    /// <summary>
    /// Runs the behaviours of one loaded scene: Awake and OnEnable when it is made, then each frame
    /// Start once, FixedUpdate and Update for every enabled behaviour on an active object.
    /// </summary>
    public class PlayerLoop
    {
        readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        public PlayerLoop(IEnumerable<GameObject> objects)
        {
            foreach (var gameObject in objects)
                foreach (var component in gameObject.components)
                    if (component is MonoBehaviour behaviour) behaviours.Add(behaviour);
            foreach (var behaviour in behaviours)
            {
                behaviour.awake = true;
                behaviour.Send("Awake");
                if (behaviour.enabled) behaviour.Send("OnEnable");
            }
        }

        public void Frame()
        {
            foreach (var behaviour in Running())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            foreach (var behaviour in Running()) behaviour.Send("FixedUpdate");
            foreach (var behaviour in Running()) behaviour.Send("Update");
        }

        List<MonoBehaviour> Running() => behaviours.FindAll(b => b.enabled && b.gameObject.activeSelf);
    }

    public class Canvas : MonoBehaviour { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator *(Vector2 v, float k) => new Vector2(v.x * k, v.y * k);
        public static Vector2 operator *(float k, Vector2 v) => v * k;
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator *(Vector3 v, float k) => new Vector3(v.x * k, v.y * k, v.z * k);
        public static Vector3 operator *(float k, Vector3 v) => v * k;
    }

    /// <summary>
    /// Keeps the Euler angles, in degrees, that it was made from.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Atan(float f) => MathF.Atan(f);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Round(float f) => MathF.Round(f);
        public static float Ceil(float f) => MathF.Ceiling(f);
        public static float Log(float f, float p) => MathF.Log(f, p);
    }

    /// <summary>
    /// Writes to standard error, so that standard output keeps what the screen shows.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>
    /// What the host feeds in: the mouse in pixels and the wheel's notches this frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Time
    {
        public static float deltaTime = 1 / 60f;
    }

    public static class Application
    {
        public static string persistentDataPath = Environment.CurrentDirectory;
    }

    /// <summary>
    /// Public fields to and from JSON through System.Text.Json; objects are made without calling a
    /// constructor, and malformed JSON throws ArgumentException.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { info => { if (info.Kind == JsonTypeInfoKind.Object) info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(info.Type); } }
            }
        };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException(e.Message, e); }
        }
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// Writes a PNG of the screen's size; no renderer stands behind it, so the picture is blank.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            using var bitmap = new SKBitmap(Screen.width, Screen.height);
            using var png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
            File.WriteAllBytes(filename, png.ToArray());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene last asked for, so that the host can show it.
        /// </summary>
        public static string loadedScene;

        public static void LoadScene(string sceneName) { loadedScene = sceneName; }
    }
}
