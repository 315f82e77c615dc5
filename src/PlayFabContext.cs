/*
 * Context plugin that sets up PlayFab startup. It registers the data store across contexts and
 * binds the load signal to a setup command followed by a connectivity check. AfterBind gives the
 * store a new OnLoggedIn promise tied to the login feature. Launch then starts loading, shows the
 * splash window and loads the login feature.
 */
using Zalvelix.Extensions.ResettablePromise;
using Zalvelix.Extensions.Services.api;
using Zalvelix.Extensions.Services.Unity;
using Zalvelix.Seed.Context;
using RSG;
using UnityEngine;

public class PlayFabContext: ContextPlugin
{
	public PlayFabDataStore playFabDataStore;

	public DependencyFeatureData LoginFeature;
		
		public override IPromise BindComponents(StandardContext ctx)
		{
			ctx.InjectionBinder.Bind<PlayFabDataStore>().ToValue(playFabDataStore).ToSingleton().CrossContext();
			PlayFabBindingsFactory.Create(ctx.CommandBinder, ctx.InjectionBinder);

			// InSequence runs the setup command before the connectivity check on every dispatch.
			ctx.CommandBinder.Bind<LoadPlayFabDataSignal>().To<SetupPlayFabCommand>()
				.To<IsInternetUnreachableCommand>().InSequence();
			return base.BindComponents(ctx);
		}

		public override void UnbindComponents(StandardContext ctx)
		{
			ctx.InjectionBinder.Unbind<PlayFabDataStore>();

			ctx.CommandBinder.Unbind<LoadPlayFabDataSignal>();

			base.UnbindComponents(ctx);
		}

		public override IPromise AfterBind(StandardContext ctx)
		{
			// The promise is created after binding, so the context passed to SetStandardContext is
			// fully bound.
			playFabDataStore.OnLoggedIn = new ResettablePromise();

			playFabDataStore.OnLoggedIn.stallFeaturesTillReady = new[] {LoginFeature};
			playFabDataStore.OnLoggedIn.SetStandardContext(ctx,"OnLoggedIn");

			return base.AfterBind(ctx);
		}

		public override void Launch(StandardContext ctx)
		{
			var retrySignal = ctx.InjectionBinder.GetInstance<RetryInterntConnectivitySignal>();
			var noInternetSignal = ctx.InjectionBinder.GetInstance<InternetUnreachableSignal>();
			var startupSignal = ctx.InjectionBinder.GetInstance<LoadPlayFabDataSignal>();
			noInternetSignal.AddListener(() =>
			{
				Debug.LogError("Failed to connect, no internet connection");
			});
			startupSignal.Dispatch();
			// The retry listener is added after the first dispatch, so only later retries re-run
			// the load sequence.
			retrySignal.AddListener(() =>
			{
				startupSignal.Dispatch();
			});

			var intro = ctx.InjectionBinder.GetInstance<ShowWindowSignal>();
			intro.Dispatch("InitialSplashScreen");

			var lobbyLoader = ctx.InjectionBinder.GetInstance<IDependencyService>();
			lobbyLoader.LoadFeature(LoginFeature);
		}
}
