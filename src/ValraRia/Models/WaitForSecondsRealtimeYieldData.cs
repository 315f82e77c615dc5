/*
 * Asset that builds a WaitForSecondsRealtime for the serialized seconds value and reuses it until
 * that value changes.
 */
using UnityEngine;
using Diag = System.Diagnostics;

namespace ValraRia.Models {

    [Diag.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1823", Justification = "Needed for Serilization")]
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Models/Yield Instructions/WaitForSecondsRealtime", fileName = "WaitForSecondsRealtime")]
    public class WaitForSecondsRealtimeYieldData : CustomYieldInstructionData {
        public float seconds;

        float m_lastSecondsUsed;

        public override CustomYieldInstruction Yield {
            get {
                // Rebuilds only when seconds differs from the value last built with: reading with
                // 1 and again with 1 reuses the instance, while changing to 2 builds a new one.
                if (m_yield != null && Mathf.Approximately (seconds, m_lastSecondsUsed)) {
                    return m_yield;
                }

                m_yield = new WaitForSecondsRealtime (seconds);
                m_lastSecondsUsed = seconds;

                return this.m_yield;
            }
        }

        public static WaitForSecondsRealtimeYieldData Create(float seconds) {
            var instance = ScriptableObject.CreateInstance<WaitForSecondsRealtimeYieldData>();
            instance.seconds = seconds;
            // Builds the instruction up front, so the first Yield read already finds it cached.
            instance.m_yield = new WaitForSecondsRealtime(seconds);
            instance.m_lastSecondsUsed = seconds;
            return instance;
        }
    }
}
