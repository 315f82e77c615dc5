/*
 * Describes one payout: its symbol set, reward per line count, top bonus values and active flag.
 * IsResultsAWin counts how many result symbols appear in Symbols, and the count must be at least
 * three for a win.
 */
using System;
using UnityEngine;

[Serializable]
public class PayoutInfo
{
    public int[] TopBonusBasedOnLine;
    public PayoutTypes PayoutType;
    public int[] RewardBasedOnNumMathes;
    public bool RewardsActive = true;

    [HideInInspector]
    public int Freq = 10;

    public int[] Symbols;

    public bool IsResultsAWin(int[] resultsToCheck, int numLines, out int giveReward, out int matchCount, bool useActive = true)
    {
        // Any of these returns false with both outputs zero: no rewards, inactive while useActive
        // is true, or more lines than reward entries. && binds tighter than ||, so RewardsActive
        // is only checked when useActive is true.
        if (RewardBasedOnNumMathes.Length == 0 || !RewardsActive && useActive || numLines > RewardBasedOnNumMathes.Length)
        {
            matchCount = 0;
            giveReward = 0;
            return false;
        }

        matchCount = 0;
        for (int i = 0; i < resultsToCheck.Length; i++)
        {
            if (HasSymbol(resultsToCheck[i]))
                matchCount++;
        }
        if (matchCount <= 2)
        {
            matchCount = 0;
            giveReward = 0;
            return false;
        }
        // The reward depends on the line count, not the match count. With Symbols {4, 7}, results
        // {4, 7, 2, 4, 9} and numLines 3, matchCount is 3 and the reward is
        // RewardBasedOnNumMathes[2]. numLines must be at least 1.
        giveReward = RewardBasedOnNumMathes[numLines - 1];
        return giveReward > 0;
    }

    public bool HasSymbol(int checkSymID)
    {
        for (int i = 0; i < Symbols.Length; i++)
        {
            if (checkSymID == Symbols[i])
            {
                return true;
            }
        }
        return false;
    }

    public string[] PayoutTableSpriteOverride;

    /// <summary>
    /// Each pick is uniform over Symbols, because the integer Random.Range excludes its upper
    /// bound. Repeats are possible.
    /// </summary>
    internal int[] GetRandomSymbols(int numSym)
    {
        int[] symIDsToReturn = new int[numSym];

        for (int i = 0; i < numSym; i++)
        {
            symIDsToReturn[i] = Symbols[UnityEngine.Random.Range(0, Symbols.Length)];
        }
        return symIDsToReturn;
    }
}
