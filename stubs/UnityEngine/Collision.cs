// Stand-in for UnityEngine.Collision and ContactPoint: what a physics step reports to OnCollisionEnter/Stay/Exit.
// Nothing here simulates contacts, so whoever plays the physics step's part builds them.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector3 point { get; }
        public Vector3 normal { get; }
    }

    public class Collision
    {
        public Collision(Collider collider, Vector3 impulse, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.impulse = impulse;
            this.contacts = contacts;
        }

        public Collider collider { get; }
        public Vector3 impulse { get; }
        public ContactPoint[] contacts { get; }
        public int contactCount => contacts.Length;
    }
}
