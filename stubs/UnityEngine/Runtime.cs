// Stand-in for the Unity engine (not the engine): time, input, logging, saved prefs, JSON, the Java
// bridge and the plain components (animation, audio, colliders, renderers) the scripts use.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static double timeD;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float time => (float)timeD;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Counted from the first use of Time, not from the start of the application, and Reset
        /// leaves it running.
        /// </summary>
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

        internal static void Advance()
        {
            frameCount++;
            // Each frame adds exactly timeScale/60 seconds, whatever real time has passed, where
            // Unity measures the length of the frame.
            deltaTime = timeScale / 60f;
            timeD += deltaTime;
        }

        internal static void Reset()
        {
            timeD = 0;
            frameCount = 0;
            deltaTime = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static int touchCount { get; set; }
        public static Vector3 acceleration { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>The host's keyboard: a key going down is seen by GetKeyDown for one frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key))
            {
                down.Add(key);
            }
            if (!pressed)
            {
                held.Remove(key);
            }
        }

        internal static void EndFrame() => down.Clear();

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            touchCount = 0;
            acceleration = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and the process keeps running, unlike Unity's player, which exits.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Handheld
    {
        public static void Vibrate() => Engine.Record("vibrate");
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; } = Convert.ToHexString(
            SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    /// <summary>Kept in memory and written by Save to the JSON file that <see cref="path"/> names.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        public static string path { get; set; } = "playerprefs.json";

        private static Dictionary<string, string> Values => values ??= File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
            : new Dictionary<string, string>();

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetString(string key, string value) => Values[key] = value;

        /// <summary>
        /// Only this writes the file; Unity also saves prefs when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Values));

        public static void DeleteAll() => Values.Clear();

        /// <summary>Drops what is in memory, so the next read loads the file again, as a new start does.</summary>
        public static void Reload() => values = null;
    }

    /// <summary>Public and [SerializeField] fields only, through System.Text.Json.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        private static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            // Fields of a nested class type are written whether or not that class is
            // [Serializable], where Unity's JsonUtility skips those that are not.
            info.Properties.Clear();
            foreach (FieldInfo f in Serialization.Fields(info.Type))
            {
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        /// <summary>As the engine's, it makes no new engine objects: those are read with FromJsonOverwrite.</summary>
        public static T FromJson<T>(string json) => typeof(Object).IsAssignableFrom(typeof(T))
            ? throw new ArgumentException($"Cannot deserialize JSON to new instances of type '{typeof(T).Name}.'")
            : JsonSerializer.Deserialize<T>(json, options);

        /// <summary>Sets the serialized fields that the JSON holds; the others keep their values.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            foreach (FieldInfo f in Serialization.Fields(objectToOverwrite.GetType()))
            {
                if (document.RootElement.TryGetProperty(f.Name, out JsonElement value))
                {
                    f.SetValue(objectToOverwrite, value.Deserialize(f.FieldType, options));
                }
            }
        }
    }

    public class ScriptableObject : Object { }

    public class AndroidJavaObject { }

    /// <summary>Finds a loaded .NET type of the Java class's full name and calls its static methods.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
                ?? throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => (T)Call(methodName, args);

        private object Call(string methodName, object[] args) =>
            type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static, args.Select(a => a.GetType()).ToArray()).Invoke(null, args);
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>Clips are blank art: each plays for a fixed short time of game time, then stops.</summary>
    public class Animation : Behaviour
    {
        public const float ClipLength = 0.5f;
        private string clip;
        private double end;

        public bool isPlaying => clip != null && Time.timeD < end;

        public bool Play(string animation)
        {
            clip = animation;
            end = Time.timeD + ClipLength;
            // Always true, where Unity returns false for a clip it does not have.
            return true;
        }

        public bool IsPlaying(string name) => isPlaying && clip == name;

        public void Stop(string name)
        {
            if (clip == name)
            {
                clip = null;
            }
        }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: each Play of an enabled, active source is noted for the host's screen.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// Read by nothing here, so a source never starts itself when it is enabled, as Unity's
        /// does.
        /// </summary>
        public bool playOnAwake = true;
        public float volume = 1f;

        /// <summary>
        /// Stays true until Stop or Pause, since clips have no length here; Unity's turns false
        /// when a clip that does not loop ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                isPlaying = true;
                Engine.Record("sound " + (clip == null ? "?" : clip.name));
            }
        }

        public void Stop() => isPlaying = false;

        public void Pause() => isPlaying = false;

        public void UnPause() => isPlaying = clip != null;
    }

    /// <summary>A box of the given size around its object's world position; every collider is a trigger.</summary>
    public class Collider : Component
    {
        /// <summary>
        /// Used as it is, not scaled or turned with the transform, unlike a Unity BoxCollider.
        /// </summary>
        public Vector3 size = Vector3.one;

        internal bool IsLive => !destroyed && gameObject.activeInHierarchy;
    }

    public class Material : Object
    {
        public Color color;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Sprite : Object { }

    public class Canvas : Behaviour { }
}
