/*
 * Gives the quit button a view that turns a click handler into a UnityEvent the mediator can
 * listen to, and lets other code enable or disable the button. The Button is cached in Awake.
 */
namespace RouletteGame.view
{
    using strange.extensions.mediation.impl;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;

    using RouletteGame.model;
    using RouletteGame.signal;

    /// The button that quits the game.
    public class QuitButtonRouletteGameView : View
    {
        public ButtonPulseAnimation ButtonPulseAnimation;
        private Button button;
        /// <summary>
        /// The event is created when the field is initialised, so listeners can be added before
        /// Awake and Invoke never meets a null event.
        /// </summary>
        public UnityEvent OnButtonPressed = new UnityEvent();

        /// <summary>
        /// Uses the Button cached in Awake, so reading or setting this before Awake has run throws
        /// on the null reference.
        /// </summary>
        public bool ButtonActive
        {
            get
            { 
                return button.interactable;
            }
            set
            {
                button.interactable = value;
            }
        }

        protected void Awake()
        {
            button = GetComponent<Button>();
        }
        public void QuitGame()
        {
            OnButtonPressed.Invoke();
        }
    }
}
