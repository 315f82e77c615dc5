using System;
using UnityEngine;

namespace ValraRia.API
{
    /// <summary> Describes movement based on transform data. IUsed because we dont seem to have a GetValue or Reflection 
    /// setup we can use on a transform </summary>
    [Serializable]
    public class TranslationPayload
    {
        public Transform transform;

        /// <summary>
        /// Chooses which frame delta scales movement.
        /// </summary>
        public DeltaType TimeDelta;

        /// <summary> Used when the payload is being used to draw a direction </summary>
        public Transform Target;

        public float Speed = 1f;

        /// <summary>
        /// Hidden from the inspector, so it is meant to be set from code at runtime.
        /// </summary>
        [HideInInspector]
        public float InputSpeed = 1f;

        /// <summary> Used when the payload isnt being used to draw a direction </summary>
        public Vector3 Direction = Vector3.forward;
    }
}
