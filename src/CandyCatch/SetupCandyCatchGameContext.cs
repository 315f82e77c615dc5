/*
 * Registers the candy-catch game with the context. The scene's settings instance is bound for
 * injection, and both views are paired with their mediators. The open, end and play signals are
 * bound with no command attached, so they can be injected and dispatched, while the close signal
 * runs CloseCandyCatchGameCommand. UnbindComponents removes the same bindings, so the two lists
 * must change together.
 */
using Zalvelix.Seed.Context;
using Zalvelix.Seed.GlobalPlugin;
using UnityEngine;
using RSG;

namespace CandyCatch
{
	public class SetupCandyCatchGameContext : ContextPlugin
	{
		public CandyCatchGameSettings settings;

		public override IPromise BindComponents(StandardContext ctx)
		{
			ctx.InjectionBinder.Bind<CandyCatchGameSettings >().ToValue(settings);
			ctx.MediationBinder.Bind<CandyCatchGameView>().To<CandyCatchGameMediator>();
			ctx.MediationBinder.Bind<SplashCandyCatchGameView>().To<SplashCandyCatchGameMediator>();
			ctx.CommandBinder.Bind<OpenCandyCatchGameSignal>();
			ctx.CommandBinder.Bind<EndCandyCatchGameSignal>();
			ctx.CommandBinder.Bind<PlayCandyCatchGameSignal>();
			ctx.CommandBinder.Bind<CloseCandyCatchGameSignal>().To<CloseCandyCatchGameCommand>();

			return base.BindComponents(ctx);
		}

		public override void UnbindComponents(StandardContext ctx)
		{
			ctx.InjectionBinder.Unbind<CandyCatchGameSettings >();
			ctx.MediationBinder.Unbind<CandyCatchGameView>();
			ctx.MediationBinder.Unbind<SplashCandyCatchGameView>();
			ctx.CommandBinder.Unbind<OpenCandyCatchGameSignal>();
			ctx.CommandBinder.Unbind<EndCandyCatchGameSignal>();
			ctx.CommandBinder.Unbind<PlayCandyCatchGameSignal>();
			ctx.CommandBinder.Unbind<CloseCandyCatchGameSignal>();
		}
	}
}
