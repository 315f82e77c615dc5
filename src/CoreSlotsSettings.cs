/*
 * Holds the slot machine's tuning values: spin timing and speed, payouts, fixed reel layouts, win
 * visuals, nudges and boosts. Inspector defaults apply until SetData replaces them with parsed
 * values from a string dictionary, where numbers and JSON arrive as text. Reel layouts are kept as
 * four jagged arrays, one per reel set. PaylineIndex picks which set GetCurrentReelData and
 * GetReelSizes return when they are called without an index. Payout lookups go through
 * PayoutGroups, which hold IDs that index into PayoutInfo.
 */
using PlayFab.Json;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class CoreSlotsSettings : MonoBehaviour
{
    [Header("Spin")]
    public float TimeBeforeFirstReelStops = .5f;
    public float TimeBeforeStopIsAvailable;

    [Tooltip("The number of symbols between when a reel is stopped and when it's showing final symbols(in practive the reel moves StopOffset + RowCount)")]
    [Range(-1, -10)]
    public int StopOffset = -2;

    public float MinTimeForSplashScreen = 2f;

    [Header("Symbols/Payouts")]
    public string SpriteNameForAny = string.Empty;
    public List<List<float>> BetTable;
    public int SymbolMargin = 110;//distance between symobls if you have 5/5

    public float SpinBoundSpeed;
    public float SpinAcceleration;
    public float SpinMinRotation;
    public float SpinSpeedMax;
    public SymbolData[] SymbolData;
    public List<PayoutGroup> PayoutGroups = new List<PayoutGroup>();
    public PayoutInfo[] PayoutInfo;
    [Header("Reel Data")]
    public int PaylineIndex;/*00-0, 01-3, 02-5*/
    [Tooltip("The number of times a payline will blink when you win")]
    [Header("Visuals When You Win")]
    public int WinShowBlinkCount = 2;
    [Tooltip("Num Sec that each payline will be visible when you win")]
    public float WinShowPeriod = 1.2f;
    /// <summary>
    /// Each jagged array holds one inner array per reel, and each inner array lists that reel's
    /// symbol IDs in order. The length of an inner array is that reel's size.
    /// </summary>
    public int[][] FixedSymbolsOnReels1Line;
    public int[][] FixedSymbolsOnReels3Line;
    public int[][] FixedSymbolsOnReels5Line;
    public int[][] ReelsForTournament;

    [Header("Nudges")]
    public int NudgesPerSpin = 2;
    public int TimeForNudges = 15;
    public int TimeFor100TimerScore = 10;

    [Header("Boost")]
    public float MultiForOneTimeMultiBoost = 2;

    [Header("Animation Variables")]
    public float MediumWinThreshold;
    [Tooltip("How much you have to make in a single spin to see the BIG WIN splash screen")]
    public float BigWinThreshold;

    public int[] NumOfBoosts;

    /// <summary>
    /// Fixed at five entries each, and SetData does not resize them.
    /// </summary>
    public int[] Scores = new int[5];
    public bool[] ScoreWasPartOfWin = new bool[5];
    public Dictionary<string, string> RewardSpritePaths;

    public CoreSlotsSettings()
    {
    }

    public string PlayerCustomID
    {
        // Read on every access from Obnerex.Settings, so it follows any change there.
        get { return Obnerex.Settings.PlayerId; }
    }
    
    [Header("Data To Be Saved")]
    public int LastWinAmount;
    public int BiggestWin;
    public Dictionary<string, int> FavoriteGame = new Dictionary<string, int>();
    public int MaxAvailableLine = 1;
    public int MaxAvailableBet = 1;
    public GameObject SymPF;
    public bool FirstLogin = true;

    #region Visuals

    public Color ActiveTextColor;

    public Color DeactivatedTextColor;
    #endregion Visuals

    public float SyncCurrencyEveryInSec;

    public bool Testing;
    
    /// <summary>
    /// Each key read with a plain indexer must be present, or the dictionary throws before the
    /// later fields are set. SyncCurrencyEveryInSec and Testing are optional and keep their current
    /// values when missing. Floats are parsed with the invariant culture, so a decimal point is
    /// expected whatever the device locale.
    /// </summary>
    public void SetData(Dictionary<string, string> dataValues)
    {
        TimeBeforeStopIsAvailable = float.Parse(dataValues["TimeBeforeStopIsAvailable"], CultureInfo.InvariantCulture);
        BetTable = JsonWrapper.DeserializeObject<List<List<float>>>(dataValues["BetTable"]);
        MinTimeForSplashScreen = float.Parse(dataValues["MinTimeForSplashScreen"], CultureInfo.InvariantCulture);
        TimeBeforeFirstReelStops = float.Parse(dataValues["TimeBeforeFirstReelStops"], CultureInfo.InvariantCulture);

        SpinBoundSpeed = float.Parse(dataValues["SpinBoundSpeed"], CultureInfo.InvariantCulture);
        SpinAcceleration = float.Parse(dataValues["SpinAcceleration"], CultureInfo.InvariantCulture);
        SpinMinRotation = float.Parse(dataValues["SpinMinRotation"], CultureInfo.InvariantCulture);
        SpinSpeedMax = float.Parse(dataValues["SpinSpeedMax"], CultureInfo.InvariantCulture);
        StopOffset = int.Parse(dataValues["StopOffset"]);

        // Scales the configured margin by 16:9 divided by the screen's aspect ratio, then
        // truncates it. At 1920x1080 a value of 100 stays 100. At 1024x768 it becomes 100 × 1.778
        // / 1.333 ≈ 133.3, which is stored as 133.
        SymbolMargin = (int)(float.Parse(dataValues["SymbolMargin"], CultureInfo.InvariantCulture) * (16f / 9.0f) / ((float)Screen.width / Screen.height));//convert part of widthofsymbol to SymbolMargin
        SpriteNameForAny = dataValues["SpriteNameForAny"];
        PayoutGroups = JsonWrapper.DeserializeObject<List<PayoutGroup>>(dataValues["PayoutGroups"]);
        PayoutInfo = JsonWrapper.DeserializeObject<PayoutInfo[]>(dataValues["PayoutInfo"]);
        var fixedReelList1 = JsonWrapper.DeserializeObject<List<int[]>>(dataValues["FixedSymbolsOnReels1Line"]);
        var fixedReelList3 = JsonWrapper.DeserializeObject<List<int[]>>(dataValues["FixedSymbolsOnReels3Line"]);
        var fixedReelList5 = JsonWrapper.DeserializeObject<List<int[]>>(dataValues["FixedSymbolsOnReels5Line"]);
        var reelsForTournament = JsonWrapper.DeserializeObject<List<int[]>>(dataValues["ReelsForTournament"]);
        // The four JSON lists are deserialized first and then copied into the jagged array fields,
        // one for each reel set.
        SetFixedReels(fixedReelList1, fixedReelList3, fixedReelList5, reelsForTournament);

        WinShowBlinkCount = int.Parse(dataValues["WinShowBlinkCount"]);
        WinShowPeriod = float.Parse(dataValues["WinShowPeriod"], CultureInfo.InvariantCulture);

        BigWinThreshold = float.Parse(dataValues["BigWinThreshold"], CultureInfo.InvariantCulture);
        MediumWinThreshold = float.Parse(dataValues["MediumWinThreshold"], CultureInfo.InvariantCulture);

        NudgesPerSpin = int.Parse(dataValues["NudgesPerSpin"]);
        TimeForNudges = int.Parse(dataValues["TimeForNudges"]);
        TimeFor100TimerScore = int.Parse(dataValues["TimeFor100TimerScore"]);

        // The value is parsed as an int even though the field is a float, so a fractional value
        // such as "1.5" fails to parse.
        SyncCurrencyEveryInSec = dataValues.ContainsKey("SyncCurrencyEveryInSec") ? int.Parse(dataValues["SyncCurrencyEveryInSec"]) : SyncCurrencyEveryInSec;

        Testing = dataValues.ContainsKey("Testing") ? bool.Parse(dataValues["Testing"].ToString()) : Testing;
        RewardSpritePaths = JsonWrapper.DeserializeObject<Dictionary<string, string>>(dataValues["RewardSpritePaths"]);
    }

    /// <summary>
    /// Fills all four reel-set fields from their parsed lists. A null list throws when its Count is
    /// read.
    /// </summary>
    private void SetFixedReels(List<int[]> fixedReelList1, List<int[]> fixedReelList3, List<int[]> fixedReelList5, List<int[]> reelsForTournament)
    {
        SetFixedReels(out FixedSymbolsOnReels1Line, fixedReelList1);
        SetFixedReels(out FixedSymbolsOnReels3Line, fixedReelList3);
        SetFixedReels(out FixedSymbolsOnReels5Line, fixedReelList5);

        SetFixedReels(out ReelsForTournament, reelsForTournament);
    }

    /// <summary>
    /// Copies value by value into newly allocated arrays, so the field never shares its outer or
    /// inner arrays with the passed list.
    /// </summary>
    internal void SetFixedReels(out int[][] fixedReels, List<int[]> list)
    {
        fixedReels = new int[list.Count][];
        for (int i = 0; i < list.Count; i++)
        {
            fixedReels[i] = new int[list[i].Length];
            for (int j = 0; j < list[i].Length; j++)
            {
                fixedReels[i][j] = list[i][j];
            }
        }
    }

    /// <summary>
    /// Returns a deep copy of the 1-line reel set only, as a list of new arrays. Changing the
    /// result does not touch FixedSymbolsOnReels1Line.
    /// </summary>
    internal List<int[]> GetFixedReels()
    {
        List<int[]> reels = new List<int[]>();
        for (int i = 0; i < FixedSymbolsOnReels1Line.GetLength(0); i++)
        {
            reels.Add(new int[FixedSymbolsOnReels1Line[i].Length]);
            for (int j = 0; j < reels[i].Length; j++)
            {
                reels[i][j] = FixedSymbolsOnReels1Line[i][j];
            }
        }
        return reels;
    }

    /// <summary>
    /// Returns the stored jagged array itself, not a copy, so a change to the result changes the
    /// settings. The result is null if SetData has not run and no inspector value exists.
    /// </summary>
    public int[][] GetCurrentReelData(int index)
    {
        switch (index)
        {
            case 1: return FixedSymbolsOnReels3Line;
            case 2: return FixedSymbolsOnReels5Line;
            case 3: return ReelsForTournament;
            default: return FixedSymbolsOnReels1Line;
        }
    }

    public int[][] GetCurrentReelData()
    {
        return GetCurrentReelData(PaylineIndex);
    }

    public int[] GetReelSizes(int index)
    {
        int[][] fixedReels;
        switch (index)
        {
            case 1: fixedReels = FixedSymbolsOnReels3Line; break;
            case 2: fixedReels = FixedSymbolsOnReels5Line; break;
            case 3: fixedReels = ReelsForTournament; break;
            default: fixedReels = FixedSymbolsOnReels1Line; break;
        }

        // When the chosen set is null, the fallback is three reels of one symbol each, so the
        // result is [1, 1, 1].
        if (fixedReels == null)
        {
            fixedReels = new int[3][] { new int[1], new int[1], new int[1] };
        }

        int[] reelSizes = new int[fixedReels.GetLength(0)];
        for (int i = 0; i < reelSizes.Length; i++)
        {
            reelSizes[i] = fixedReels[i].Length;
        }
        return reelSizes;
    }

    public int[] GetReelSizes()
    {
        return GetReelSizes(PaylineIndex);
    }

    /// <summary>
    /// Returns the index of the first group that contains payoutID, or -1 if none does. When groups
    /// share an ID, the earliest group wins.
    /// </summary>
    public int GetPayoutGroupWithPayoutID(int payoutID)
    {
        for (int i = 0; i < PayoutGroups.Count; i++)
        {
            if (PayoutGroups[i].HasPayoutID(payoutID))
                return i;
        }
        return -1;
    }
}
