/*
 * Fills each reel cell by a weighted random draw, where a symbol's chance is its frequency over
 * the sum of all positive frequencies. Thresholds are rebuilt on every BuildDeck call, and
 * randomMode picks the generator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValraRia.Serialization;
using Zalvelix.ZalneZo.api;

namespace Zalvelix.ZalneZo.Behaviours
{
    public class WeightedReelDealer : ReelDealer
    {
        public enum RNGType
        {
            UnityRandom,
            DotNetRandom,
            MersenneTwister
        }

        private class WeightedSymbolSpawn
        {
            public int spawnIndex;
            public int symbolID;
        }

        public RNGType randomMode = RNGType.UnityRandom;
        /// <summary>
        /// Both generators are created once per component and reused across BuildDeck calls.
        /// </summary>
        private System.Random randomDotNet = new System.Random();
        private MersenneTwister.MT19937 randomMersenneTwister = new MersenneTwister.MT19937();

        public override int[][] BuildDeck(int[] reelSizes)
        {
            if(m_coreSlotsSettings == null)
            {
                return null;
            }
            int maxSpawnIndex = 0;
            List<WeightedSymbolSpawn> spawnPoints = new List<WeightedSymbolSpawn>();

            // Ensure 0 weight symbols do not spawn.
            SymbolData[] symbolData = m_coreSlotsSettings.SymbolData;
            // Thresholds are running sums: frequencies 2, 0 and 3 for symbols A, B and C give
            // thresholds 2 for A and 5 for C. Draws of 0 or 1 pick A, and draws of 2 to 4 pick C.
            for (int i = 0; i < symbolData.Length; i++)
            {
                if(symbolData[i].frequency <= 0 ) {continue;}
                maxSpawnIndex += symbolData[i].frequency;
                
                WeightedSymbolSpawn spawnPoint = new WeightedSymbolSpawn()
                {
                    spawnIndex = maxSpawnIndex,
                    symbolID = symbolData[i].id
                };

                spawnPoints.Add(spawnPoint);
            }

            int[][] result = new int[reelSizes.Length][];
            for (int i = 0; i < result.GetLength(0); i++)
            {
                // A negative reel size yields an empty reel.
                result[i] = new int[Mathf.Max(reelSizes[i],0)];

                for (int r = 0; r < result[i].Length; r++)
                {
                    result[i][r] = -1;
                    // The draw picks the first symbol whose threshold is greater than the drawn value.
                    int spawnWeight = GetRandomValue(0,maxSpawnIndex);
                    for (int s = 0; s < spawnPoints.Count; s++)
                    {
                        if(spawnWeight >= spawnPoints[s].spawnIndex)
                        {
                            continue;
                        }
                        result[i][r] = spawnPoints[s].symbolID;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// UnityEngine.Random.Range and System.Random.Next exclude max for int arguments, giving
        /// draws in [min, max). The MT19937 call is passed max - 1 as its upper argument, and
        /// unlisted enum values use UnityEngine.Random.
        /// </summary>
        private int GetRandomValue(int min, int max)
        {
            switch (randomMode)
            {
                case RNGType.DotNetRandom:
                    return randomDotNet.Next(min,max);
                case RNGType.MersenneTwister:
                    return randomMersenneTwister.RandomRange(min,max - 1);
                case RNGType.UnityRandom:
                default:
                    return UnityEngine.Random.Range(min,max);
            }
        }
    }
}
