/*
 * Obsolete command whose Execute only logs a deprecation warning and a "Failed to Connect" error,
 * and does no other work.
 */
using strange.extensions.command.impl;
using BE;
using System;


[Obsolete("Depreciated, use SplashScreenServicer instead", false)]
public class CreateInternetRetrySplashScreenCommand : Command
{
	public override void Execute()
	{
		UnityEngine.Debug.LogWarning("CreateInternetRetrySplashScreenCommand is depreciated, use SplashScreenServicer instead");
		UnityEngine.Debug.LogError("Failed to Connect");

	}


}
