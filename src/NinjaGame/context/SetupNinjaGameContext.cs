/*
 * Registers the ninja game's models, view-to-mediator pairs and signal-to-command pairs with a
 * StandardContext, and removes the same registrations in UnbindComponents. The settings and
 * splash-screen payload come from objects already in the scene and are bound as fixed values.
 * ModelSlasherData is bound as a singleton, so every class it is injected into shares one
 * instance. Each type bound here has a matching unbind below, and a new binding needs its unbind
 * added too, or it stays registered after this plugin unloads.
 */
using Zalvelix.Seed.Context;
using NinjaGame.command;
using NinjaGame.mediator;
using NinjaGame.model;
using NinjaGame.view;
using RSG;
using UnityEngine;

namespace NinjaGame.context
{
	public class SetupNinjaGameContext : ContextPlugin
	{
		[SerializeField]
		private ModelNinjaGameSettings settings;

		[SerializeField]
		private MainGame.model.ModelMainGameSplashScreenPayload SplashScreenData;

		public override IPromise BindComponents(StandardContext ctx)
		{
			// The serialized fields are overwritten here by a scene search, so values set in the
			// Inspector do not survive; FindObjectOfType gives null when no such object is active,
			// and that null is what gets bound.
			this.settings = GameObject.FindObjectOfType<ModelNinjaGameSettings>();
			this.SplashScreenData = GameObject.FindObjectOfType<MainGame.model.ModelMainGameSplashScreenPayload>();
			ctx.InjectionBinder.Bind<ModelNinjaGameSettings>().ToValue(this.settings);
			ctx.InjectionBinder.Bind<MainGame.model.ModelMainGameSplashScreenPayload>().ToValue(this.SplashScreenData);
			// Bound as a singleton so the bomb, combo and slasher code all read and write the same
			// slasher state.
			ctx.InjectionBinder.Bind<ModelSlasherData>().ToSingleton();

			// Each mediator is created by the context for a view of the paired type, which is what
			// connects these views to their signals and models.
			ctx.MediationBinder.Bind<SpawnerNinjaGameView>().To<SpawnerNinjaGameMediator>();
			ctx.MediationBinder.Bind<AudioManagerNinjaGameView>().To<AudioManagerNinjaGameMediator>();
			ctx.MediationBinder.Bind<SplashScreenNinjaGameView>().To<SplashScreenNinjaGameMediator>();
			ctx.MediationBinder.Bind<GameWindowNinjaGameView>().To<GameWindowNinjaGameMediator>();
			ctx.MediationBinder.Bind<SlashableMovementNinjaGameView>().To<SlashableMovementNinjaGameMediator>();
			ctx.MediationBinder.Bind<ComboTrackerNinjaGameView>().To<ComboTrackerNinjaGameMediator>();
			ctx.MediationBinder.Bind<BombColliderView>().To<BombColliderMediator>();
			ctx.MediationBinder.Bind<FruitColliderView>().To<FruitColliderMediator>();
			ctx.MediationBinder.Bind<CoinsCounterNinjaGameView>().To<CoinsCounterNinjaGameMediator>();
			ctx.MediationBinder.Bind<NinjaFruitSlashedUIView>().To<NinjaFruitSlashedUIMediator>();
			ctx.MediationBinder.Bind<TimerNinjaGameView>().To<TimerNinjaGameMediator>();
			ctx.MediationBinder.Bind<ComboUISpawnerNinjaGameView>().To<ComboUISpawnerNinjaGameMediator>();
			ctx.MediationBinder.Bind<SlasherMovementNinjaGameView>().To<SlasherMovementNinjaGameMediator>();

			// Dispatching a signal runs its bound command, which is how views and mediators start
			// game flow such as opening, slicing, combos, timers and closing.
			ctx.CommandBinder.Bind<signal.OpenSplashScreenNinjaGameSignal>().To<command.OpenSplashScreenNinjaGameCommand>();
			ctx.CommandBinder.Bind<signal.OpenNinjaGameSignal>().To<command.OpenNinjaGameCommand>();
			ctx.CommandBinder.Bind<signal.StartNinjaGameSignal>().To<command.StartNinjaGameCommand>();
			ctx.CommandBinder.Bind<signal.RepaintNinjaGameSignal>().To<command.RepaintNinjaGameCommand>();
			ctx.CommandBinder.Bind<signal.SliceFruitNinjaGameSignal>().To<command.SliceFruitNinjaGameCommand>();
			ctx.CommandBinder.Bind<signal.SetComboNinjaGameSignal>().To<command.SetComboNinjaGameCommand>();
			ctx.CommandBinder.Bind<signal.PauseTimerNinjaGameSignal>().To<command.PauseTimerNinjaGameCommand>();
			ctx.CommandBinder.Bind<signal.TimeExpiredNinjaGameSignal>().To<command.TimeExpiredNinjaGameCommand>();
			ctx.CommandBinder.Bind<signal.BombExplodesNinjaGameSignal>().To<command.BombExplodesNinjaGameCommand>();
			ctx.CommandBinder.Bind<signal.EndNinjaGameSignal>().To<command.EndNinjaGameCommand>();
			ctx.CommandBinder.Bind<signal.CloseNinjaGameSignal>().To<command.CloseNinjaGameCommand>();
			ctx.CommandBinder.Bind<signal.CloseSplashScreenNinjaGameSignal>().To<command.CloseSplashScreenNinjaGameCommand>();

			// The base promise is returned so the context can wait for the rest of the plugin
			// setup.
			return base.BindComponents(ctx);
		}
		/// <summary>
		/// Unbinds the same three groups in the same order as BindComponents.
		/// </summary>
		public override void UnbindComponents(StandardContext ctx)
		{
			ctx.InjectionBinder.Unbind<ModelNinjaGameSettings>();
			ctx.InjectionBinder.Unbind<MainGame.model.ModelMainGameSplashScreenPayload>();
			ctx.InjectionBinder.Unbind<ModelSlasherData>();

			ctx.MediationBinder.Unbind<SpawnerNinjaGameView>();
			ctx.MediationBinder.Unbind<AudioManagerNinjaGameView>();
			ctx.MediationBinder.Unbind<SplashScreenNinjaGameView>();
			ctx.MediationBinder.Unbind<GameWindowNinjaGameView>();
			ctx.MediationBinder.Unbind<SlashableMovementNinjaGameView>();
			ctx.MediationBinder.Unbind<ComboTrackerNinjaGameView>();
			ctx.MediationBinder.Unbind<BombColliderView>();
			ctx.MediationBinder.Unbind<FruitColliderView>();
			ctx.MediationBinder.Unbind<CoinsCounterNinjaGameView>();
			ctx.MediationBinder.Unbind<NinjaFruitSlashedUIView>();
			ctx.MediationBinder.Unbind<TimerNinjaGameView>();
			ctx.MediationBinder.Unbind<ComboUISpawnerNinjaGameView>();
			ctx.MediationBinder.Unbind<SlasherMovementNinjaGameView>();

			ctx.CommandBinder.Unbind<signal.OpenSplashScreenNinjaGameSignal>();
			ctx.CommandBinder.Unbind<signal.OpenNinjaGameSignal>();
			ctx.CommandBinder.Unbind<signal.StartNinjaGameSignal>();
			ctx.CommandBinder.Unbind<signal.RepaintNinjaGameSignal>();
			ctx.CommandBinder.Unbind<signal.SliceFruitNinjaGameSignal>();
			ctx.CommandBinder.Unbind<signal.SetComboNinjaGameSignal>();
			ctx.CommandBinder.Unbind<signal.PauseTimerNinjaGameSignal>();
			ctx.CommandBinder.Unbind<signal.TimeExpiredNinjaGameSignal>();
			ctx.CommandBinder.Unbind<signal.BombExplodesNinjaGameSignal>();
			ctx.CommandBinder.Unbind<signal.EndNinjaGameSignal>();
			ctx.CommandBinder.Unbind<signal.CloseNinjaGameSignal>();
			ctx.CommandBinder.Unbind<signal.CloseSplashScreenNinjaGameSignal>();
		}
	}
}
