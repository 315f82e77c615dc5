using System.Collections.Generic;
using System.Linq;
using Zalvelix.ZalneZo.api;
using Zalvelix.ZalneZo.Views;
using UnityEngine;
using ValraRia.Attributes;

namespace Zalvelix.ZalneZo.Behaviours
{
    /// <summary>
    /// Contains Match4 related functions for the reel
    /// </summary>
    public class ReelJudge : MonoBehaviour, ICoreSlotsConfigurable
    {
        /// <summary>
        /// All possible payout paths to gain payouts
        /// </summary>
        [SerializeField]
        private List<PaylineMatcherGroup> paylines = new List<PaylineMatcherGroup>()
        {
            new PaylineMatcherGroup()
            {
                // Each group is a set of line paths, one offset per reel from the reel's origin
                // row. Group 0 is the centre row only, group 1 adds the rows above and below, and
                // group 2 adds the two diagonals.
                matchers = new List<LineServer>()
                {
                    new LineServer() { linePath = new List<int>() { 0, 0, 0 } }
                }
            },
            new PaylineMatcherGroup()
            {
                matchers = new List<LineServer>
                {
                    new LineServer() { linePath = new List<int>() { 0, 0, 0 } },
                    new LineServer() { linePath = new List<int>() { -1, -1, -1 } },
                    new LineServer() { linePath = new List<int>() { 1, 1, 1 } },
                }
            },
            new PaylineMatcherGroup()
            {
                matchers = new List<LineServer>
                {
                    new LineServer() { linePath = new List<int>() { 0, 0, 0 } },
                    new LineServer() { linePath = new List<int>() { -1, -1, -1 } },
                    new LineServer() { linePath = new List<int>() { 1, 1, 1 } },
                    new LineServer() { linePath = new List<int>() { -1, 0, 1 } },
                    new LineServer() { linePath = new List<int>() { 1, 0, -1 } },
                }
            },
        };

        /// <summary>
        /// Nudge pathfinding algorithm
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private NudgePayoutsPather nudgePathfinders = new NudgePayoutsPather();

        /// <summary>
        /// All possible payouts in <see cref="ReelManager"/>'s CoreSlotsSettings.
        /// Not guaranteed to be accurate if <see cref="GeneratePayouts"/> doesn't match the <see cref="ReelManager"/> used for generation.
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private List<PayoutMatcher> payouts;

        /// <summary>
        /// The most recently calculated best nudge
        /// </summary>
        public NudgePathFinder lastBestNudge;
        /// <summary>
        /// Fallback for lastBestNudge, so that GetLastBestNudgePath and IsPerfectMatch never read
        /// null after CalculateBestNudge has run, even when no nudge was found.
        /// </summary>
        private NudgePathFinder defaultNudgeResult = new NudgePathFinder();

        /// <summary>
        /// Holds rewards allocated per spin
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private RewardDictionary rewardAllocated = new RewardDictionary();

        /// <summary>
        /// Holds non-cache symbols stored in a column
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private List<SymbolData> symbolColumnAlloc = new List<SymbolData>();

        /// <summary>
        /// Holds non-cache symbolID collections stored in paylines
        /// </summary>
        private List<List<SymbolData>> symbolPaylinesAlloc = new List<List<SymbolData>>();

        /// <summary>
        /// Holds non-cache symbolView collections stored in paylines
        /// </summary>
        private List<List<SymbolView>> paylineViewsAlloc = new List<List<SymbolView>>();

        private PaylineMatcherGroup m_paylineGroup;
        private CoreSlotsSettings m_coreSlotsSettings;

        /// <summary>
        /// Update storage of payline symbolIDs and SymbolViews, in-place
        /// </summary>
        /// <param name="slotMachine">Machine reference</param>
        /// <param name="paylineIndex">Payline index</param>
        private void SetPaylineGroup(ReelManager slotMachine, int paylineIndex)
        {
            // An out-of-range index leaves the group null and empties the symbol lines, so callers
            // that loop over symbolPaylinesAlloc see zero lines instead of stale data from an
            // earlier call.
            m_paylineGroup = paylineIndex >= 0 && paylineIndex < paylines.Count ? paylines[paylineIndex] : null;
            if (m_paylineGroup == null) symbolPaylinesAlloc.Clear();
            else m_paylineGroup.GetSymbolLinesForAllPaylines_NonAlloc(slotMachine, ref symbolPaylinesAlloc);
        }

