// Stand-in for the Unity engine: cameras (a perspective projection, nothing drawn), the screen size
// and the screen-to-rectangle helper.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Depth = 3
    }

    public static class Screen
    {
        public static int width { get; } = 720;
        public static int height { get; } = 1280;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }

        private int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        private int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        private float aspect { get { return (float)pixelWidth / pixelHeight; } }

        // The newest enabled camera of an active object (instance ids grow with creation and copying).
        public static Camera main
        {
            get
            {
                Camera best = null;
                foreach (Camera c in Host.Live<Camera>())
                {
                    if (best == null || c.GetInstanceID() > best.GetInstanceID())
                    {
                        best = c;
                    }
                }
                return best;
            }
        }

        // Pixels from the bottom left; z is the distance along the camera's forward axis.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = Mathf.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
            float h = z * HalfHeight();
            return new Vector3((p.x / (h * aspect) + 1f) * 0.5f * pixelWidth, (p.y / h + 1f) * 0.5f * pixelHeight, p.z);
        }

        // From the near plane through the pixel.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float h = HalfHeight();
            Vector3 d = new Vector3((position.x / pixelWidth * 2f - 1f) * h * aspect, (position.y / pixelHeight * 2f - 1f) * h, 1f);
            Quaternion r = transform.rotation;
            return new Ray(transform.position + r * (d * nearClipPlane), r * d);
        }

        private float HalfHeight()
        {
            return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }
    }

    public static class RectTransformUtility
    {
        // Without a camera the canvas is an overlay whose units are screen pixels; with one, the
        // point is cast onto the rectangle's plane.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            if (cam != null)
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                Vector3 normal = rect.rotation * Vector3.back;
                float along = Vector3.Dot(ray.direction, normal);
                if (Mathf.Abs(along) < 1e-6f)
                {
                    return false;
                }
                float t = Vector3.Dot(rect.position - ray.origin, normal) / along;
                if (t < 0f)
                {
                    return false;
                }
                world = ray.GetPoint(t);
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
