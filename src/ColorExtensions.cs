/*
 * Builds a new opaque color with each RGB channel random in [-1, 1].
 */
using UnityEngine;

public static class ColorExtensions
{
    public static Color AddRandom(this Color col)
    {
        var tempVect = Vector3.zero.AddRandom();
        return new Color(tempVect.x, tempVect.y, tempVect.z);

    }

}
