/*
 * Asset that wraps a condition delegate in a WaitUntil, which is built on the first Yield read and
 * cached from then on.
 */
using System;
using UnityEngine;

namespace ValraRia.Models
{
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Models/Yield Instructions/WaitForSecondsRealtime", fileName = "WaitForSecondsRealtime")]
    public class WaitUntilYieldData : CustomYieldInstructionData {
        public Func<bool> condition;

        public override CustomYieldInstruction Yield {
            get {
                if (m_yield != null) {
                    return m_yield;
                }

                // The condition is captured here; assigning a new delegate later does not change
                // the cached instruction.
                m_yield = new WaitUntil(condition);
                return this.m_yield;
            }
        }

        public static WaitUntilYieldData Create(Func<bool> condition) {
            var instance = ScriptableObject.CreateInstance<WaitUntilYieldData>();
            instance.condition = condition;
            return instance;
        }
    }
}
