// Stand-in for Unity's UnityEngine.Physics2D: circle/box queries and ray casts with layer masks, and the fixed-step
// simulation that moves Rigidbody2Ds, stops them at solid colliders without a body, and sends trigger and collision
// messages from overlap tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        // Every layer but "Ignore Raycast".
        const int DefaultRaycastLayers = ~(1 << 2);

        static Physics2D() { EngineLoop.PhysicsStepped += Step; }

        // Touching the class runs the static constructor, which hooks the simulation onto the fixed step.
        internal static void Hook() { }

        // ---- queries (triggers included; a ray starting inside a collider hits it at distance 0) ----

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var c in Query(layerMask))
                if (Overlap(new Shape2D { circle = true, center = point, radius = radius }, c.WorldShape())) return c;
            return null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var probe = new Shape2D { circle = true, center = point, radius = radius };
            var found = new List<Collider2D>();
            foreach (var c in Query(layerMask))
                if (Overlap(probe, c.WorldShape())) found.Add(c);
            return found.ToArray();
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            var probe = new Shape2D { circle = true, center = point, radius = radius };
            int n = 0;
            foreach (var c in Query(layerMask))
            {
                if (n >= results.Length) break;
                if (Overlap(probe, c.WorldShape())) results[n++] = c;
            }
            return n;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            if (d.x == 0f && d.y == 0f) return hits.ToArray();
            foreach (var c in Query(layerMask))
            {
                float t = RayDistance(origin, d, c.WorldShape());
                if (t >= 0f && t <= distance) hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, distance = t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static IEnumerable<Collider2D> Query(int layerMask)
        {
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        // ---- geometry ----

        static bool Overlap(Shape2D a, Shape2D b, float eps = 1e-4f)
        {
            if (a.circle && b.circle)
            {
                float r = a.radius + b.radius + eps;
                return (a.center - b.center).sqrMagnitude <= r * r;
            }
            if (!a.circle && !b.circle)
                return Mathf.Abs(a.center.x - b.center.x) <= a.half.x + b.half.x + eps
                    && Mathf.Abs(a.center.y - b.center.y) <= a.half.y + b.half.y + eps;
            Shape2D circle = a.circle ? a : b, box = a.circle ? b : a;
            var nearest = new Vector2(
                Mathf.Clamp(circle.center.x, box.center.x - box.half.x, box.center.x + box.half.x),
                Mathf.Clamp(circle.center.y, box.center.y - box.half.y, box.center.y + box.half.y));
            float rr = circle.radius + eps;
            return (circle.center - nearest).sqrMagnitude <= rr * rr;
        }

        // Distance along the unit direction d at which the ray first meets the shape; 0 if it starts inside, -1 if never.
        static float RayDistance(Vector2 o, Vector2 d, Shape2D s)
        {
            if (s.circle)
            {
                Vector2 m = o - s.center;
                float c = m.sqrMagnitude - s.radius * s.radius;
                if (c <= 0f) return 0f;
                float b = Vector2.Dot(m, d);
                float disc = b * b - c;
                if (b > 0f || disc < 0f) return -1f;
                return -b - (float)Math.Sqrt(disc);
            }
            float tMin = 0f, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = (axis == 0 ? s.center.x - s.half.x : s.center.y - s.half.y);
                float hi = (axis == 0 ? s.center.x + s.half.x : s.center.y + s.half.y);
                if (Math.Abs(da) < 1e-8f)
                {
                    if (oa < lo || oa > hi) return -1f;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return -1f;
            }
            return tMin;
        }

        // ---- simulation ----

        class Contact
        {
            public Collider2D a, b;
            public bool trigger;
        }

        static Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();

        // Solid colliders within this distance touch (Unity's default contact offset), so a body stopped at one collides.
        const float ContactOffset = 0.01f;

        // A body's move since the last step (by its velocity or its transform) stops where its solid colliders would first
        // overlap an enabled solid collider without a body that they did not overlap before.
        static void Hold(Rigidbody2D rb, List<Shape2D> walls)
        {
            Vector3 to = rb.transform.position, from = rb.placed ? rb.lastPosition : to;
            if (from == to) return;
            var own = new List<Shape2D>();
            foreach (var c in rb.GetComponentsInChildren<Collider2D>())
                if (c.Live && !c.isTrigger && c.attachedRigidbody == rb) own.Add(c.WorldShape());
            var ahead = new List<Shape2D>();
            foreach (var w in walls)
                if (!Hits(own, (Vector2)(from - to), w)) ahead.Add(w);
            bool Blocked(float t) { return ahead.Exists(w => Hits(own, (Vector2)(from - to) * (1 - t), w)); }
            if (!Blocked(1)) return;
            float lo = 0, hi = 1;
            for (int k = 0; k < 12; k++)
            {
                float mid = (lo + hi) / 2;
                if (Blocked(mid)) hi = mid; else lo = mid;
            }
            rb.transform.position = Vector3.Lerp(from, to, lo);
        }

        static bool Hits(List<Shape2D> own, Vector2 shift, Shape2D wall)
        {
            foreach (var s in own)
            {
                var moved = s;
                moved.center += shift;
                if (Overlap(moved, wall)) return true;
            }
            return false;
        }

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            // Only colliders without a body are walls, so two bodies pass through each other here
            // instead of pushing each other apart as Unity's dynamic bodies do.
            var walls = new List<Shape2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c.Live && !c.isTrigger && c.attachedRigidbody == null) walls.Add(c.WorldShape());
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (rb == null) continue;
                rb.Move(dt);
                // Only the position is held back. Velocity still points into the wall, whereas
                // Unity's contact solver removes the part of the velocity that drives into the
                // contact.
                Hold(rb, walls);
                rb.lastPosition = rb.transform.position;
                rb.placed = true;
            }

            // Colliders on a body first, so every pair with at least one body is (i, j > i) with i a body collider.
            var colliders = new List<Collider2D>();
            var bodies = new List<Rigidbody2D>();
            var statics = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.Live) continue;
                var rb = c.attachedRigidbody;
                if (rb == null) { statics.Add(c); continue; }
                colliders.Add(c);
                bodies.Add(rb);
            }
            int bodyCount = colliders.Count;
            colliders.AddRange(statics);
            var shapes = new Shape2D[colliders.Count];
            for (int i = 0; i < shapes.Length; i++) shapes[i] = colliders[i].WorldShape();

            var now = new Dictionary<(int, int), Contact>();
            for (int i = 0; i < bodyCount; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (j < bodyCount && bodies[i] == bodies[j]) continue;
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unlike Unity, two solid colliders that touch here are never pushed apart.
                    // Only the messages are sent, and a body that has already reached a wall stays
                    // within the contact offset of it.
                    if (!Overlap(shapes[i], shapes[j], a.isTrigger || b.isTrigger ? 1e-4f : ContactOffset)) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) { var t = a; a = b; b = t; }
                    now[(a.GetInstanceID(), b.GetInstanceID())] = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                }

            var before = contacts;
            contacts = now;
            foreach (var pair in now)
            {
                Contact c = pair.Value;
                if (before.TryGetValue(pair.Key, out var old) && old.trigger == c.trigger) Send(c, "Stay2D");
                else
                {
                    if (old != null) Send(old, "Exit2D");
                    Send(c, "Enter2D");
                }
            }
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key)) Send(pair.Value, "Exit2D");
        }

        static void Send(Contact c, string phase)
        {
            if (c.trigger)
            {
                SendTo(c.a, "OnTrigger" + phase, c.b);
                SendTo(c.b, "OnTrigger" + phase, c.a);
            }
            else
            {
                SendTo(c.a, "OnCollision" + phase, new Collision2D(c.b));
                SendTo(c.b, "OnCollision" + phase, new Collision2D(c.a));
            }
        }

        // To the collider's GameObject and, when the collider sits on a child of its body, the body's GameObject too.
        static void SendTo(Collider2D self, string message, object arg)
        {
            GameObject go = self.gameObject;
            if (go == null || !go.activeInHierarchy) return;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
