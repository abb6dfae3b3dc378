// Stand-in for the Unity engine, which can't run here: box colliders, contacts and ray casts,
// with only the members that the game calls. No rigidbody dynamics.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    // An axis-aligned box of the given size round transform.position.
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 min => transform.position - size / 2;
        internal Vector3 max => transform.position + size / 2;

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 lo = min, hi = max, other_lo = other.min, other_hi = other.max;
            for (int i = 0; i < 3; i++)
                if (lo[i] >= other_hi[i] || other_lo[i] >= hi[i])
                    return false;
            return true;
        }
    }

    // Marks a moving body: contacts are reported only where one side has one.
    public class Rigidbody : Component
    {
    }

    public class Collision
    {
        public Collider collider { get; }

        internal Collision(Collider collider)
        {
            this.collider = collider;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        // The nearest solid box that the ray enters or grazes from outside; a box that holds the
        // origin, or runs beside it, is passed over, as in Unity.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (BoxCollider box in Engine.Colliders())
            {
                if (!box.isTrigger && Entry(ray, box, out float distance) && distance < hit.distance)
                    hit = new RaycastHit { collider = box, distance = distance };
            }
            return hit.collider != null;
        }

        private static bool Entry(Ray ray, BoxCollider box, out float distance)
        {
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            Vector3 box_lo = box.min, box_hi = box.max;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = box_lo[i], hi = box_hi[i];
                if (d == 0)
                {
                    if (o < lo || o > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            distance = near;
            return near >= 0 && near <= far;
        }
    }
}
