// Stand-in for UnityEngine (engine): Debug (to standard output), Application, PlayerPrefs (JSON file), Resources (placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// The context object is dropped in every overload here, while Unity keeps it with the log
        /// entry.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.WriteLine("[Exception] " + exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, LinuxPlayer = 13 }

    public static class Application
    {
        public static bool isPlaying => true;
        /// <summary>
        /// These are fixed values here, whereas Unity reports the running platform and the
        /// project's own version and identifier.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string version => "1.0";
        public static string bundleIdentifier => "com.game.slots";
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Both only print a line here; Unity opens the URL, and its Quit ends the application.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);
        public static void Quit() => Console.WriteLine("[Quit]");
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> s_prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Prefs => s_prefs ??= File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }) ?? new Dictionary<string, object>()
            : new Dictionary<string, object>();
        /// <summary>
        /// Every setter rewrites the whole file at once here, whereas Unity holds changes in memory
        /// until Save or quit.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Save(); }

        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs));
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void SetFloat(string key, float value) => Set(key, (double)value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Prefs.TryGetValue(key, out var v) && (v is double || v is long) ? Convert.ToSingle(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }

    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();

        // Art assets are blank placeholders; prefabs (GameObject, components) and data assets are not there (null).
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type t = systemTypeInstance;
            // Prefabs, components, scriptable objects and abstract types always give null here,
            // and LoadAll always gives an empty array, whereas Unity returns the assets present.
            if (t.IsAbstract || t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || typeof(ScriptableObject).IsAssignableFrom(t))
                return null;
            if (s_cache.TryGetValue((path, t), out var o) && o) return o;
            o = (Object)Activator.CreateInstance(t, true);
            o.name = Path.GetFileName(path);
            return s_cache[(path, t)] = o;
        }
        public static Object[] LoadAll(string path) => new Object[0];
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = PlayerLoop.s_objects.Cast<Object>().Concat(PlayerLoop.s_objects.SelectMany(g => g.m_comps))
                .Concat(PlayerLoop.s_assets).Concat(s_cache.Values).Where(o => o && type.IsInstanceOfType(o)).Distinct().ToArray();
            var arr = (Object[])Array.CreateInstance(type, found.Length);
            found.CopyTo(arr, 0);
            return arr;
        }
    }
}
