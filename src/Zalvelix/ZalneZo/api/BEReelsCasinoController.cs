/*
 * Finds, for each payout, the cheapest way to nudge the reels into a winning line, then picks one
 * winner among those payouts. A PayoutMatcher holds one payout's symbol ids and works out its
 * reward and top bonus from the house's line settings. NudgePayoutsPather wraps each matcher in a
 * NudgePathFinder. Callers run GenerateNudgeProcesses, then Reset, then ProcessNextReel once per
 * reel column, and only then GetBestNudge or HasMatch. LineServer and PaylineMatcherGroup read the
 * symbols or views that sit on each payline's row offsets and return them in reused lists.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Tools.Modules;
using BE;
using Zalvelix.ZalneZo.api;
using Zalvelix.ZalneZo.Behaviours;
using Rewards.Linkable.StandAlone;
using Tournaments.Event;
using Tournaments.Event.Models;
using UnityEngine;
using UnityEngine.Events;
using ValraRia.Attributes;
using ValraRia.Modules;

namespace Zalvelix.ZalneZo.api
{
    [Serializable]
    public class SpinnableSlotEvent : UnityEvent<ISpinnable>
    {
    }

    [Serializable]
    public class NudgePathFinder
    {
        /// <summary>
        /// A value of -1 means this finder can no longer match. 0 means no reel has been processed
        /// since Reset. 1 means every reel so far matched within budget.
        /// </summary>
        [SerializeField] private int matchState;
        public           int nudgeCost;
        /// <summary>
        /// Holds one signed offset per processed reel. It is 0 for no nudge or no match, positive
        /// when the match sat above the middle index and negative when it sat below.
        /// </summary>
        public           List<int> nudgePath = new List<int>();

        [SerializeField]
        private PayoutMatcher payoutMatcher;

        public bool IsSplitMatch { get; private set; }

        public NudgePathFinder()
        {
            payoutMatcher = new PayoutMatcher();
            matchState    = -1;
        }

        /// <summary>
        /// matchState keeps its default of 0 here, so the finder can match without a Reset. A null
        /// matcher makes Process mark it dead.
        /// </summary>
        public NudgePathFinder(PayoutMatcher payoutMatcher)
        {
            this.payoutMatcher = payoutMatcher;
        }

        public RewardPayout Reward
        {
            get
            {
                // Without a matcher a default RewardPayout is returned, with amount 0.
                if(payoutMatcher == null) return new RewardPayout();
                return payoutMatcher.Reward;
            }
        }

        public bool IsActive => payoutMatcher != null && payoutMatcher.IsActive;

        public bool HasMatch => matchState > 0;

        /// <summary>
        /// minCount is compared with the path length, which counts every processed reel, 0 entries
        /// included.
        /// </summary>
        public bool IsValidMatch(int maxNudges, int minCount)
        {
            if (nudgeCost > maxNudges)
                return false;
            if (minCount > nudgePath.Count)
                return false;
            if (matchState < 1) 
                return false;
            return true;
        }

        public void Reset()
        {
            matchState    = payoutMatcher == null ? -1 : 0;
            nudgeCost     = 0;
            nudgePath.Clear();
            IsSplitMatch = false;
        }

        /// <summary>
        /// Called once per reel, in order. Each call appends exactly one entry to nudgePath, which
        /// keeps the paths of all finders the same length for GetBestNudge. It searches outward
        /// from the middle: at distance i it tests index half+i first, then half-i. The first hit
        /// fixes the direction, and a hit on both sides sets IsSplitMatch while the direction stays
        /// positive. The column must hold indexes half-nudgeBudget through half+nudgeBudget.
        /// </summary>
        public void Process(int nudgeBudget, List<SymbolData> symbolsColumn)
        {
            if (payoutMatcher == null)
                matchState = -1;

            if (matchState < 0)
            {
                nudgePath.Add(0);
                return;
            }

            bool foundMatch = false;
           
            // A 5-symbol column gives 2, so i=0 tests index 2 twice and i=1 tests index 3 and then
            // index 1.
            int halfHeightOfReel = Mathf.FloorToInt( symbolsColumn.Count / 2.0f );
            
            for (int i = 0; i <= nudgeBudget; i++)
            {
                int direction = 0;
                var symbolData = symbolsColumn[halfHeightOfReel + i];
                if (payoutMatcher.HasSymbol(symbolData))
                {
                    foundMatch = true;
                    direction  = 1;
                }
                symbolData = symbolsColumn[halfHeightOfReel - i];

                if (payoutMatcher.HasSymbol(symbolData))
                {
                    if (foundMatch)
                        IsSplitMatch = true;
                    else
                    {
                        foundMatch = true;
                        direction  = -1;
                    }
                }

                if (!foundMatch) continue;
                // The cost adds up across reels. If nudgeBudget is 2 on both calls, offsets of 1
                // and then 2 total 3, which is above 2, so the finder goes dead even though each
                // offset fits on its own.
                nudgeCost += i;
                nudgePath.Add(i * (direction < 0 ? -1 : 1));

                if (nudgeCost > nudgeBudget)
                {
                    IsSplitMatch = false;
                    matchState   = -1;
                }
                else
                    matchState = 1;
                return;
            }

            // No match was found within the budget on this reel, so it records 0 and the finder
            // stays dead for the remaining reels.
            nudgePath.Add(0);
            matchState   = -1;
            IsSplitMatch = false;
        }
    }

    [Serializable]
    public class LineServer
    {
        /// <summary>
        /// Holds one row offset per reel, which is passed to GetSymbolFromOrigin.
        /// </summary>
        public List<int> linePath;
        List<SymbolData>        symbolsOnPaylineAlloc = new List<SymbolData>();
        List<Views.SymbolView> viewsOnPaylineAlloc   = new List<Views.SymbolView>();
        
        /// <summary>
        /// Returns the same buffer on every call, cleared first, so a later call overwrites earlier
        /// results. Reels past the shorter of Slots and linePath are ignored. A missing reel slot
        /// is skipped, which shortens the list and shifts later symbols down one position.
        /// </summary>
        public List<SymbolData> GetSymbolsOnPath(ReelManager slotMachine)
        {
            symbolsOnPaylineAlloc.Clear ();
            if (!slotMachine) return symbolsOnPaylineAlloc;
            int numberOfReelsOnSlots = Mathf.Min(slotMachine.Slots.Count, linePath.Count);
            for (int r = 0; r < numberOfReelsOnSlots; r++)
            {
                var reelSlot   = slotMachine.GetReelSlot(r);
                if (!reelSlot) continue;
                int lineOffset = linePath[r];
                symbolsOnPaylineAlloc.Add(reelSlot.GetSymbolFromOrigin(lineOffset));
            }
            return symbolsOnPaylineAlloc;
        }

        /// <summary>
        /// Takes the same walk as GetSymbolsOnPath but collects views into its own reused buffer.
        /// </summary>
        public List<Views.SymbolView> GetSymbolViewsOnPath(ReelManager slotMachine)
        {
            viewsOnPaylineAlloc.Clear ();
            if (!slotMachine) return viewsOnPaylineAlloc;
            int numberOfReelsOnSlots = Mathf.Min(slotMachine.Slots.Count, linePath.Count);
            for (int r = 0; r < numberOfReelsOnSlots; r++)
            {
                var              reelSlot   = slotMachine.GetReelSlot(r);
                if (!reelSlot) continue;
                int              lineOffset = linePath[r];
                viewsOnPaylineAlloc.Add(reelSlot.GetSymbolViewFromOrigin(lineOffset));
            }
            return viewsOnPaylineAlloc;
        }
    }
    
    [Serializable]
    public class PayoutMatcher
    {
        [SerializeField][ReadOnly] PayoutInfo payout;
        [SerializeField][ReadOnly] RewardPayout m_reward;
        [ReadOnly]                 [SerializeField] int                     m_groupId;
        [SerializeField][ReadOnly] int                     m_payoutId;
        [ReadOnly]                 [SerializeField] int                     m_TopBonus;

        /// <summary>
        /// With no payout, HasSymbol logs an error and returns false, and IsActive is false.
        /// </summary>
        public PayoutMatcher()
        {
            payout     = null;
            m_groupId  = -1;
            m_payoutId = -1;
            m_TopBonus = 0;

            m_reward.type = PayoutTypes.CREDITS;
            m_reward.amount = 0;
        }
        
        public PayoutMatcher(PayoutInfo payout, CasinoHouse house, int groupId, int payoutId)
        {
            this.payout = payout;
            m_groupId   = groupId;
            m_payoutId  = payoutId;
            m_TopBonus  = 0;
            
            m_reward.type = PayoutTypes.CREDITS;
            m_reward.amount = 0;

            if(payout == null) return;
            if(!house) return;
            m_reward.type = payout.PayoutType;

            int line = house.Line;
            int lineIndex = house.LineIndex;

            if(payout.RewardBasedOnNumMathes.Length > 0)
            {
                if(line < 1 ||line-1 >= payout.RewardBasedOnNumMathes.Length)
                    m_reward.amount = payout.RewardBasedOnNumMathes[0];
                else m_reward.amount =  payout.RewardBasedOnNumMathes[line-1];
            }

            if(payout.TopBonusBasedOnLine.Length > 0)
            {
                if(lineIndex < 0 || lineIndex >= payout.TopBonusBasedOnLine.Length)
                    m_TopBonus = payout.TopBonusBasedOnLine[0];
                else m_TopBonus = payout.TopBonusBasedOnLine[lineIndex];
            }
        }

        public bool IsActive => payout != null && payout.RewardsActive;

        public int GroupId => m_groupId;

        public int PayoutId => m_payoutId;

        public int TopBonus => m_TopBonus;

        public RewardPayout Reward
        {
            get => m_reward; private set => m_reward = value;
        }

        /// <summary>
        /// A linear scan that compares the symbol's id with each id in payout.Symbols.
        /// </summary>
        public bool HasSymbol(SymbolData symbol)
        {
            if (payout == null)
            {
                Debug.LogError("payout null");
                return false;
            }

            var tempID = symbol.id;
            foreach (int n in payout.Symbols)
            {
                if (n == tempID) return true;
            }
            return false;
        }

        /// <summary>
        /// An empty list counts as a match, but null does not.
        /// </summary>
        public bool IsAllSymbolsMatch(List<SymbolData> symbols)
        {
            if (symbols == null) return false;
            for (int s = 0; s < symbols.Count; s++)
            {
                if (!HasSymbol(symbols[s])) return false;
            }
            return true;
        }
        
        /// <summary>
        /// Same rule as the SymbolData overload, reading each view's SymbolData, and a null list
        /// also logs an error.
        /// </summary>
        public bool IsAllSymbolsMatch(List<Views.SymbolView> symbols)
        {
            if (symbols == null)
            {
                Debug.LogError("Symbols null");
                return false;
            }
            for (int s = 0; s < symbols.Count; s++)
            {
                if (!HasSymbol(symbols[s].SymbolData)) return false;
            }
            return true;
        }
    }

    [Serializable]
    public struct RewardPayout:IComparable<RewardPayout>
    {
        public PayoutTypes type;
        public int amount;

        /// <summary>
        /// Rewards of the same type compare by amount. When the types differ, a MINI_GAMES reward
        /// compares below the other, and any other type compares above it.
        /// </summary>
        public int CompareTo(RewardPayout other)
        {
            if(type == other.type)
                return amount.CompareTo(other.amount);
            else
            {
                switch (type)
                {
                    case PayoutTypes.MINI_GAMES:
                        return -1;
                    case PayoutTypes.CREDITS:
                    default:
                        return 1;
                }
            }
        }
    }

    [Serializable]
    public class NudgePayoutsPather
    {
        public  List<NudgePathFinder> nudgeProcesses  = new List<NudgePathFinder>();
        private List<NudgePathFinder> bestContestants = new List<NudgePathFinder>();

        /// <summary>
        /// Replaces all finders with one per payout, in list order. That order decides ties in
        /// GetBestNudge.
        /// </summary>
        public void GenerateNudgeProcesses(List<PayoutMatcher> payouts)
        {
            nudgeProcesses.Clear();
            for (int p = 0; p < payouts.Count; p++)
            {
                nudgeProcesses.Add(new NudgePathFinder(payouts[p]));
            }
        }

        public void Reset()
        {
            for (int p = 0; p < nudgeProcesses.Count; p++)
                nudgeProcesses[p].Reset();
        }

        /// <summary>
        /// Call this once per reel, in reel order, after Reset.
        /// </summary>
        public void ProcessNextReel(int nudgesLeft, List<SymbolData> symbolsColumn)
        {
            for (int p = 0; p < nudgeProcesses.Count; p++)
                nudgeProcesses[p].Process(nudgesLeft, symbolsColumn);
        }

        /// <summary>
        /// Keeps the finders that have matched, are active and whose total cost fits within
        /// nudgesAvailible, then compares each one with the current best, reel by reel. The
        /// challenger replaces the best when the paths differ somewhere and the best never has the
        /// smaller offset at a reel where both offsets share a sign or the challenger is a split
        /// match. Identical paths keep the earlier finder. Best [0,1] against challenger [0,2]
        /// keeps the best because 1 &lt; 2. Best [0,-1] against challenger [0,1] differ in sign, so
        /// the challenger wins. Returns null when nothing qualifies.
        /// </summary>
        public NudgePathFinder GetBestNudge(int nudgesAvailible)
        {
            bestContestants.Clear();
            for (int p = 0; p < nudgeProcesses.Count; p++)
            {
                var nudgeConfig = nudgeProcesses[p];

                if (!nudgeConfig.HasMatch) continue;
                if (nudgeConfig.nudgeCost > nudgesAvailible) continue;

                if (!nudgeConfig.IsActive) continue;

                bestContestants.Add(nudgeConfig);
            }

            NudgePathFinder bestContestant = null;
            for (int i = 0; i < bestContestants.Count; i++)
            {
                var challenger = bestContestants[i];
                if (bestContestant == null)
                    bestContestant = challenger;
                else
                {
                    var          bestContestantsPayline = bestContestant.nudgePath;  
                    var          challengersPayline     = challenger.nudgePath;
                    bool challengerBeatsCurrentBest = false;
                    for (int ni = 0; ni < bestContestantsPayline.Count; ni++)
                    {
                        //check's the nudge path of the payline of two pf the game configs if they have the same payline , the payline that is first to hit will be kept
                        if (challengersPayline[ni] == bestContestantsPayline[ni]) continue;
                        
                        if (Math.Sign(challengersPayline[ni]) == Math.Sign(bestContestantsPayline[ni]) || challenger.IsSplitMatch)
                        {
                            int nudgeCostChallenger   = Math.Abs(challengersPayline[ni] );
                            int nudgeCostContestant   = Math.Abs(bestContestantsPayline[ni] );
                            if (nudgeCostContestant < nudgeCostChallenger)
                            {
                                challengerBeatsCurrentBest = false;
                                break;
                            }
                        }
                        challengerBeatsCurrentBest = true;
                    }

                    if (challengerBeatsCurrentBest)
                        bestContestant = challenger;
                }
            }

            return bestContestant;
        }

        /// <summary>
        /// With includeInactive set, matches of inactive payouts also count; otherwise they are
        /// skipped.
        /// </summary>
        public bool HasMatch(int maxNudges, int minCount, bool includeInactive)
        {
            for (int p = 0; p < nudgeProcesses.Count; p++)
            {
                if (!includeInactive && !nudgeProcesses[p].IsActive) continue;
                if (nudgeProcesses[p].IsValidMatch(maxNudges, minCount)) return true;
            }

            return false;
        }
    }

    [Serializable]
    public class PaylineMatcherGroup
    {
        public List<LineServer> matchers;

        /// <summary>
        /// A null list is created and then cleared, and it stays empty when slotMachine is missing.
        /// Each inner list is a LineServer's reused buffer, so its contents change on that server's
        /// next call.
        /// </summary>
        public void GetSymbolLinesForAllPaylines_NonAlloc(ReelManager slotMachine,ref List<List<SymbolData>> paylines)
        {
            if (paylines == null)
                paylines = new List<List<SymbolData>>();
            paylines.Clear();
            if (!slotMachine) return;
            for (int i = 0; i < matchers.Count; i++)
            {
                paylines.Add(matchers[i].GetSymbolsOnPath(slotMachine));
            }
        }

        public void GetSymbolViewsForAllPaylines(ReelManager slotMachine,ref List<List<Views.SymbolView>> viewlines)
        {
            if (viewlines == null)
                viewlines = new List<List<Views.SymbolView>>();
            viewlines.Clear();
            if (!slotMachine) return;
            for (int i = 0; i < matchers.Count; i++)
            {
                viewlines.Add(matchers[i].GetSymbolViewsOnPath(slotMachine));
            }
        }
    }
}