        /// <summary>
        /// Set configurable <see cref="CoreSlotsSettings"/>
        /// </summary>
        /// <param name="settings">settings for core slot mechanics</param>
        public void SetSlotSettings(CoreSlotsSettings settings)
        {
            m_coreSlotsSettings = settings;
        }

        /// <summary>
        /// Generate possible rewards in <see cref="payouts"/>
        /// </summary>
        /// <param name="house">calling house reference</param>
        public void GeneratePayouts(CasinoHouse house)
        {
            // Cleared before the settings check, so with no settings the list ends up empty rather
            // than holding payouts from earlier settings.
            payouts.Clear();

            if (!m_coreSlotsSettings)
                return;

            var payoutInfos = m_coreSlotsSettings.PayoutInfo;
            for (int i = 0; i < payoutInfos.Length; i++)
            {
                // The loop index is the payout ID, and that ID is passed on to the matcher along
                // with its group.
                int group = m_coreSlotsSettings.GetPayoutGroupWithPayoutID(i);
                PayoutMatcher matcher = new PayoutMatcher(payoutInfos[i], house, group, i);
                payouts.Add(matcher);
            }

            // Ordered by descending reward, so the per-line loops below, which stop at the first
            // match, credit each line with its highest-paying combination.
            payouts = payouts
                .OrderByDescending(matcher => matcher.Reward)
                .ToList();
            // The nudge processes are built from the sorted list, so they follow the same
            // highest-reward-first order.
            nudgePathfinders.GenerateNudgeProcesses(payouts);
        }

        /// <summary>
        /// Calculate the best nudge possible for a specific <see cref="ReelManager"/> from <see cref="ReelManager.Slots"/>
        /// </summary>
        /// <param name="slotMachine">machine to source symbols from</param>
        /// <param name="nudgesLeft">nudges left per spin</param>
        public void CalculateBestNudge(ReelManager slotMachine, int nudgesLeft)
        {
            // Reset first, so an early return still leaves the default result in place rather than
            // a nudge found for an earlier board.
            lastBestNudge = defaultNudgeResult;

            if (!m_coreSlotsSettings)
            {
                Debug.LogWarning("CoreSlotsSettings is null");
                return;
            }

            if (!slotMachine)
            {
                Debug.LogWarning("SlotMachine is null");
                return;
            }

            // The pathfinders carry state from reel to reel, so they must be reset before the
            // reels are fed in order.
            nudgePathfinders.Reset();

            // The nudge search only follows the first line path of the first group (the centre row
            // in the default setup), whatever payline group is being played.
            var lineMatcher = paylines[0].matchers[0];
            for (int j = 0; j < slotMachine.Slots.Count; j++)
            {
                // The window covers every row reachable within nudgesLeft steps either way. For
                // example, 2 nudges give 2*2+1 = 5 symbols, from origin offset -2 to +2.
                GetSymbolColumnNonAlloc(slotMachine, j, lineMatcher, nudgesLeft * 2 + 1);
                nudgePathfinders.ProcessNextReel(nudgesLeft, symbolColumnAlloc);
            }

            lastBestNudge = nudgePathfinders.GetBestNudge(nudgesLeft);
            if (lastBestNudge == null)
                lastBestNudge = defaultNudgeResult;
        }

        /// <summary>
        /// Get <see cref="NudgePathFinder.nudgePath"/> from the best nudge 
        /// </summary>
        /// <returns></returns>
        public List<int> GetLastBestNudgePath()
        {
            return lastBestNudge.nudgePath;
        }

        public bool IsMatchable(int maxNudges, int minCount, bool includeInactive = false)
        {
            return nudgePathfinders.HasMatch(maxNudges, minCount, includeInactive);
        }

