// Stand-in for the Unity engine's runtime services in the headless build: Time, Input (set by the host for one
// frame), PlayerPrefs and persistentDataPath in one data folder, Resources, Application, Screen and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        static float levelLoadTime;
        internal static void ResetClock() { time = unscaledTime = deltaTime = unscaledDeltaTime = levelLoadTime = 0; frameCount = 0; timeScale = 1; }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() { levelLoadTime = time; }
    }

    public enum KeyCode { None, Escape, Home, Menu, Space, Return, Backspace, A, D, S, W, UpArrow, DownArrow, LeftArrow, RightArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    /// <summary>Input the host sets for one frame: a tap is a press this frame and a release the next.</summary>
    public static class Input
    {
        static bool down, held, up;
        static int queuedTaps, releaseNext;
        static Vector3 pointer;
        static readonly List<Touch> touchList = new List<Touch>();
        static int queuedTouches, releaseTouches;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), queuedKeys = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get { return pointer; } }
        public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
        public static bool GetMouseButton(int b) { return b == 0 && held; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return false; }
        public static bool GetKey(KeyCode k) { return keysDown.Contains(k); }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int i) { return touchList[i]; }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static bool anyKeyDown { get { return down || keysDown.Count > 0; } }

        /// <summary>A tap at a screen point; the middle of the screen when none is given.</summary>
        public static void Tap(float x, float y) { pointer = new Vector3(x, y, 0); queuedTaps++; }
        public static void Tap() { Tap(Screen.width / 2f, Screen.height / 2f); }
        /// <summary>N fingers touch the screen together this frame and lift next frame.</summary>
        public static void Touches(int n) { queuedTouches = n; }
        public static void Key(KeyCode k) { queuedKeys.Add(k); }

        internal static void Clear()
        {
            down = held = up = false; queuedTaps = releaseNext = queuedTouches = releaseTouches = 0;
            touchList.Clear(); keysDown.Clear(); queuedKeys.Clear();
        }
        internal static void BeginFrame()
        {
            down = up = false;
            touchList.Clear();
            if (releaseNext > 0) { releaseNext = 0; held = false; up = true; }
            else if (queuedTaps > 0) { queuedTaps--; down = held = true; releaseNext = 1; }
            if (releaseTouches > 0)
            {
                for (int i = 0; i < releaseTouches; i++) touchList.Add(new Touch { fingerId = i, position = pointer, phase = TouchPhase.Ended, tapCount = 1 });
                releaseTouches = 0;
            }
            else if (queuedTouches > 0)
            {
                for (int i = 0; i < queuedTouches; i++) touchList.Add(new Touch { fingerId = i, position = pointer, phase = TouchPhase.Began, tapCount = 1 });
                releaseTouches = queuedTouches; queuedTouches = 0;
            }
            keysDown.Clear();
            keysDown.UnionWith(queuedKeys);
            queuedKeys.Clear();
        }
        /// <summary>True while a tap, touch or key is still waiting for its frames.</summary>
        public static bool Pending { get { return queuedTaps > 0 || releaseNext > 0 || queuedTouches > 0 || releaseTouches > 0 || queuedKeys.Count > 0; } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonNode> values = new Dictionary<string, JsonNode>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Load()
        {
            values = new Dictionary<string, JsonNode>();
            if (!File.Exists(FilePath)) return;
            JsonObject o = JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject;
            foreach (KeyValuePair<string, JsonNode> p in o) values[p.Key] = p.Value?.DeepClone();
        }
        public static void Save()
        {
            JsonObject o = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> p in values) o[p.Key] = p.Value?.DeepClone();
            File.WriteAllText(FilePath, o.ToJsonString());
        }
        static void Set(string key, JsonNode v) { values[key] = v; Save(); }
        public static void SetInt(string key, int v) { Set(key, JsonValue.Create(v)); }
        public static void SetFloat(string key, float v) { Set(key, JsonValue.Create(v)); }
        public static void SetString(string key, string v) { Set(key, JsonValue.Create(v ?? "")); }
        public static int GetInt(string key, int def = 0)
        {
            JsonNode v;
            return values.TryGetValue(key, out v) && v is JsonValue j && j.TryGetValue(out int i) ? i : def;
        }
        public static float GetFloat(string key, float def = 0)
        {
            JsonNode v;
            if (values.TryGetValue(key, out v) && v is JsonValue j)
            {
                if (j.TryGetValue(out float f)) return f;
                if (j.TryGetValue(out int i)) return i;
            }
            return def;
        }
        public static string GetString(string key, string def = "")
        {
            JsonNode v;
            return values.TryGetValue(key, out v) && v is JsonValue j && j.TryGetValue(out string s) ? s : def;
        }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (values.Remove(key)) Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer, WindowsEditor, OSXEditor }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English, Chinese, Unknown }

    public static class Application
    {
        public static string persistentDataPath { get; private set; } = Path.GetFullPath(".gamedata");
        public static string temporaryCachePath { get { return persistentDataPath; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static int targetFrameRate { get; set; }
        public static string version { get { return "1.0.0"; } }
        public static string identifier { get { return "com.interlinked.games.slam.dunk"; } }
        public static string productName { get { return "Basketball"; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground { get; set; }
        internal static void SetDataFolder(string folder)
        {
            persistentDataPath = Path.GetFullPath(folder);
            Directory.CreateDirectory(persistentDataPath);
        }
        /// <summary>Opening a store or web page: this build has no browser, so it is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static event Action<string, string, LogType> logMessageReceived;
        internal static void RaiseLog(string msg, string stack, LogType type) { logMessageReceived?.Invoke(msg, stack, type); }
        public static void Quit() { Debug.Log("Application.Quit"); QuitRequested = true; }
        public static bool QuitRequested { get; private set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get { return 320; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "headless-device"; } }
        public static string deviceModel { get { return "headless"; } }
        public static string operatingSystem { get { return "Linux"; } }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Vibrate"); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host prints them, tests may read them.</summary>
        public static Action<string> Sink = Console.WriteLine;
        public static bool isDebugBuild { get { return true; } }
        static void Write(LogType type, string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Sink?.Invoke(prefix + text);
            Application.RaiseLog(text, "", type);
        }
        public static void Log(object message) { Write(LogType.Log, "", message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, "Warning: ", message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, "Error: ", message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Write(LogType.Exception, "Exception: ", e); }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + message); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }

    /// <summary>Data assets read from the Resources folder beside the program; prefabs and art are blank placeholders.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void ClearCache() { cache.Clear(); }
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static string DataFile(string path)
        {
            foreach (string ext in new[] { ".json", ".csv", ".txt", ".bytes", "" })
            {
                string f = Path.Combine(Root, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object o;
            if (cache.TryGetValue(key, out o) && o) return o;
            o = LoadNew(path, type);
            if (o != null) cache[key] = o;
            return o;
        }

        static Object LoadNew(string path, Type type)
        {
            string name = Path.GetFileName(path);
            string file = DataFile(path);
            if (file != null && type == typeof(Object) && Placeholders.IsPrefabFile(file)) type = typeof(GameObject);
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(type)))
            {
                string text = File.ReadAllText(file);
                if (type != typeof(TextAsset) && file.EndsWith(".json"))
                {
                    JsonObject json = JsonNode.Parse(text) as JsonObject;
                    JsonNode typeName;
                    if (json != null && json.TryGetPropertyValue("$type", out typeName))
                        return LoadScriptable(typeName.ToString(), json, name);
                }
                if (type == typeof(Object) || type == typeof(TextAsset)) return new TextAsset(text) { name = name };
            }
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                bool creating = Engine.CreatingAsset;
                Engine.CreatingAsset = true;
                try { return Placeholders.MakeAsset(name, file != null && file.EndsWith(".json") ? JsonNode.Parse(File.ReadAllText(file)) as JsonObject : null); }
                finally { Engine.CreatingAsset = creating; }
            }
            if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Texture2D) || type == typeof(Texture)
                || type == typeof(Material) || type == typeof(Font))
            {
                Object art = (Object)Activator.CreateInstance(type, true);
                art.name = name;
                return art;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = (GameObject)LoadNew(path, typeof(GameObject));
                return go.GetComponent(type);
            }
            return null;
        }

        static Object LoadScriptable(string typeName, JsonObject json, string name)
        {
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(x => x != null);
            if (t == null) { Debug.LogError("Resources: no type " + typeName); return null; }
            ScriptableObject so = ScriptableObject.CreateInstance(t);
            so.name = name;
            JsonUtility.Fill(so, json);
            return so;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static void UnloadUnusedAssets() { }
    }
}
