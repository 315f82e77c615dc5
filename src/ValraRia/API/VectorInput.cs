/*
 * Combines up to four named inputs into one Vector4, one input per component, each read by its own
 * InputType. Process polls all four components on every call, stores the vector, and raises events
 * carrying it as a Vector2, a Vector3 and a Vector4. The list constructor assigns inputs in X, Y,
 * Z, W order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValraRia.Events;
using ValraRia.Models;
using ValraRia.Attributes;

namespace ValraRia.API
{
    [Serializable]
    public class VectorInput
    {
        public string Name;

        [ReadOnly]
        public Vector4 input;

        public CompositeInputState X;
        public CompositeInputState Y;
        public CompositeInputState Z;
        public CompositeInputState W;

        public enum InputType
        {
            OnDown,
            OnUp,
            WhileHeld,
            Axis,
        }

        [Serializable]
        public class CompositeInputState
        {
            public NamedInputData Input;
            public InputType stateType = InputType.Axis;

            public CompositeInputState() { }

            public CompositeInputState(NamedInputData input)
            {
                Input = input;
            }

            /// <summary>
            /// Button-style types report 1 or 0. Axis passes through the raw value from TryAxis.
            /// </summary>
            public float GetInput()
            {
                switch (stateType)
                {
                    case InputType.OnDown:
                        return Input.TryDown() ? 1 : 0;
                    case InputType.OnUp:
                        return Input.TryUp() ? 1 : 0;
                    case InputType.WhileHeld:
                        return Input.TryHeld() ? 1 : 0;
                    case InputType.Axis:
                        return Input.TryAxis();
                }
                return 0f;
            }
        }

        #region Events
        public Vector2Event Vector2Event = new Vector2Event("Composite Vector2 Input");
        public Vector3Event Vector3Event = new Vector3Event("Composite Vector3 Input");

        public Vector4Event Vector4Event = new Vector4Event("Composite Vector4 Input");
        #endregion

        public VectorInput() { }

        /// <summary>
        /// Components beyond the list's count stay null. Since Process calls all four without a
        /// null check, it needs four states to be set.
        /// </summary>
        public VectorInput(List<NamedInputData> inputs)
        {
            if (inputs.Count > 0)
            {
                X = new CompositeInputState(inputs[0]);
            }
            if (inputs.Count > 1)
            {
                Y = new CompositeInputState(inputs[1]);
            }
            if (inputs.Count > 2)
            {
                Z = new CompositeInputState(inputs[2]);
            }
            if (inputs.Count > 3)
            {
                W = new CompositeInputState(inputs[3]);
            }
        }

        public void Process()
        {
            input.x = X.GetInput();
            input.y = Y.GetInput();
            input.z = Z.GetInput();
            input.w = W.GetInput();

            // Vector4 converts implicitly to Vector2 and Vector3 by dropping the trailing
            // components, so these listeners receive only x and y, or only x, y and z.
            Vector2Event.Invoke(input);
            Vector3Event.Invoke(input);

            Vector4Event.Invoke(input);
        }
    }
}
