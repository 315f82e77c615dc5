/*
 * Empty placeholder class marked obsolete, with only a no-op constructor.
 */
using System;

[Obsolete("namespace CalviVel.Unity.Assets is missing! This class will be a stub for now")]
public class PlayFabAssetProvider
{
	public PlayFabAssetProvider ()
	{
		
	}
}
