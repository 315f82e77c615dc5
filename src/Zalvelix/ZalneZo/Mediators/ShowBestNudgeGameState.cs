/*
 * Nudge-review state that freezes the betting controls while the player nudges reels. Entering
 * stops the spin-button pulse, starts the nudge timer, and records and then disables the lines,
 * bet and payout-cover buttons. ChangeGameState does nothing, so the state ends only when
 * ForceReenableSpinSignal fires UnlockSpinState, which restores those buttons and requests
 * OnNextGameState.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvelix.ZalneZo.Mediators
{
    [Serializable]
    public class ShowBestNudgeGameState : SlotGameState
    {
        public const int StaticStateID = 3;

        [Inject] public ForceReenableSpinSignal ForceReenableSpinSignal { get; set; }

        public override int StateID { get { return ShowBestNudgeGameState.StaticStateID; } }

        /// <summary>
        /// Interactable flags saved by LockSpinState and restored by UnlockSpinState;
        /// payoutGroupPreEnabled is indexed like View.PayoutGroupViews.
        /// </summary>
        private bool btnLinesPreEnabled = false;
        private bool btnBetPreEnabled = false;
        private bool[] payoutGroupPreEnabled;

        public override void OnEnterState()
        {
            base.OnEnterState();
            ForceReenableSpinSignal.AddListener(UnlockSpinState);

            LockSpinState();
        }

        public override void ChangeGameState()
        {
            // do nothing, wait for ForceReenableSpinSignal
        }

        public override void OnExitState()
        {
            ForceReenableSpinSignal.RemoveListener(UnlockSpinState);
            base.OnExitState();
        }

        protected virtual void LockSpinState()
        {
            View.ButtonPulseAnimation.Stop();
            View.timerAnimator.SetTrigger(Mediator.Hash_triggerStartTimer);
            View.TimerUI.SetCurrentValue(CoreSlotsSettings.TimeForNudges);


            btnLinesPreEnabled = View.btnLines.interactable;
            View.btnLines.interactable = false;
            btnBetPreEnabled = View.btnBet.interactable;
            View.btnBet.interactable = false;
            payoutGroupPreEnabled = new bool[View.PayoutGroupViews.Length];
            for (int i = 0; i < View.PayoutGroupViews.Length; i++)
            {
                // Missing views or cover buttons are skipped, and their slot stays false.
                if (!View.PayoutGroupViews[i]) { continue; }
                var buttonCover = View.PayoutGroupViews[i].CoverButton;
                if (!buttonCover) { continue; }
                payoutGroupPreEnabled[i] = buttonCover.interactable;
                buttonCover.interactable = false;
            }
        }

        protected virtual void UnlockSpinState()
        {

            View.ButtonPulseAnimation.Play();
            // Restarts the timer trigger and value, as on entry.
            View.timerAnimator.SetTrigger(Mediator.Hash_triggerStartTimer);
            View.TimerUI.SetCurrentValue(CoreSlotsSettings.TimeForNudges);

            View.SpinButtonText.text = "SPIN";
            View.btnLines.interactable = btnLinesPreEnabled;
            View.btnBet.interactable = btnBetPreEnabled;

            // If the payout-group count changed, or no lock ran, a fresh all-false array is used,
            // so every cover button is left non-interactable.
            if (payoutGroupPreEnabled == null || payoutGroupPreEnabled.Length != View.PayoutGroupViews.Length)
            {
                payoutGroupPreEnabled = new bool[View.PayoutGroupViews.Length];
            }
            for (int i = 0; i < View.PayoutGroupViews.Length; i++)
            {
                if (!View.PayoutGroupViews[i]) { continue; }
                var buttonCover = View.PayoutGroupViews[i].CoverButton;
                if (!buttonCover) { continue; }
                buttonCover.interactable = payoutGroupPreEnabled[i];
            }
            // Requested last, after the controls are restored.
            InternalChangeState.Invoke(OnNextGameState);
        }


    }
}
