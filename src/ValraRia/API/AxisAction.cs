/*
 * Polls one named input axis on each Process call and passes its value to a float event, skipping
 * the event when the value is approximately zero.
 */
using UnityEngine;
using UnityEngine.AI;
using ValraRia.Attributes;
using ValraRia.Events;
using ValraRia.Models;

namespace ValraRia.API
{
    [System.Serializable()]
    public class AxisAction
    {
        public NamedInputData axisInput;
        [ReadOnly] public float input;
        public FloatEvent AxisEventGroup;

        public AxisAction()
        {
        }

        public AxisAction(NamedInputData axis)
        {
            axisInput = axis;
        }


        public void Process()
        {
            // The value is stored before the zero check, so after the axis is released the input
            // field reads zero rather than its last value.
            input = GetInput();

            //abort incase of no input
            if (Mathf.Approximately(input, 0f))
                return;

            AxisEventGroup.Invoke(input);
        }

        public float GetInput()
        {
            return axisInput.TryAxis();
        }
    }
}
