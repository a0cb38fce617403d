// Stand-in for the Unity engine's services: Debug (to standard output), Application, PlayerPrefs (a JSON file in the
// data folder), JsonUtility (over Newtonsoft.Json: public and [SerializeField] fields), SystemInfo, Screen, Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Every line logged, for tests to read.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static bool isDebugBuild => true;
        public static event Action<string, LogType> Logged;
        static void Write(string prefix, object message, LogType type)
        {
            var line = prefix + (message?.ToString() ?? "Null");
            lock (Lines) Lines.Add(line);
            Console.Out.WriteLine(line);
            Logged?.Invoke(line, type);
        }
        public static void Log(object message) => Write("", message, LogType.Log);
        /// <summary>
        /// The context object is ignored here, unlike Unity, which uses it to link the console
        /// entry to that object.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message, LogType.Warning);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write("Error: ", message, LogType.Error);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Write("Exception: ", e, LogType.Exception);
        public static void LogException(Exception e, Object context) => LogException(e);
        public static void Assert(bool condition) { if (!condition) Write("Assertion failed", "", LogType.Assert); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Assertion failed: ", message, LogType.Assert); }
        /// <summary>
        /// The DrawLine and DrawRay overloads draw nothing here. Unity draws these lines in the
        /// Scene view.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
        public static void DrawRay(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
        /// <summary>
        /// Break does nothing in this stub. Unity pauses the Editor.
        /// </summary>
        public static void Break() { }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxEditor, Android, IPhonePlayer, WindowsPlayer, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English, Vietnamese, Unknown }

    public static class Application
    {
        /// <summary>The data folder: env GAME_DATA_DIR, default ~/.cardtower (DESIGN.md).</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cardtower");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();
        public static string version { get; set; } = "1.0.0";
        public static string identifier => "com.cardtower.game";
        public static string bundleIdentifier => identifier;
        public static string productName => "CardTower";
        public static string companyName => "";
        public static string unityVersion => "2019.4";
        /// <summary>
        /// The platform is fixed as Android and isEditor is fixed as false. Unity reports the
        /// platform the code is actually running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => true;
        public static bool isFocused => true;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability =>
            Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }
        public static bool HasQuit { get; private set; }
        public static event Action quitting;
        public static event Action<string, string, LogType> logMessageReceived;
        /// <summary>
        /// Quit only sets HasQuit, logs the call and raises quitting. The process keeps running,
        /// unlike a Unity player, which shuts down.
        /// </summary>
        public static void Quit() { HasQuit = true; Debug.Log("[Application] Quit"); quitting?.Invoke(); }
        /// <summary>
        /// The exit code is ignored here. Unity passes it to the operating system as the exit code.
        /// </summary>
        public static void Quit(int code) => Quit();
        /// <summary>
        /// OpenURL only logs the URL in this stub. Unity opens it in the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[Application] OpenURL " + url);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JToken> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, JToken> Values
        {
            get
            {
                if (values != null) return values;
                values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, JToken>() : new Dictionary<string, JToken>();
                return values;
            }
        }
        /// <summary>Forgets the values read so far, so the next access reads the file again (a new start).</summary>
        public static void Reload() { lock (typeof(PlayerPrefs)) values = null; }
        /// <summary>
        /// Every Set, DeleteKey and DeleteAll writes the whole JSON file at once. Unity keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, JToken v) { lock (typeof(PlayerPrefs)) { Values[key] = v; Save(); } }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) { lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out var v) && (v.Type == JTokenType.Float || v.Type == JTokenType.Integer) ? (float)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out var v) && v.Type == JTokenType.String ? (string)v : defaultValue; }
        public static bool HasKey(string key) { lock (typeof(PlayerPrefs)) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (typeof(PlayerPrefs)) { Values.Remove(key); Save(); } }
        public static void DeleteAll() { lock (typeof(PlayerPrefs)) { Values.Clear(); Save(); } }
        public static void Save() { lock (typeof(PlayerPrefs)) File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }
    }

    public static class JsonUtility
    {
        sealed class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                SerializedFields.Fields(objectType).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFields(), ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Include, MissingMemberHandling = MissingMemberHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var o = JsonConvert.DeserializeObject(json, type, settings);
            if (o != null && !type.IsValueType) SerializedFields.FillDefaults(o);
            return o;
        }
        public static void FromJsonOverwrite(string json, object target)
        {
            if (string.IsNullOrEmpty(json)) return;
            JsonConvert.PopulateObject(json, target, settings);
        }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                var path = System.IO.Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(path).Trim();
            }
        }
        public static string deviceModel => "Host";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => "Android OS 10 / API-29";
        public static DeviceType deviceType => DeviceType.Handheld;
        public static int systemMemorySize => 4096;
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight, AutoRotation }
    public struct Resolution { public int width, height; }
    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi => 320;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; }
        public static int sleepTimeout { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        public static Rect safeArea => new Rect(0, 0, width, height);
        /// <summary>
        /// The full argument is ignored, so fullScreen keeps its old value. Unity's SetResolution
        /// also sets the fullscreen mode.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class TouchScreenKeyboard { public static bool hideInput { get; set; } }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public int fingerId; public Vector2 position; public Vector2 deltaPosition; public TouchPhase phase; public int tapCount; }
    public enum KeyCode { None, Escape, Space, Return, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0, Mouse1 }
    /// <summary>Touches and keys come from the host; none are held between its commands.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// No touch is ever reported, and every key, mouse button and axis reads as released or
        /// zero. In Unity these come from the device.
        /// </summary>
        public static int touchCount => 0;
        public static bool multiTouchEnabled { get; set; }
        /// <summary>
        /// Any index returns an empty Touch here, unlike Unity, which throws when the index is out
        /// of range.
        /// </summary>
        public static Touch GetTouch(int i) => default;
        public static bool GetMouseButton(int b) => false;
        public static bool GetMouseButtonDown(int b) => false;
        public static bool GetMouseButtonUp(int b) => false;
        public static bool GetKeyDown(KeyCode k) => false;
        public static bool GetKey(KeyCode k) => false;
        public static bool GetKeyUp(KeyCode k) => false;
        public static float GetAxis(string name) => 0;
    }
}
