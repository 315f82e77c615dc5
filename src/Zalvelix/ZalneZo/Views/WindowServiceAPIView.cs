/*
 * View exposing OpenWindow and CloseWindow, which raise name events that its mediator turns into
 * signals.
 */
using strange.extensions.mediation.impl;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvelix.ZalneZo.Views {
    public class WindowServiceAPIView : View {

        public Button StoreButton;

        public event Action<string> openWindowEvent;

        public void OpenWindow(string windowName) {
            // Raising an event needs a subscriber, which the mediator attaches on register.
            openWindowEvent( windowName );
        }

        public event Action<string> closeWindowEvent;

        public void CloseWindow(string windowName) {
            closeWindowEvent( windowName );
        }

    }
}
