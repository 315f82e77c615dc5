/*
 * Asset that creates one WaitForEndOfFrame on the first read of Yield and returns that same
 * instance on every later read.
 */
using UnityEngine;

namespace ValraRia.Models {

    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Models/Yield Instructions/WaitForEndOfFrame", fileName = "WaitForEndOfFrame")]
    public class WaitForEndOfFrameYieldData : YieldInstructionData {
        public override YieldInstruction Yield {
            get {
                if (m_yield != null) {
                    return m_yield;
                }

                m_yield = new WaitForEndOfFrame ();
                return m_yield;
            }
        }
    }
}
