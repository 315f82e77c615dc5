// Stand-in for UnityEngine (engine): the player loop the host steps, Time, Unity messages, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Each frame lasts one FixedStep, 1/60 s by default here. Unity's default fixed timestep
        /// is 0.02 s, and its frame length is measured rather than fixed.
        /// </summary>
        public static float FixedStep = 1f / 60f;
        public static event Action<MonoBehaviour> Awoken;
        public static event Action FrameEnded;

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Component> s_comps = new List<Component>();
        internal static readonly List<ScriptableObject> s_assets = new List<ScriptableObject>();
        internal static readonly List<Coroutine> s_cos = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour mb, string method, float at)> s_invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float at)> s_destroys = new List<(Object, float)>();
        static readonly ConcurrentQueue<Action> s_posted = new ConcurrentQueue<Action>();
        static readonly List<Component> s_pending = new List<Component>();
        internal static int s_defer, s_phase = 9; // 9: outside a frame
        internal static int s_world; // counts Resets: a socket thread of an older world posts nothing into this one

        public static void Post(Action a) => s_posted.Enqueue(a);

        public static void Reset()
        {
            s_defer = 0;
            s_phase = 9;
            s_world++;
            s_pending.Clear();
            foreach (var g in s_objects.Where(g => g.transform.m_parent == null).ToArray()) g.DestroyNow();
            foreach (var so in s_assets.ToArray()) so.DestroyNow();
            s_objects.Clear(); s_comps.Clear(); s_assets.Clear(); s_cos.Clear(); s_invokes.Clear(); s_destroys.Clear();
            while (s_posted.TryDequeue(out _)) { }
            SceneManagement.SceneManager.ResetAll();
            Resources.s_cache.Clear();
            PlayerPrefs.s_prefs = null;
            Time.ResetAll();
        }

        public static void RegisterScene(string name, Action build) => SceneManagement.SceneManager.Register(name, build);

        public static void Build(Action build)
        {
            s_defer++;
            try { build(); }
            finally { EndDefer(); }
        }

        internal static void EndDefer()
        {
            if (--s_defer > 0) return;
            while (s_pending.Count > 0)
            {
                var list = s_pending.ToArray();
                s_pending.Clear();
                foreach (var c in list) { c.m_queued = false; Refresh(c); }
            }
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FixedStep - 1e-4); n > 0; n--) Step();
        }

        public static void Step()
        {
            Time.Advance();
            s_phase = 0;
            for (int n = s_posted.Count; n > 0 && s_posted.TryDequeue(out var a); n--) Guard(a);
            SceneManagement.SceneManager.RunPending();
            s_phase = 1;
            foreach (var c in s_comps.ToArray())
                if (c.m_on && !c.m_started && !c.m_destroyed) { c.m_started = true; Send(c, "Start"); }
            s_phase = 2;
            // FixedUpdate runs exactly once per Step here, whereas Unity runs it zero or more
            // times in a frame to keep pace with elapsed time.
            Call("FixedUpdate");
            RunCoroutines();
            s_phase = 3;
            Call("Update");
            s_phase = 4;
            RunCoroutines();
            s_phase = 5;
            foreach (var iv in s_invokes.ToArray())
            {
                if (iv.at > Time.time) continue;
                s_invokes.Remove(iv);
                if (iv.mb) Send(iv.mb, iv.method);
            }
            s_phase = 6;
            // Objects made during this frame's updates get their Start before LateUpdate (the delayed startup pass).
            foreach (var c in s_comps.ToArray())
                if (c.m_on && !c.m_started && !c.m_destroyed) { c.m_started = true; Send(c, "Start"); }
            Call("LateUpdate");
            // The renderer: every enabled camera's GameObject gets OnPostRender once the frame is drawn.
            foreach (var cam in s_comps.OfType<Camera>().ToArray())
                if (cam.m_on && !cam.m_destroyed)
                    foreach (var c in cam.m_go.m_comps.ToArray())
                        if (c.m_on && !c.m_destroyed) Send(c, "OnPostRender");
            s_phase = 7;
            RunCoroutines();
            Guard(() => FrameEnded?.Invoke());
            s_phase = 8;
            foreach (var d in s_destroys.ToArray())
            {
                if (d.at > Time.time) continue;
                s_destroys.Remove(d);
                if (d.obj) d.obj.DestroyNow();
            }
            s_phase = 9;
        }

        static void Call(string message)
        {
            foreach (var c in s_comps.ToArray())
                if (c.m_on && c.m_started && !c.m_destroyed) Send(c, message);
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        // Unity messages: any instance method of that name, public or not, on the class or a base.
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static MethodInfo Method(Type type, string name, bool withArg)
        {
            if (s_methods.TryGetValue((type, name, withArg), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= (withArg ? 1 : 0))
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return s_methods[(type, name, withArg)] = m;
        }

        internal static void Send(Object target, string name, object arg = null, bool withArg = false)
        {
            var m = Method(target.GetType(), name, withArg);
            if (m == null) return;
            try
            {
                var r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }

        // Brings a component's Awake / OnEnable / OnDisable state in line with its GameObject and enabled flag.
        internal static void Refresh(Component c)
        {
            if (c.m_destroyed || c is Transform) return;
            if (!c.m_go.activeInHierarchy)
            {
                if (c.m_on) { c.m_on = false; Send(c, "OnDisable"); }
                if (c is MonoBehaviour mb) foreach (var co in s_cos.Where(x => x.m_owner == mb).ToArray()) Finish(co);
                return;
            }
            if (!c.m_awake)
            {
                if (s_defer > 0) { if (!c.m_queued) { c.m_queued = true; s_pending.Add(c); } return; }
                c.m_awake = true;
                Send(c, "Awake");
                if (c is MonoBehaviour b) Guard(() => Awoken?.Invoke(b));
                if (c.m_destroyed || !c.m_go.activeInHierarchy) return;
            }
            if (c.IsEnabled && !c.m_on) { c.m_on = true; Send(c, "OnEnable"); }
            else if (!c.IsEnabled && c.m_on) { c.m_on = false; Send(c, "OnDisable"); }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var g in go.Tree().ToArray())
                foreach (var c in g.m_comps.ToArray()) Refresh(c);
        }

        // Coroutines.
        internal static Coroutine StartCo(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_owner = owner, m_root = routine };
            co.m_stack.Push(routine);
            s_cos.Add(co);
            Advance(co);
            return co;
        }

        internal static void Finish(Coroutine co)
        {
            co.m_done = true;
            s_cos.Remove(co);
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                var top = co.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_done) return;
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator ie) { co.m_stack.Push(ie); continue; }
                if (y is Coroutine c && c.m_done) continue;
                co.m_wait = y;
                co.m_frame = Time.frameCount;
                co.m_phase = s_phase;
                if (y is WaitForSeconds w) co.m_until = Time.time + w.m_seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            bool later = co.m_frame < Time.frameCount;
            switch (co.m_wait)
            {
                case WaitForEndOfFrame _: return s_phase == 7 && (later || co.m_phase < 7);
                case WaitForFixedUpdate _: return s_phase == 2 && (later || co.m_phase < 2);
                case Coroutine c: return s_phase == 4 && c.m_done;
                case AsyncOperation a: return s_phase == 4 && a.isDone;
                case WaitForSeconds _: return s_phase == 4 && later && Time.time >= co.m_until;
                default: return s_phase == 4 && later;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in s_cos.ToArray())
            {
                if (co.m_done) continue;
                if (!co.m_owner || !co.m_owner.m_go.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co)) Advance(co);
            }
        }
    }

    public static class Time
    {
        static float s_levelLoad;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This is the simulated unscaled clock, not wall-clock time as in Unity, so
        /// WaitForSecondsRealtime also waits for stepped frames.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// This has no setter here, unlike Unity, where fixedDeltaTime can be assigned; the step
        /// length comes only from PlayerLoop.FixedStep.
        /// </summary>
        public static float fixedDeltaTime => PlayerLoop.FixedStep;
        public static float timeSinceLevelLoad => time - s_levelLoad;

        internal static void Advance()
        {
            frameCount++;
            // deltaTime is always FixedStep times timeScale here, whereas Unity takes it from the
            // measured duration of the last frame.
            unscaledDeltaTime = PlayerLoop.FixedStep;
            unscaledTime += unscaledDeltaTime;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() => s_levelLoad = time;
        internal static void ResetAll()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = s_levelLoad = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal float m_until;
        internal int m_frame, m_phase;
        internal bool m_done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_seconds;
        float m_until = -1f;
        public WaitForSecondsRealtime(float time) { m_seconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0f) m_until = Time.realtimeSinceStartup + m_seconds;
                if (Time.realtimeSinceStartup < m_until) return true;
                m_until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => m_predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done = true;
        internal float m_progress = 1f;
        public bool isDone => m_done;
        public float progress => m_progress;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            m_done = true;
            m_progress = 1f;
            completed?.Invoke(this);
        }
    }
    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }
    public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }
    public class AssetBundleCreateRequest : AsyncOperation { }
}
