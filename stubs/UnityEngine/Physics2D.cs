// Stand-in for Unity's 2D physics (UnityEngine): Physics2D queries and the plain fixed-step simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A collider's world shape: a circle (x, y, r) or an axis-aligned box; x0..x1, y0..y1 is its bounding box.
    internal struct Shape2D
    {
        public bool circle;
        public float x, y, r, x0, y0, x1, y1;

        public static Shape2D Circle(float x, float y, float r) =>
            new Shape2D { circle = true, x = x, y = y, r = r, x0 = x - r, y0 = y - r, x1 = x + r, y1 = y + r };
        public static Shape2D Box(float x, float y, float w, float h) =>
            new Shape2D { x = x, y = y, x0 = x - w / 2, y0 = y - h / 2, x1 = x + w / 2, y1 = y + h / 2 };

        public bool Contains(float px, float py)
        {
            if (circle) return (px - x) * (px - x) + (py - y) * (py - y) <= r * r;
            return px >= x0 && px <= x1 && py >= y0 && py <= y1;
        }

        // Strict overlap: shapes that only touch do not overlap.
        public bool Overlaps(Shape2D o)
        {
            if (x0 >= o.x1 || x1 <= o.x0 || y0 >= o.y1 || y1 <= o.y0) return false;
            if (!circle && !o.circle) return true;
            if (circle && o.circle) return (x - o.x) * (x - o.x) + (y - o.y) * (y - o.y) < (r + o.r) * (r + o.r);
            Shape2D c = circle ? this : o, b = circle ? o : this;
            float cx = Math.Clamp(c.x, b.x0, b.x1) - c.x, cy = Math.Clamp(c.y, b.y0, b.y1) - c.y;
            return cx * cx + cy * cy < c.r * c.r;
        }

        // Ray from (ox, oy) along the unit direction (dx, dy) up to max; a ray starting inside hits at 0.
        public bool Ray(float ox, float oy, float dx, float dy, float max, out float t, out float nx, out float ny)
        {
            t = 0; nx = -dx; ny = -dy;
            if (Contains(ox, oy)) return true;
            if (dx == 0 && dy == 0) return false;
            if (circle)
            {
                float fx = ox - x, fy = oy - y, b = fx * dx + fy * dy, disc = b * b - (fx * fx + fy * fy - r * r);
                if (disc < 0) return false;
                t = -b - MathF.Sqrt(disc);
                if (t < 0 || t > max) return false;
                nx = (ox + dx * t - x) / r; ny = (oy + dy * t - y) / r;
                return true;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            if (!Slab(ox, dx, x0, x1, ref tmin, ref tmax, out bool xEnter)) return false;
            if (!Slab(oy, dy, y0, y1, ref tmin, ref tmax, out bool yEnter)) return false;
            if (tmin > tmax || tmin < 0 || tmin > max) return false;
            t = tmin;
            if (yEnter) { nx = 0; ny = dy > 0 ? -1 : 1; } else { nx = dx > 0 ? -1 : 1; ny = 0; }
            return true;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax, out bool entered)
        {
            entered = false;
            if (d == 0) return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            if (a > b) (a, b) = (b, a);
            if (a > tmin) { tmin = a; entered = true; }
            tmax = Math.Min(tmax, b);
            return true;
        }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        // Current contacts: for collisions a = the moving body's collider, b = the blocking one.
        class Pair { public Collider2D a, b; public Rigidbody2D body; public Vector2 v; }
        static List<Pair> contacts = new List<Pair>(), triggers = new List<Pair>();

        // ---- queries (triggers included, disabled colliders skipped) ----

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            var s = Shape2D.Circle(point.x, point.y, radius);
            foreach (var c in Colliders(layerMask)) if (s.Overlaps(c.Shape(0, 0))) return c;
            return null;
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            foreach (var c in Colliders(layerMask)) if (c.Shape(0, 0).Contains(point.x, point.y)) return c;
            return null;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : default;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            float len = direction.magnitude, dx = len > 0 ? direction.x / len : 0, dy = len > 0 ? direction.y / len : 0;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders(layerMask))
                if (c.Shape(0, 0).Ray(origin.x, origin.y, dx, dy, distance, out float t, out float nx, out float ny))
                    hits.Add(new RaycastHit2D { collider = c, distance = t, point = new Vector2(origin.x + dx * t, origin.y + dy * t), normal = new Vector2(nx, ny) });
            hits.Sort((p, q) => p.distance.CompareTo(q.distance));
            return hits.ToArray();
        }

        // ---- simulation, called by the Engine after each FixedUpdate ----

        static bool Dynamic(Rigidbody2D rb) => rb != null && !rb.isKinematic;

        // Per non-kinematic body: v += F/m*step + gravity*gravityScale*step; v *= (1 - drag*step) (the
        // drag ballScript's trajectory preview uses); move by v*step unless one of its solid colliders
        // would then overlap a solid collider with no dynamic body: then v = 0 and it moves only up to
        // where it touches (it stays where it was if it already touches).
        // Then trigger overlaps; then OnCollision*2D / OnTrigger*2D messages.
        public static bool Simulate(float step)
        {
            var live = new List<Collider2D>();
            var bodyOf = new Dictionary<Collider2D, Rigidbody2D>(ReferenceEqualityComparer.Instance);
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled) { live.Add(c); bodyOf[c] = c.attachedRigidbody; }
            bool Solid(Collider2D c) => c != null && !c.isTrigger && bodyOf.ContainsKey(c);

            var newContacts = new List<Pair>();
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Kinematic bodies never move here, and their velocity is left unchanged. In Unity
                // a kinematic Rigidbody2D still moves by its velocity each step, although forces
                // and gravity do not act on it.
                if (body.isKinematic) { body.force = default; continue; }
                float m = body.safeMass, k = Math.Max(0f, 1f - step * body.drag);
                Vector2 g = gravity * body.gravityScale, f = body.force;
                body.force = default;
                var v = new Vector2((body.velocity.x + (f.x / m + g.x) * step) * k, (body.velocity.y + (f.y / m + g.y) * step) * k);
                float dx = v.x * step, dy = v.y * step;
                if (dx == 0 && dy == 0)
                {   // not moving: contacts it still rests on stay
                    body.velocity = v;
                    foreach (var p in contacts)
                        if (p.body == body && Solid(p.a) && bodyOf[p.a] == body && Solid(p.b) && !Dynamic(bodyOf[p.b])) newContacts.Add(p);
                    continue;
                }
                // Only colliders with no dynamic body can block a move, so two dynamic bodies pass
                // through each other here. A hit also sets the whole velocity to zero, with no
                // bounce or sliding. Unity's solver makes dynamic bodies collide with each other
                // too, and applies friction and bounciness.
                var hits = Blocking(body, live, bodyOf, dx, dy, v);
                float f0 = 1f;
                if (hits.Count > 0)
                {   // stop at the last free point along the move (bisection), so it rests against what it hit
                    float lo = 0f, hi = 1f;
                    for (int it = 0; it < 12; it++) { float mid = (lo + hi) / 2; if (Blocking(body, live, bodyOf, dx * mid, dy * mid, v).Count > 0) hi = mid; else lo = mid; }
                    f0 = lo;
                    body.velocity = Vector2.zero;
                    newContacts.AddRange(hits);
                }
                else body.velocity = v;
                if (f0 > 0)
                {
                    var pos = body.transform.position;
                    body.transform.position = new Vector3(pos.x + dx * f0, pos.y + dy * f0, pos.z);
                }
            }

            // 3D bodies (NetworkSpaceshipBullet): move by velocity; OnCollisionEnter when entering a solid Collider2D.
            foreach (var rb3 in Object.FindObjectsOfType<Rigidbody>())
            {
                // Here a 3D Rigidbody moves only by its velocity, with no gravity or drag. Meeting
                // a solid Collider2D sends OnCollisionEnter with a null argument. In Unity, 3D
                // bodies never interact with 2D colliders, and OnCollisionEnter receives a
                // Collision.
                Vector3 p = rb3.transform.position, d = rb3.velocity * step;
                float len = MathF.Sqrt(d.x * d.x + d.y * d.y);
                bool hit = false;
                if (len > 0)
                    foreach (var c in live)
                        if (!c.isTrigger && c.GetComponentInParent<Rigidbody>() != rb3 &&
                            c.Shape(0, 0).Ray(p.x, p.y, d.x / len, d.y / len, len, out float t, out _, out _) && t > 0) hit = true;
                rb3.transform.position = p + d;
                if (hit) rb3.gameObject.SendMessage("OnCollisionEnter", null, SendMessageOptions.DontRequireReceiver);
            }

            // trigger overlaps: a trigger and another collider of another object, at least one with a body
            var shapes = new Shape2D[live.Count];
            for (int i = 0; i < live.Count; i++) shapes[i] = live[i].Shape(0, 0);
            var newTriggers = new List<Pair>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
                    Rigidbody2D ra = bodyOf[a], rb = bodyOf[b];
                    if (ra == null && rb == null || ra == rb) continue;
                    if (shapes[i].Overlaps(shapes[j])) newTriggers.Add(new Pair { a = a, b = b });
                }

            // messages
            var oldContacts = contacts; contacts = newContacts;
            foreach (var p in oldContacts)
                if (!Has(newContacts, p, false) && p.a != null && p.b != null) SendCollision(p, "OnCollisionExit2D", p.body != null ? p.body.velocity : Vector2.zero);
            foreach (var p in newContacts)
                SendCollision(p, Has(oldContacts, p, false) ? "OnCollisionStay2D" : "OnCollisionEnter2D", p.v);

            var oldTriggers = triggers; triggers = newTriggers;
            foreach (var p in oldTriggers)
                if (!Has(newTriggers, p, true) && p.a != null && p.b != null) SendTrigger(p, "OnTriggerExit2D");
            foreach (var p in newTriggers)
                SendTrigger(p, Has(oldTriggers, p, true) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            return true;
        }

        // the pairs (body's solid collider, solid collider with no dynamic body) that would overlap after a shift
        static List<Pair> Blocking(Rigidbody2D body, List<Collider2D> live, Dictionary<Collider2D, Rigidbody2D> bodyOf, float dx, float dy, Vector2 v)
        {
            var hits = new List<Pair>();
            foreach (var a in live)
            {
                if (a.isTrigger || bodyOf[a] != body) continue;
                var sa = a.Shape(dx, dy);
                foreach (var b in live)
                    if (!b.isTrigger && b.gameObject != a.gameObject && !Dynamic(bodyOf[b]) && sa.Overlaps(b.Shape(0, 0)))
                        hits.Add(new Pair { a = a, b = b, body = body, v = v });
            }
            return hits;
        }

        static bool Has(List<Pair> list, Pair p, bool eitherWay)
        {
            foreach (var q in list)
                if (ReferenceEquals(q.a, p.a) && ReferenceEquals(q.b, p.b) || eitherWay && ReferenceEquals(q.a, p.b) && ReferenceEquals(q.b, p.a)) return true;
            return false;
        }

        static void SendCollision(Pair p, string msg, Vector2 va)
        {
            var rbB = p.b != null ? p.b.attachedRigidbody : null;
            Vector2 vb = rbB != null ? rbB.velocity : Vector2.zero;
            // relativeVelocity = the other side's velocity minus the receiver's
            Send(p.a, msg, new Collision2D { collider = p.b, otherCollider = p.a, rigidbody = rbB, otherRigidbody = p.body, relativeVelocity = vb - va });
            Send(p.b, msg, new Collision2D { collider = p.a, otherCollider = p.b, rigidbody = p.body, otherRigidbody = rbB, relativeVelocity = va - vb });
        }

        static void SendTrigger(Pair p, string msg)
        {
            Send(p.a, msg, p.b);
            Send(p.b, msg, p.a);
        }

        // to the collider's object, and to its body's object when that is another one
        static void Send(Collider2D c, string msg, object arg)
        {
            if (c == null || !c.gameObject.activeInHierarchy) return;
            var go = c.gameObject;
            go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
