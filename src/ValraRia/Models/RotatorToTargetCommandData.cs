/*
 * Rotation command that turns the state's Transform to face a point, moving at most a capped
 * number of degrees per call. The point is state.Vector3 unless state.Relative yields a Transform,
 * in which case that Transform's position takes over.
 */
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Rotator To Target", menuName = "ScriptableObject Asset/ValraRia/Commands/Rotators/To Target")]
    public class RotatorToTargetCommandData : DelegatorCommandData
    {
        public TimeScale timeScale;
        public float degreesPerSecond = 180.0f;
        public Vector3 up = Vector3.up;

        public override void Execute(CommandStateCache state)
        {
            if (null == state)
            {
                return;
            }
            var target = state.Vector3;
            var transform = state.GetComponent<Transform>();
            var relative = GetRelative(state);

            if (relative)
            {
                target = relative.position;
            }
            // up sets which direction the facing rotation keeps upright.
            var rotation = Quaternion.LookRotation(target - transform.position, up);
            // The cap is Amount() times degreesPerSecond; for example, 0.02 and 180 give 3.6
            // degrees per call.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, timeScale.Amount() * degreesPerSecond);
        }

        /// <summary>
        /// Returns the Transform of the first non-null Component or GameObject entry, or null.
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
