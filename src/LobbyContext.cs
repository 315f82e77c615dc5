using Zalvelix.Extensions.Services.api;
using Zalvelix.Extensions.Services.Unity;
using Zalvelix.Seed.Context;
using RSG;
using UnityEngine;

public class LobbyContext : ContextPlugin
{
	public DependencyFeatureData BlockedFeature;
	public bool ClearPlayerPrefs; //This is only used in testing and during development.
	
	/// <summary>
	/// Bind the components that depend on Unity being initalized.
	/// </summary>
	public override IPromise BindComponents(StandardContext ctx)
	{
		if (ClearPlayerPrefs)
		{
			// Runs before bindings, so anything bound here reads preferences already cleared.
			PlayerPrefs.DeleteAll();
		}

		ctx.MediationBinder.Bind<MainMenuView>().To<MainMenuMediator>();
		ctx.MediationBinder.Bind<ProfileWindowView>().To<ProfileWindowMediator>();
		ctx.MediationBinder.Bind<GSAccountWindowView>().To<GSAccountWindowMediator>();
		ctx.MediationBinder.Bind<SplashScreenView>().To<SplashScreenMediator>();

		ctx.MediationBinder.Bind<TermsUpdatedView>().To<TermsUpdatedMediator>();
		// LevelGateView is bound with BindView, unlike the other views here.
		ctx.MediationBinder.BindView<LevelGateView>().To<LevelGateMediator>();
		
		return base.BindComponents(ctx);
	}

	/// <summary>
	/// Dispatch an event to start loading all of your data.
	/// </summary>
	public override void Launch(StandardContext ctx)
	{
		var dependency = ctx.InjectionBinder.GetInstance<IDependencyService>();
		if (dependency != null)
		{
			// The feature is cleared and login checked only when a dependency service is bound;
			// otherwise launch goes on without both.
			dependency.ClearFeature(BlockedFeature);
		    ctx.InjectionBinder.GetInstance<CheckLoginStatusSignal>().Dispatch();
		}

		base.Launch (ctx);
	}
}
