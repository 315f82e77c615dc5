/*
 * Integer sign with zero counted as positive, plus short ordinal labels for list positions.
 */
using UnityEngine;

public static class IntExtensions
{
    public static int GetSign(this int val)
    {
        return val >= 0 ? 1 : -1;
    }


    public static string AsListString(this int val)
    {
        switch (val)
        {
            case 1:
                return "1st";
            case 2:
                return "2nd";
            case 3:
                return "3rd";
            case 4:
                return "4th";
            // Any other value gets "th" appended, e.g. 7 gives "7th".
            default:
                return val + "th";
        }
    }
}
