/*
 * Holds the running state of one game. GameResult keeps game totals, per-spin wins and free-spin
 * counters, and GameStats and SpinStats are plain holders for totals. ResetGame also runs
 * ResetSpin. Spin ends a free-spin round once FreeSpinCount has passed FreeSpinTotalCount, and
 * InFreeSpin reports whether a round is still running.
 */
using System;
using System.Collections.Generic;
using BE;
using UnityEngine;
using ValraRia.Modules;
namespace Zalvelix.ZalneZo.api
{
#region Data Classes
    [Serializable]
    public class GameResult
    {
#region Game Vars
        public float GameWin = 0;

        public float SpinWin = 0;

        public List<WinItem> Wins = new List<WinItem>();

        public int NewFreeSpinCount = 0;

        public int FreeSpinCount = 0;

        public int FreeSpinTotalCount = 0;

        public float FreeSpinTotalWins = 0;

        public int NumMiniGamesWon = 0;

        public int Line = 0;

        public float RealBet = 0;
#endregion Game Vars
        public GameResult()
        {
        }

        /// <summary>
        /// NumMiniGamesWon is cleared here and also in ResetSpin.
        /// </summary>
        public void ResetGame()
        {
            GameWin = 0;

            ResetSpin();

            FreeSpinCount      = 0;
            FreeSpinTotalCount = 0;
            FreeSpinTotalWins  = 0;

            NumMiniGamesWon = 0;
        }

        public void ResetSpin()
        {
            SpinWin = 0;

            NumMiniGamesWon = 0;

            Wins.Clear();

            NewFreeSpinCount = 0;
        }

        /// <summary>
        /// With FreeSpinTotalCount 10, a FreeSpinCount of 11 zeroes all three free-spin fields,
        /// while a count of 10 leaves them in place.
        /// </summary>
        public void Spin()
        {
            if(FreeSpinCount > FreeSpinTotalCount)
            {
                FreeSpinCount      = 0;
                FreeSpinTotalCount = 0;
                FreeSpinTotalWins  = 0;
            }
        }

        /// <summary>
        /// Returns true for a count of 10 out of 10, and false at 11 or whenever the total is 0.
        /// </summary>
        public bool InFreeSpin()
        {
            return FreeSpinTotalCount != 0 && !(FreeSpinCount > FreeSpinTotalCount);
        }
    }
    public class GameStats
    {
        public int miniGamesWon = 0;
        public float winAmount = 0;
        public SpinStats normalSpinStats = null;
        public SpinStats FreeSpinStats = null;  
    }
    public class SpinStats
    {
        public int spinCount = 0;
        public float winAmount = 0;
    }
#endregion Game Data
}
