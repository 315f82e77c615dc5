/*
 * Rotation command that sets the state's Transform to a blend between two fixed Euler
 * orientations. state.Float is the blend position handed to Interpelation.Interpelate, together
 * with the chosen mode and curve. Unlike the capped rotators, each call writes the blended
 * rotation outright, so the result does not depend on the Transform's previous rotation. Relative
 * space needs a target in state.Relative and otherwise leaves the Transform untouched.
 */
using UnityEngine;
using ValraRia.API;
using ValraRia.Utilities;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Rotator Interpelated", menuName = "ScriptableObject Asset/ValraRia/Commands/Rotators/Interpelated")]
    public class RotatorInterpelatedCommandData : DelegatorCommandData
    {
        public TransformSpace space;
        [Tooltip("Should this rotation be added onto the current rotation, or override it?")]
        public bool additive;
        [Tooltip("How should this rotation be interpelated")]
        public InterpelationType mode = InterpelationType.Slerp;
        public AnimationCurve m_curve;
        public Vector3 m_startAngle;
        public Vector3 m_endAngle;
        

        public override void Execute(CommandStateCache state)
        {
            if (null == state)
            {
                return;
            }

            var transform = state.GetComponent<Transform>();
            // Both endpoints are rebuilt from the serialized Euler angles on every call.
            var startAngle = Quaternion.Euler(m_startAngle);
            var endAngle = Quaternion.Euler(m_endAngle);
            var interpelation = Interpelation.Interpelate(startAngle, endAngle, state.Float, mode, m_curve);

            switch (space)
            {
                case TransformSpace.World:
                    // World and Local overwrite the existing rotation rather than adding to it.
                    transform.rotation = interpelation;
                    break;
                case TransformSpace.Local:
                    // Local writes relative to the parent, so a rotated parent changes the
                    // resulting world orientation.
                    transform.localRotation = interpelation;
                    break;
                case TransformSpace.Relative:
                    var relative = GetRelative(state);
                    if (false == relative)
                    {
                        return;
                    }

                    // Relative space writes the world rotation as the relative's world rotation
                    // times the blend.
                    transform.rotation = (relative.rotation * interpelation);
                    break;
            }
        }

        /// <summary>
        /// Same lookup as the other commands: the Transform of the first non-null Component or
        /// GameObject entry, or null if there is none.
        /// </summary>
        private Transform GetRelative(CommandStateCache state)
        {
            var targets = state.Relative;

            if (null == targets || targets.Length < 1)
            {
                return null;
            }

            for (int i = 0; i < targets.Length; ++i)
            {
                if (null == targets[i])
                {
                    continue;
                }

                if (targets[i] is Component)
                {
                    return (targets[i] as Component).transform;
                }
                else if (targets[i] is GameObject)
                {
                    return (targets[i] as GameObject).transform;
                }
            }

            return null;
        }
    }
}
