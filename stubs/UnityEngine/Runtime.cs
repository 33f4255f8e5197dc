// Stand-in for the Unity engine (UnityEngine): Time, Input, Debug, Application, PlayerPrefs,
// JsonUtility and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Each frame moves the clock on by 1/60 s.</summary>
        public const float FrameTime = 1 / 60f;
        static float _timeScale = 1;
        public static float timeScale { get => _timeScale; set => _timeScale = Math.Max(0, value); }
        public static float deltaTime => Engine.InFixed ? fixedDeltaTime : FrameTime * _timeScale;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public static class Input
    {
        static int _downFrame = -1, _upFrame = -1;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is tracked, so any other button gives false, unlike Unity, which also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _downFrame == Engine.Frame;
        public static bool GetMouseButtonUp(int button) => button == 0 && _upFrame == Engine.Frame;

        /// <summary>Stand-in only: a press at that screen point, seen in the next frame.</summary>
        public static void PressMouse(Vector3 position) { mousePosition = position; _downFrame = Engine.Frame + 1; }

        /// <summary>Stand-in only: a release at that screen point, seen in the next frame.</summary>
        public static void ReleaseMouse(Vector3 position) { mousePosition = position; _upFrame = Engine.Frame + 1; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    public static class Application
    {
        /// <summary>The folder named by GAME_DATA_DIR, or save/ under the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Writes the address to the console instead of opening it, unlike Unity, which asks the
        /// system to open it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    /// <summary>Kept in playerprefs.json in persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        static string _path;
        static Dictionary<string, object> _values;

        static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (_values == null || path != _path)
                {
                    _path = path;
                    _values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
                        : new Dictionary<string, object>();
                }
                return _values;
            }
        }

        internal static void Forget() => _values = null;
        static void Set(string key, object value) { Values[key] = value; Save(); }
        public static void Save() => File.WriteAllText(_path ?? Path.Combine(Application.persistentDataPath, "playerprefs.json"), JsonConvert.SerializeObject(Values));
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) ? Convert.ToInt32(v) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) ? Convert.ToString(v) : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
    }

    /// <summary>Public and [SerializeField] fields, as Unity's JsonUtility, through Newtonsoft.Json.</summary>
    public static class JsonUtility
    {
        sealed class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
                                    && !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new Fields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj, bool prettyPrint) =>
            JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
    }

    public static class Resources
    {
        static readonly List<(string path, Object asset)> _assets = new List<(string, Object)>();

        /// <summary>Stand-in only: registers an asset under its path in a Resources folder.</summary>
        public static void Register(string path, Object asset) => _assets.Add((path, asset));
        internal static void Clear() => _assets.Clear();

        public static T[] LoadAll<T>(string path) where T : Object =>
            _assets.Where(a => a.path == path || a.path.StartsWith(path + "/")).Select(a => a.asset).OfType<T>().ToArray();

        /// <summary>Every live object of the type, assets and scene objects alike.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var found = new List<T>(Engine.Assets.Where(a => !a.destroyed).OfType<T>());
            foreach (GameObject go in Engine.Objects)
                if (!go.destroyed) found.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
            return found.ToArray();
        }
    }
}
