// Stand-in for DOTween (DG.Tweening): tweens advanced on the player loop, eases, loops, From/relative, kill and complete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// This lacks DOTween's Incremental loop type, so only restart and yoyo loops exist here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// This lacks DOTween's WorldAxisAdd and LocalAxisAdd modes.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }
    public enum Ease
    {
        /// <summary>
        /// DOTween's enum also holds the Flash eases and some internal values, which this stub
        /// lacks.
        /// </summary>
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    static class EaseMath
    {
        // The "in" curve of each family (index 0 = sine ... 8 = bounce); out and in-out are made from it.
        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case 1: case 2: case 3: case 4: return Mathf.Pow(t, family + 1);
                case 5: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
                case 6: return 1f - Mathf.Sqrt(1f - t * t);
                case 7: return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
                case 8: return t * t * (2.70158f * t - 1.70158f);
                default: return 1f - OutBounce(1f - t);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }

        public static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear) return t;
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            int family = ((int)ease - 2) / 3, kind = ((int)ease - 2) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1f - In(family, 1f - t);
            return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
        }
    }

    public abstract class Tween
    {
        internal object target, id;
        internal float duration, delay, position, waited;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool autoKill = true, playing = true, backwards, relative, started, killed;
        internal TweenCallback onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float eased, float t);

        float Total => loops < 0 ? float.PositiveInfinity : duration * loops;

        // Puts the target where the tween is at `position`.
        void Render()
        {
            float t = 1f; int loop = 0;
            if (duration > 0f)
            {
                loop = (int)(position / duration);
                if (loops >= 0 && loop >= loops) loop = loops - 1;
                t = Mathf.Clamp01((position - loop * duration) / duration);
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            Apply(curve != null ? curve.Evaluate(t) : EaseMath.Evaluate(ease, t), t);
        }

        void EnsureStarted() { if (!started) { started = true; Startup(); } }

        internal void Update(float dt)
        {
            if (killed || !playing) return;
            if (target is UnityEngine.Object o && !o) { Kill(); return; }
            if (!backwards && waited < delay) { waited += dt; if (waited < delay) return; dt = waited - delay; }
            EnsureStarted();
            position += backwards ? -dt : dt;
            if (backwards && position <= 0f) { position = 0f; playing = false; }
            bool done = !backwards && position >= Total;
            if (done) position = Total;
            Render();
            if (done) Finish();
        }

        void Finish()
        {
            playing = false;
            onComplete?.Invoke();
            if (autoKill) Kill();
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) { Complete(); if (killed) return; }
            killed = true;
            DOTween.tweens.Remove(this);
        }

        public void Complete()
        {
            if (killed || loops < 0) return;
            EnsureStarted();
            backwards = false; position = Total; waited = delay;
            Render();
            Finish();
        }

        public void Pause() => playing = false;
        public void Restart() { if (killed) return; EnsureStarted(); backwards = false; position = 0f; waited = 0f; Render(); playing = true; }
        public void PlayBackwards() { if (killed) return; EnsureStarted(); backwards = true; playing = position > 0f; }
        public bool IsPlaying() => !killed && playing;
    }

    public class Tweener : Tween
    {
        internal Action startup, from;
        internal Action<float, float> apply;
        internal override void Startup() => startup?.Invoke();
        internal override void Apply(float e, float t) => apply(e, t);

        public Tweener SetEase(Ease ease) { this.ease = ease; curve = null; return this; }
        public Tweener SetEase(AnimationCurve curve) { this.curve = curve; return this; }
        public Tweener SetLoops(int loops, LoopType loopType) { this.loops = loops == 0 ? 1 : loops; this.loopType = loopType; return this; }
        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener SetRelative(bool isRelative = true) { if (!started) relative = isRelative; return this; }
        public Tweener SetAutoKill(bool autoKillOnCompletion = true) { autoKill = autoKillOnCompletion; return this; }
        public Tweener SetId(object id) { this.id = id; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        // Starts from the given end value and goes to the current one (the target jumps there now).
        public Tweener From() { from?.Invoke(); return this; }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        internal class TweenRunner : MonoBehaviour
        {
            void Update() { foreach (var t in tweens.ToArray()) t.Update(Time.deltaTime); }
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (!runner)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]") { hideFlags = HideFlags.HideAndDontSave };
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            tweens.Add(t);
            return t;
        }

        // A tween of any value from its current one to endValue, made through a lerp.
        internal static Tweener To<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            T start = default, end = endValue;
            var tw = new Tweener { target = target, duration = duration };
            bool isFrom = false;
            tw.startup = () =>
            {
                start = getter();
                if (tw.relative) end = add(start, endValue);
                if (isFrom) { var s = start; start = end; end = s; }
            };
            tw.apply = (e, _) => setter(lerp(start, end, e));
            tw.from = () => { isFrom = true; tw.started = true; tw.startup(); setter(start); };
            return Add(tw);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId)) { t.Kill(complete); n++; }
            return n;
        }

        internal static void Complete(object target)
        {
            // This matches by target reference only and returns nothing, whereas DOTween.Complete
            // accepts a target or an id and returns how many tweens it completed.
            foreach (var t in tweens.ToArray()) if (ReferenceEquals(t.target, target)) t.Complete();
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener V3(Transform tr, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            DOTween.To(tr, get, set, end, duration, Vector3.LerpUnclamped, (a, b) => a + b);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) => V3(target, () => target.position, v => target.position = v, endValue, duration);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) => V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        // Euler angles lerped from the current ones; Fast takes the short way round, FastBeyond360 the whole way.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            V3(target, () =>
            {
                var s = target.eulerAngles;
                return mode == RotateMode.FastBeyond360 ? s : new Vector3(endValue.x + Mathf.DeltaAngle(endValue.x, s.x), endValue.y + Mathf.DeltaAngle(endValue.y, s.y), endValue.z + Mathf.DeltaAngle(endValue.z, s.z));
            }, v => target.rotation = Quaternion.Euler(v), endValue, duration);

        // Oscillates around the current scale with a fading swing and returns to it.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = default;
            var tw = new Tweener { target = target, duration = duration, ease = Ease.OutQuad };
            tw.startup = () => start = target.localScale;
            tw.apply = (e, t) =>
            {
                float swing = Mathf.Sin(t * Mathf.PI * (vibrato + 1)) * (1f - t);
                if (swing < 0f) swing *= Mathf.Clamp01(elasticity);
                target.localScale = start + punch * swing;
            };
            return DOTween.Add(tw);
        }

        // Random offsets from the current position, fading out, back at the start when done.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = default, offset = default; int step = -1;
            var tw = new Tweener { target = target, duration = duration, ease = Ease.Linear };
            tw.startup = () => start = target.localPosition;
            tw.apply = (e, t) =>
            {
                int s = Mathf.FloorToInt(e * Mathf.Max(1, vibrato));
                // The randomness argument is never read here, so each offset is uniform per axis,
                // while DOTween uses randomness (0 to 180) to vary each shake's direction.
                if (s != step) { step = s; offset = new Vector3(UnityEngine.Random.Range(-1f, 1f) * strength.x, UnityEngine.Random.Range(-1f, 1f) * strength.y, UnityEngine.Random.Range(-1f, 1f) * strength.z); }
                var p = e >= 1f ? start : start + offset * (fadeOut ? 1f - e : 1f);
                if (snapping) p = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
                target.localPosition = p;
            };
            return DOTween.Add(tw);
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        /// <summary>
        /// This returns nothing, whereas DOTween's DOComplete returns how many tweens it completed.
        /// </summary>
        public static void DOComplete(this Component target) => DOTween.Complete(target);
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.To(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b);
    }
}

namespace DG.Tweening.Core { internal static class NamespaceMark { } }
namespace DG.Tweening.Plugins.Options { internal static class NamespaceMark { } }
