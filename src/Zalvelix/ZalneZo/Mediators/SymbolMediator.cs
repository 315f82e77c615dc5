/*
 * Turns a click on a symbol's button into a SymbolClickedSignal carrying that symbol's view,
 * adding the listener in OnRegister and removing it in OnRemove.
 */
using Zalvelix.ZalneZo.Views;
using strange.extensions.mediation.impl;

namespace Zalvelix.ZalneZo.Mediators
{
    public class SymbolMediator : Mediator
    {
        [Inject]
        public SymbolView View { get; set; }


        [Inject]
        public SymbolClickedSignal SymbolClickedSignal { get; set; }


        public override void OnRegister()
        {
            this.View.symbolButton.onClick.AddListener(OnSymbolClicked);

            base.OnRegister();
        }

        public override void OnRemove()
        {
            this.View.symbolButton.onClick.RemoveListener(OnSymbolClicked);
            base.OnRemove();
        }

        void OnSymbolClicked()
        {
            SymbolClickedSignal.Dispatch(this.View);
        }
    }
}
