using System;
using UnityEngine;

/// <summary>What a payout gives: credits (a line win) or a mini-game.</summary>
public enum PayoutTypes
{
    CREDITS,
    MINI_GAMES,
    LINE = CREDITS,
}

/// <summary>The payout rows' name for a credit payout.</summary>
public static class PayoutType
{
    public const PayoutTypes Strict = PayoutTypes.CREDITS;
}

/// <summary>What a payout row shows: which payout of which group, its colours and font.</summary>
[Serializable]
public struct PayoutRowData
{
    public int PayoutGroupID;
    public int PayoutID;
    public Color FontColor_Normal;
    public Color FontColor_Highlighted;
    public Font AmountFont;
}
