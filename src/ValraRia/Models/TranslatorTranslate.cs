/*
 * Command that moves the state's Transform by state.Vector3, scaled per axis by translationScale
 * and then by timeScale.Amount() times speedMultiplier. The space sets the axes: world, the
 * parent's local frame, or the rotation of a Transform taken from state.Relative.
 */
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Translate Command", menuName = "ScriptableObject Asset/ValraRia/Commands/Translators/Translate")]
    public class TranslatorTranslate : DelegatorCommandData
    {
        public TransformSpace space;
        public Vector3 translationScale;
        public TimeScale timeScale;
        public float speedMultiplier = 1.0f;

        public override void Execute(CommandStateCache state)
        {
            if (null == state)
            {
                return;
            }

            var transform = state.GetComponent<Transform>();
            var scalar = Vector3.Scale(state.Vector3, translationScale);
            // For example, an input of (0,0,1), translationScale (1,1,2), Amount() 0.02 and
            // multiplier 5 give (0,0,0.2).
            var evaluation = scalar * (timeScale.Amount() * speedMultiplier);


            switch (space)
            {
                case TransformSpace.World:
                    transform.position += evaluation;
                    break;
                case TransformSpace.Local:
                    transform.localPosition += evaluation;
                    break;
                case TransformSpace.Relative:
                    var relative = GetRelative(state);

                    if (false == relative)
                    {
                        // Without a relative, Relative space falls back to the Transform's own
                        // rotation, so the move follows its facing.
                        relative = transform;
                    }

                    // Only rotation is taken from the relative; its position and scale play no
                    // part.
                    transform.position += (relative.rotation * evaluation);
                    break;
            }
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
