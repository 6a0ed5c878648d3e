// Plain stand-in for part of the Unity engine: the least 2D physics that lets a car drive —
// bodies moved by velocity, hinge joints that keep their distance, circle/box overlap messages, layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Static = 2 }

    public struct LayerMask
    {
        // The layers this game's scripts name.
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            // Only these six layers have names here, so NameToLayer gives -1 for Unity's built-in
            // names such as "Default", which Unity maps to layer 0, and GetMask leaves those
            // layers out.
            names[8] = "Car"; names[9] = "OverCar"; names[10] = "DeathCar"; names[11] = "AIFlingGuide";
            names[12] = "AIReleaseGuide"; names[13] = "AIEarlyReleaseGuide";
        }
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f; // kept only: there is no gravity in this top-down game

        public Rigidbody2D() { Physics2D.bodies.Add(this); }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
        // Approximation: the velocity changes at once by the force (mass 1; Unity spreads it over a step).
        public void AddForce(Vector2 f) { if (bodyType == RigidbodyType2D.Dynamic) velocity += f; }
        internal bool Moves => alive && bodyType != RigidbodyType2D.Static && gameObject.activeInHierarchy;
    }

    public class Rigidbody : Component { }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        protected Collider2D() { Physics2D.colliders.Add(this); }
        public Rigidbody2D attachedRigidbody => gameObject?.GetComponentInParent<Rigidbody2D>(true);
        internal bool Active => alive && m_Enabled && gameObject.activeInHierarchy;
        internal Vector2 Center => transform.TransformPoint(offset);
        [NonSerialized] internal Vector2 worldCenter;
        [NonSerialized] internal float boundingRadius;
        internal abstract void Prepare(); // world shape for this step
        internal abstract bool Overlaps(Circle c);
        internal abstract bool Overlaps(Box b);
        internal abstract bool Overlaps(Collider2D other);
    }

    internal struct Circle { public Vector2 c; public float r; public Circle(Vector2 c, float r) { this.c = c; this.r = r; } }
    internal struct Box { public Vector2 c, ux, uy; public float hx, hy; }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        [NonSerialized] Circle Shape;
        internal override void Prepare() { var s = transform.lossyScale; Shape = new Circle(Center, radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y))); worldCenter = Shape.c; boundingRadius = Shape.r; }
        internal override bool Overlaps(Circle o) { var c = Shape; float r = c.r + o.r; return (c.c - o.c).sqrMagnitude < r * r; }
        internal override bool Overlaps(Box b) => Physics2D.CircleBox(Shape, b);
        internal override bool Overlaps(Collider2D other) => other.Overlaps(Shape);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        [NonSerialized] Box Shape;
        internal override void Prepare()
        {
            var s = transform.lossyScale; var r = transform.rotation;
            Shape = new Box { c = Center, ux = ((Vector2)(r * Vector3.right)).normalized, uy = ((Vector2)(r * Vector3.up)).normalized, hx = size.x * Math.Abs(s.x) / 2f, hy = size.y * Math.Abs(s.y) / 2f };
            worldCenter = Shape.c; boundingRadius = (float)Math.Sqrt(Shape.hx * Shape.hx + Shape.hy * Shape.hy);
        }
        internal override bool Overlaps(Circle c) => Physics2D.CircleBox(c, Shape);
        internal override bool Overlaps(Box b) => Physics2D.BoxBox(Shape, b);
        internal override bool Overlaps(Collider2D other) => other.Overlaps(Shape);
    }

    public abstract class Joint2D : Behaviour
    {
        [NonSerialized] internal bool configured;
        [NonSerialized] internal float distance;
        Rigidbody2D m_ConnectedBody;
        protected Joint2D() { Physics2D.joints.Add(this); }
        public Rigidbody2D connectedBody { get => m_ConnectedBody; set { m_ConnectedBody = value; configured = false; } }
    }

    /// <summary>Keeps the connected body at the distance it had when connected, so it swings round this point.</summary>
    public class HingeJoint2D : Joint2D { }

    public class Collision2D
    {
        internal Collider2D collider;
        public GameObject gameObject => collider?.gameObject;
    }

    public static class Physics2D
    {
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Joint2D> joints = new List<Joint2D>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            var circle = new Circle(point, radius);
            int n = 0;
            foreach (var c in colliders.ToArray())
            {
                if (n >= results.Length) break;
                if (!c.Active || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Prepare();
                if (c.Overlaps(circle)) results[n++] = c;
            }
            return n;
        }

        internal static bool CircleBox(Circle c, Box b)
        {
            var d = c.c - b.c;
            float lx = Mathf.Clamp(Vector2.Dot(d, b.ux), -b.hx, b.hx), ly = Mathf.Clamp(Vector2.Dot(d, b.uy), -b.hy, b.hy);
            var closest = b.c + b.ux * lx + b.uy * ly;
            return (c.c - closest).sqrMagnitude < c.r * c.r;
        }
        internal static bool BoxBox(Box a, Box b)
        {
            var d = b.c - a.c;
            foreach (var ax in new[] { a.ux, a.uy, b.ux, b.uy })
            {
                float ra = a.hx * Math.Abs(Vector2.Dot(a.ux, ax)) + a.hy * Math.Abs(Vector2.Dot(a.uy, ax));
                float rb = b.hx * Math.Abs(Vector2.Dot(b.ux, ax)) + b.hy * Math.Abs(Vector2.Dot(b.uy, ax));
                if (Math.Abs(Vector2.Dot(d, ax)) >= ra + rb) return false;
            }
            return true;
        }

        internal static void Simulate(float dt)
        {
            bodies.RemoveAll(b => !b.alive);
            colliders.RemoveAll(c => !c.alive);
            joints.RemoveAll(j => !j.alive);

            var active = bodies.Where(b => b.Moves).ToList();
            foreach (var b in active) b.angularVelocity *= 1f / (1f + dt * 0.05f); // Unity's default angular drag

            // Only the connected body is constrained, and the pin is the joint object's own
            // position; Unity's HingeJoint2D links anchor points on both bodies and also moves the
            // body the joint sits on.
            var hinges = joints.Where(j => j.alive && j.m_Enabled && j.gameObject.activeInHierarchy && j.connectedBody != null && j.connectedBody.Moves).ToList();
            foreach (var j in hinges)
            {
                var pin = Pin(j); var body = j.connectedBody;
                if (!j.configured) { j.distance = (body.position - pin).magnitude; j.configured = true; }
                var n = (body.position - pin).normalized;
                body.velocity -= n * Vector2.Dot(body.velocity, n);
            }

            foreach (var b in active)
            {
                var t = b.transform;
                if (b.velocity != Vector2.zero) t.position += (Vector3)(b.velocity * dt);
                if (b.angularVelocity != 0f) t.rotation = Quaternion.AngleAxis(b.angularVelocity * dt, Vector3.forward) * t.rotation;
            }

            foreach (var j in hinges)
            {
                var pin = Pin(j); var body = j.connectedBody;
                var n = (body.position - pin).normalized;
                if (n != Vector2.zero) body.position = pin + n * j.distance;
                body.velocity -= n * Vector2.Dot(body.velocity, n);
            }

            // Overlapping colliders are only reported, never pushed apart, whereas Unity resolves
            // contacts between non-trigger colliders so the bodies stop or bounce.
            FindContacts();
        }

        static Vector2 Pin(Joint2D j) => j.transform.position;

        static void FindContacts()
        {
            var cols = colliders.Where(c => c.Active).ToArray();
            foreach (var c in cols) c.Prepare();
            var bodyOf = cols.ToDictionary(c => c, c => c.attachedRigidbody);
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            foreach (var a in cols)
            {
                var ba = bodyOf[a];
                if (ba == null || !ba.Moves) continue;
                foreach (var b in cols)
                {
                    if (a == b) continue;
                    var bb = bodyOf[b];
                    if (bb == ba) continue;
                    bool bMoves = bb != null && bb.Moves;
                    if (bMoves && now.Contains((b, a))) continue;
                    float r = a.boundingRadius + b.boundingRadius;
                    if ((a.worldCenter - b.worldCenter).sqrMagnitude > r * r || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b)) && !contacts.Contains((b, a))) entered.Add((a, b));
                }
            }
            contacts = now;
            // Only Enter messages are sent, so a pair that stays or separates gets nothing; Unity
            // also sends OnCollisionStay2D, OnTriggerStay2D and the matching Exit2D messages.
            foreach (var (a, b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Send(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
        }

        // The message goes to the collider's object and to its rigidbody's object if that is another one.
        static void Send(Collider2D col, string message, object arg)
        {
            if (!col.alive) return;
            var targets = new List<GameObject> { col.gameObject };
            var body = col.attachedRigidbody;
            if (body != null && body.gameObject != col.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (mb.alive && go.activeInHierarchy) Messages.Call(mb, message, true, arg);
        }

        internal static void Clear()
        {
            bodies.Clear(); colliders.Clear(); joints.Clear(); contacts.Clear();
        }
    }
}
