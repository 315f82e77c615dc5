/*
 * Builds a smoothed axis value from held positive and negative keys plus any number of Unity axes,
 * and reports key presses from the same key lists. GetAxis turns the key counts and the summed
 * device axes into a target between -1 and 1. It then moves the stored inertia toward that target
 * over the time since the previous read. inertia and lastDelta persist between reads, so the
 * result depends on how often GetAxis is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Diag = System.Diagnostics;
using Utilities = ValraRia.Utilities;

namespace ValraRia.Models {
    [Diag.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1822", Justification = "Needed for Serialization")]
    [CreateAssetMenu (fileName = "Named Axis Input", menuName = "ScriptableObject Asset/ValraRia/InputManager/Name Axis Input")]
    public class NamedAxisInputData : NamedInputData {

        public bool invert;

        public List<KeyCode> positiveKeys = new List<KeyCode>();
        public List<KeyCode> negativeKeys = new List<KeyCode>();

        [Diag.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1034")]
        [Serializable]
        public class AxisDevice {
            public string UnityAxisName;

            Func<float> memoisedAxis;

            [Diag.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1031")]
            float HasAxis() {
                return Input.GetAxis (UnityAxisName);
            }

            float MissingAxis() {
                return 0f;
            }

            public float GetAxis() {

                float axis = 0f;

                if (memoisedAxis != null) {
                    return( axis = memoisedAxis() );
                }

                try {
                    axis = Input.GetAxis (UnityAxisName);
                    memoisedAxis = HasAxis;
                } catch (UnityException) {
                    axis = 0f;
                    memoisedAxis = MissingAxis;
                }

                return axis;
            }
        }

        public List<AxisDevice> Axis = new List<AxisDevice>();

        public float gravity = 3f;
        public float deadZone = 0.001f;
        public float sensitivity = 3f;
        public bool snap = true;

        /// <summary>
        /// Scratch buffer reused on each read: slot 0 counts held positive keys, slot 1 counts held
        /// negative keys, and slot 2 sums the device axes.
        /// </summary>
        private float[] dimensions;
        private float inertia;
        private float lastDelta;

        public override bool GetKey { get { return m_Enabled && (positiveKeys.Exists (kc => Input.GetKey (kc)) || negativeKeys.Exists (kc => Input.GetKey (kc))); } }
        public override bool GetKeyUp { get { return m_Enabled && (positiveKeys.Exists (kc => Input.GetKeyUp (kc)) || negativeKeys.Exists (kc => Input.GetKeyUp (kc))); } }
        public override bool GetKeyDown { get { return m_Enabled && (positiveKeys.Exists (kc => Input.GetKeyDown (kc)) || negativeKeys.Exists (kc => Input.GetKeyDown (kc))); } }

        public override float GetAxis {
            get {

                // Measured from the previous GetAxis read rather than the frame; Max keeps it from
                // going negative when timeSinceLevelLoad is below the stored value.
                float deltaTime = Mathf.Max(0f, Time.timeSinceLevelLoad - lastDelta);
                float target = 0f;
                float g = gravity;

                if (dimensions == null || dimensions.Length < 3) {
                    dimensions = new float[3];
                }

                for (int i = 0; i < 3; i++) {
                    dimensions[i] = 0f;
                }

                if (m_Enabled) {
                    for (int i = 0; i < positiveKeys.Count; i++) {
                        dimensions[0] += Input.GetKey(positiveKeys[i]) ? 1 : 0;
                    }

                    for (int i = 0; i < negativeKeys.Count; i++) {
                        dimensions[1] += Input.GetKey (negativeKeys [i]) ? 1 : 0;
                    }

                    for (int i = 0; i < Axis.Count; i++) {
                        dimensions[2] += Axis[i].GetAxis();
                    }

                    if (Mathf.Abs(dimensions[2]) <= Mathf.Abs(deadZone)) {
                        dimensions[2] = 0f;
                    }

                    // The counts decide only the direction: 2 positive keys against 1 negative
                    // gives 1, and equal counts give 0.
                    target = ((int)dimensions[0] == (int)dimensions[1]) ? 0 : (dimensions[0] > dimensions[1] ? 1 : -1);

                    if (target != 0f || !Mathf.Approximately (dimensions[2], 0f)) {
                        // Axis input adds to the key direction and the sum is clamped: keys -1
                        // with axis 0.4 give -0.6, and keys 1 with axis 0.5 give 1.
                        target = Mathf.Clamp (target+dimensions[2], -1f, 1f);
                        if (invert) {
                            target = -target;
                        }

                        if (snap) {
                            // With snap on, a target on the other side of 0 from inertia resets
                            // inertia to 0, so the value restarts from rest instead of sliding
                            // back across.
                            if (inertia > 0f && target < 0f || inertia < 0f && target > 0f) {
                                inertia = 0f;
                            }
                        }

                        // The rate g comes from Utilities.Mathw.Max over the sensitivity-scaled
                        // key counts and the axis magnitude; with sensitivity 3 and one positive
                        // key, the values passed are 3, 0 and the axis size.
                        dimensions[0] *= sensitivity;
                        dimensions[1] *= sensitivity;
                        dimensions[2] = Mathf.Abs (dimensions[2]);

                        g = Utilities.Mathw.Max(dimensions);
                    }
                }

                // With no input delta is deltaTime times gravity: with gravity 3, a 0.1 s gap moves
                // inertia 0.3 toward 0. A gravity of zero or below gives delta 0.
                float delta = (gravity > 0f) ? deltaTime*g : 0f;
                // A gravity of zero or below jumps straight to the target; a zero step holds still.
                inertia = (gravity > 0f) ? Mathf.MoveTowards (inertia, target, delta) : target;
                // Stored on every read, so a second read in the same frame gets a deltaTime of 0
                // and leaves inertia unchanged.
                lastDelta = Time.timeSinceLevelLoad;

                // While disabled, inertia still moves toward 0 at the gravity rate, so a
                // re-enabled axis resumes from the decayed value.
                return m_Enabled ? inertia : 0f;
            }
        }

        protected override bool m_Enabled { get { return base.m_Enabled && positiveKeys != null && negativeKeys != null; } }

        public override void Reset() {
            this.enabled = true;
        }

        /// <summary>
        /// Only the enabled flag, the description and both key lists are packed; invert, the Axis
        /// devices and the tuning values are left out.
        /// </summary>
        public override object GetSerilizableObject() {
            return new object[] {
                this.enabled, description, positiveKeys.ToArray(), negativeKeys.ToArray()
            };
        }

        /// <summary>
        /// Reads the array by position in the order GetSerilizableObject writes it. Anything other
        /// than an object array returns false, while wrong element types or fewer than four entries
        /// throw.
        /// </summary>
        public override bool SetSerilizableObject(object data) {

            var vArg = data as object[];

            if (vArg == null) {
                return false;
            }

            enabled = (bool)vArg [0];
            description = (string)vArg [1];
            positiveKeys = ((KeyCode[])vArg[2]).ToList();
            negativeKeys = ((KeyCode[])vArg [3]).ToList ();
          
            return true;
        }
    }
}
