/*
 * Reads a button or axis defined by name in Unity's legacy Input Manager, plus one mouse button by
 * index, with every getter gated by m_Enabled.
 */
using UnityEngine;
using Diag = System.Diagnostics;
using Unity = UnityEngine;

namespace ValraRia.Models
{
    [Diag.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1823", Justification = "Needed for Serialization")]
    [CreateAssetMenu (fileName = "Default Unity Input", menuName = "ScriptableObject Asset/ValraRia/InputManager/Default Unity Input")]
    public class NamedLegacyInputData : NamedInputData {
        public string LegacyInputName;

        public int mouseButtonIndex;

        public override bool GetKey { get { return m_Enabled && Unity.Input.GetButton (LegacyInputName); } }
        public override bool GetKeyUp { get { return m_Enabled && Unity.Input.GetButtonUp (LegacyInputName); } }
        public override bool GetKeyDown { get { return m_Enabled && Unity.Input.GetButtonDown (LegacyInputName); } }

        public override float GetAxis { get { return m_Enabled ? Input.GetAxis (LegacyInputName) : 0f; } }
        public override float GetAxisRaw { get { return m_Enabled ? Input.GetAxisRaw (LegacyInputName) : 0f; } }

        public override bool GetMouseButton { get { return m_Enabled && Input.GetMouseButton (mouseButtonIndex); } }
        public override bool GetMouseButtonDown { get { return m_Enabled && Input.GetMouseButtonDown (mouseButtonIndex); } }
        public override bool GetMouseButtonUp { get { return m_Enabled && Input.GetMouseButtonUp (mouseButtonIndex); } }

        /// <summary>
        /// An empty LegacyInputName disables every getter, including the mouse-button ones, even
        /// though they never use the name.
        /// </summary>
        protected override bool m_Enabled { get { return base.m_Enabled && !string.IsNullOrEmpty (LegacyInputName); } }

        /// <summary>
        /// Only re-enables the input; the name and the mouse index keep their values.
        /// </summary>
        public override void Reset() {
            this.enabled = true;
        }

        /// <summary>
        /// Packs the four fields in a fixed order that SetSerilizableObject reads back by position.
        /// </summary>
        public override object GetSerilizableObject() {
            return new object[] {
                this.enabled, description, this.LegacyInputName, this.mouseButtonIndex
            };
        }

        /// <summary>
        /// Returns false for anything that is not an object array; wrong element types or a shorter
        /// array throw instead, since the entries are cast and indexed directly.
        /// </summary>
        public override bool SetSerilizableObject(object data) {
            var vActionData = data as object[];

            if (vActionData == null) {
                return false;
            }

            this.enabled = (bool)vActionData[0];
            this.description = (string)vActionData [1];
            this.LegacyInputName = (string)vActionData[2];
            this.mouseButtonIndex = (int)vActionData [3];
            return true;
        }
    }
}
