// Stand-in for UnityEngine (engine): legacy Input, Touch, KeyCode, device sensors, Screen, SystemInfo, Cursor.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum IMECompositionMode { Auto, On, Off }
    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
    public struct AccelerationEvent { }
    public class Gyroscope { }
    public class Compass { }
    public class LocationService { }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly Gyroscope gyroscope = new Gyroscope();
        static readonly Compass theCompass = new Compass();
        static readonly LocationService locationService = new LocationService();

        static Input() { PlayerLoop.FrameEnded += EndFrame; }

        // The host drives input through these Simulate* calls; Down/Up states last one frame.
        public static void SimulateKey(KeyCode key) { SimulateKey(key, true); tapped.Add(key); }
        public static void SimulateKey(KeyCode key, bool pressed)
        {
            if (pressed) { if (held.Add(key)) down.Add(key); }
            else if (held.Remove(key)) up.Add(key);
        }
        public static void SimulatePointer(Vector2 position, bool pressed)
        {
            mousePosition = position;
            SimulateKey(KeyCode.Mouse0, pressed);
        }
        public static void SimulateTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int i = touchList.FindIndex(t => t.fingerId == fingerId);
            var touch = new Touch { fingerId = fingerId, position = position, phase = phase };
            if (i < 0) touchList.Add(touch); else touchList[i] = touch;
            if (simulateMouseWithTouches && fingerId == 0) SimulatePointer(position, phase != TouchPhase.Ended && phase != TouchPhase.Canceled);
        }

        static void EndFrame()
        {
            down.Clear(); up.Clear();
            foreach (var k in tapped) if (held.Remove(k)) up.Add(k);
            tapped.Clear();
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++) { var t = touchList[i]; t.phase = TouchPhase.Stationary; touchList[i] = t; }
        }

        public static bool compensateSensors { get; set; }
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector2 compositionCursorPos { get; set; }
        public static bool backButtonLeavesApp { get; set; }
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static string compositionString => "";
        public static bool imeIsSelected => false;
        public static Gyroscope gyro => gyroscope;
        public static Compass compass => theCompass;
        public static LocationService location => locationService;
        /// <summary>
        /// Fixed readings in this stub: Portrait, a constant (0, 0, -1) acceleration and no
        /// acceleration events, where Unity reports the device's sensors.
        /// </summary>
        public static DeviceOrientation deviceOrientation => DeviceOrientation.Portrait;
        public static Vector3 acceleration => new Vector3(0, 0, -1);
        public static AccelerationEvent[] accelerationEvents => new AccelerationEvent[0];
        public static int accelerationEventCount => 0;
        public static AccelerationEvent GetAccelerationEvent(int index) => accelerationEvents[index];
        public static string[] GetJoystickNames() => new string[0];

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Scroll delta is always zero and inputString always empty here, where Unity reports the
        /// frame's wheel movement and typed characters.
        /// </summary>
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool mousePresent => true;
        public static string inputString => "";
        public static bool anyKey => held.Count > 0 || touchList.Count > 0;
        public static bool anyKeyDown => down.Count > 0 || touchList.Exists(t => t.phase == TouchPhase.Began);

        public static bool touchSupported { get; set; } = true;
        public static bool touchPressureSupported => false;
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int index) => touchList[index];

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(Key(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Key(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Key(name));
        /// <summary>
        /// Names are parsed as KeyCode member names with spaces removed, unlike Unity's key names.
        /// So "up" throws instead of meaning UpArrow, and "1" parses as a raw enum value, which
        /// makes GetKey("1") false instead of reading Alpha1.
        /// </summary>
        static KeyCode Key(string name) => Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : throw new ArgumentException("Input Key named: " + name + " is unknown");
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        // Default button names of a new Unity project.
        static KeyCode Button(string name) => name switch
        {
            "Fire1" => KeyCode.Mouse0, "Fire2" => KeyCode.Mouse1, "Fire3" => KeyCode.Mouse2, "Jump" => KeyCode.Space,
            "Submit" => KeyCode.Return, "Cancel" => KeyCode.Escape, _ => KeyCode.None,
        };
        /// <summary>
        /// An unknown button name becomes KeyCode.None and reads as false, where Unity throws for a
        /// button that is not set up.
        /// </summary>
        public static bool GetButton(string name) => GetKey(Button(name));
        public static bool GetButtonDown(string name) => GetKeyDown(Button(name));
        public static bool GetButtonUp(string name) => GetKeyUp(Button(name));
        public static float GetAxisRaw(string name)
        {
            if (name == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
            if (name == "Vertical") return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
            // Unity throws ArgumentException for an axis that is not set up, not UnityException.
            if (Array.IndexOf(knownAxes, name) < 0) throw new UnityException("Input Axis " + name + " is not setup.");
            return 0f;
        }
        static readonly string[] knownAxes = { "Fire1", "Fire2", "Fire3", "Jump", "Mouse X", "Mouse Y", "Mouse ScrollWheel", "Submit", "Cancel" };
        /// <summary>
        /// GetAxis applies no smoothing here, so keyboard axes jump straight between -1, 0 and 1,
        /// where Unity ramps them.
        /// </summary>
        public static float GetAxis(string name) => GetAxisRaw(name);
        public static void ResetInputAxes() { held.Clear(); down.Clear(); up.Clear(); tapped.Clear(); touchList.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// These defaults can be set here, while Unity reports the real screen size and gives no
        /// setter.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class SystemInfo
    {
        static string id;
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id != null) return id;
                string file = Path.Combine(Application.persistentDataPath, "device-id.txt");
                if (File.Exists(file)) return id = File.ReadAllText(file).Trim();
                id = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(file, id);
                return id;
            }
        }
        public static string deviceModel => "Stand-in Device";
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static bool supportsGyroscope => false;
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }
}
