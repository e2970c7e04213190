// Stand-in for Unity's Input (+KeyCode, Touch, TouchPhase, Gyroscope): answers what the host or a test sets through
// the host setters below (SetKey, SetMouseButton, SetMousePosition, SetTouches, SetAcceleration; Input.gyro's
// attitude is settable). A key or button pressed (released)
// between frames is "down" ("up") for the next frame only; after each frame ended touches go away and
// began/moved ones become stationary.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    public sealed class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; private set; }
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        // With multi-touch off only the first finger is reported.
        public static Touch[] touches => (multiTouchEnabled ? touchList : touchList.Take(1)).ToArray();
        public static int touchCount => multiTouchEnabled ? touchList.Count : System.Math.Min(1, touchList.Count);
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount) throw new System.ArgumentException("Index out of bounds.");
            return touchList[index];
        }

        // ---- host setters ----
        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) down.Add(key);
            else if (!isDown && held.Remove(key)) up.Add(key);
        }
        public static void SetMouseButton(int button, bool isDown) => SetKey(KeyCode.Mouse0 + button, isDown);
        public static void SetMousePosition(Vector3 position) => mousePosition = position;
        public static void SetTouches(params Touch[] current) => touchList = current == null ? new List<Touch>() : current.ToList();
        public static void SetAcceleration(Vector3 value) => acceleration = value;

        // Called by EngineHost at the end of every frame.
        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            touchList = touchList.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToList();
        }

        // Called by EngineHost.Reset: nothing pressed, no touches, default device state (and the default screen).
        internal static void HostReset()
        {
            held.Clear(); down.Clear(); up.Clear(); touchList = new List<Touch>();
            mousePosition = Vector3.zero; acceleration = Vector3.zero;
            gyro = new Gyroscope(); multiTouchEnabled = true;
            Screen.HostReset();
        }
    }
}
