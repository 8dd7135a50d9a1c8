// Stand-in for Unity's UnityEngine.Collider2D, CircleCollider2D and BoxCollider2D: shapes at their transforms
// that Physics2D tests for overlaps (boxes are axis-aligned: a rotated box counts as its enclosing box).
namespace UnityEngine
{
    // A collider's shape in world space: a circle (center, radius) or an axis-aligned box (center, half size).
    internal struct Shape2D
    {
        public bool circle;
        public Vector2 center;
        public float radius;
        public Vector2 half;
    }

    public class Collider2D : Behaviour
    {
        static Collider2D() { Physics2D.Hook(); }

        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();

        internal bool Live => this != null && isActiveAndEnabled;

        // A bare Collider2D (made for a placeholder that was asked for one) is a unit box.
        internal virtual Vector2 LocalHalfSize => new Vector2(0.5f, 0.5f);
        internal virtual bool IsCircle => false;
        internal virtual float LocalRadius => 0f;

        internal Shape2D WorldShape()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Quaternion r = t.rotation;
            Vector3 c = t.position + r * new Vector3(offset.x * s.x, offset.y * s.y, 0f);
            var shape = new Shape2D { circle = IsCircle, center = new Vector2(c.x, c.y) };
            if (shape.circle)
            {
                shape.radius = LocalRadius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
            else
            {
                Vector2 h = LocalHalfSize;
                Vector3 ax = r * new Vector3(h.x * s.x, 0f, 0f), ay = r * new Vector3(0f, h.y * s.y, 0f);
                shape.half = new Vector2(Mathf.Abs(ax.x) + Mathf.Abs(ay.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y));
            }
            return shape;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool IsCircle => true;
        internal override float LocalRadius => radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 LocalHalfSize => size * 0.5f;
    }
}
