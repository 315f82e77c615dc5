/*
 * Turns the window API view's open and close events into show and hide window signals, so UI code
 * can open or close windows by name without injecting signals itself.
 */
using Zalvelix.ZalneZo.Views;
using strange.extensions.mediation.impl;

namespace Zalvelix.ZalneZo.Mediators {
    public class WindowServiceAPIMediator : Mediator {

        [Inject] public WindowServiceAPIView View { get; set; }
        [Inject] public ShowWindowSignal Show { get; set; }
        [Inject] public HideWindowSignal Hide { get; set; }

        public override void OnRegister() {
            

            base.OnRegister();
            // Removing before adding keeps a repeated OnRegister from subscribing the handlers
            // twice.
            View.openWindowEvent -= OnShow;
            View.closeWindowEvent -= OnHide;

            View.openWindowEvent += OnShow;
            View.closeWindowEvent += OnHide;
        }

        public override void OnRemove() {
            View.openWindowEvent -= OnShow;
            View.closeWindowEvent -= OnHide;
            base.OnRemove();
        }

        void OnShow(string windowName) {
            Show.Dispatch(windowName);
        }

        void OnHide(string windowName) {
            Hide.Dispatch(windowName);
        }

    }
}
