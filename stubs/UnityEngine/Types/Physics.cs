// Stand-in for UnityEngine (engine): colliders and rigidbodies (state only), Physics.Raycast over box colliders,
// Physics2D's trigger messages from a simple overlap check at the end of each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// These bounds ignore rotation and leave center unscaled, unlike Unity, whose bounds are
        /// the world-space box around the rotated, scaled shape.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + center, Vector3.Scale(size, transform.lossyScale));
    }

    public class Collider2D : Behaviour
    {
        static Collider2D() { PlayerLoop.FrameEnded += Physics2D.Step; }
        public Vector2 offset { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.zero);
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.Scale(size, transform.lossyScale));
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds { get { var s = transform.lossyScale; float d = 2f * radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Bounds(transform.position + (Vector3)offset, new Vector3(d, d, 0)); } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
        // A force applied for one physics step of a unit mass changes the velocity by F * dt.
        public void AddForce(Vector2 force) { if (!isKinematic) velocity += force * Time.fixedDeltaTime; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics
    {
        // Nearest enabled collider whose bounds the ray crosses (slab test).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            // Unlike Unity, a collider that contains the origin is hit at distance 0, and no layer
            // mask or trigger filter applies.
            hit = default;
            float best = maxDistance;
            var dir = direction.normalized;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                var b = c.bounds;
                float tmin = 0f, tmax = best;
                for (int i = 0; i < 3 && tmin <= tmax; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-8f) { if (origin[i] < b.min[i] || origin[i] > b.max[i]) tmax = -1; continue; }
                    float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
                    tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                }
                if (tmin <= tmax && tmin < best) { best = tmin; hit = new RaycastHit { collider = c, distance = tmin, point = origin + dir * tmin }; }
            }
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> s_ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();

        // The project's layer collision matrix (set by the host).
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var k = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) s_ignored.Add(k); else s_ignored.Remove(k);
        }

        // Enabled colliders of different objects whose bounds begin to overlap (x, y) both get OnTriggerEnter2D(other).
        internal static void Step()
        {
            // Unlike Unity, no Rigidbody2D or isTrigger is needed and no Stay or Exit messages are
            // sent. The check runs once at the end of each frame, not each physics step.
            var cs = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var enter = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                {
                    Collider2D a = cs[i], b = cs[j];
                    if (a.gameObject == b.gameObject || s_ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))) continue;
                    Bounds p = a.bounds, q = b.bounds;
                    if (p.min.x > q.max.x || q.min.x > p.max.x || p.min.y > q.max.y || q.min.y > p.max.y) continue;
                    now.Add((a, b));
                    if (!s_touching.Contains((a, b)) && !s_touching.Contains((b, a))) enter.Add((a, b));
                }
            s_touching = now;
            foreach (var (a, b) in enter)
            {
                if (a && b && a.enabled && b.enabled) a.gameObject.SendMessage("OnTriggerEnter2D", b);
                if (a && b && a.enabled && b.enabled) b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
        }
    }
}
