/*
 * Groups payout IDs. HasPayoutID searches PayoutIDsInGroups linearly and returns true on the first
 * exact match.
 */
using System;

[Serializable]
public class PayoutGroup
{
    public int[] AdditionalCostForGroupBaseOnNumPaylines;
    public int[] PayoutIDsInGroups;
    public bool RewardsActive;

    public bool HasPayoutID(int payoutID)
    {
        for (int i = 0; i < PayoutIDsInGroups.Length; i++)
        {
            if (PayoutIDsInGroups[i] == payoutID) return true;
        }
        return false;
    }
}
