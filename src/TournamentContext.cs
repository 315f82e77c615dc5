/*
 * Plugs the tournament feature into a StandardContext. BindComponents registers the shared
 * TournamentData, signal-to-command pairs, signals that carry no command, and view-to-mediator
 * pairs. It then hands off to the base class. UnbindComponents removes those registrations,
 * including the tournament start and exit signals, which are unbound from both the command binder
 * and the injection binder. Any binding added to one method needs a matching entry in the other,
 * or it stays registered after the plugin is unbound.
 */
using Zalvelix.Seed.Context;
using RSG;

public class TournamentContext : ContextPlugin
{ 
	/// <summary>
	/// The instance assigned here is the one handed to every injection of TournamentData; other
	/// contexts receive it too.
	/// </summary>
	public TournamentData tournamentData;

	public override IPromise BindComponents (StandardContext ctx) {
		// ToValue binds this exact object rather than building a new one, and CrossContext makes
		// it visible outside this context.
		ctx.InjectionBinder.Bind<TournamentData> ().ToValue (tournamentData).CrossContext ();

		// Dispatching SendPingToServerSignal runs a new SendPingToServerCommand.
		ctx.CommandBinder.Bind<SendPingToServerSignal> ().To<SendPingToServerCommand> ();

		ctx.CommandBinder.Bind<GetTournamentTicketCountSignal> ().To<GetTournamentTicketCountCommand> ();
		// Bound without a command, so the completion signal can be dispatched and listened to but
		// triggers no command.
		ctx.CommandBinder.Bind<GetTournamentTicketCountCompleteSignal> ();



		ctx.CommandBinder.Bind<GetScheduleSignal> ().To<GetTournamentScheduleCommand> ();
		ctx.CommandBinder.Bind<GetScheduleCompleteSingal> ();

		// Bound without a command; listeners such as TournamentTestingMediator react to the join
		// message it carries.
		ctx.CommandBinder.Bind<PlayerHasJoinedRoomSignal>();

		ctx.CommandBinder.Bind<GetTournamentRunningInfo>();

		// The slot scene's game mode and states hear the start and the end through the same instances.
		ctx.InjectionBinder.Bind<OnTournamentHasStartedSignal>().ToSingleton().CrossContext();
		ctx.CommandBinder.Bind<OnTournamentHasStartedSignal>();
		ctx.InjectionBinder.Bind<OnExitTournamentSignal>().ToSingleton().CrossContext();
		ctx.CommandBinder.Bind<OnExitTournamentSignal>();



		// Each view type listed here gets its mediator created and registered when that view
		// appears in the scene.
		ctx.MediationBinder.Bind<TournamentRewardLeaderBoardsView> ().To<TournamentRewardLeaderBoardsMediator> ();
		ctx.MediationBinder.Bind<TournamentPanelView> ().To<TournamentPanelMediator> ();
		ctx.MediationBinder.Bind<TournamentEndPanelView>().To<TournamentEndPanelMediator>();
		ctx.MediationBinder.Bind<TournamentLoginPanelView>().To<TournamentLoginPanelMediator>();

		ctx.MediationBinder.Bind<TournamentTestingView>().To<TournamentTestingMediator>();
		ctx.MediationBinder.Bind<TournamentBasicInfoView>().To<TournamentBasicInfoMediator>();

		// Returns the base class's promise, so the caller waits on whatever the base binding step
		// does.
		return base.BindComponents (ctx);
	}

	/// <summary>
	/// Mirrors BindComponents; the pairs are grouped in a different order, but each binding made
	/// there is removed here.
	/// </summary>
	public override void UnbindComponents (StandardContext ctx) {
		ctx.InjectionBinder.Unbind<TournamentData> ();

		ctx.CommandBinder.Unbind<SendPingToServerSignal> ();

		ctx.CommandBinder.Unbind<GetTournamentTicketCountSignal> ();
		ctx.CommandBinder.Unbind<GetTournamentTicketCountCompleteSignal> ();


		ctx.CommandBinder.Unbind<GetScheduleSignal>();
		ctx.CommandBinder.Unbind<GetScheduleCompleteSingal> ();

		ctx.MediationBinder.Unbind<TournamentRewardLeaderBoardsView> ();
		ctx.MediationBinder.Unbind<TournamentPanelView> ();
		ctx.MediationBinder.Unbind<TournamentEndPanelView>();
		ctx.MediationBinder.Unbind<TournamentLoginPanelView>();

		ctx.MediationBinder.Unbind<TournamentTestingView>();
		ctx.MediationBinder.Unbind<TournamentBasicInfoView>();

		ctx.CommandBinder.Unbind<PlayerHasJoinedRoomSignal>();
		ctx.CommandBinder.Unbind<GetTournamentRunningInfo>();
		ctx.CommandBinder.Unbind<OnTournamentHasStartedSignal>();
		// The start and exit signals were bound in both binders, so both are unbound here.
		ctx.InjectionBinder.Unbind<OnTournamentHasStartedSignal>();
		ctx.CommandBinder.Unbind<OnExitTournamentSignal>();
		ctx.InjectionBinder.Unbind<OnExitTournamentSignal>();

		base.UnbindComponents (ctx);
	}
}
