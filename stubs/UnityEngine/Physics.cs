// Stand-in for the Unity engine (not available here): just what src/ calls, plain.
// Colliders as axis-aligned boxes on x/y; a character controller that only lands on solid tops.
namespace UnityEngine
{
    public class Collider : Component
    {
        internal readonly int i_id = EngineHost.NextId();

        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        internal Vector3 center;
        internal Vector3 size = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// The box around the transform's world position; its center offset turns with the transform.
        /// </summary>
        public override Bounds bounds
        {
            get { return new Bounds(transform.position + transform.rotation * center, size); }
        }
    }

    public class CharacterController : Collider
    {
        internal Vector3 center;
        internal float radius = 0.5f;
        internal float height = 2f;

        public bool isGrounded { get; private set; }

        public bool detectCollisions { get; set; } = true;

        public override Bounds bounds
        {
            get
            {
                float h = height > radius * 2f ? height : radius * 2f;
                return new Bounds(transform.position + center, new Vector3(radius * 2f, h, radius * 2f));
            }
        }

        /// <summary>
        /// Moves by the motion; moving down, it stops on the highest solid top it would pass through.
        /// </summary>
        public void Move(Vector3 motion)
        {
            isGrounded = false;
            Vector3 target = transform.position + motion;
            if (motion.y < 0f)
            {
                Bounds now = bounds;
                float bottom = now.min.y;
                float halfWidth = now.extents.x;
                float best = float.NegativeInfinity;
                foreach (Collider c in EngineHost.Colliders())
                {
                    if (c == this || !EngineHost.Solid(c) || EngineHost.Ignored(this, c))
                        continue;
                    Bounds other = c.bounds;
                    float top = other.max.y;
                    bool overX = target.x + center.x - halfWidth < other.max.x && target.x + center.x + halfWidth > other.min.x;
                    if (overX && bottom >= top - 1e-3f && bottom + motion.y <= top && top > best)
                        best = top;
                }
                if (!float.IsNegativeInfinity(best))
                {
                    target.y = best + (transform.position.y - bottom);
                    isGrounded = true;
                }
            }
            transform.position = target;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public static class Physics
    {
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            EngineHost.Ignore(collider1, collider2, ignore);
        }
    }
}
