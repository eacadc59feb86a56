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
        /// <summary>
        /// Unity reads a real clock here; this stub returns unscaledTime, so the value moves only
        /// when Advance runs.
        /// </summary>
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

    public enum KeyCode { Escape, Home }
    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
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
        /// <summary>
        /// Only button 0 can report a press here, so any other button is always false, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int i) { return touchList[i]; }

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
        /// <summary>
        /// Every set rewrites the whole file at once, where Unity holds changes in memory until
        /// Save or quit.
        /// </summary>
        static void Set(string key, JsonNode v) { values[key] = v; Save(); }
        public static void SetInt(string key, int v) { Set(key, JsonValue.Create(v)); }
        public static void SetString(string key, string v) { Set(key, JsonValue.Create(v ?? "")); }
        public static int GetInt(string key, int def = 0)
        {
            JsonNode v;
            return values.TryGetValue(key, out v) && v is JsonValue j && j.TryGetValue(out int i) ? i : def;
        }
        public static string GetString(string key, string def = "")
        {
            JsonNode v;
            return values.TryGetValue(key, out v) && v is JsonValue j && j.TryGetValue(out string s) ? s : def;
        }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (values.Remove(key)) Save(); }
    }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath { get; private set; } = Path.GetFullPath(".gamedata");
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// version, identifier and isEditor are fixed values here, where Unity takes them from the
        /// build.
        /// </summary>
        public static string version { get { return "1.0.0"; } }
        public static string identifier { get { return "com.interlinked.games.slam.dunk"; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Settable here so a host can fake being offline; in Unity this property is read-only.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        internal static void SetDataFolder(string folder)
        {
            persistentDataPath = Path.GetFullPath(folder);
            Directory.CreateDirectory(persistentDataPath);
        }
        public static event Action<string, string, LogType> logMessageReceived;
        internal static void RaiseLog(string msg, string stack, LogType type) { logMessageReceived?.Invoke(msg, stack, type); }
        public static bool QuitRequested { get; private set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Both sizes are settable here with portrait defaults; Unity's Screen.width and height are
        /// read-only.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "headless-device"; } }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Vibrate"); }
    }

    /// <summary>
    /// Log is 1 and Exception 2 here; Unity's LogType also has Assert and Warning and numbers Log 3
    /// and Exception 4.
    /// </summary>
    public enum LogType { Error, Log, Exception }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host prints them, tests may read them.</summary>
        public static Action<string> Sink = Console.WriteLine;
        static void Write(LogType type, string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Sink?.Invoke(prefix + text);
            // The stack-trace argument is always empty here, where Unity can pass the trace.
            Application.RaiseLog(text, "", type);
        }
        public static void Log(object message) { Write(LogType.Log, "", message); }
        public static void LogError(object message) { Write(LogType.Error, "Error: ", message); }
        public static void LogException(Exception e) { Write(LogType.Exception, "Exception: ", e); }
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
            // A missing path still gives a blank placeholder prefab for an Object or GameObject
            // request, where Unity gives null.
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                bool creating = Engine.CreatingAsset;
                Engine.CreatingAsset = true;
                try { return Placeholders.MakeAsset(name, file != null && file.EndsWith(".json") ? JsonNode.Parse(File.ReadAllText(file)) as JsonObject : null); }
                finally { Engine.CreatingAsset = creating; }
            }
            // Art types get an empty object named after the path whether or not a file exists,
            // where Unity gives null for a missing one.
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
    }
}
