/*
 * Base for components that build decks of symbol ids per reel; SetSlotSettings stores the settings
 * BuildDeck reads.
 */
using UnityEngine;
using Zalvelix.ZalneZo.api;

namespace Zalvelix.ZalneZo.Behaviours
{
    public abstract class ReelDealer : MonoBehaviour, ICoreSlotsConfigurable
    {
        protected CoreSlotsSettings m_coreSlotsSettings;
        public abstract int[][] BuildDeck(int[] reelSizes);

        public virtual void SetSlotSettings(CoreSlotsSettings settings)
        {
            m_coreSlotsSettings = settings;
        }
    }
}
