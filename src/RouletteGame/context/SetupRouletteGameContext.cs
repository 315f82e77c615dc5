/*
 * Registers the roulette mini game with the dependency-injection context: it binds the scene's
 * settings component as an injectable value, pairs each view with its mediator, and ties each
 * control signal to the command it runs. UnbindComponents removes the same bindings, so the two
 * methods must be edited together. BindComponents has to run before any mediator or command that
 * needs the settings is created, because they get it from the injection binder.
 */
namespace RouletteGame.context
{
	using Zalvelix.Seed.Context;
	using RouletteGame.command;
	using RouletteGame.mediator;
	using RouletteGame.model;
	using RouletteGame.signal;
	using RouletteGame.view;
	using RSG;

	using UnityEngine;

	public class SetupRouletteGameContext : ContextPlugin
	{
		/// <summary>
		/// The inspector value here does not last, because BindComponents replaces it with whatever
		/// settings component FindObjectOfType finds in the loaded scenes.
		/// </summary>
		[SerializeField] ModelRouletteGameSettings settings = null;

		public override IPromise BindComponents(StandardContext ctx)
		{
            settings = Object.FindObjectOfType<ModelRouletteGameSettings>();
            // ToValue binds this one instance, so every mediator and command that injects the
            // settings shares the same object and sees each other's changes.
            ctx.InjectionBinder.Bind<ModelRouletteGameSettings>().ToValue(settings);

			//Binding Views
			ctx.MediationBinder.Bind<BonusSliderRouletteGameView>().To<mediator.BonusSliderRouletteGameMediator>();
			ctx.MediationBinder.Bind<CoinsCounterRouletteGameView>().To<mediator.CoinsCounterRouletteGameMediator>();
			ctx.MediationBinder.Bind<SpinCounterRouletteGameView>().To<mediator.SpinCounterRouletteGameMediator>();
			ctx.MediationBinder.Bind<MultiplierCounterRouletteGameView>().To<mediator.MultiplierCounterRouletteGameMediator>();
			ctx.MediationBinder.Bind<SpinButtonRouletteGameView>().To<mediator.SpinButtonRouletteGameMediator>();
			ctx.MediationBinder.Bind<QuitButtonRouletteGameView>().To<mediator.QuitButtonRouletteGameMediator>();
            ctx.MediationBinder.Bind<WheelRouletteGameView>().To<mediator.WheelRouletteGameMediator>();
			ctx.MediationBinder.Bind<PickerRouletteGameView>().To<mediator.PickerRouletteGameMediator>();
			ctx.MediationBinder.Bind<SplashRouletteGameView>().To<mediator.SplashRouletteGameMediator>();
			ctx.MediationBinder.Bind<AudioManagerRouletteGameView>().To<mediator.AudioManagerRouletteGameMediator>();

			//Binding Control Signals.
			ctx.CommandBinder.Bind<OpenRouletteGameSignal>().To<command.OpenRouletteGameCommand>();
			ctx.CommandBinder.Bind<CloseRouletteGameSignal>().To<command.CloseRouletteGameCommand>();
            ctx.CommandBinder.Bind<PlayRouletteGameSignal>().To<command.PlayRouletteGameCommand>();
			ctx.CommandBinder.Bind<EndRouletteGameSignal>().To<command.EndRouletteGameCommand>();
			ctx.CommandBinder.Bind<SpinRouletteGameSignal>().To<SpinRouletteGameCommand>();
			ctx.CommandBinder.Bind<RequestSpinRouletteGameSignal>().To<RequestSpinRouletteGameCommand>();
			ctx.CommandBinder.Bind<LandedOnWedgeRouletteGameSignal>().To<command.LandedOnWedgeRouletteGameCommand>();
			ctx.CommandBinder.Bind<RepaintRouletteGameSignal>().To<RepaintRouletteGameCommand>();
			ctx.CommandBinder.Bind<EnableControlsRouletteGameSignal>().To<EnableControlsRouletteGameCommand>();
			// These two signals are bound with no command, so they exist in the binder and can be
			// dispatched, but no command of their own runs when they fire.
			ctx.CommandBinder.Bind<HitWedgePegRouletteGameSignal>();
			ctx.CommandBinder.Bind<StopRouletteSignal>();

			// The promise from the base class is passed back, so a caller that chains on it waits
			// for the base plugin's binding as well.
			return base.BindComponents(ctx);
		}

		/// <summary>
		/// Undoes BindComponents binding by binding: the settings value, the ten views and the
		/// eleven signals. A type bound in one method and not unbound in the other would stay
		/// registered after teardown.
		/// </summary>
		public override void UnbindComponents(StandardContext ctx)
		{
			ctx.InjectionBinder.Unbind<ModelRouletteGameSettings>();

			ctx.MediationBinder.Unbind<BonusSliderRouletteGameView>();
			ctx.MediationBinder.Unbind<CoinsCounterRouletteGameView>();
			ctx.MediationBinder.Unbind<SpinCounterRouletteGameView>();
			ctx.MediationBinder.Unbind<MultiplierCounterRouletteGameView>();
			ctx.MediationBinder.Unbind<SpinButtonRouletteGameView>();
			ctx.MediationBinder.Unbind<QuitButtonRouletteGameView>();
			ctx.MediationBinder.Unbind<WheelRouletteGameView>();
			ctx.MediationBinder.Unbind<PickerRouletteGameView>();
			ctx.MediationBinder.Unbind<SplashRouletteGameView>();
			ctx.MediationBinder.Unbind<AudioManagerRouletteGameView>();

			ctx.CommandBinder.Unbind<OpenRouletteGameSignal>();
			ctx.CommandBinder.Unbind<CloseRouletteGameSignal>();
			ctx.CommandBinder.Unbind<PlayRouletteGameSignal>();
			ctx.CommandBinder.Unbind<EndRouletteGameSignal>();
			ctx.CommandBinder.Unbind<SpinRouletteGameSignal>();
			ctx.CommandBinder.Unbind<RequestSpinRouletteGameSignal>();
			ctx.CommandBinder.Unbind<LandedOnWedgeRouletteGameSignal>();
			ctx.CommandBinder.Unbind<RepaintRouletteGameSignal>();
			ctx.CommandBinder.Unbind<EnableControlsRouletteGameSignal>();
			ctx.CommandBinder.Unbind<HitWedgePegRouletteGameSignal>();
			ctx.CommandBinder.Unbind<StopRouletteSignal>();
		}
	}
}
