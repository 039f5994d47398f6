// Stand-in for Unity's Camera (with CameraClearFlags, Cursor, CursorLockMode): keeps its settings, projects with plain orthographic math, draws nothing.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1
    }

    /// <summary>The mouse cursor's visibility and lock; kept, not shown.</summary>
    public static class Cursor
    {
        static Cursor() { Reset(); }

        public static bool visible { get; set; }
        public static CursorLockMode lockState { get; set; }

        /// <summary>Back to the start values (UnityHost.Reset).</summary>
        internal static void Reset()
        {
            visible = true;
            lockState = CursorLockMode.None;
        }
    }

    /// <summary>
    /// A camera that keeps its settings. Points are projected orthographically around the
    /// camera's position: ScreenUnitsTall world units span pixelHeight, the camera's position is
    /// the screen centre, and z is the depth in front of the camera.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>World units the screen's height spans (Unity's default orthographic size 5, doubled).</summary>
        const float ScreenUnitsTall = 10f;

        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        /// <summary>The first enabled camera on an active object tagged MainCamera, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        private float PixelsPerUnit
        {
            get { return pixelHeight / ScreenUnitsTall; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x * PixelsPerUnit + pixelWidth * 0.5f, offset.y * PixelsPerUnit + pixelHeight * 0.5f, offset.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3(origin.x + (position.x - pixelWidth * 0.5f) / PixelsPerUnit, origin.y + (position.y - pixelHeight * 0.5f) / PixelsPerUnit, origin.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 screen = WorldToScreenPoint(position);
            return new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, screen.z);
        }

        /// <summary>Renders into targetTexture: nothing is drawn.</summary>
        public void Render()
        {
        }
    }
}
