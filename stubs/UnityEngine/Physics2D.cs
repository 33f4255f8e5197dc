// Stand-in for the Unity engine (UnityEngine): plain 2D physics. No gravity and no contact solving:
// dynamic bodies integrate forces into velocity and velocity into their transform, wheel joints keep
// their wheels at their anchors and drive their bodies with the motor, queries test the bounds of
// active colliders, and touching colliders raise the collision and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4,
        FreezePosition = FreezePositionX | FreezePositionY, FreezeAll = FreezePosition | FreezeRotation
    }

    public sealed class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
    }

    public sealed class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints;
        public float mass = 1;
        /// <summary>Linear drag: velocity falls by 1 / (1 + drag * dt) each step.</summary>
        public float drag;
        public float angularDrag = 0.05f;
        public Vector2 velocity;
        public float angularVelocity;

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.rotation.ZAngle; set => transform.rotation = Quaternion.Euler(0, 0, value); }

        public void AddForce(Vector2 force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += force / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// Sets the rotation at once, unlike Unity, which moves the body to that angle during the
        /// next physics update.
        /// </summary>
        public void MoveRotation(float angle) => rotation = angle;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal abstract Vector2 LocalExtents { get; }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 e = new Vector2(LocalExtents.x * Math.Abs(s.x), LocalExtents.y * Math.Abs(s.y));
                float a = transform.rotation.ZAngle * Mathf.Deg2Rad;
                float c = Math.Abs((float)Math.Cos(a)), n = Math.Abs((float)Math.Sin(a));
                return new Bounds(transform.position, new Vector3(c * e.x + n * e.y, n * e.x + c * e.y, 0) * 2);
            }
        }

        internal bool Active => enabled && !destroyed && gameObject.IsLive;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 LocalExtents => size / 2;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// A circle gets square extents here, so its bounds, the overlap and cast queries and the
        /// contact test all treat it as a box that widens when rotated. Unity uses the circle's
        /// real round shape.
        /// </summary>
        internal override Vector2 LocalExtents => new Vector2(radius, radius);
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    public abstract class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public abstract class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
    }

    public sealed class WheelJoint2D : AnchoredJoint2D
    {
        public bool useMotor;
        public JointMotor2D motor;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int AllLayers = -1;
        static readonly HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        static List<T> LiveComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject go in Engine.Objects.ToArray())
                if (go.IsLive)
                    foreach (Component c in go.components)
                        if (c is T t && !c.destroyed) list.Add(t);
            return list;
        }

        /// <summary>One fixed step: joints' motors, integration, wheels to their anchors, then contacts.</summary>
        internal static void Simulate(float dt)
        {
            List<WheelJoint2D> joints = LiveComponents<WheelJoint2D>().Where(j => j.enabled).ToList();
            foreach (Rigidbody2D rb in LiveComponents<Rigidbody2D>())
            {
                if (rb.bodyType == RigidbodyType2D.Static) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    foreach (WheelJoint2D j in joints)
                    {
                        if (!j.useMotor || j.attachedRigidbody != rb) continue;
                        // A negative motor speed rolls the wheel forward: the body moves along its
                        // right axis at the wheel's rim speed.
                        float radius = j.connectedBody != null && j.connectedBody.GetComponent<Collider2D>() is Collider2D wc ? wc.bounds.extents.x : 0.5f;
                        Vector2 along = ((Vector2)rb.transform.right).normalized;
                        float target = -j.motor.motorSpeed * Mathf.Deg2Rad * radius;
                        float current = Vector2.Dot(rb.velocity, along);
                        float step = j.motor.maxMotorTorque / (rb.mass * 200f) * dt;
                        rb.velocity += along * Mathf.Clamp(target - current, -step, step);
                    }
                    rb.velocity *= 1 / (1 + rb.drag * dt);
                    rb.angularVelocity *= 1 / (1 + rb.angularDrag * dt);
                }
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity = new Vector2(0, rb.velocity.y);
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity = new Vector2(rb.velocity.x, 0);
                if ((rb.constraints & RigidbodyConstraints2D.FreezeRotation) != 0) rb.angularVelocity = 0;
                if (rb.velocity != Vector2.zero) rb.position += rb.velocity * dt;
                if (rb.angularVelocity != 0) rb.rotation += rb.angularVelocity * dt;
            }
            foreach (WheelJoint2D j in joints)
            {
                Rigidbody2D body = j.attachedRigidbody;
                if (j.connectedBody == null || body == null || j.connectedBody.bodyType == RigidbodyType2D.Static) continue;
                j.connectedBody.position = body.transform.TransformPoint(j.anchor);
                j.connectedBody.velocity = body.velocity;
            }
            Contacts();
        }

        static bool Moves(Rigidbody2D rb) => rb != null && rb.bodyType != RigidbodyType2D.Static;

        static void Contacts()
        {
            var colliders = LiveComponents<Collider2D>().Where(c => c.enabled)
                .Select(c => (c, b: c.bounds, rb: c.attachedRigidbody)).OrderBy(x => x.b.min.x).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int k = i + 1; k < colliders.Length && colliders[k].b.min.x <= colliders[i].b.max.x; k++)
                {
                    var a = colliders[i];
                    var b = colliders[k];
                    if (a.rb == b.rb && a.rb != null) continue;
                    if (!Moves(a.rb) && !Moves(b.rb)) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    if (!trigger && a.rb?.bodyType != RigidbodyType2D.Dynamic && b.rb?.bodyType != RigidbodyType2D.Dynamic) continue;
                    if (!a.b.Intersects(b.b)) continue;
                    var key = a.c.GetInstanceID() < b.c.GetInstanceID() ? (a.c, b.c) : (b.c, a.c);
                    now.Add(key);
                    if (!_touching.Contains(key)) entered.Add(key);
                }
            var left = _touching.Where(p => !now.Contains(p)).ToList();
            _touching.Clear();
            _touching.UnionWith(now);
            foreach (var (a, b) in entered)
            {
                if (!a.Active || !b.Active) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Vector2 va = a.attachedRigidbody?.velocity ?? Vector2.zero, vb = b.attachedRigidbody?.velocity ?? Vector2.zero;
                    Send(a, "OnCollisionEnter2D", new Collision2D { collider = b, relativeVelocity = va - vb });
                    Send(b, "OnCollisionEnter2D", new Collision2D { collider = a, relativeVelocity = vb - va });
                }
            }
            foreach (var (a, b) in left)
            {
                // Only trigger pairs get an exit message, and no pair gets a stay message, unlike
                // Unity, which also sends OnCollisionExit2D and the Stay messages.
                if (a.destroyed || b.destroyed || !a.isTrigger && !b.isTrigger) continue;
                Send(a, "OnTriggerExit2D", b);
                Send(b, "OnTriggerExit2D", a);
            }
        }

        /// <summary>To the collider's GameObject, and to its body's GameObject when that is another.</summary>
        static void Send(Collider2D to, string message, object arg)
        {
            Engine.Broadcast(to.gameObject, message, arg);
            Rigidbody2D rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) Engine.Broadcast(rb.gameObject, message, arg);
        }

        static IEnumerable<Collider2D> Queryable(int layerMask) =>
            LiveComponents<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = AllLayers)
        {
            foreach (Collider2D c in Queryable(layerMask))
            {
                Bounds b = c.bounds;
                float dx = point.x - Mathf.Clamp(point.x, b.min.x, b.max.x), dy = point.y - Mathf.Clamp(point.y, b.min.y, b.max.y);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        /// <summary>
        /// The circle is swept as a square of side 2 * radius, unlike Unity, which sweeps the round
        /// shape.
        /// </summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = AllLayers) =>
            CastAll(origin, new Vector2(radius, radius), direction, distance, layerMask).FirstOrDefault();

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = AllLayers) =>
            CastAll(origin, new Vector2(radius, radius), direction, distance, layerMask);

        /// <summary>
        /// The angle argument is ignored and the box sweeps unrotated, unlike Unity, which turns
        /// the box by that angle.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = AllLayers) =>
            CastAll(origin, size / 2, direction, distance, layerMask).FirstOrDefault();

        /// <summary>Sweeps a box of half size <paramref name="half"/> along the ray; hits sorted by distance.</summary>
        static RaycastHit2D[] CastAll(Vector2 origin, Vector2 half, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            // An infinite distance is capped at 100000 units here, while Unity sweeps without such
            // a cap.
            if (float.IsInfinity(distance)) distance = 100000;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Queryable(layerMask))
            {
                Bounds b = c.bounds;
                Vector2 min = (Vector2)b.min - half, max = (Vector2)b.max + half;
                float enter = 0, exit = distance;
                Vector2 normal = dir == Vector2.zero ? Vector2.up : -dir;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                    if (Math.Abs(d) < 1e-6f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > enter)
                    {
                        enter = t1;
                        normal = axis == 0 ? new Vector2(-Math.Sign(d), 0) : new Vector2(0, -Math.Sign(d));
                    }
                    exit = Math.Min(exit, t2);
                    miss = enter > exit;
                }
                if (miss) continue;
                hits.Add(new RaycastHit2D
                {
                    collider = c, distance = enter, normal = normal,
                });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
