/*
 * Position command that places the state's Transform on a path from Start to End. state.Float is
 * the position handed to Interpelation.Interpelate, along with the mode and curve, and each call
 * overwrites the position outright. World and Local treat the result as a position in world space
 * or in the parent's space. Relative treats it as an offset in the frame of the first Transform in
 * state.Relative, and skips the call when none is found.
 */
using UnityEngine;
using ValraRia.API;
using ValraRia.Utilities;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Translator Interpelated", menuName = "ScriptableObject Asset/ValraRia/Commands/Translators/Interpelated")]
    public class TranslatorCommandInterpelateData : DelegatorCommandData
    {
        public TransformSpace space;

        [SerializeField]
        private AnimationCurve m_curve;
        [SerializeField]
        private Vector3 Start = new Vector3(0.0f, 0.0f, 0.0f);
        [SerializeField]
        private Vector3 End = new Vector3(1.0f, 1.0f, 1.0f);
        [SerializeField]
        private InterpelationType m_interpelationMode = InterpelationType.SmoothStep;


        public override void Execute(CommandStateCache state)
        {
            if (null == state)
            {
                return;
            }

            var transform = state.GetComponent<Transform>();
            // Start and End default to the origin and (1,1,1), and the mode defaults to
            // SmoothStep.
            var evaluation = Interpelation.Interpelate(Start, End, state.Float, m_interpelationMode, m_curve);

            switch (space)
            {
                case TransformSpace.World:
                    transform.position = evaluation;
                    break;
                case TransformSpace.Local:
                    transform.localPosition = evaluation;
                    break;
                case TransformSpace.Relative:
                    var relative = GetRelative(state);
                    if (false == relative)
                    {
                        return;
                    }

                    // The offset is rotated by the relative's rotation but not scaled: a relative
                    // at (10,0,0), turned 90 degrees about Y, with an evaluation of (0,0,1), puts
                    // the Transform at (11,0,0).
                    transform.position = (relative.position + (relative.rotation * evaluation));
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
