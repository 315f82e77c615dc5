/*
 * Declares an empty context plugin that adds nothing to its base.
 */
using Zalvelix.Seed;
using Zalvelix.Seed.Context;
using PlayFab;
using RSG;
using UnityEngine;

[System.Obsolete("Not needed")]
public class MainGameContext : ContextPlugin 
{
}
