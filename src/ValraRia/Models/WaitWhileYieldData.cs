/*
 * Asset that wraps a condition delegate in a WaitWhile, created lazily by Yield and then reused.
 */
using System;
using UnityEngine;
using Diag = System.Diagnostics;

namespace ValraRia.Models {

    [CreateAssetMenu (menuName = "ScriptableObject Asset/ValraRia/Models/Yield Instructions/WaitWhile", fileName = "WaitWhile")]
    public class WaitWhileYieldData : CustomYieldInstructionData {
        public Func<bool> condition;

        public override CustomYieldInstruction Yield {
            get {
                if (m_yield != null) {
                    return m_yield;
                }

                m_yield = new WaitWhile(condition);
                return this.m_yield;
            }
        }

        public static WaitWhileYieldData Create (Func<bool> condition) {
            // Only stores the condition; the WaitWhile is built on the first Yield read, so the
            // condition set before that read is the one used.
            var instance = ScriptableObject.CreateInstance<WaitWhileYieldData>();
            instance.condition = condition;
            return instance;
        }
    }
}
