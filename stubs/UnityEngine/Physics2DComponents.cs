// Stand-in for Unity's 2D physics components (UnityEngine): bodies, colliders, contacts, effectors, joints, materials, 3D Rigidbody.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        [NonSerialized] internal Vector2 force; // Force-mode forces waiting for the next step

        internal float safeMass => Math.Max(mass, 1e-4f);

        // Force: applied over the next fixed step (dv = F/m*step); Impulse: dv = F/m now. Kinematic bodies ignore both.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / safeMass;
            else this.force += force;
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) => AddForce(force, mode);
    }

    // 3D body: only moved by its velocity (no gravity); see Physics2D.Simulate.
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness { get; set; }
        public float friction { get; set; } = 0.4f;
        public PhysicsMaterial2D() { }
        public PhysicsMaterial2D(string name) { this.name = name; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        public Bounds bounds
        {
            get
            {
                var s = Shape(0, 0);
                return new Bounds(new Vector3((s.x0 + s.x1) / 2, (s.y0 + s.y1) / 2, transform.position.z), new Vector3(s.x1 - s.x0, s.y1 - s.y0, 0));
            }
        }

        public bool OverlapPoint(Vector2 point) => Shape(0, 0).Contains(point.x, point.y);

        // World shape, shifted by (dx, dy); offset and size follow lossyScale, rotation is ignored.
        internal Shape2D Shape(float dx, float dy)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            return MakeShape(p.x + offset.x * s.x + dx, p.y + offset.y * s.y + dy, Math.Abs(s.x), Math.Abs(s.y));
        }

        internal virtual Shape2D MakeShape(float cx, float cy, float sx, float sy) => Shape2D.Box(cx, cy, 0, 0);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Shape2D MakeShape(float cx, float cy, float sx, float sy) => Shape2D.Circle(cx, cy, radius * Math.Max(sx, sy));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Shape2D MakeShape(float cx, float cy, float sx, float sy) => Shape2D.Box(cx, cy, size.x * sx, size.y * sy);
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];

        // the polygon as the box of its points' bounds
        internal override Shape2D MakeShape(float cx, float cy, float sx, float sy)
        {
            if (points == null || points.Length == 0) return Shape2D.Box(cx, cy, 0, 0);
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (var q in points) { x0 = Math.Min(x0, q.x); x1 = Math.Max(x1, q.x); y0 = Math.Min(y0, q.y); y1 = Math.Max(y1, q.y); }
            return Shape2D.Box(cx + (x0 + x1) / 2 * sx, cy + (y0 + y1) / 2 * sy, (x1 - x0) * sx, (y1 - y0) * sy);
        }
    }

    // What a receiver of OnCollision*2D gets: collider/rigidbody/gameObject/transform are the other side.
    // Settable so a host or test can build one and deliver it with SendMessage.
    public class Collision2D
    {
        GameObject go;
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
        public Rigidbody2D rigidbody { get; set; }
        public Rigidbody2D otherRigidbody { get; set; }
        public Vector2 relativeVelocity { get; set; }
        public GameObject gameObject
        {
            get => go ?? (collider != null ? collider.gameObject : rigidbody != null ? rigidbody.gameObject : null);
            set => go = value;
        }
        public Transform transform => gameObject != null ? gameObject.transform : null;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    // Effectors only hold their values; no forces are applied.
    public class Effector2D : Behaviour { }

    public class AreaEffector2D : Effector2D
    {
        public float forceMagnitude { get; set; }
        public float forceAngle { get; set; }
    }

    public class PointEffector2D : Effector2D
    {
        public float forceMagnitude { get; set; }
    }

    public class BuoyancyEffector2D : Effector2D
    {
        public float flowMagnitude { get; set; }
    }

    public struct JointAngleLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    // Holds its values; nothing turns it. jointAngle is settable so a host or test can pose it.
    public class HingeJoint2D : Behaviour
    {
        public JointAngleLimits2D limits { get; set; }
        public JointMotor2D motor { get; set; }
        public bool useLimits { get; set; }
        public bool useMotor { get; set; }
        public float jointAngle { get; set; }
    }
}