        /// <summary>
        /// Determine if a reel consists of a payline group
        /// </summary>
        /// <param name="slotMachine">machine to check</param>
        /// <param name="paylineIndex">index into </param>
        /// <param name="includeInactive">set to true if needing to check for inactive matches</param>
        /// <returns></returns>
        public bool HasMatch(ReelManager slotMachine, int paylineIndex, bool includeInactive = false)
        {
            if (paylineIndex < 0)
            {
                Debug.LogError("index out of bounds");
                return false;
            }

            if (paylineIndex >= paylines.Count)
            {
                Debug.LogError("index out of bounds");
                return false;
            }

            SetPaylineGroup(slotMachine, paylineIndex);
            // This uses m_paylineGroup directly. The range checks above keep the index valid, but
            // a null entry in paylines would make the group null here.
            m_paylineGroup.GetSymbolViewsForAllPaylines(slotMachine,ref paylineViewsAlloc);
            for (int i = 0; i < paylineViewsAlloc.Count; i++)
            {
                List<SymbolView> symbolLine = paylineViewsAlloc[i];
                for (int j = 0; j < payouts.Count; j++)
                {
                    PayoutMatcher matcher = payouts[j];
                    // Inactive payouts are skipped unless includeInactive is set. Any single match
                    // on any line returns true straight away.
                    if (!matcher.IsActive && !includeInactive)
                        continue;

                    if (!matcher.IsAllSymbolsMatch(symbolLine))
                        continue;

                    return true;
                }
            }

            return false;
        }

        public bool HasLostPayouts(ReelManager slotMachine, int paylineIndex)
        {
            if (paylineIndex < 0)
                return false;

            if (paylineIndex >= paylines.Count)
                return false;
            
            SetPaylineGroup(slotMachine,paylineIndex);
            for (int i = 0; i < symbolPaylinesAlloc.Count; i++)
            {
                var symbolLine = symbolPaylinesAlloc[i];
                for (int j = 0; j < payouts.Count; j++)
                {
                    var matcher = payouts[j];
                    // The reverse of GatherRewardsNonAlloc: only inactive payouts count here, so a
                    // true result means a line matched a payout that pays nothing right now.
                    if (matcher.IsActive)
                        continue;

                    if (!matcher.IsAllSymbolsMatch(symbolLine))
                        continue;

                    return true;
                }
            }

            return false;
        }

        public void GatherRewardsNonAlloc(ReelManager slotMachine, int paylineIndex, ref IDictionary<PayoutTypes, int> rewards)
        {
            // The caller's dictionary is cleared even when the index is rejected, so an invalid
            // index reads as no rewards.
            rewards.Clear();
            if (paylineIndex < 0)
                return;

            if (paylineIndex >= paylines.Count)
                return;
            
            SetPaylineGroup(slotMachine, paylineIndex);
            for (int i = 0; i < symbolPaylinesAlloc.Count; i++)
            {
                var symbolLine = symbolPaylinesAlloc[i];
                for (int j = 0; j < payouts.Count; j++)
                {
                    var matcher = payouts[j];
                    if (!matcher.IsActive)
                        continue;

                    if (!matcher.IsAllSymbolsMatch(symbolLine))
                        continue;

                    int rewardAmount = 0;
                    RewardPayout reward = matcher.Reward;

                    // TryGetValue leaves rewardAmount at 0 when the type is not present yet, so
                    // the first match starts from zero.
                    rewards.TryGetValue(reward.type, out rewardAmount);
                    switch (reward.type)
                    {
                        // A mini-game match adds one to a count instead of adding its amount. For
                        // example, two mini-game lines give a value of 2.
                        case PayoutTypes.MINI_GAMES:
                            rewardAmount++;
                            break;
                        default:
                            rewardAmount += reward.amount;
                            break;
                    }

                    rewards[reward.type] = rewardAmount;
                    // Only the first, highest-reward active match counts for each line, and then
                    // the loop moves to the next line.
                    break;
                }
            }
        }

