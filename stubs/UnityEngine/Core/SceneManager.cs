// Stand-in for UnityEngine.SceneManagement: scenes built by the host's registered builders, loaded through the player loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        static int s_handles;
        internal readonly int handle = ++s_handles;
        internal string name;
        internal int index = -1;
        internal bool loaded, valid = true;
    }

    public struct Scene
    {
        readonly SceneData m_data;
        internal Scene(SceneData data) { m_data = data; }
        internal SceneData Data => m_data;

        public string name => m_data?.name;
        public int buildIndex => m_data?.index ?? -1;
        public int handle => m_data?.handle ?? 0;
        public bool isLoaded => m_data != null && m_data.loaded;
        public bool IsValid() => m_data != null && m_data.valid;
        public GameObject[] GetRootGameObjects()
        {
            var d = m_data;
            return PlayerLoop.s_objects.Where(g => g.transform.m_parent == null && g.m_scene == d).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.m_data == b.m_data;
        public static bool operator !=(Scene a, Scene b) => a.m_data != b.m_data;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> s_builders = new List<(string, Action)>();
        static readonly List<SceneData> s_loaded = new List<SceneData>();
        static readonly List<(AsyncOperation op, Action run, int frame)> s_pending = new List<(AsyncOperation, Action, int)>();
        static SceneData s_active, s_building, s_dontDestroy;

        internal static SceneData DontDestroy => s_dontDestroy ??= new SceneData { name = "DontDestroyOnLoad", loaded = true };

        internal static void Register(string name, Action build)
        {
            int i = s_builders.FindIndex(b => b.name == name);
            if (i >= 0) s_builders[i] = (name, build);
            else s_builders.Add((name, build));
        }

        internal static void ResetAll()
        {
            s_builders.Clear();
            s_loaded.Clear();
            s_pending.Clear();
            s_active = s_building = s_dontDestroy = null;
        }

        // New objects belong to the scene being built, else the active scene (an untitled one if none is loaded).
        internal static SceneData ForNewObject() => s_building ?? Active;
        static SceneData Active
        {
            get
            {
                if (s_active == null || !s_active.valid)
                {
                    s_active = s_loaded.FirstOrDefault();
                    if (s_active == null) s_loaded.Add(s_active = new SceneData { name = "", loaded = true });
                }
                return s_active;
            }
        }

        public static int sceneCount => s_loaded.Count;
        public static Scene GetActiveScene() => new Scene(Active);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || !s_loaded.Contains(scene.Data)) return false;
            s_active = scene.Data;
            return true;
        }
        public static Scene GetSceneAt(int index) => index >= 0 && index < s_loaded.Count ? new Scene(s_loaded[index]) : default;
        public static Scene GetSceneByName(string name) => new Scene(s_loaded.FirstOrDefault(s => s.name == name));

        /// <summary>
        /// Build indices here follow the order in which builders were registered, in place of
        /// Unity's build settings list. An unknown index becomes a name that no builder has, so its
        /// load only logs an error.
        /// </summary>
        static string NameOf(int index) => index >= 0 && index < s_builders.Count ? s_builders[index].name : "#" + index;

        // Outside a frame (host, tests) a load happens at once; inside one it happens at the start of the next frame, as in Unity.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (PlayerLoop.s_phase == 9) Load(sceneName, mode);
            else Queue(new AsyncOperation(), () => Load(sceneName, mode));
        }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(NameOf(sceneBuildIndex), mode);
        /// <summary>
        /// The whole load runs at the start of a later frame here, with progress going straight
        /// from 0 to 1 (or held at 0.9 while activation is off). Unity can spread a load over
        /// several frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(new AsyncOperation(), () => Load(sceneName, mode));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Queue(new AsyncOperation(), () => Unload(scene.Data));
        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        static AsyncOperation Queue(AsyncOperation op, Action run)
        {
            op.m_done = false;
            op.m_progress = 0f;
            s_pending.Add((op, run, Time.frameCount));
            return op;
        }

        internal static void RunPending()
        {
            foreach (var p in s_pending.ToArray())
            {
                if (p.frame >= Time.frameCount) continue;
                if (!p.op.allowSceneActivation) { p.op.m_progress = 0.9f; continue; }
                s_pending.Remove(p);
                try { p.run(); p.op.Complete(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            int index = s_builders.FindIndex(b => b.name == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single) foreach (var s in s_loaded.ToArray()) Unload(s);
            var data = new SceneData { name = name, index = index };
            s_loaded.Add(data);
            if (mode == LoadSceneMode.Single || s_active == null || !s_active.valid) s_active = data;
            var outer = s_building;
            s_building = data;
            try { PlayerLoop.Build(s_builders[index].build); }
            finally { s_building = outer; data.loaded = true; }
            if (mode == LoadSceneMode.Single) Time.LevelLoaded();
        }

        static void Unload(SceneData data)
        {
            if (data == null || !data.valid) return;
            foreach (var g in new Scene(data).GetRootGameObjects()) g.DestroyNow();
            data.valid = data.loaded = false;
            s_loaded.Remove(data);
            if (s_active == data) s_active = s_loaded.FirstOrDefault();
        }
    }
}
