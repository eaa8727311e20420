// A plain stand-in for Unity's API, so that this game's scripts run here: 2D colliders, bodies that
// fall and land, overlap queries and trigger messages, with each shape an axis-aligned box or a circle.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 center => (Vector2)transform.position + offset;
        internal abstract Vector2 halfSize { get; }
        internal virtual float round => 0;

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb)
                        return rb;
                return null;
            }
        }

        internal bool Touches(Vector2 c, Vector2 half, float r)
        {
            float dx = Mathf.Max(0, Mathf.Abs(center.x - c.x) - halfSize.x - half.x);
            float dy = Mathf.Max(0, Mathf.Abs(center.y - c.y) - halfSize.y - half.y);
            return dx * dx + dy * dy <= (round + r) * (round + r);
        }

        internal bool Touches(Collider2D other) => Touches(other.center, other.halfSize, other.round);
        internal float bottom => center.y - halfSize.y - round;
        internal float top => center.y + halfSize.y + round;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// The size is used as given: unlike Unity, this stub neither scales it by the transform's
        /// scale nor turns it with the transform's rotation.
        /// </summary>
        internal override Vector2 halfSize => size / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 halfSize => Vector2.zero;
        internal override float round => radius;
    }

    public static class Physics2D
    {
        /// <summary>
        /// A single downward float constant, where Unity's Physics2D.gravity is a settable Vector2
        /// property.
        /// </summary>
        public const float gravity = -9.81f;
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((collider1, collider2));
                ignored.Add((collider2, collider1));
            }
            else
            {
                ignored.Remove((collider1, collider2));
                ignored.Remove((collider2, collider1));
            }
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) => Colliders(layerMask).Where(c => c.Touches(point, Vector2.zero, radius)).ToArray();
        /// <summary>
        /// The angle argument is ignored, so the box stays axis-aligned, unlike Unity, which
        /// rotates the box by it.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) => Colliders(layerMask).FirstOrDefault(c => c.Touches(point, size / 2, 0));

        static IEnumerable<Collider2D> Colliders(int layerMask = ~0) => Engine.objects.ToList()
            .Where(o => (layerMask & 1 << o.layer) != 0).SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.live && !c.destroyed);

        /// <summary>
        /// One fixed step: bodies fall and move, land on the solid colliders they come down onto,
        /// then triggers get Enter, Stay and Exit for the pairs that begin, go on or end touching.
        /// </summary>
        internal static void Simulate(float dt)
        {
            var colliders = Colliders().ToList();
            var bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            foreach (Rigidbody2D rb in Engine.objects.ToList().Select(o => o.GetComponent<Rigidbody2D>()).Where(rb => rb != null && rb.gameObject.activeInHierarchy && rb.bodyType != RigidbodyType2D.Static))
            {
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                    rb.velocity.y += gravity * rb.gravityScale * dt;
                var own = colliders.Where(c => c.gameObject == rb.gameObject && !c.isTrigger).ToList();
                var bottoms = own.ToDictionary(c => c, c => c.bottom);
                rb.transform.position += (Vector3)(rb.velocity * dt);
                if (rb.bodyType != RigidbodyType2D.Dynamic)
                    continue;
                float lift = 0;
                foreach (Collider2D mine in own)
                    foreach (Collider2D other in colliders.Where(o => !o.isTrigger && bodies[o] != rb && !ignored.Contains((mine, o)) && mine.Touches(o)))
                        if (bottoms[mine] >= other.top - 0.05f)
                            lift = Mathf.Max(lift, other.top - mine.bottom);
                if (lift > 0)
                {
                    rb.transform.position += new Vector3(0, lift);
                    rb.velocity.y = Mathf.Max(0, rb.velocity.y);
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Here a trigger pair needs no Rigidbody2D on either side, while Unity sends
                    // trigger messages only when at least one of the two colliders has a
                    // Rigidbody2D attached.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && (bodies[a] == null || bodies[a] != bodies[b]) && a.Touches(b))
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            foreach (var pair in now)
                Contact(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)))
                Contact(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Contact((Collider2D a, Collider2D b) pair, string message)
        {
            Tell(pair.a, pair.b, message);
            Tell(pair.b, pair.a, message);
        }

        static void Tell(Collider2D to, Collider2D other, string message)
        {
            if (!to.destroyed && to.gameObject.activeInHierarchy)
                foreach (Component c in to.gameObject.components.ToList())
                    Engine.Send(c, message, other);
        }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }
    }
}
