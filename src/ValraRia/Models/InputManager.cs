/*
 * Serves as a static front for input queries, backed by one shared InputManager asset that holds
 * an on/off switch and a dictionary of named input entries. Every static member reaches the asset
 * through Instance, which loads it lazily on first use. Key, button, axis, mouse-button and
 * any-key queries reach UnityEngine.Input only while Enabled is true and otherwise report false or
 * 0; the other members forward straight through. The switch and the named entries are saved and
 * restored through the IWoofSavable methods.
 */
using UnityEngine;
using ValraRia.API;
using ValraRia.Collections;
using System.Linq;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "InputManager", menuName = "ScriptableObject Asset/ValraRia/InputManager/InputManager")]
    public class InputManager : ScriptableObject, IWoofSavable
    {
        /// <summary>
        /// Cached shared instance; filled by the first access to Instance and reused for every
        /// later call.
        /// </summary>
        private static InputManager m_instance = null;

        /// <summary>
        /// The switch read by Enabled; when false every gated static query returns false or 0f.
        /// </summary>
        [SerializeField, Tooltip("Should Unity Listen for any Input through this Input Manager?")] public bool m_enabled = true;

        [System.Serializable] public class InputAxesDictionary : SerializableObjectDictionary<string, NamedInputData> { public InputAxesDictionary() : base("Key", "Value", "New Key") { } }

        [SerializeField]
        private InputAxesDictionary m_axes = new InputAxesDictionary();

        /// <summary>
        /// Explicit implementation, so it is reached only through an IWoofSavable reference; it
        /// turns input back on and resets each named entry in turn.
        /// </summary>
        void IWoofSavable.Reset()
        {
            m_enabled = true;
            foreach (var IO in m_axes) IO.Value.Reset();
        }

        /// <summary>
        /// Looks up in three steps: the cached instance, then an InputManager asset named
        /// InputManager from a Resources folder, then a fresh in-memory instance with empty axes,
        /// which is cached so later calls reuse it instead of loading again.
        /// </summary>
        private static InputManager Instance
        {
            get
            {
                if (m_instance != null) return m_instance;
                m_instance = Resources.Load("InputManager", typeof(InputManager)) as InputManager;
                if (m_instance != null) return m_instance;
                m_instance = CreateInstance<InputManager>();
                return m_instance;
            }
        }

        #region API
        public static bool Enabled { get { return Instance.m_enabled; } set { Instance.m_enabled = value; } }
        public static string[] GetAxesKeys() { return Instance.m_axes.Keys.ToArray(); }
        /// <summary>
        /// Returns null when no entry is stored under the name.
        /// </summary>
        public static NamedInputData GetInput(string name)
        {
            NamedInputData output = null;
            Instance.m_axes.TryGetValue(name, out output);
            return output;
        }
        #endregion

        #region IWoofSavable Members
        /// <summary>
        /// Packs the state as a two-element array: index 0 is the enabled flag, index 1 is the axes
        /// dictionary's own serializable form.
        /// </summary>
        public object GetSerilizableObject()
        {
            return new object[]
            {
                m_enabled,
                m_axes.GetSerilizableObject(),
            };
        }

        /// <summary>
        /// Expects exactly the layout built by GetSerilizableObject; anything that isn't an object
        /// array returns false, otherwise index 0 is cast to bool and the result reports whether
        /// the axes dictionary accepted index 1.
        /// </summary>
        public bool SetSerilizableObject(object data)
        {
            var objectData = data as object[];
            if (objectData == null) return false;
            m_enabled = (bool)objectData[0];
            return m_axes.SetSerilizableObject(objectData[1]);
        }
        #endregion

        #region Unity API
        /// <summary>
        /// Members from here forward to UnityEngine.Input; only those that test Enabled feel the
        /// switch, so setters like this one change Unity's global input settings directly.
        /// </summary>
        public static bool compensateSensors { get { return UnityEngine.Input.compensateSensors; } set { UnityEngine.Input.compensateSensors = value; } }
        public static bool simulateMouseWithTouches { get { return UnityEngine.Input.simulateMouseWithTouches; } set { UnityEngine.Input.simulateMouseWithTouches = value; } }
        public static bool multiTouchEnabled { get { return UnityEngine.Input.multiTouchEnabled; } set { UnityEngine.Input.multiTouchEnabled = value; } }

        public static Vector2 compositionCursorPos { get { return UnityEngine.Input.compositionCursorPos; } set { UnityEngine.Input.compositionCursorPos = value; } }
        public static bool backButtonLeavesApp { get { return UnityEngine.Input.backButtonLeavesApp; } set { UnityEngine.Input.backButtonLeavesApp = value; } }

        /// <summary>
        /// Read from SystemInfo rather than UnityEngine.Input.
        /// </summary>
        public static bool isGyroAvailable { get { return SystemInfo.supportsGyroscope; } }
        public static Gyroscope gyro { get { return UnityEngine.Input.gyro; } }

        public static Vector3 mousePosition { get { return UnityEngine.Input.mousePosition; } }
        public static Vector2 mouseScrollDelta { get { return UnityEngine.Input.mouseScrollDelta; } }
        public static bool mousePresent { get { return UnityEngine.Input.mousePresent; } }

        /// <summary>
        /// Gated: returns false while disabled regardless of actual input.
        /// </summary>
        public static bool anyKey { get { return Enabled ? UnityEngine.Input.anyKey : false; } }
        public static bool anyKeyDown { get { return Enabled ? UnityEngine.Input.anyKeyDown : false; } }
        public static string inputString { get { return UnityEngine.Input.inputString; } }

        public static Vector3 acceleration { get { return UnityEngine.Input.acceleration; } }
        public static AccelerationEvent[] accelerationEvents { get { return UnityEngine.Input.accelerationEvents; } }
        public static int accelerationEventCount { get { return UnityEngine.Input.accelerationEventCount; } }

        public static Touch[] touches { get { return UnityEngine.Input.touches; } }
        public static int touchCount { get { return UnityEngine.Input.touchCount; } }
        public static bool touchPressureSupported { get { return UnityEngine.Input.touchPressureSupported; } }
        public static bool stylusTouchSupported { get { return UnityEngine.Input.touchPressureSupported; } }
        public static bool touchSupported { get { return UnityEngine.Input.touchSupported; } }

        public static LocationService location { get { return UnityEngine.Input.location; } }
        public static Compass compass { get { return UnityEngine.Input.compass; } }

        public static DeviceOrientation deviceOrientation { get { return UnityEngine.Input.deviceOrientation; } }

        public static IMECompositionMode imeCompositionMode { get { return UnityEngine.Input.imeCompositionMode; } }
        public static string compositionString { get { return UnityEngine.Input.compositionString; } }
        public static bool imeIsSelected { get { return UnityEngine.Input.imeIsSelected; } }

        public static string[] GetJoystickNames() { return UnityEngine.Input.GetJoystickNames(); }
        public static bool IsJoystickPreconfigured(string joystickName) { return false; }

        /// <summary>
        /// Both axis reads return 0f while disabled, so a disabled manager looks like untouched
        /// axes.
        /// </summary>
        public static float GetAxis(string axisName) { return Enabled ? UnityEngine.Input.GetAxis(axisName) : 0f; }
        public static float GetAxisRaw(string axisName) { return Enabled ? UnityEngine.Input.GetAxisRaw(axisName) : 0f; }

        public static bool GetButton(string buttonName) { return (Enabled) ? UnityEngine.Input.GetButton(buttonName) : false; }
        public static bool GetButtonDown(string buttonName) { return (Enabled) ? UnityEngine.Input.GetButtonDown(buttonName) : false; }
        public static bool GetButtonUp(string buttonName) { return (Enabled) ? UnityEngine.Input.GetButtonUp(buttonName) : false; }

        /// <summary>
        /// The string and KeyCode overloads of each key query share the same Enabled gate.
        /// </summary>
        public static bool GetKey(string name) { return Enabled ? UnityEngine.Input.GetKey(name) : false; }
        public static bool GetKey(KeyCode key) { return Enabled ? UnityEngine.Input.GetKey(key) : false; }
        public static bool GetKeyDown(string name) { return Enabled ? UnityEngine.Input.GetKeyDown(name) : false; }
        public static bool GetKeyDown(KeyCode key) { return Enabled ? UnityEngine.Input.GetKeyDown(key) : false; }
        public static bool GetKeyUp(string name) { return Enabled ? UnityEngine.Input.GetKeyUp(name) : false; }
        public static bool GetKeyUp(KeyCode key) { return Enabled ? UnityEngine.Input.GetKeyUp(key) : false; }

        public static bool GetMouseButton(int button) { return Enabled ? UnityEngine.Input.GetMouseButton(button) : false; }
        public static bool GetMouseButtonDown(int button) { return Enabled ? UnityEngine.Input.GetMouseButtonDown(button) : false; }
        public static bool GetMouseButtonUp(int button) { return Enabled ? UnityEngine.Input.GetMouseButtonUp(button) : false; }

        /// <summary>
        /// Acceleration, touch and axis-reset calls are not gated and work even while Enabled is
        /// false.
        /// </summary>
        public static AccelerationEvent GetAccelerationEvent(int index) { return UnityEngine.Input.GetAccelerationEvent(index); }

        public static Touch GetTouch(int index) { return UnityEngine.Input.GetTouch(index); }

        public static void ResetInputAxes() { UnityEngine.Input.ResetInputAxes(); }
        #endregion
    }
}
