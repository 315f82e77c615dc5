/*
 * Holds the outcome of one spin: bet, currency, winnings, top bonus, a best-win flag and rewards
 * per payout type.
 */
using System.Collections.Generic;

public class SpinResultsData
{
    public float Bet;
    public float CurrentCurrency;
    public float Winnings;
    public float TopBonusAmount;
    public bool BestWin;
    public IDictionary<PayoutTypes, int> rewards;
    public SpinResultsData()
    {
    }

    /// <summary>
    /// The int top win is stored as a float. rewards is left null.
    /// </summary>
    public SpinResultsData(float bet, float currentCurrency, float winnings, int topWinAmount, bool best = false)
    {
        Bet = bet;
        Winnings = winnings;
        TopBonusAmount = topWinAmount;
        BestWin = best;
        CurrentCurrency = currentCurrency;
    }
}
