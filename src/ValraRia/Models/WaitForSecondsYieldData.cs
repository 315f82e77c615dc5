/*
 * Asset that builds a WaitForSeconds for the serialized seconds value and keeps returning it until
 * seconds changes.
 */
using UnityEngine;
using Diag = System.Diagnostics;

namespace ValraRia.Models {

    [Diag.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1823", Justification = "Needed for Serilization")]
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Models/Yield Instructions/WaitForSeconds", fileName = "WaitForSeconds")]
    public class WaitForSecondsYieldData : YieldInstructionData
    {
        public float seconds;

        float m_lastSecondsUsed;

        public override YieldInstruction Yield {
            get {
                // Mathf.Approximately decides the match, so a change too small for it to tell
                // apart keeps the old instruction.
                if (m_yield != null && Mathf.Approximately (seconds, m_lastSecondsUsed)) {
                    return m_yield;
                }

                m_yield = new WaitForSeconds (seconds);
                m_lastSecondsUsed = seconds;

                return this.m_yield;
            }
        }

        public static WaitForSecondsYieldData Create (float seconds) {
            var instance = ScriptableObject.CreateInstance<WaitForSecondsYieldData>();
            instance.seconds = seconds;
            // Builds eagerly and records the seconds used, so Yield returns this instance until
            // the value is changed.
            instance.m_yield = new WaitForSeconds (seconds);
            instance.m_lastSecondsUsed = seconds;
            return instance;
        }
    }
}
