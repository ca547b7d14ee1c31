// The plain stand-in of the Unity engine (part 7: Input set by the host, and Camera).
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Only mouse button 0 is driven by the host; other buttons are never pressed.
    public static class Input
    {
        internal static Touch[] s_Touches = new Touch[0];
        internal static Vector3 s_MousePosition;
        internal static bool s_Down, s_Held, s_Up;

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }

        internal static void EndFrame()
        {
            s_Touches = new Touch[0];
            s_Down = false;
            s_Up = false;
        }

        internal static void Reset()
        {
            EndFrame();
            s_Held = false;
            s_MousePosition = Vector3.zero;
        }
    }

    // An orthographic camera of size 5: screen pixels map linearly to world units, the screen
    // centre at the camera's position and the screen height spanning 10 units.
    public sealed class Camera : Behaviour
    {
        const float OrthographicSize = 5f;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.s_Objects)
                {
                    if (go.m_Destroyed || !go.activeInHierarchy || go.tag != "MainCamera") continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return 2f * OrthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
        }
    }
}
