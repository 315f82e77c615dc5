/*
 * Base types for the yield assets: one shared root, with separate branches caching a
 * YieldInstruction or a CustomYieldInstruction, since these two Unity types are unrelated.
 */
using UnityEngine;

namespace ValraRia.Models {
    public abstract class AbstractYieldInstructionData : ScriptableObject {
    }

    public abstract class YieldInstructionData : AbstractYieldInstructionData {
        protected YieldInstruction m_yield;

        public abstract YieldInstruction Yield { get; }
    }

    public abstract class CustomYieldInstructionData : AbstractYieldInstructionData {
        protected CustomYieldInstruction m_yield;

        public abstract CustomYieldInstruction Yield { get; }
    }
}
