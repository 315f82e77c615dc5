/*
 * Command that moves the state's Transform in a straight line toward the first Transform found in
 * state.Relative, and does nothing without one.
 */
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Translator Towards Target", menuName = "ScriptableObject Asset/ValraRia/Commands/Translators/To Target")]
    public class TranslatorCommandTowardsTargetData : DelegatorCommandData
    {
        public TimeScale timeScale;
        public float speedMultiplier = 1.0f;

        public override void Execute(CommandStateCache state)
        {
            if (null == state)
            {
                return;
            }

            var transform = state.GetComponent<Transform>();
            var relative = GetRelative(state);

            if (false == relative)
            {
                return;
            }

            // Normalizing means the distance to the target does not affect speed; when the
            // Transform is already at the target, the direction is zero and nothing moves.
            var direction = (relative.position - transform.position).normalized;

            // The step length is state.Float times Amount() times speedMultiplier; for example, 5
            // times 0.02 times 1 moves 0.1 units.
            transform.position += direction * (state.Float * timeScale.Amount() * speedMultiplier);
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
