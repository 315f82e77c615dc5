/*
 * Abstract base for named input assets. Each subclass maps its own keys, buttons or axes onto a
 * shared set of getters, which default to false and 0, so a subclass overrides only what it
 * supports. m_Enabled combines the global InputManager.Enabled switch with the asset's own flag,
 * and subclasses narrow it further. Implicit conversions and the Try extension methods let callers
 * read an input through a reference that may be null.
 */
using UnityEngine;
using ValraRia.API;
using Diag = System.Diagnostics;

namespace ValraRia.Models
{
    [Diag.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1051", Justification = "Needed for Editor")]
    [Diag.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1063", Justification = "Unity3D derived objects Dispose Semantics are not like C# Dispose Semantics")]
    [Diag.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1053", Justification = "Unity3D derived objects' implicit conversion operators operate differently than equality semantics from C#")]
    public abstract class NamedInputData : ScriptableObject, IWoofSavable
    {
        [Tooltip("Should Unity Listen for this Input?")]
        public bool enabled = true;

        [Tooltip("A Description for this Input")]
        public string description = string.Empty;

        public abstract void Reset();

        /// <summary>
        /// The overrides in this code AND their own checks with base.m_Enabled, so the global and
        /// per-asset switches keep applying.
        /// </summary>
        protected virtual bool m_Enabled {
            get {
                return InputManager.Enabled && this.enabled;
            }
        }

        public abstract object GetSerilizableObject();

        public abstract bool SetSerilizableObject(object data);

        public virtual bool GetKey { get { return false; } }
        public virtual bool GetKeyUp { get { return false; } }
        public virtual bool GetKeyDown { get { return false; } }

        public virtual bool GetMouseButton { get { return false; } }
        public virtual bool GetMouseButtonUp { get { return false; } }
        public virtual bool GetMouseButtonDown { get { return false; } }

        public virtual float GetAxis { get { return 0f; } }
        public virtual float GetAxisRaw { get { return 0f; } }

        /// <summary>
        /// Converting to bool tells whether the input is held, not whether the asset exists; a null
        /// or destroyed asset reads false through Unity's overloaded comparison.
        /// </summary>
        public static implicit operator bool (NamedInputData data) {
            return data != null && data.GetKey;
        }

        public static implicit operator float(NamedInputData data) {
            return (data != null) ? data.GetAxis : 0f;
        }
    }

    public static class NamedInputDataExtensions {

        public static bool TryUp(this NamedInputData data) {
            return data != null && data.GetKeyUp;
        }

        public static bool TryDown(this NamedInputData data) {
            return data != null && data.GetKeyDown;
        }

        public static bool TryHeld(this NamedInputData data) {
            return data != null && data.GetKey;
        }

        public static float TryAxis(this NamedInputData data) {
            return (data != null) ? data.GetAxis : 0f;
        }
    }
}
