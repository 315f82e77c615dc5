/*
 * Mirrors a 2D char grid in place, left-right or top-bottom, and renders it as text with one line
 * per row. Both flips swap cells pairwise and return the same array they were given, so the
 * caller's grid is changed too.
 */
using UnityEngine;

public static class CharArrayExtentsion
{

    public static char[,] FlipHorizontal(this char[,] toBeFlip)
    {
        char char_;
        // Dimension 1 is columns; for a width of 5 the loop swaps columns 0↔4 and 1↔3 and leaves
        // the middle column 2 untouched.
        for(int i=0; i < toBeFlip.GetLength(1) / 2; i++)
        {
            
            int left = toBeFlip.GetLength(1) - 1 - i;

                for(int j=0; j < toBeFlip.GetLength(0); j++)
            {
                char_ = toBeFlip[j, i];
                toBeFlip[j, i] = toBeFlip[j, left];
                toBeFlip[j, left] = char_;
            }
        }
        return toBeFlip;
    }

    public static char[,] FlipVertical(this char[,] toBeFlip)
    {
        char char_;
        // Dimension 0 is rows; for an odd height the middle row stays where it is.
        for (int i = 0; i < (toBeFlip.GetLength(0) / 2); i++)
        {
            int inverse = toBeFlip.GetLength(0) - 1 - i;
            for (int j = 0; j < (toBeFlip.GetLength(1)); j++)
            {
                char_ = toBeFlip[i, j];
                toBeFlip[i, j] = toBeFlip[inverse, j];
                toBeFlip[inverse, j ] = char_;
            }

        }
        return toBeFlip;
    }



    public static string AllToString(this char[,] toBeFlip)
    {
        string toRet = string.Empty;
        
            for (int i = 0; i < toBeFlip.GetLength(0); i++)
            {
                for (int j = 0; j < toBeFlip.GetLength(1); j++)
                {
                toRet += toBeFlip[i,j];
                }
            // Every row, the last one included, ends with a newline.
            toRet += "\n";
        }
        return toRet;
    }
}
