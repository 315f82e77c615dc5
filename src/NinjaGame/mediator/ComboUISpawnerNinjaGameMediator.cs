/*
 * Shows a combo pop-up each time a combo result is dispatched, and hands the view the number of
 * fruits in that combo together with the injected slasher data.
 */
using strange.extensions.mediation.impl;
using NinjaGame.view;
using NinjaGame.signal;
using NinjaGame.model;


namespace NinjaGame.mediator
{
    public class ComboUISpawnerNinjaGameMediator : Mediator
    {
        [Inject]
        public ComboUISpawnerNinjaGameView View { get; set; }

        [Inject]
        public ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public ModelSlasherData SlasherData{get;set;}

        [Inject]
        public SetComboNinjaGameSignal OnComboSet { get; set; }

        [Inject]
        public StartNinjaGameSignal OnStart{get;set;}

        public override void OnRegister()
        {
            base.OnRegister();

            OnComboSet.AddListener(WhenCombosBreak);

        }

        public override void OnRemove()
        {
            base.OnRemove();

            OnComboSet.RemoveListener(WhenCombosBreak);

        }

        //combo UI pops up
        void WhenCombosBreak(ModelComboPayloadNinjaGameView payload)
        {
            // Only FruitsSlashed is used here; the payload's PointsAwarded is not passed on.
            View.SpawnComboUI(payload.FruitsSlashed, SlasherData);
        }
    }
}
