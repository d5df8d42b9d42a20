// Stand-in for the Unity engine (UnityEngine.Input, Touch, KeyCode): input is fed by the start or a
// test through Engine-side calls (PressKey, Touch, Mouse), never read from a device.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public struct LocationInfo
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
    }

    public class LocationService
    {
        public LocationInfo lastData => default;
        public bool isEnabledByUser => false;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), queued = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>(), queuedTouches = new List<Touch>();
        static bool mouseHeld, mouseDown, mouseUp, queuedDown, queuedUp;
        public static Vector3 mousePosition { get; set; }
        public static LocationService location { get; } = new LocationService();
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 acceleration => new Vector3(0, 0, -1);

        /// <summary>Queues a key press for the next frame (stand-in feed).</summary>
        public static void PressKey(KeyCode key) => queued.Add(key);
        /// <summary>Queues a touch for the next frame (stand-in feed).</summary>
        public static void FeedTouch(Touch touch) => queuedTouches.Add(touch);
        /// <summary>Queues a mouse press (down) or release (up) of the left button at a position (stand-in feed).</summary>
        public static void FeedMouse(Vector3 position, bool down) { mousePosition = position; if (down) queuedDown = true; else queuedUp = true; }

        internal static void BeginFrame()
        {
            pressed.Clear(); pressed.UnionWith(queued); queued.Clear();
            touchList.Clear(); touchList.AddRange(queuedTouches); queuedTouches.Clear();
            if (touchList.Count > 0) mousePosition = touchList[0].position; // the mouse follows the first touch, as on a device
            mouseDown = queuedDown; mouseUp = queuedUp; queuedDown = queuedUp = false;
            if (mouseDown) mouseHeld = true;
            if (mouseUp) mouseHeld = false;
        }
        internal static void EndFrame() { }
        internal static void Reset()
        {
            pressed.Clear(); queued.Clear(); touchList.Clear(); queuedTouches.Clear();
            mouseHeld = mouseDown = mouseUp = queuedDown = queuedUp = false;
        }

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetKey(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int index) => touchList[index];
        public static float GetAxis(string axisName) => 0f;
    }
}
