/*
 * Asset that creates one WaitForFixedUpdate on the first Yield read and hands back that cached
 * instance from then on.
 */
using UnityEngine;

namespace ValraRia.Models
{
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Models/Yield Instructions/WaitForFixedUpdate", fileName = "WaitForFixedUpdate")]
    public class WaitForFixedUpdateYieldData : YieldInstructionData {

        public override YieldInstruction Yield {
            get {
                if (this.m_yield != null) {
                    return this.m_yield;
                }

                this.m_yield = new WaitForFixedUpdate();
                return this.m_yield;
            }
        }
    }
}
