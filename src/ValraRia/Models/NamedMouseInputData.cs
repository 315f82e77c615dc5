/*
 * Reports input from whichever of Unity's three mouse buttons are selected in the mouseButtons
 * flag mask. Each getter walks indices 0 to 2 and keeps an index only when its flag bit from
 * ButtonBit is set in the mask. It returns true if any kept button is in the queried state, and
 * the key and mouse-button getters give the same answers. Reset restores the mask from
 * defaultMouseButtons, and the serialize pair passes the object itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Diag = System.Diagnostics;
using ValraRia.Attributes;

namespace ValraRia.Models
{
    [Diag.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1823")]
    [CreateAssetMenu(fileName = "Named Mouse Input", menuName = "ScriptableObject Asset/ValraRia/InputManager/Name Mouse Input")]
    public class NamedMouseInputData : NamedInputData {

        /// <summary>
        /// Each flag is mapped to its Unity mouse button index: LeftOrTouch to 0, Right to 1, Middle to 2.
        /// </summary>
        public enum MouseButtons {
            /// <summary>
            /// Flag values do not follow index order: Right has value 4 but index 1, while Middle
            /// has value 2 and index 2.
            /// </summary>
            LeftOrTouch = 1 << 0,
            Middle = 1 << 1,
            Right = 1 << 2,
        }

        /// <summary>
        /// Holds only the indices 0, 1 and 2 to walk; it is never changed and stores no button
        /// state.
        /// </summary>
        private readonly List<int> buttonStates = new List<int>(Enumerable.Range(0, 3));

        /// <summary>
        /// Flag bit in the mask that selects Unity mouse button index i.
        /// </summary>
        private static int ButtonBit(int i) {
            return i == 1 ? (int)MouseButtons.Right : i == 2 ? (int)MouseButtons.Middle : (int)MouseButtons.LeftOrTouch;
        }

        /// <summary>
        /// A mask of 0 selects no button, so every getter returns false.
        /// </summary>
        [BitMask(typeof(MouseButtons))]
        public MouseButtons mouseButtons;

        [BitMask(typeof(MouseButtons))]
        public MouseButtons defaultMouseButtons;

        /// <summary>
        /// Button i counts only if its flag bit is set: a mask of 5 (LeftOrTouch and Right) tests indices
        /// 0 and 1.
        /// </summary>
        public override bool GetKey { get { return m_Enabled && buttonStates.Exists (i => (ButtonBit(i) & (int)mouseButtons) == ButtonBit(i) && Input.GetMouseButton (i)); } }
        public override bool GetKeyUp { get { return m_Enabled && buttonStates.Exists(i => (ButtonBit(i) & (int)mouseButtons) == ButtonBit(i) && Input.GetMouseButtonUp(i)); } }
        public override bool GetKeyDown { get { return m_Enabled && buttonStates.Exists(i => (ButtonBit(i) & (int)mouseButtons) == ButtonBit(i) && Input.GetMouseButtonDown(i)); } }

        public override bool GetMouseButton { get { return m_Enabled && buttonStates.Exists(i => (ButtonBit(i) & (int)mouseButtons) == ButtonBit(i) && Input.GetMouseButton(i)); } }
        public override bool GetMouseButtonUp { get { return m_Enabled && buttonStates.Exists(i => (ButtonBit(i) & (int)mouseButtons) == ButtonBit(i) && Input.GetMouseButtonUp(i)); } }
        public override bool GetMouseButtonDown { get { return m_Enabled && buttonStates.Exists(i => (ButtonBit(i) & (int)mouseButtons) == ButtonBit(i) && Input.GetMouseButtonDown(i)); } }

        public override void Reset() {
            this.enabled = true;
            this.mouseButtons = defaultMouseButtons;
        }

        public override object GetSerilizableObject() {
            return this;
        }

        public override bool SetSerilizableObject(object data) {

            var vArg = data as NamedMouseInputData;

            if (vArg == null) {
                return false;
            }

            this.enabled = vArg.enabled;
            this.description = vArg.description;
            // Copies the mask but not defaultMouseButtons, so a later Reset still uses this
            // asset's own default.
            this.mouseButtons = vArg.mouseButtons;

            return true;
        }
    }
}
