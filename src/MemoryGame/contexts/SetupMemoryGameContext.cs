/*
 * Registers the memory game's bindings on a StandardContext and takes them off again: one shared
 * settings object for injection, five view-to-mediator pairs so these views get mediators, and
 * fourteen signal-to-command pairs so dispatching a signal runs its command. BindComponents and
 * UnbindComponents list the same types, so a binding added to one must be mirrored in the other or
 * it stays after the plugin is removed.
 */
using Zalvelix.Seed.Context;
using MemoryGame.models;
using MemoryGame.views;
using MemoryGame.mediators;
using MemoryGame.commands;
using MemoryGame.signals;
using RSG;

namespace MemoryGame.contexts {
	public class SetupMemoryGameContext : ContextPlugin
	{
		/// <summary>
		/// Assigned in the inspector; ToValue hands this exact instance to every injection of
		/// ModelMemoryGameSettings, so its runtime fields act as state shared by all injected
		/// members.
		/// </summary>
		public ModelMemoryGameSettings settings;
		
		/// <summary>
		/// Makes all of this plugin's bindings first and only then returns the base class's
		/// promise, so whatever the base work does already sees these bindings.
		/// </summary>
		public override IPromise BindComponents(StandardContext ctx)
		{
			// Handles all card in the main game (all members will be injected with this settings file)
			ctx.InjectionBinder.Bind<ModelMemoryGameSettings>().ToValue(settings);

			// VIEWS automatically mediated
			ctx.MediationBinder.Bind<TimerMemoryGameView>().To<TimerMemoryGameMediator>();
			ctx.MediationBinder.Bind<DealerMemoryGameView>().To<DealerMemoryGameMediator>();
			ctx.MediationBinder.Bind<CardMemoryGameView>().To<CardMemoryGameMediator>();
			ctx.MediationBinder.Bind<ScoreMemoryGameView>().To<ScoreMemoryGameMediator>();
			ctx.MediationBinder.Bind<SplashMemoryGameView>().To<SplashMemoryGameMediator>();
	
			// Command Bindings (MVCS Commands "Controllers" that do the logic after a Signal is dispatched)
			// The recommended binding for commands is one-to-one.
			ctx.CommandBinder.Bind<OpenMemoryGameSignal>().To<OpenMemoryGameCommand>();
			ctx.CommandBinder.Bind<PlayMemoryGameSignal>().To<PlayMemoryGameCommand>();
			ctx.CommandBinder.Bind<CloseMemoryGameSignal>().To<CloseMemoryGameCommand>();
			ctx.CommandBinder.Bind<StartMemoryGameSignal>().To<StartMemoryGameCommand>();
			ctx.CommandBinder.Bind<EndMemoryGameSignal>().To<EndMemoryGameCommand>();
			ctx.CommandBinder.Bind<DealOutCardsMemoryGameSignal>().To<DealtOutCardsMemoryGameCommand>();
			ctx.CommandBinder.Bind<EnableControlMemoryGameSignal>().To<EnableControlCommand>();
			ctx.CommandBinder.Bind<DisableControlMemoryGameSignal>().To<DisableControlMemoryGameCommand>();
			ctx.CommandBinder.Bind<ShowAllCardsMemoryGameSignal>().To<ShowAllCardsMemoryGameCommand>();
			ctx.CommandBinder.Bind<HideAllCardsMemoryGameSignal>().To<HideAllCardsMemoryGameCommand>();
			ctx.CommandBinder.Bind<PauseTimerMemoryGameSignal>().To<PauseTimerMemoryGameCommand>();
			ctx.CommandBinder.Bind<TimeExpiredMemoryGameSignal>().To<TimeExpiredMemoryGameCommand>();
			ctx.CommandBinder.Bind<MatchCardsMemoryGameSignal>().To<MatchCardsMemoryGameCommand>();
			ctx.CommandBinder.Bind<UpdateUIMemoryGameSignal>().To<UpdateUIMemoryGameCommand>();

			return base.BindComponents(ctx);
		}

		/// <summary>
		/// Undoes BindComponents type by type, and calls the base last, once every binding this
		/// plugin made is gone.
		/// </summary>
		public override void UnbindComponents(StandardContext ctx)
		{
			// If the base ctx wants to remove stuff, remove these if they are not set in there
			ctx.InjectionBinder.Unbind<ModelMemoryGameSettings>();

			ctx.MediationBinder.Unbind<TimerMemoryGameView>();
			ctx.MediationBinder.Unbind<DealerMemoryGameView>();
			ctx.MediationBinder.Unbind<CardMemoryGameView>();
			ctx.MediationBinder.Unbind<ScoreMemoryGameView>();
			ctx.MediationBinder.Unbind<SplashMemoryGameView>();

			ctx.CommandBinder.Unbind<OpenMemoryGameSignal>();
			ctx.CommandBinder.Unbind<PlayMemoryGameSignal>();
			ctx.CommandBinder.Unbind<CloseMemoryGameSignal>();
			ctx.CommandBinder.Unbind<StartMemoryGameSignal>();
			ctx.CommandBinder.Unbind<EndMemoryGameSignal>();
			ctx.CommandBinder.Unbind<DealOutCardsMemoryGameSignal>();
			ctx.CommandBinder.Unbind<EnableControlMemoryGameSignal>();
			ctx.CommandBinder.Unbind<DisableControlMemoryGameSignal>();
			ctx.CommandBinder.Unbind<ShowAllCardsMemoryGameSignal>();
			ctx.CommandBinder.Unbind<HideAllCardsMemoryGameSignal>();
			ctx.CommandBinder.Unbind<PauseTimerMemoryGameSignal>();
			ctx.CommandBinder.Unbind<TimeExpiredMemoryGameSignal>();
			ctx.CommandBinder.Unbind<MatchCardsMemoryGameSignal>();
			ctx.CommandBinder.Unbind<UpdateUIMemoryGameSignal>();

			base.UnbindComponents(ctx);
		}
	}
}
