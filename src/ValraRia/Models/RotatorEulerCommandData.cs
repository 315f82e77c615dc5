/*
 * Rotation command that turns the state's Transform toward an Euler offset taken from
 * state.Vector3, moving a capped amount per call. World and Local turn relative to the current
 * rotation, so repeated calls keep spinning. Relative aims at a fixed orientation built from the
 * first usable entry of state.Relative, and does nothing when there is none.
 */
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Rotator Euler", menuName = "ScriptableObject Asset/ValraRia/Commands/Rotators/Euler")]
    public class RotatorEulerCommandData : DelegatorCommandData
    {
        public TransformSpace space;
        public TimeScale timeScale;
        public float maxDegreesPerSecond = 180.0f;
        public Vector3 scaleEuler = Vector3.one;

        public override void Execute(CommandStateCache state)
        {
            if (null == state)
            {
                return;
            }

            var transform = state.GetComponent<Transform>();
            // Per-call cap in degrees; for example, 180 with Amount() returning 0.02 allows 3.6
            // degrees per call.
            var degreesPerSecond = maxDegreesPerSecond * timeScale.Amount();
            // Each input axis is multiplied by scaleEuler before it becomes a rotation, so a zero
            // component disables that axis.
            var quaternion = Quaternion.Euler(Vector3.Scale(state.Vector3, scaleEuler));

            switch (space)
            {
                case TransformSpace.World:
                    // The target is recomputed from the current rotation on every call, so each
                    // step is the smaller of the offset's angle and the cap.
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, transform.rotation * quaternion, degreesPerSecond);
                    break;
                case TransformSpace.Local:
                    transform.localRotation = Quaternion.RotateTowards(transform.localRotation, transform.localRotation * quaternion, degreesPerSecond);
                    break;
                case TransformSpace.Relative:
                    var relative = GetRelative(state);

                    if (false == relative)
                    {
                        return;
                    }

                    transform.rotation = Quaternion.RotateTowards(transform.rotation, relative.rotation * quaternion, degreesPerSecond);
                    break;
            }
        }

        /// <summary>
        /// Returns the Transform of the first non-null entry that is a Component or GameObject,
        /// skipping other types; returns null when the array is null, empty or has no match.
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
