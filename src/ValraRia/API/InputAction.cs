/*
 * Checks one named input for a chosen button state on each Process call, and invokes the action
 * event when that state is met.
 */
using UnityEngine;
using UnityEngine.AI;
using ValraRia.Attributes;
using ValraRia.Events;
using ValraRia.Models;

namespace ValraRia.API
{
    [System.Serializable()]
    public class InputAction
    {
        public NamedInputData actionInput;
        /// <summary>
        /// Defaults to release. Any value other than OnDown or OnUp falls through to the held
        /// check.
        /// </summary>
        public InputStateType stateType = InputStateType.OnUp;
        public ActionEvent triggerGroup;

        public InputAction()
        {
        }

        public InputAction(NamedInputData action)
        {
            actionInput = action;
        }


        public void Process()
        {
            if (GetInput())
                triggerGroup.Invoke();
        }


        public bool GetInput()
        {
            switch (stateType)
            {
                case InputStateType.OnDown:
                    return actionInput.TryDown();
                case InputStateType.OnUp:
                    return actionInput.TryUp();
                default:
                    return actionInput.TryHeld();
            }
        }
    }
}
