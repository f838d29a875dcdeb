// Stand-in for the engine's 2D physics: bodies move by their velocity, boxes give triggers and queries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezeAll = 7 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float mass = 1f;
        public RigidbodyConstraints2D constraints;
        public RigidbodyType2D bodyType;
        public bool simulated = true;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        // As in the engine, a Force push waits for the next physics step; an Impulse is at once.
        // Only a Dynamic body takes either.
        internal Vector2 force;
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Force) this.force += force;
            else if (bodyType == RigidbodyType2D.Dynamic) linearVelocity += force / mass;
        }
    }

    // The 3D body, only as far as PlayerStun uses it: plain state, never moved.
    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Size => new Vector2(1, 1);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider; // null when nothing was hit
        public Vector2 point;
    }

    public static class Physics2D
    {
        const int DefaultRaycastLayers = ~(1 << 2); // every layer but Ignore Raycast

        // Overlapping pairs of the last step, compared as unordered pairs of the same instances.
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
        static readonly List<(Collider2D, Collider2D)> contactOrder = new List<(Collider2D, Collider2D)>();

        internal static void ResetState() { contacts.Clear(); contactOrder.Clear(); }

        // One physics step, after the FixedUpdate messages: move the bodies, then send trigger messages.
        internal static void Step(float dt)
        {
            foreach (var go in Engine.SceneObjects.ToList())
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (var rb in go.GetComponents<Rigidbody2D>())
                {
                    if (rb == null || !rb.simulated || rb.bodyType == RigidbodyType2D.Static) continue;
                    if (rb.bodyType == RigidbodyType2D.Dynamic) rb.linearVelocity += rb.force / rb.mass * dt;
                    rb.force = Vector2.zero;
                    float dx = (rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0 ? 0 : rb.linearVelocity.x * dt;
                    float dy = (rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0 ? 0 : rb.linearVelocity.y * dt;
                    if (dx != 0 || dy != 0) rb.transform.position = rb.transform.position + new Vector3(dx, dy, 0);
                }
            }

            var cols = LiveColliders(~0);
            var now = new List<(Collider2D, Collider2D)>();
            var nowSet = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
            for (int i = 0; i < cols.Count; i++)
            {
                var a = cols[i];
                var boxA = BoxOf(a);
                var rbA = a.GetComponentInParent<Rigidbody2D>();
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    var rbB = b.GetComponentInParent<Rigidbody2D>();
                    if (rbA != null && ReferenceEquals(rbA, rbB)) continue; // parts of one body do not meet
                    if (!boxA.Overlaps(BoxOf(b))) continue;
                    now.Add((a, b));
                    nowSet.Add((a, b));
                }
            }

            foreach (var p in contactOrder.ToList())
                if (!nowSet.Contains(p) && Forget(p)) SendPair(p, "OnTriggerExit2D");
            // A collider turned off by an earlier message of this step meets nothing more, as in the engine.
            foreach (var p in now)
            {
                if (!p.Item1.isActiveAndEnabled || !p.Item2.isActiveAndEnabled) continue;
                bool stay = contacts.Contains(p);
                if (!stay) { contacts.Add(p); contactOrder.Add(p); }
                SendPair(p, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
        }

        // As in the engine, a collider switched off, or on an object going inactive, ends each of its
        // contacts at once: both sides hear OnTriggerExit2D and the pair is forgotten.
        internal static void EndContacts(Func<Collider2D, bool> off)
        {
            foreach (var p in contactOrder.Where(p => off(p.Item1) || off(p.Item2)).ToList())
                if (Forget(p)) SendPair(p, "OnTriggerExit2D");
        }

        static bool Forget((Collider2D, Collider2D) p) { contactOrder.Remove(p); return contacts.Remove(p); }

        // Each side's scripts get the other collider: the collider's object, and the object of its
        // body when that body sits on a parent.
        static void SendPair((Collider2D a, Collider2D b) p, string message)
        {
            SendTo(p.a, message, p.b);
            SendTo(p.b, message, p.a);
        }

        static void SendTo(Collider2D self, string message, Collider2D other)
        {
            if (self == null) return; // destroyed: its scripts are gone
            var go = self.gameObject;
            if (go != null && go.activeInHierarchy) Engine.Send(go, message, other);
            var rb = self.GetComponentInParent<Rigidbody2D>();
            if (rb != null && !ReferenceEquals(rb.gameObject, go) && rb.gameObject.activeInHierarchy)
                Engine.Send(rb.gameObject, message, other);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            var hit = new RaycastHit2D();
            float best = float.MaxValue, dx = end.x - start.x, dy = end.y - start.y;
            foreach (var c in LiveColliders(layerMask))
            {
                var box = BoxOf(c);
                float t0 = 0f, t1 = 1f;
                if (!Slab(start.x, dx, box.x0, box.x1, ref t0, ref t1) || !Slab(start.y, dy, box.y0, box.y1, ref t0, ref t1)) continue;
                if (t0 < best) { best = t0; hit.collider = c; }
            }
            if (hit.collider != null) hit.point = new Vector2(start.x + dx * best, start.y + dy * best);
            return hit;
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            var box = new Box(point.x, point.y, Math.Abs(size.x), Math.Abs(size.y));
            return LiveColliders(layerMask).Where(c => box.Overlaps(BoxOf(c))).ToArray();
        }

        // Clips [t0, t1] to the slab lo..hi along one axis of the segment p + d * t.
        static bool Slab(float p, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (d == 0) return p >= lo && p <= hi;
            float a = (lo - p) / d, b = (hi - p) / d;
            if (a > b) (a, b) = (b, a);
            t0 = Math.Max(t0, a);
            t1 = Math.Min(t1, b);
            return t0 <= t1;
        }

        // Enabled colliders on active objects of the scene, in scene and component order, whose
        // layer is in the mask and whose body (if any) is simulated.
        static List<Collider2D> LiveColliders(int layerMask)
        {
            var list = new List<Collider2D>();
            foreach (var go in Engine.SceneObjects.ToList())
            {
                if (go == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.GetComponents<Collider2D>())
                {
                    if (c == null || !c.enabled) continue;
                    var rb = c.GetComponentInParent<Rigidbody2D>();
                    if (rb != null && !rb.simulated) continue;
                    list.Add(c);
                }
            }
            return list;
        }

        // World box: position + offset * scale, size * |scale|; rotation ignored.
        static Box BoxOf(Collider2D c)
        {
            var t = c.transform;
            Vector3 pos = t.position, s = t.lossyScale;
            Vector2 size = c.Size;
            return new Box(pos.x + c.offset.x * s.x, pos.y + c.offset.y * s.y, Math.Abs(size.x * s.x), Math.Abs(size.y * s.y));
        }

        readonly struct Box
        {
            public readonly float x0, y0, x1, y1;
            public Box(float cx, float cy, float w, float h) { x0 = cx - w / 2; x1 = cx + w / 2; y0 = cy - h / 2; y1 = cy + h / 2; }
            // Touching edges count as overlapping.
            public bool Overlaps(Box o) => x0 <= o.x1 && o.x0 <= x1 && y0 <= o.y1 && o.y0 <= y1;
        }

        sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) p, (Collider2D, Collider2D) q) =>
                (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)) ||
                (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
            public int GetHashCode((Collider2D, Collider2D) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}
