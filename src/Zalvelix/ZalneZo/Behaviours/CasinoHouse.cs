/*
 * Tracks a slot game's bet state: a line index into a table of line counts, a bet index into a
 * per-line row of multipliers, and a base cost, combined as TotalBet = BaseBetCost * Line *
 * BetMultipler. SetSlotSettings supplies the bet rows, the maximum bet and line limits, and the
 * settings that CalculateBaseBetCost reads. Each Min/Max setter reassigns its index to itself so
 * the index is re-clamped to the new bounds. The events fire after the bet row and total are
 * refreshed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValraRia.Events;
using ValraRia.Utilities;
using ValraRia.Attributes;
using Zalvelix.ZalneZo.api;

namespace Zalvelix.ZalneZo.Behaviours
{
    public class CasinoHouse : MonoBehaviour, ICoreSlotsConfigurable
    {
        [ReadOnly]
        [SerializeField]
        private int m_lineIndex;
        [ReadOnly]
        [SerializeField]
        private int m_minLine;
        [SerializeField]
        [ReadOnly]
        private int m_maxLine;
        /// <summary>
        /// Line count per line index; Line reads m_lineTable[m_lineIndex], so the table needs an
        /// entry at the current index.
        /// </summary>
        [SerializeField]
        private int[] m_lineTable = { 1, 3, 5 };
        public int[] LineTable
        {
            get{ return m_lineTable; }
            set{ m_lineTable = value; LineIndex = LineIndex;}
        }
        public int Line
        {
            get{ return m_lineTable[m_lineIndex];}
        }
        public int LineIndex
        {
            get
            {
                return m_lineIndex;
            }

            set
            {
                int minIndex = Mathf.Max(0, MinLineIndex);
                int maxIndex = Mathf.Min(m_maxLine, m_lineTable.Length - 1);
                int clampValue = Mathf.Clamp(value, minIndex , maxIndex);
                // The clamped index is pushed to the settings even when it is unchanged here.
                if(m_coreSlotsSettings)
                {
                    m_coreSlotsSettings.PaylineIndex = clampValue;
                }
                
                if(this.TrySetProperty(ref m_lineIndex, clampValue))
                {
                    // The row must be refreshed before the total, since BetMultipler reads the row
                    // chosen by the line index.
                    UpdateBetTable();
                    UpdateTotalBet();
                    OnPaylineChanged.Invoke(this);
                }
            }
        }

        public int MinLineIndex
        {
            get { return m_minLine;}
            set { m_minLine = value; LineIndex = LineIndex;}
        }
        public int MaxLineIndex
        {
            get{ return m_maxLine;}
            set{ m_maxLine = value; LineIndex = LineIndex;}
        }

        [Serializable]
        public class HouseEvent: WoofEvent<CasinoHouse> 
        {

        }
        public HouseEvent OnPaylineChanged = new HouseEvent();
        public HouseEvent OnBetChanged = new HouseEvent();

        [SerializeField]
        private float m_baseBetCost = 1;
        public float BaseBetCost{
            get{
                return m_baseBetCost;
            }
            private set{
                if(this.TrySetProperty(ref m_baseBetCost, value))
                {
                    OnBetChanged.Invoke(this);
                }
                // The total is recomputed whether or not the cost changed; only a change raises
                // OnBetChanged.
                UpdateTotalBet();
            }
        }
        [SerializeField]
        private List<List<float>> m_betTable;
        [SerializeField]
        [ReadOnly]
        private List<float> m_currentBetTable;
        public void CalculateBaseBetCost()
        {
            CalculateBaseBetCost(m_coreSlotsSettings);
        }
        public void CalculateBaseBetCost(CoreSlotsSettings settings)
        {
            if(!settings){
                return;
            }
            float newCost = 0;
            for (int i = 0; i < settings.PayoutGroups.Count; i++)
            {
                PayoutGroup group = settings.PayoutGroups[i];
                // Each active group with a non-empty cost array adds its first entry; first costs
                // 0.5 and 1 give 1.5, and no qualifying group gives 0.
                if(group.RewardsActive && group.AdditionalCostForGroupBaseOnNumPaylines != null && group.AdditionalCostForGroupBaseOnNumPaylines.Length > 0){
                    newCost += group.AdditionalCostForGroupBaseOnNumPaylines[0];
                }
            }

            bool changed = this.TrySetProperty(ref m_baseBetCost, newCost);
            // The total is refreshed before the event so listeners read the new TotalBet.
            UpdateTotalBet();
            if(changed)
            {
                OnBetChanged.Invoke(this);
            }
        }
        public List<float> BetTable
        {
            get{
                return m_currentBetTable;
            }
        }


        [SerializeField]
        private int m_betIndex;
        [SerializeField]
        private int m_minBetIndex;
        [SerializeField]
        private int m_maxBetIndex;
        [SerializeField]
        private float m_totalBet = 1;
        protected CoreSlotsSettings m_coreSlotsSettings;
        private void UpdateBetTable() {
            if(m_betTable == null){ return;}
            // A line index past the last row reuses the final row.
            int i = Mathf.Clamp(LineIndex, 0, m_betTable.Count - 1);
            m_currentBetTable = m_betTable[i];
        }
        public float BetMultipler{
            get{
                List<float> betTable = BetTable;
                // A missing row or an out-of-range bet index gives a neutral multiplier of 1.
                if(betTable == null){ return 1; }
                if(m_betIndex < 0){ return 1; }
                if(m_betIndex >= betTable.Count){ return 1;}
                return betTable[m_betIndex];
            }
        }

        public int BetIndex
        {
            get
            {
                return m_betIndex;
            }

            set
            {
                int clampValue = 0;
                if(BetTable != null)
                {
                    // maxValue is an exclusive bound, the smaller of the row length and
                    // MaxBetIndex + 1. A row of 4 with MinBetIndex 1 and MaxBetIndex 9 gives
                    // minValue 1 and width 3, and the request is offset from 1 by Mathw.Modulus
                    // over that width.
                    int maxValue = Mathf.Min(BetTable.Count, this.MaxBetIndex + 1);
                    int minValue = Mathf.Clamp(this.MinBetIndex, 0, Mathf.Max(0, maxValue - 1));
                    clampValue = minValue + Mathw.Modulus(value - minValue, maxValue - minValue);
                }

                if(this.TrySetProperty(ref m_betIndex, clampValue))
                {
                    UpdateTotalBet();
                    OnBetChanged.Invoke(this);
                }
            }
        }

        public int MinBetIndex
        {
            get
            {
                return m_minBetIndex;
            }

            set
            {
                m_minBetIndex = value;
                BetIndex = BetIndex;
            }
        }

        public int MaxBetIndex
        {
            get
            {
                return m_maxBetIndex;
            }

            set
            {
                m_maxBetIndex = value;
                BetIndex = BetIndex;
            }
        }
        public float TotalBet{
            get{
                return m_totalBet;
            }
            private set{
                m_totalBet = value;
            }
        }

        private void UpdateTotalBet()
        {
            // Base cost 1, line index 2 in {1, 3, 5} and multiplier 2 give a total of 10.
            TotalBet = BaseBetCost * Line * BetMultipler;
        }
        
        public void SetSlotSettings(CoreSlotsSettings settings)
        {
            m_coreSlotsSettings = settings;
            if(!settings){
                return;
            }
            m_betTable = settings.BetTable;
            MaxBetIndex = settings.MaxAvailableBet;
            // Maps the largest line count to an index in an odd-stepped table: 5 gives (int)(2.5 -
            // 0.5) = 2, and 3 gives 1.
            MaxLineIndex = (int)(settings.MaxAvailableLine * 0.5f - 0.5f);
            // The MaxLineIndex setter refreshes the row only inside its TrySetProperty branch, so
            // the new rows are applied here regardless.
            UpdateBetTable();
            UpdateTotalBet();
        }

        public void Reset()
        {
            LineIndex = MinLineIndex;
            BetIndex = MinBetIndex;
            // Both events fire even when neither index moved, on top of any the setters raised.
            OnPaylineChanged.Invoke(this);
            OnBetChanged.Invoke(this);
        }
    }
}
