// Stand-in for Unity's 2D physics: axis-aligned box colliders, Rigidbody2D moved by velocity,
// trigger enter and exit callbacks, the layer collision matrix and BoxCastAll.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [NonSerialized] internal int Id = Physics2D.NextId++;
        [NonSerialized] internal bool Interrupted;

        internal bool Live => enabled && gameObject.activeInHierarchy;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal abstract Rect Box { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public Vector2 offset { get; set; }

        /// <summary>
        /// The box is the axis-aligned bounds of the rotated, scaled collider, so a rotated box
        /// overlaps more than Unity's oriented BoxCollider2D would.
        /// </summary>
        internal override Rect Box
        {
            get
            {
                transform.World(out var position, out var z, out var scale);
                var extent = Transform.Rotate(new Vector3(size.x * scale.x, size.y * scale.y), z);
                var other = Transform.Rotate(new Vector3(size.x * scale.x, -size.y * scale.y), z);
                return new Rect(position + Transform.Rotate(Vector3.Scale(offset, scale), z),
                    new Vector2(Math.Max(Math.Abs(extent.x), Math.Abs(other.x)), Math.Max(Math.Abs(extent.y), Math.Abs(other.y))));
            }
        }
    }

    /// <summary>
    /// A box by its centre and size.
    /// </summary>
    internal struct Rect
    {
        internal Vector2 Min, Max;

        internal Rect(Vector2 center, Vector2 size)
        {
            Min = center - size / 2;
            Max = center + size / 2;
        }

        internal bool Overlaps(Rect other)
        {
            return Min.x < other.Max.x && other.Min.x < Max.x && Min.y < other.Max.y && other.Min.y < Max.y;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public float distance { get; internal set; }
    }

    public static class Physics2D
    {
        internal static int NextId;
        internal static readonly List<Collider2D> Colliders = new List<Collider2D>();
        static readonly HashSet<(Collider2D, Collider2D)> Touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly bool[,] Ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            Ignored[layer1, layer2] = Ignored[layer2, layer1] = ignore;
        }

        internal static void Reset()
        {
            Colliders.Clear();
            Touching.Clear();
            NextId = 0;
            Array.Clear(Ignored, 0, Ignored.Length);
        }

        /// <summary>
        /// Moves the bodies, then reports the trigger pairs that stopped and started overlapping.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            var attached = Colliders.Where(c => c.Live).Select(c => (Collider: c, Body: c.attachedRigidbody)).ToList();
            foreach (var body in attached.Select(b => b.Body).Where(b => b != null).Distinct())
            {
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }
            var live = attached.Select(b => (b.Collider, b.Body, b.Collider.Box)).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in live.Where(a => a.Body != null))
            {
                foreach (var b in live)
                {
                    if (b.Body != a.Body && (b.Body == null || a.Collider.Id < b.Collider.Id)
                        && !Ignored[a.Collider.gameObject.layer, b.Collider.gameObject.layer] && a.Box.Overlaps(b.Box))
                    {
                        now.Add(a.Collider.Id < b.Collider.Id ? (a.Collider, b.Collider) : (b.Collider, a.Collider));
                    }
                }
            }
            var ended = Touching.Where(p => !now.Contains(p) || p.Item1.Interrupted || p.Item2.Interrupted).ToList();
            var started = now.Where(p => !Touching.Contains(p) || p.Item1.Interrupted || p.Item2.Interrupted).ToList();
            Colliders.ForEach(c => c.Interrupted = false);
            Touching.Clear();
            Touching.UnionWith(now);
            // Every overlap is reported as a trigger and bodies pass through each other. Unlike
            // Unity, there is no isTrigger, no OnCollisionEnter2D and no collision response.
            foreach (var (a, b) in ended)
            {
                Send(a, b, "OnTriggerExit2D");
                Send(b, a, "OnTriggerExit2D");
            }
            foreach (var (a, b) in started.OrderBy(p => p.Item1.Id).ThenBy(p => p.Item2.Id))
            {
                Send(a, b, "OnTriggerEnter2D");
                Send(b, a, "OnTriggerEnter2D");
            }
        }

        static void Send(Collider2D to, Collider2D other, string message)
        {
            foreach (var behaviour in to.gameObject.Components.OfType<MonoBehaviour>().ToList())
            {
                if (to.gameObject.activeInHierarchy && behaviour.Send(message, other) is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
        }

        /// <summary>
        /// Every enabled, active collider whose box meets the box swept from origin along direction, nearest first.
        /// </summary>
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance)
        {
            // The angle is ignored and direction is not normalized, so the sweep reaches direction
            // times distance. Unity rotates the box by angle, casts along the normalized direction
            // and also takes a layer mask.
            var start = new Rect(origin, size);
            var end = new Rect(origin + direction * distance, size);
            var swept = new Rect { Min = Vector2.Min(start.Min, end.Min), Max = Vector2.Max(start.Max, end.Max) };
            return Colliders.Where(c => c.Live).Select(c => (Collider: c, Box: c.Box)).Where(c => swept.Overlaps(c.Box))
                .Select(c => new RaycastHit2D { collider = c.Collider, distance = Gap(start, c.Box, direction) })
                .OrderBy(h => h.distance).ToArray();
        }

        static float Gap(Rect from, Rect to, Vector2 direction)
        {
            float gapX = direction.x > 0 ? to.Min.x - from.Max.x : direction.x < 0 ? from.Min.x - to.Max.x : 0;
            float gapY = direction.y > 0 ? to.Min.y - from.Max.y : direction.y < 0 ? from.Min.y - to.Max.y : 0;
            return Math.Max(0, Math.Max(gapX, gapY));
        }
    }
}
