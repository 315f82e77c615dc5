using System;
using UnityEngine;

/// <summary>
/// One reel symbol: its id (index in CoreSlotsSettings.SymbolData), weight for the weighted dealer,
/// sprite name in the theme and shown size.
/// </summary>
[Serializable]
public class SymbolData
{
    public int id;
    public int frequency;
    public string SpritePath;
    public Sprite symbolSprite;
    public Vector2 SpriteWidthHeight;
}
