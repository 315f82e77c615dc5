/*
 * Builds a non-random deck by copying the settings' current reel data into reels of the requested
 * sizes. When that data is null, it uses a fallback of three one-cell reels holding 0.
 */
using UnityEngine; 
using ValraRia.Serialization;
using Zalvelix.ZalneZo.api;

namespace Zalvelix.ZalneZo.Behaviours
{
    public class FixedReelDealer : ReelDealer
    {
        private int[][] defaultFixedDeck = 
        {
            new int [1],
            new int [1],
            new int [1]
        };

        public override int[][] BuildDeck(int[] reelSizes)
        {
            if(m_coreSlotsSettings == null)
            {
                return null;
            }
            int[][] basicDeck = m_coreSlotsSettings.GetCurrentReelData();
            if(basicDeck == null){
                basicDeck = defaultFixedDeck;
            }
            int[][] result = new int[reelSizes.Length][];
            for (int i = 0; i < result.GetLength(0); i++)
            {
                result[i] = new int[Mathf.Max(reelSizes[i],0)];
                
                for (int r = 0; r < result[i].Length; r++)
                {
                    // Cells the source does not cover stay -1; sizes {3, 2} over data {{4, 5}}
                    // give {{4, 5, -1}, {-1, -1}}.
                    result[i][r] = -1;
                    if(i >= basicDeck.Length){
                        continue;
                    }
                    if(r >= basicDeck[i].Length){
                        continue;
                    }
                    result[i][r] = basicDeck[i][r];
                }
            }
            return result;
        }
    }
}
