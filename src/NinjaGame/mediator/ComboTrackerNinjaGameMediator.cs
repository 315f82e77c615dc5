/*
 * Links fruit slicing to combo scoring. Each sliced-fruit signal passes the fruit's point value to
 * the view's combo tracking. When the view reports a finished combo, the mediator wraps the fruit
 * count and total points in a payload and dispatches it on the set-combo signal.
 */
using strange.extensions.mediation.impl;
using NinjaGame.view;
using NinjaGame.signal;
using NinjaGame.model;

namespace NinjaGame.mediator
{
    public class ComboTrackerNinjaGameMediator : Mediator
    {
        [Inject]
        public ComboTrackerNinjaGameView View { get; set; }

        [Inject]
        public ModelNinjaGameSettings Settings { get; set; }

		[Inject]
		public SetComboNinjaGameSignal OnAddPoints { get; set; }

        [Inject]
        public SliceFruitNinjaGameSignal OnCutFruit { get; set; }

        [Inject]
        public RepaintNinjaGameSignal Repaint { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            View.OnComboComplete.AddListener(WhenComboCompletes);
            OnCutFruit.AddListener(WhenFruitSliced);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnComboComplete.RemoveListener(WhenComboCompletes);
            OnCutFruit.RemoveListener(WhenFruitSliced);
        }

        //called when a combo completes
        void WhenComboCompletes(int fruitsSlashed, int totalPoints)
        {
            // A new payload is built for each combo, so each dispatch carries its own values.
            ModelComboPayloadNinjaGameView comboModel = new ModelComboPayloadNinjaGameView();
            comboModel.FruitsSlashed = fruitsSlashed;
            comboModel.PointsAwarded = totalPoints;

			OnAddPoints.Dispatch(comboModel);
        }

        //called when you slash a fruit
        void WhenFruitSliced(int pointValue)
        {
            // The combo window from settings goes through Settings.LerpOverDuration before it
            // reaches the view.
            View.ApplyCombo(pointValue, Settings.LerpOverDuration(Settings.ComboWindow));
        }
    }
}
