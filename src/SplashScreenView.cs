/*
 * Splash screen window view whose only field is its dependency asset.
 */
using Zalvelix.Extensions.Services.Unity;
using strange.extensions.mediation.impl;

public class SplashScreenView : WindowView
{
	public DependencyFeatureData Dependency;

}
