/*
 * Asset holding a time base and a multiplier; Amount turns them into a per-call time step.
 */
using UnityEngine;
using Diag = System.Diagnostics;

namespace ValraRia.Models {
    [Diag.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1051", Justification = "Needed for editor")]
    [Diag.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1823", Justification = "Needed for serialization")]
    [CreateAssetMenu(fileName = "TimeScale", menuName = "ScriptableObject Asset/ValraRia/Models/TimeScale")]
    public class TimeScale : ScriptableObject
    {
        public enum ScaleType {
            FrameDelta = 0,
            UnscaledFrameDelta,
            FixedDelta,
            Distinct
        }

        public ScaleType scaleType = ScaleType.FrameDelta;
        public float scale = 1f;
    }

    public static class TimeScaleExtensions {
        public static float Amount(this TimeScale timeScale) {
            // Unity's bool conversion makes a null or destroyed asset fall back to plain
            // Time.deltaTime.
            if (timeScale == false) {
                return Time.deltaTime;
            }

            switch (timeScale.scaleType) {
                case TimeScale.ScaleType.Distinct:
                    // Distinct ignores frame time and returns the multiplier itself as the step.
                    return timeScale.scale;
                case TimeScale.ScaleType.FrameDelta:
                    // With scale 0.5 and a deltaTime of 0.02, this returns 0.01.
                    return timeScale.scale * Time.deltaTime;
                case TimeScale.ScaleType.UnscaledFrameDelta:
                    return timeScale.scale * Time.unscaledDeltaTime;
                case TimeScale.ScaleType.FixedDelta:
                    return timeScale.scale * Time.fixedDeltaTime;
                default:
                    // Values outside the four named members give 1.
                    return 1f;
            }
        }
    }
}
