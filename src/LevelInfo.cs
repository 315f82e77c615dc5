/*
 * Plain data holders for level progress. Each has a parameterless constructor and settable
 * properties. NextLevel holds a level number and a start and end range. MaxBetIndex pairs an index
 * with a NewBetIndex, which holds an amount and a level. LoginBonusResult gathers XP, level,
 * level-up flag, ranges, bet index, payline index and currency totals.
 */
using BE;
using PhotonPlayFab;
using PlayFab.ClientModels;
using System;
using UnityEngine;

[Serializable]
public class NextLevel
{
    public NextLevel()
    {
    }

    public int Level { get; set; }

    public int rangeStart { get; set; }

    public int rangeEnd { get; set; }
}

[Serializable]
public class NewBetIndex
{
    public NewBetIndex()
    {
    }

    public int Amount { get; set; }

    public int Level { get; set; }
}

[Serializable]
public class MaxBetIndex
{
    public MaxBetIndex()
    {
    }

    public int index { get; set; }

    public NewBetIndex newBetIndex { get; set; }
}

[Serializable]
public class LoginBonusResult
{
    public LoginBonusResult()
    {
    }

    public int CurrentXP { get; set; }

    public bool HasLeveled { get; set; }

    public int CurrentLevel { get; set; }

    /// <summary>
    /// Both properties use the NextLevel shape, so the current level and the next level each carry
    /// a level number and a start and end range.
    /// </summary>
    public NextLevel NextLevel { get; set; }
    public NextLevel CurrentLevelData { get; set; }

    public MaxBetIndex MaxBetIndex { get; set; }
    public int CurrentPayLineIndex { get; set; }

    public int CurrencyAmount { get; set; }

    public int CurrencyChangeAmount { get; set; }
}

public class PlayerLevelData
{
    private int numOfPayLines;
    private int maxBetIndex;

    public PlayerLevelData()
    {
    }
}
