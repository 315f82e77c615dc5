/*
 * Obsolete context plugin with only an empty constructor and no overrides.
 */
using Zalvelix.Seed.Context;
using System;

[Obsolete("namespace CalviVel.Unity.Assets is missing! This class will be a stub for now")]
public class PlayFabAssetProviderPlugin : ContextPlugin
{
	public PlayFabAssetProviderPlugin ()
	{
		
	}
}
