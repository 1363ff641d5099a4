// Stand-in for UnityEngine.Camera: a pinhole (or orthographic) projection from the camera's
// transform onto the screen; nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public enum GateFitMode { }
        public enum FieldOfViewAxis { }
        public enum StereoscopicEye { }

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Always the screen size here, even when targetTexture is set; Unity uses the texture's
        /// size then.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>
        /// Derived on each read and not settable here; Unity lets aspect be set, keeping it until
        /// ResetAspect.
        /// </summary>
        public float aspect => (float)pixelWidth / pixelHeight;
        public Rect pixelRect => new Rect(0, 0, pixelWidth, pixelHeight);
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public bool useOcclusionCulling { get; set; } = true;
        public RenderTexture targetTexture { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        public static float VerticalToHorizontalFieldOfView(float verticalFieldOfView, float aspectRatio) =>
            2f * (float)System.Math.Atan(Mathf.Tan(verticalFieldOfView * 0.5f * Mathf.Deg2Rad) * aspectRatio) * Mathf.Rad2Deg;

        // World to camera space, which looks down -z as in OpenGL (Unity's convention).
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                m.m20 = -m.m20; m.m21 = -m.m21; m.m22 = -m.m22; m.m23 = -m.m23;
                return m;
            }
        }

        // Camera space to clip space, OpenGL style (depth -1..1 between the clip planes).
        public Matrix4x4 projectionMatrix
        {
            get
            {
                // Rebuilt from the fields on each read with no setter; Unity's projectionMatrix
                // can be set and is kept until ResetProjectionMatrix.
                float n = nearClipPlane, f = farClipPlane;
                var m = new Matrix4x4();
                if (orthographic)
                {
                    m.m00 = 1f / (orthographicSize * aspect);
                    m.m11 = 1f / orthographicSize;
                    m.m22 = -2f / (f - n);
                    m.m23 = -(f + n) / (f - n);
                    m.m33 = 1f;
                }
                else
                {
                    float cot = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                    m.m00 = cot / aspect;
                    m.m11 = cot;
                    m.m22 = -(f + n) / (f - n);
                    m.m23 = -2f * f * n / (f - n);
                    m.m32 = -1f;
                }
                return m;
            }
        }

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0)
                return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (h * aspect) * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }

        // From the camera (or, orthographic, from the near plane) through the viewport point.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            // A perspective ray starts at the camera's position here; Unity starts it on the near
            // clip plane for both projections.
            Vector3 origin = orthographic ? ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)) : transform.position;
            return new Ray(origin, orthographic ? transform.forward : far - origin);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0f));

        public enum MonoOrStereoscopicEye { Left, Right, Mono }

        public Ray ScreenPointToRay(Vector3 position, MonoOrStereoscopicEye eye) => ScreenPointToRay(position);

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    // The display: a 1920x1080 monitor; the window starts full screen at that size and takes the
    // size SetResolution asks for.
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; } = true;
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

        /// <summary>
        /// The new size shows at once here; Unity applies a resolution change only when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreenMode != FullScreenMode.Windowed;
        }
    }
}
