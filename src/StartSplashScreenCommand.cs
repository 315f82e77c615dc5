/*
 * Obsolete command whose Execute shows the injected SplashView using the injected
 * SplashScreenData.
 */
using System;
using Zalvelix.ZalneZo.Views;
using BE;
using strange.extensions.command.impl;
using strange.framework.api;

[Obsolete("Depreciated, use SplashScreenServicer instead", false)]
public class StartSplashScreenCommand : Command
{
	[Inject]
	public SplashView SplashView{ get; set; }

	[Inject]
	public SplashScreenData SplashScreenData { get; set; }

	public override void Execute()
	{
		SplashView.Show(SplashScreenData);
	}
}
