// Stand-in for the engine's (UnityEngine) 2D physics, plain: bodies integrate velocity and gravity
// at the fixed step, colliders are boxes (offset, size, scale; one of no size has no shape), a
// dynamic body is pushed out of solid colliders, and OnTrigger*/OnCollision* Enter/Stay/Exit are
// sent as boxes start, go on and stop overlapping. Layers are named in the order the game first
// asks for them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    [Serializable]
    public struct LayerMask
    {
        private static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>The layer of a name; a name not seen before gets the next free layer.</summary>
        public static int NameToLayer(string layerName)
        {
            // A name not yet in the list gets a new layer here, unlike Unity, which returns -1 for
            // a name that is not a defined layer.
            int index = names.IndexOf(layerName);
            if (index >= 0 || string.IsNullOrEmpty(layerName)) return index;
            names.Add(layerName);
            return names.Count - 1;
        }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public LayerMask layerMask;

        /// <summary>
        /// The layer mask is never checked here, unlike Unity, whose filter also filters by layer
        /// when its useLayerMask flag is set, a flag that this stub does not have.
        /// </summary>
        internal bool Accepts(Collider2D c) => useTriggers || !c.isTrigger;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        [SerializeField] private bool isKinematic;
        [SerializeField] private float mass = 1;
        [NonSerialized] private Vector2? moveTarget;

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        internal bool Dynamic => !isKinematic;

        public void MovePosition(Vector2 target) => moveTarget = target;
        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (!Dynamic) return;
            velocity += (mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime) * (1 / mass);
        }

        internal void Step(float dt)
        {
            if (moveTarget.HasValue)
            {
                position = moveTarget.Value;
                moveTarget = null;
                return;
            }
            if (Dynamic) velocity += Physics2D.gravity * gravityScale * dt;
            if (velocity != Vector2.zero) position += velocity * dt;
        }
    }

    public class Collider : Component
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>() ?? gameObject.GetComponent<Rigidbody2D>();
        internal virtual Vector2 LocalSize => Vector2.zero;
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

        internal Bounds bounds
        {
            get
            {
                // Rotation is ignored, so the box always stays aligned to the world axes, unlike
                // Unity, whose box collider turns with its transform.
                Vector3 s = transform.lossyScale;
                Vector2 size = LocalSize;
                return new Bounds(transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0),
                    new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }

        internal bool Overlaps(Collider2D other) => Physics2D.Overlap(bounds, other.bounds);

        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            int count = 0;
            foreach (Collider2D c in Physics2D.Colliders())
            {
                if (count >= results.Length) break;
                if (c != this && contactFilter.Accepts(c) && Overlaps(c)) results[count++] = c;
            }
            return count;
        }

        public bool IsTouchingLayers(int layerMask) =>
            Live && Physics2D.Colliders().Any(c => c != this && (layerMask & (1 << c.gameObject.layer)) != 0 && Overlaps(c));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 LocalSize => size;
    }

    public static class Physics2D
    {
        /// <summary>How near two boxes count as touching, like the engine's contact offset.</summary>
        internal const float ContactOffset = 0.01f;
        /// <summary>
        /// Gravity is fixed here, unlike Unity, where Physics2D.gravity is a public setting that
        /// can be read and changed at run time.
        /// </summary>
        internal static readonly Vector2 gravity = new Vector2(0, -9.81f);
        private static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        /// <summary>The enabled colliders that have a shape: one scaled or sized to nothing has none.</summary>
        internal static IEnumerable<Collider2D> Colliders() =>
            Runtime.Find<Collider2D>(false).Where(c => c.enabled && c.bounds.size.x > 0 && c.bounds.size.y > 0).ToList();

        internal static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x + ContactOffset && b.min.x < a.max.x + ContactOffset &&
            a.min.y < b.max.y + ContactOffset && b.min.y < a.max.y + ContactOffset;

        internal static void Reset() => contacts.Clear();

        /// <summary>The colliders on the layers of the mask that overlap the box (touching is not overlapping).</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            // The angle argument is ignored, so the box is always aligned to the axes, unlike
            // Unity, which rotates the box by that many degrees.
            Bounds box = new Bounds(point, size);
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).Where(c =>
            {
                Bounds b = c.bounds;
                return box.min.x < b.max.x && b.min.x < box.max.x && box.min.y < b.max.y && b.min.y < box.max.y;
            }).ToArray();
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> colliders = Colliders().ToList();
            foreach (Rigidbody2D body in Runtime.Find<Rigidbody2D>(false).ToList())
            {
                body.Step(dt);
                if (body.Dynamic) PushOut(body, colliders);
            }

            var current = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra is null && rb is null || ReferenceEquals(ra, rb) || !a.Overlaps(b)) continue;
                    // A solid pair is recorded whenever at least one side has a body, even if
                    // neither body is dynamic, unlike Unity, which sends no OnCollision messages
                    // for kinematic-static or kinematic-kinematic pairs unless full kinematic
                    // contacts are turned on.
                    current[(a, b)] = a.isTrigger || b.isTrigger;
                }
            }
            foreach (var pair in current)
            {
                Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, contacts.ContainsKey(pair.Key) ? "Stay" : "Enter");
            }
            foreach (var pair in contacts)
            {
                if (!current.ContainsKey(pair.Key) && !pair.Key.Item1.destroyed && !pair.Key.Item2.destroyed)
                {
                    Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
                }
            }
            contacts.Clear();
            foreach (var pair in current) contacts[pair.Key] = pair.Value;
        }

        private static void Notify(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            Send(a, b, trigger, phase);
            Send(b, a, trigger, phase);
        }

        private static void Send(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self.destroyed || other.destroyed) return;
            object argument = trigger ? other : new Collision2D { collider = other };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Runtime.SendToObject(self.gameObject, message, argument);
            Rigidbody2D body = self.attachedRigidbody;
            if (body is not null && body.gameObject != self.gameObject) Runtime.SendToObject(body.gameObject, message, argument);
        }

        /// <summary>Moves a dynamic body out of the solid colliders it entered, along the shallowest axis.</summary>
        private static void PushOut(Rigidbody2D body, List<Collider2D> colliders)
        {
            foreach (Collider2D own in colliders.Where(c => !c.isTrigger && ReferenceEquals(c.attachedRigidbody, body)))
            {
                foreach (Collider2D other in colliders)
                {
                    if (other.isTrigger || ReferenceEquals(other.attachedRigidbody, body)) continue;
                    Bounds a = own.bounds, b = other.bounds;
                    float dx1 = b.max.x - a.min.x, dx2 = a.max.x - b.min.x, dy1 = b.max.y - a.min.y, dy2 = a.max.y - b.min.y;
                    if (dx1 <= 0 || dx2 <= 0 || dy1 <= 0 || dy2 <= 0) continue;
                    float dx = dx1 < dx2 ? dx1 : -dx2, dy = dy1 < dy2 ? dy1 : -dy2;
                    if (Math.Abs(dx) < Math.Abs(dy))
                    {
                        body.position += new Vector2(dx, 0);
                        if (Math.Sign(body.velocity.x) == -Math.Sign(dx)) body.velocity = new Vector2(0, body.velocity.y);
                    }
                    else
                    {
                        body.position += new Vector2(0, dy);
                        if (Math.Sign(body.velocity.y) == -Math.Sign(dy)) body.velocity = new Vector2(body.velocity.x, 0);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.Tilemaps
{
    /// <summary>A tile map's collider; its tiles are scene data, so it has no shape here.</summary>
    public class TilemapCollider2D : Collider2D
    {
    }
}
