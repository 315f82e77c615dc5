/*
 * Maps a point score to a reward bucket. GetIndOfWin treats the buckets' RangeOfPoints as
 * back-to-back ranges that start at zero. MiniGameEndModel just carries one chosen bucket.
 */
using System;

public class MiniGameEndModel
{
    public MiniGameRewardBucket MiniGameRewardBucket; //If was loaded from firebase will have {}
    public MiniGameEndModel(MiniGameRewardBucket miniGameRewardBucket)
    {
        MiniGameRewardBucket = miniGameRewardBucket;
    }
}

[Serializable]
public class MiniGameRewardBucket
{
    public int RangeOfPoints;
    public string RewardType;
    public int RewardAmount;

    /// <summary>
    /// Ranges build up in order. With ranges [10, 20, 30], a score of 25 is not below 10 but is
    /// below 30, so the result is 1. Scores under 0 return 0. Scores past every range, such as 100,
    /// return the last index. An empty array returns -1.
    /// </summary>
    public static int GetIndOfWin(int pts, MiniGameRewardBucket[] miniGameRewardBucket)
    {
        int minCheck = 0;
        for (int i = 0; i < miniGameRewardBucket.Length; i++)
        {
            bool inRangeCheck = pts < minCheck + miniGameRewardBucket[i].RangeOfPoints; // below 0 (a bomb) is the first range
            minCheck += miniGameRewardBucket[i].RangeOfPoints;
            if (inRangeCheck) return i;
        }
        return miniGameRewardBucket.Length - 1;
    }
}
