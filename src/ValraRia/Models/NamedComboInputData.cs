/*
 * Treats a list of key codes as one combo that counts as held only while every key in it is held;
 * the mouse-button getters apply the same key checks. Reset restores the combo from a serialized
 * default list, and the serialize pair passes the object itself.
 */
using System.Collections.Generic;
using UnityEngine;
using Diag = System.Diagnostics;

namespace ValraRia.Models
{
    [Diag.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1823")]
    [CreateAssetMenu(fileName = "Combo Input", menuName = "ScriptableObject Asset/ValraRia/InputManager/Combo Input")]
    public class NamedComboInputData : NamedInputData
    {
        public List<KeyCode> comboKeys = new List<KeyCode> ();
        [SerializeField] List<KeyCode> defaultComboKeys = new List<KeyCode>();

        /// <summary>
        /// An empty list makes TrueForAll true, so the combo reads as held whenever input is
        /// enabled.
        /// </summary>
        public override bool GetKey {
            get {
                return InputManager.Enabled && this.enabled && comboKeys != null && comboKeys.TrueForAll (kc => Input.GetKey (kc));
            }
        }

        public override bool GetKeyUp {
            get {
                // Fires on the frame the combo breaks, with every key either held or released
                // that frame and at least one of them released.
                return InputManager.Enabled && this.enabled && comboKeys != null && comboKeys.TrueForAll (kc => Input.GetKey (kc) || Input.GetKeyUp (kc)) && comboKeys.Exists(kc => Input.GetKeyUp (kc));
            }
        }

        public override bool GetKeyDown {
            get {
                // Fires on the frame the last missing key goes down while the rest are held; an
                // empty list never fires, because Exists finds nothing.
                return GetKey && comboKeys.Exists (kc => Input.GetKeyDown(kc));
            }
        }

        public override bool GetMouseButton {
            get {
                // Mouse buttons take part only as KeyCode entries such as Mouse0, since these
                // checks also use Input.GetKey.
                return InputManager.Enabled && this.enabled && comboKeys != null && comboKeys.TrueForAll (kc => Input.GetKey (kc));
            }
        }

        public override bool GetMouseButtonUp {
            get {
                return InputManager.Enabled && this.enabled && comboKeys != null && comboKeys.TrueForAll (kc => Input.GetKey (kc) || Input.GetKeyUp (kc)) && comboKeys.Exists(kc => Input.GetKeyUp (kc));
            }
        }

        public override bool GetMouseButtonDown {
            get {
                return GetMouseButton && comboKeys.Exists(kc => Input.GetKeyDown(kc));
            }
        }

        public override void Reset() {
            this.enabled = true;
            // Copies the defaults into a new list, so later edits to comboKeys leave
            // defaultComboKeys untouched.
            comboKeys = new List<KeyCode> (defaultComboKeys);
        }

        public override object GetSerilizableObject() {
            return this;
        }

        public override bool SetSerilizableObject(object data) {

            var vArg = data as NamedComboInputData;

            if (vArg == null) {
                return false;
            }

            this.enabled = vArg.enabled;
            this.description = vArg.description;
            // Takes the source's list reference, so both objects then share one list; the default
            // list is not copied.
            this.comboKeys = vArg.comboKeys;

            return true;
        }
    }
}
