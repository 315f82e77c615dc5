/*
 * Core context plugin that registers the shared GameSettings instance and wires the window and
 * dialog system. The show and hide window signals go to their commands, three dialog signals share
 * one dialog command, and each view type is bound to its mediator. Teardown unbinds GameSettings,
 * the two window signals and the two tournament views.
 */
using Zalvelix.ZalneZo.Mediators;
using Zalvelix.ZalneZo.Views;
using Zalvelix.Seed.Context;
using RSG;
using strange.extensions.context.impl;
using UnityEngine;

public class SYRINIACoreContextPlugin : ContextPlugin {

	/// <summary>
	/// Set before BindComponents runs, since that is when this object becomes the singleton
	/// injected into every command that asks for GameSettings.
	/// </summary>
	public GameSettings gameSettings;

    public SYRINIACoreContextPlugin() : base() { }

    public override IPromise BindComponents(StandardContext ctx) {

        ctx.InjectionBinder
            .Bind<GameSettings>()
            .To(gameSettings)
            .ToSingleton();

        //Window
        ctx.MediationBinder.Bind<WindowView>();
		// Each dispatch runs a fresh command with the dispatched window name injected.
		ctx.CommandBinder.Bind<ShowWindowSignal>().To<ShowWindowCommand>();
		ctx.CommandBinder.Bind<HideWindowSignal>().To<HideWindowCommand>();
        ctx.MediationBinder.Bind<WindowServiceAPIView>().To<WindowServiceAPIMediator>();

        //Dialogs: one command fills the dialog, modal or progress view the WindowData asks for
        ctx.CommandBinder.Bind<ShowDialogSignal>().To<ShowDialogCommand>();
        // All three dialog signals carry (string, WindowData), matching what ShowDialogCommand
        // injects.
        ctx.CommandBinder.Bind<ShowModalDialogSignal>().To<ShowDialogCommand>();
        ctx.CommandBinder.Bind<ShowProgressDialogSignal>().To<ShowDialogCommand>();
        // Bound with no command so it can be injected; ProgressWindowMediator listens on it
        // directly.
        ctx.CommandBinder.Bind<ProgressDialogUpdateSignal>();
        ctx.MediationBinder.Bind<DialogWindowView>().To<DialogWindowMediator>();
        ctx.MediationBinder.Bind<ModalDialogWindowView>().To<ModalDialogWindowMediator>();
        ctx.MediationBinder.Bind<ProgressWindowView>().To<ProgressWindowMediator>();
        ctx.MediationBinder.Bind<MusicToggleView>().To<MusicToggleMediator>();

        ctx.MediationBinder.Bind<TournamentMiniView>().To<TournamentMiniMediator>();
        ctx.MediationBinder.Bind<TournamentPopUpView>().To<TournamentPopUpMediator>();
        ctx.CommandBinder.Bind<GetLeaderboardCompleteSignal>();

        return base.BindComponents(ctx);
    }

    public override void UnbindComponents(StandardContext ctx) {
        ctx.InjectionBinder.Unbind<GameSettings>();

        ctx.CommandBinder.Unbind<ShowWindowSignal>();
        ctx.CommandBinder.Unbind<HideWindowSignal>();

        ctx.MediationBinder.Unbind<TournamentMiniView>();
        ctx.MediationBinder.Unbind<TournamentPopUpView>();
    }
}
