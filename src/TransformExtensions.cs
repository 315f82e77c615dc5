/*
 * Sets the layer of a transform's GameObject and, recursively, of every descendant; the string
 * overload first looks the layer up by name.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void MoveToLayer(this Transform root, string layer)
    {
        MoveToLayer(root, LayerMask.NameToLayer(layer));
    }


    public static void MoveToLayer(this Transform root, int layer)
    {
        root.gameObject.layer = layer;
        foreach (Transform child in root) MoveToLayer(child, layer);
    }
}
