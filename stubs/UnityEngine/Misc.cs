// Stand-in for the Unity engine, written from this project's calls: Debug, PlayerPrefs (in memory), JsonUtility,
// Application, Screen, the inspector attributes, UnityEvent, and the default values Unity's serializer gives
// a script's fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(LogType type, string message, string stackTrace = "")
        {
            if (type == LogType.Log) Console.WriteLine(message);
            else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : "Error: ") + message);
            Application.RaiseLog(message, stackTrace, type);
        }
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost when the process ends or when Engine.Reset calls
        /// DeleteAll, while Unity writes PlayerPrefs to persistent storage.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static void DeleteAll() => values.Clear();
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // System.Text.Json fills public fields and properties but not private fields marked
            // SerializeField, which Unity's JsonUtility fills.
            try { return JsonSerializer.Deserialize(json, type, options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2, IPhonePlayer = 8, Android = 11
    }

    public enum SystemLanguage
    {
        Basque = 2, Catalan = 5, English = 10, Portuguese = 28, Spanish = 34
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string version { get; set; } = "1.0";
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// The URL is only recorded and logged, while Unity hands it to the platform to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void RaiseLog(string message, string stackTrace, LogType type) => logMessageReceived?.Invoke(message, stackTrace, type);

        internal static void ResetState()
        {
            platform = RuntimePlatform.WindowsPlayer;
            systemLanguage = SystemLanguage.English;
            version = "1.0";
            openedURLs.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    // ---------- attributes ----------

    public abstract class PropertyAttribute : Attribute { }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute(float height) { this.height = height; } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    // ---------- the serializer's defaults ----------

    // Unity's serializer never leaves a serialized field null: strings become "", arrays and lists empty,
    // and [Serializable] classes (UnityEvent among them) are created. AddComponent and CreateInstance do the same here.
    internal static class Serialization
    {
        internal static void InitFields(object obj) => Init(obj, 0);

        static void Init(object obj, int depth)
        {
            if (depth > 7) return;
            for (Type t = obj.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly && depth == 0) break;   // the engine's own components
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.FieldType.IsValueType || f.GetValue(obj) != null) continue;
                    object v = DefaultFor(f.FieldType, depth);
                    if (v != null) f.SetValue(obj, v);
                }
            }
        }

        static bool Marked(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
            (t.IsValueType && !t.IsGenericType) || (t.IsClass && Marked(t) && !typeof(Delegate).IsAssignableFrom(t));

        static object DefaultFor(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (typeof(Object).IsAssignableFrom(t)) return null;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType()) ? Array.CreateInstance(t.GetElementType(), 0) : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(t.GetGenericArguments()[0]) ? Activator.CreateInstance(t) : null;
            if (t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && Marked(t) && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object o = Activator.CreateInstance(t, true);
                Init(o, depth + 1);
                return o;
            }
            return null;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        public virtual void RemoveAllListeners() { }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public override void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// Listeners can only be cleared in this stub, while Unity's UnityEvent&lt;T0&gt; also
        /// offers AddListener, RemoveListener and Invoke.
        /// </summary>
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public override void RemoveAllListeners() => listeners.Clear();
    }
}
