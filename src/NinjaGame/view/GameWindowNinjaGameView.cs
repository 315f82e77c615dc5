/*
 * Gives access to the CanvasGroup on the game window object and unregisters the view from the
 * first context when it is destroyed.
 */
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace NinjaGame.view {
    public class GameWindowNinjaGameView : View {
        private CanvasGroup _gameWindowCanvas;
        public CanvasGroup GameWindow
        {
            get
            {
                // Looked up on first use and cached after that.
                if (_gameWindowCanvas == null) _gameWindowCanvas = GetComponent<CanvasGroup>();
                return _gameWindowCanvas;
            }
        }

        protected override void OnDestroy () {
            base.OnDestroy ();
            if (Context.firstContext != null) {
                Context.firstContext.RemoveView (this);
            }
        }
    }
}
