// Stand-in for Unity's UnityEngine.Rigidbody2D, ForceMode2D, Collision2D and RaycastHit2D: a body that Physics2D moves
// by its velocity each fixed step (no gravity: the game is top-down; mass 1 unless a prefab sets it, no drag), and what contacts and rays report.
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0 }

    public class Rigidbody2D : Component
    {
        static Rigidbody2D() { Physics2D.Hook(); }

        public float mass = 1f;

        public Vector2 velocity;
        Vector2 pendingForce;

        // Where the last physics step left the body, from which Physics2D holds its next move.
        internal Vector3 lastPosition;
        internal bool placed;

        // A continuous force, applied over the next fixed step.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { pendingForce += force; }

        internal void Move(float dt)
        {
            velocity += pendingForce * (dt / mass);
            pendingForce = Vector2.zero;
            if (velocity.x == 0f && velocity.y == 0f) return;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
            Rigidbody2D rb = other.attachedRigidbody;
            gameObject = rb != null ? rb.gameObject : other.gameObject;
        }

        // The other collider.
        public Collider2D collider { get; }

        // The other body's GameObject (its Rigidbody2D's if it has one, else its collider's).
        public GameObject gameObject { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
}
