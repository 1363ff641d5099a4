// Stand-in for UnityEngine.Collider: the base of the shapes that Physics ray casts test (nothing is simulated).
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // Distance along a unit-length ray to where it enters the shape; false on a miss or when the ray starts inside.
        internal abstract bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal);
    }
}
