// Stand-in for UnityEngine.GeometryUtility: a camera's six frustum planes and the box test against them.
namespace UnityEngine
{
    public static class GeometryUtility
    {
        // Left, right, bottom, top, near, far; each normal points into the frustum.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Matrix4x4 m = camera.projectionMatrix * camera.worldToCameraMatrix;
            var w = new Vector4(m.m30, m.m31, m.m32, m.m33);
            Vector4[] rows = { new Vector4(m.m00, m.m01, m.m02, m.m03), new Vector4(m.m10, m.m11, m.m12, m.m13), new Vector4(m.m20, m.m21, m.m22, m.m23) };
            var planes = new Plane[6];
            for (int i = 0; i < 6; i++)
            {
                Vector4 p = i % 2 == 0 ? w + rows[i / 2] : w - rows[i / 2];
                var n = new Vector3(p.x, p.y, p.z);
                planes[i] = new Plane(n, p.w / n.magnitude);
            }
            return planes;
        }

        // False when the box lies wholly behind any one plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.size * 0.5f;
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal;
                float radius = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
                if (Vector3.Dot(n, c) + p.distance < -radius)
                    return false;
            }
            return true;
        }
    }
}