        /// <summary>
        /// Determine if a slot machine can match a nudge, doesn't shortcut with <see cref="lastBestNudge"/> so you should validate it first
        /// </summary>
        /// <param name="slotMachine">machine to check</param>
        /// <param name="paylineIndex">index into </param>
        /// <returns></returns>
        public bool IsPerfectMatch(ReelManager slotMachine, int paylineIndex)
        {
            // nudge doesn't match the slot machine
            if (!lastBestNudge.IsActive || !lastBestNudge.IsValidMatch(m_coreSlotsSettings.NudgesPerSpin, slotMachine.Slots.Count))
                return false;

            // I wish c# had reference assignment
            IDictionary<PayoutTypes, int> rewards = rewardAllocated;
            // This fills rewardAllocated through the interface reference, so the reads below see
            // this spin's totals.
            GatherRewardsNonAlloc(slotMachine, paylineIndex, ref rewards);
            
            // mini games are not optimized by pathfinder, sacrifice performance for stability here
            if (rewardAllocated.ContainsKey(PayoutTypes.MINI_GAMES))
                return false;

            int wantedCredits = lastBestNudge.Reward.amount;
            int gotCredits = 0;
            rewardAllocated.TryGetValue(PayoutTypes.CREDITS, out gotCredits);

            // The check uses the best nudge's reward amount as a credit count, and any greater or
            // equal credit total passes. With no credits, gotCredits stays 0.
            return gotCredits >= wantedCredits;
        }

        /// <summary>
        /// Get lines of symbolIDs that matched
        /// </summary>
        /// <param name="slotMachine">machine to check</param>
        /// <param name="paylineIndex">index into </param>
        /// <param name="matchedSymbols">lines that matched</param>
        public void GetMatchLines(ReelManager slotMachine, int paylineIndex, ref IDictionary<List<SymbolView>, PayoutMatcher> matchedSymbols)
        {
            matchedSymbols.Clear();
            if (paylineIndex < 0)
                return;

            if (paylineIndex >= paylines.Count)
                return;
            
            if (!slotMachine)
                return;

            SetPaylineGroup(slotMachine,paylineIndex);
            if (m_paylineGroup == null)
                return;
            
            m_paylineGroup.GetSymbolViewsForAllPaylines(slotMachine,ref paylineViewsAlloc);
            for (int i = 0; i < paylineViewsAlloc.Count; i++)
            {
                var symbolLine = paylineViewsAlloc[i];
                for (int j = 0; j < payouts.Count; j++)
                {
                    var matcher = payouts[j];
                    if (!matcher.IsActive)
                        continue;

                    if (!matcher.IsAllSymbolsMatch(symbolLine))
                        continue;

                    // Add throws if the same list instance is already a key, so the caller's
                    // dictionary must be cleared here and each line added only once.
                    matchedSymbols.Add(symbolLine, matcher);
                    break;
                }
            }
        }
        
        /// <summary>
        /// Get a column of symbols centered around the origin
        /// </summary>
        /// <param name="slotMachine">target machine</param>
        /// <param name="slotIndex">index into <see cref="ReelManager.Slots"/></param>
        /// <param name="lineMatcher">offsets</param>
        /// <param name="size">Maximum size of the line, must be odd</param>
        private void GetSymbolColumnNonAlloc(ReelManager slotMachine, int slotIndex, LineServer lineMatcher, int size)
        {
            symbolColumnAlloc.Clear();
            if (!slotMachine)
                return;

            var slot = slotMachine.GetReelSlot(slotIndex);
            if (!slot) return;

            // Centres the window on the origin. For example, size 5 gives -FloorToInt(2.5) = -2,
            // so rows -2 to +2 are read.
            int originOffset = -Mathf.FloorToInt(size / 2f);
            // The line path shifts each reel's window by that reel's offset. Reels beyond the
            // path's length get no shift.
            originOffset += slotIndex >= 0 && slotIndex < lineMatcher.linePath.Count
                            ? lineMatcher.linePath[slotIndex]
                            : 0;

            for (int i = 0; i < size; i++)
            {
                int currentOriginOffset = originOffset + i;
                symbolColumnAlloc.Add(slot.GetSymbolFromOrigin(currentOriginOffset));
            }
        }

    }
}
