/*
 * Keeps the sliced-fruit counter view equal to Settings.FruitsSlashed, refreshing it on every
 * repaint and when the game opens.
 */
using strange.extensions.mediation.impl;
using NinjaGame.view;
using NinjaGame.model;
using NinjaGame.signal;

namespace NinjaGame.mediator
{
    public class NinjaFruitSlashedUIMediator : Mediator
    {
        int _lastFruit = -1; 
        
        [Inject]
        public NinjaFruitSlashedUIView View { get; set; }

        [Inject]
        public ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public RepaintNinjaGameSignal OnRepaint { get; set; }

        [Inject]
        public OpenNinjaGameSignal OnLoadGame { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            OnRepaint.AddListener(WhenRepaint);
            // Opening reuses WhenRepaint, so the counter shows whatever FruitsSlashed holds at
            // that moment, not a fixed 0 as the coins counter does.
            OnLoadGame.AddListener(WhenRepaint);
        }

        public override void OnRemove ()
        {
            base.OnRemove();
            OnRepaint.RemoveListener(WhenRepaint);
            OnLoadGame.RemoveListener(WhenRepaint);
        }

        
        private void WhenRepaint()
        {
            View.SetFruitCounter(Settings.FruitsSlashed);
        }


    }
}
