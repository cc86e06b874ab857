// Stand-in for Unity: 2D physics, kept plain. Bodies take their forces, drag and velocity once a frame with no gravity;
// colliders are unrotated boxes; overlapping pairs get Enter, Stay and Exit messages, and bodies that meet
// exchange momentum along the line between their centres (no bounce).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public enum RigidbodyConstraints2D
    {
        /// <summary>
        /// Only None exists in this stub, and Step ignores the constraints field; Unity's enum also
        /// has flags that freeze position on either axis and rotation.
        /// </summary>
        None
    }

    public class Rigidbody2D : Component
    {
        float bodyMass = 1f;
        internal Vector2 force;
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public RigidbodyConstraints2D constraints;

        // Unity keeps a 2D body's mass between 0.0001 and 1000000.
        public float mass
        {
            get { return bodyMass; }
            set { bodyMass = Math.Clamp(value, 0.0001f, 1000000f); }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                this.force += force;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Rigidbody2D body;
        internal Vector2 min;
        internal Vector2 max;

        // Finds the body that the collider moves with and its box in the world: size times |lossyScale|.
        internal void Measure()
        {
            body = null;
            for (Transform t = transform; t is not null && body is null; t = t.parent)
            {
                body = t.GetComponent<Rigidbody2D>();
            }
            Vector3 scale = transform.lossyScale;
            Vector2 size = ((BoxCollider2D)this).size;
            Vector2 half = new Vector2(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y)) / 2f;
            min = (Vector2)transform.position - half;
            max = (Vector2)transform.position + half;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        /// <summary>
        /// Unity's BoxCollider2D also has an offset; here the box is always centred on the
        /// transform's position.
        /// </summary>
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
            rigidbody = other.body;
        }

        public Collider2D collider { get; }
        public Rigidbody2D rigidbody { get; }
        public GameObject gameObject => rigidbody is null ? collider.gameObject : rigidbody.gameObject;
        public Transform transform => gameObject.transform;
    }

    /// <summary>
    /// Unity's RaycastHit2D also carries a normal, fraction and rigidbody, and converts to bool as
    /// true on a hit; this one has only these three fields and no such conversion.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the project's own from 6.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Charging", "Interactable", "Player" };
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => layerName == "" ? -1 : Array.IndexOf(names, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                mask |= 1 << NameToLayer(layerName);
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static Dictionary<(int, int), (Collider2D, Collider2D)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        /// <summary>
        /// ignore must be given here, while Unity's parameter defaults to true.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity, ~(1 << 2));
        }

        // The nearest collider met within the distance; one holding the origin is met at 0, and a zero direction
        // asks which collider holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Colliders())
            {
                float near = 0f;
                float far = distance;
                if ((layerMask & 1 << c.gameObject.layer) != 0 && Slab(origin.x, d.x, c.min.x, c.max.x, ref near, ref far)
                    && Slab(origin.y, d.y, c.min.y, c.max.y, ref near, ref far) && near < hit.distance)
                {
                    hit = new RaycastHit2D { collider = c, point = origin + d * near, distance = near };
                }
            }
            if (hit.collider is null)
            {
                hit.distance = 0f;
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-6f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction;
            float t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        static List<Collider2D> Colliders()
        {
            List<Collider2D> colliders = Host.All<Collider2D>().FindAll(c => c.enabled);
            colliders.ForEach(c => c.Measure());
            return colliders;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Host.All<Rigidbody2D>())
            {
                body.velocity += body.force / body.mass * dt;
                body.force = Vector2.zero;
                body.velocity *= 1f / (1f + body.drag * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
                body.transform.rotation = Quaternion.Euler(0f, 0f, body.angularVelocity * dt) * body.transform.rotation;
            }
            List<Collider2D> colliders = Colliders();
            var touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i].id < colliders[j].id ? colliders[i] : colliders[j];
                    Collider2D b = ReferenceEquals(a, colliders[i]) ? colliders[j] : colliders[i];
                    if ((a.body is not null || b.body is not null) && !ReferenceEquals(a.body, b.body) && !ignored[a.gameObject.layer, b.gameObject.layer]
                        && a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)
                    {
                        touching[(a.id, b.id)] = (a, b);
                    }
                }
            }
            Dictionary<(int, int), (Collider2D, Collider2D)> before = contacts;
            contacts = touching;
            foreach (KeyValuePair<(int, int), (Collider2D a, Collider2D b)> pair in touching)
            {
                // Momentum is exchanged only on the frame a pair starts touching, and overlapping
                // solid boxes are never pushed apart in this stub, unlike Unity, which keeps
                // non-trigger colliders from interpenetrating.
                if (!before.ContainsKey(pair.Key))
                {
                    Exchange(pair.Value.a, pair.Value.b);
                }
                Notify(pair.Value.a, pair.Value.b, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
            }
            foreach (KeyValuePair<(int, int), (Collider2D a, Collider2D b)> pair in before)
            {
                if (!touching.ContainsKey(pair.Key))
                {
                    Notify(pair.Value.a, pair.Value.b, "Exit");
                }
            }
        }

        // Where two bodies meet and approach, both end with the velocity of their common centre of mass along the line between their centres.
        static void Exchange(Collider2D a, Collider2D b)
        {
            Rigidbody2D ra = a.body;
            Rigidbody2D rb = b.body;
            if (a.isTrigger || b.isTrigger || ra is null || rb is null)
            {
                return;
            }
            Vector2 line = ((Vector2)rb.transform.position - (Vector2)ra.transform.position).normalized;
            float va = Vector2.Dot(ra.velocity, line);
            float vb = Vector2.Dot(rb.velocity, line);
            if (va > vb)
            {
                float common = (ra.mass * va + rb.mass * vb) / (ra.mass + rb.mass);
                ra.velocity += line * (common - va);
                rb.velocity += line * (common - vb);
            }
        }

        static void Notify(Collider2D a, Collider2D b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Host.Send(a.gameObject, "OnTrigger" + phase + "2D", b);
                Host.Send(b.gameObject, "OnTrigger" + phase + "2D", a);
            }
            else
            {
                Host.Send(a.gameObject, "OnCollision" + phase + "2D", new Collision2D(b));
                Host.Send(b.gameObject, "OnCollision" + phase + "2D", new Collision2D(a));
            }
        }

        internal static void Clear()
        {
            Array.Clear(ignored);
            contacts.Clear();
        }
    }
}
