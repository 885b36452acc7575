// Stand-in for Unity's 2D physics, plain: Rigidbody2D, BoxCollider2D and CircleCollider2D as
// axis-aligned boxes, gravity and stopping against solid colliders (no bounce, no rotation),
// trigger and collision messages by name, Physics2D.Linecast/GetRayIntersection and LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float gravityScale = 1f, mass = 1f;
        [NonSerialized] internal Vector2 force;

        /// <summary>Force acts over the next step; Impulse changes the velocity at once. Only Dynamic bodies take forces.</summary>
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
        }
    }

    public class Collider2D : Behaviour
    {
        static int count;
        [NonSerialized] internal readonly int id = ++count;
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Extents(Vector3 scale) { return Vector2.zero; }
        internal Rigidbody2D body { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>The world box: offset and size follow the object's scale, rotation is ignored.</summary>
        internal void Box(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            Vector2 c = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y), e = Extents(s);
            min = c - e;
            max = c + e;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Extents(Vector3 s) { return new Vector2(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y)) / 2; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Extents(Vector3 s) { float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Vector2(r, r); }
    }

    /// <summary>The other side of a contact; gameObject is the other body's object if it has one, as in Unity.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject { get; }
        internal Collision2D(Collider2D other)
        {
            collider = other;
            Rigidbody2D b = other.body;
            gameObject = b != null ? b.gameObject : other.gameObject;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        /// <summary>Built-in layers keep Unity's numbers; any other name gets the next free number from 8 on.</summary>
        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for a name that is not a layer set up in the project, while this
            // stub adds the name, so a lookup never fails: after the built-ins, whose highest
            // number is 5, the first new name gets Math.Max(8, 6) = 8 and the next gets 9.
            if (!layers.TryGetValue(layerName, out int n)) layers[layerName] = n = Math.Max(8, layers.Values.Max() + 1);
            return n;
        }
    }

    public static class Physics2D
    {
        const int DefaultRaycastLayers = ~(1 << 2); // all but "Ignore Raycast"
        const float Touch = 0.01f, Slop = 1e-4f;
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        // Pairs in contact (lower id first) and whether the contact is a trigger.
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Reset() { contacts.Clear(); }

        static IEnumerable<GameObject> Live() { return Host.objects.Where(g => g.inScene && g.activeInHierarchy).ToArray(); }
        static List<Collider2D> Colliders() { return Live().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList(); }
        static float At(Vector2 v, int axis) { return axis == 0 ? v.x : v.y; }
        static bool Overlap(Vector2 amin, Vector2 amax, Vector2 bmin, Vector2 bmax, float margin)
        {
            return amin.x < bmax.x + margin && bmin.x < amax.x + margin && amin.y < bmax.y + margin && bmin.y < amax.y + margin;
        }

        /// <summary>One fixed step: bodies move (axis by axis, stopping against solid colliders), then contact messages.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider2D> all = Colliders();
            foreach (Rigidbody2D rb in Live().SelectMany(g => g.GetComponents<Rigidbody2D>()).ToArray())
            {
                bool dynamic = rb.bodyType == RigidbodyType2D.Dynamic;
                if (dynamic) rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                rb.force = Vector2.zero;
                if (rb.bodyType == RigidbodyType2D.Static) continue;
                Collider2D[] own = dynamic ? all.Where(c => !c.isTrigger && c.body == rb).ToArray() : new Collider2D[0];
                Collider2D[] others = all.Where(c => !c.isTrigger && c.body != rb).ToArray();
                for (int axis = 0; axis < 2; axis++)
                {
                    float d = At(rb.velocity, axis) * dt;
                    if (d == 0) continue;
                    rb.transform.position += axis == 0 ? new Vector3(d, 0, 0) : new Vector3(0, d, 0);
                    foreach (Collider2D c in own)
                        foreach (Collider2D o in others)
                        {
                            c.Box(out Vector2 min, out Vector2 max);
                            o.Box(out Vector2 omin, out Vector2 omax);
                            if (!Overlap(min, max, omin, omax, -Slop)) continue;
                            float push = d > 0 ? At(omin, axis) - At(max, axis) : At(omax, axis) - At(min, axis);
                            rb.transform.position += axis == 0 ? new Vector3(push, 0, 0) : new Vector3(0, push, 0);
                            if (axis == 0) rb.velocity.x = 0; else rb.velocity.y = 0;
                        }
                }
            }

            // Touching pairs: a trigger needs a non-static body on one side, a collision a dynamic one.
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var shapes = all.Select(c => { c.Box(out Vector2 min, out Vector2 max); return (c, b: c.body, min, max); }).ToArray();
            for (int i = 0; i < shapes.Length; i++)
                for (int j = i + 1; j < shapes.Length; j++)
                {
                    var a = shapes[i]; var b = shapes[j];
                    if (a.c.gameObject == b.c.gameObject || (a.b != null && a.b == b.b)) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    bool moving = a.b != null && a.b.bodyType != RigidbodyType2D.Static || b.b != null && b.b.bodyType != RigidbodyType2D.Static;
                    bool dynamic = a.b != null && a.b.bodyType == RigidbodyType2D.Dynamic || b.b != null && b.b.bodyType == RigidbodyType2D.Dynamic;
                    if (!(trigger ? moving : dynamic) || !Overlap(a.min, a.max, b.min, b.max, Touch)) continue;
                    now[a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c)] = trigger;
                }
            var before = contacts;
            contacts = now;
            foreach (var p in before)
                if (!now.TryGetValue(p.Key, out bool t) || t != p.Value) Send(p.Key, p.Value, "Exit");
            foreach (var p in now)
                Send(p.Key, p.Value, before.TryGetValue(p.Key, out bool t) && t == p.Value ? "Stay" : "Enter");
        }

        static void Send((Collider2D, Collider2D) pair, bool trigger, string phase)
        {
            Notify(pair.Item1, pair.Item2, trigger, phase);
            Notify(pair.Item2, pair.Item1, trigger, phase);
        }

        // To the collider's object and, if elsewhere, its body's object, with the other side as argument.
        static void Notify(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            object arg = trigger ? other : (object)new Collision2D(other);
            Rigidbody2D b = self.body;
            GameObject g = self.gameObject, bg = b != null ? b.gameObject : null;
            if (g.inScene && g.activeInHierarchy) g.SendMessage(message, arg);
            if (bg != null && bg != g && bg.inScene && bg.activeInHierarchy) bg.SendMessage(message, arg);
        }

        /// <summary>The nearest enabled collider on the mask's layers where the given test (distance or NaN) hits.</summary>
        static RaycastHit2D Nearest(int layerMask, Func<Collider2D, Vector2, Vector2, float> hitAt)
        {
            var hit = new RaycastHit2D();
            float best = float.PositiveInfinity;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Box(out Vector2 min, out Vector2 max);
                float t = hitAt(c, min, max);
                if (t < best) { best = t; hit.collider = c; }
            }
            return hit;
        }

        /// <summary>The first collider the segment crosses (one it starts inside counts; triggers count).</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = end - start;
            return Nearest(layerMask, (c, min, max) =>
            {
                float t0 = 0, t1 = 1;
                for (int i = 0; i < 2; i++)
                {
                    float o = At(start, i), v = At(d, i);
                    if (Math.Abs(v) < 1e-9f) { if (o < At(min, i) || o > At(max, i)) return float.NaN; continue; }
                    float a = (At(min, i) - o) / v, b = (At(max, i) - o) / v;
                    t0 = Math.Max(t0, Math.Min(a, b));
                    t1 = Math.Min(t1, Math.Max(a, b));
                }
                return t0 <= t1 ? t0 : float.NaN;
            });
        }

        /// <summary>The nearest collider whose box the ray passes through at the collider's own z.</summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = Mathf.Infinity)
        {
            return Nearest(DefaultRaycastLayers, (c, min, max) =>
            {
                float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
                Vector3 p = ray.origin + ray.direction * t;
                return t >= 0 && t <= distance && p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y ? t : float.NaN;
            });
        }
    }
}
