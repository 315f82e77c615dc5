/*
 * Spinning state that starts a server spin and the reel spin together and gates every reel stop on
 * the server's answer. waitTillAllowedToStop is a fresh promise per entry: a successful response
 * resolves it, a failed one rejects it and requests OnFailedGameState, and leaving while it is
 * pending rejects it. Stop presses, nudge presses and the auto-stop timer all chain onto it, so
 * they act only after the response, and rejection forces a full stop. Each shift of the last reel
 * re-validates the result, and the reel manager's change event moves to OnNextGameState.
 */
using Zalvelix.ZalneZo.api;
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.ZalneZo.Views;
using RSG;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValraRia.Utilities;

namespace Zalvelix.ZalneZo.Mediators
{
    [Serializable]
    public class SpinningGameState : SlotGameState
    {
        public const int StaticStateID = 1;

        [Inject]
        public RaiseReelPressSignal RaiseReelPressSignal { get; set; }
        [Inject]
        public LowerReelPressSignal LowerReelPressSignal { get; set; }

        #region Fields
        private AudioSource SpinAudio;

        private Coroutine spinHandle;


        /// <summary>
        /// Created once and reused, so later changes to TimeBeforeFirstReelStops are not picked up
        /// by this instance.
        /// </summary>
        protected WaitForSeconds WaitForAutoStopTime;
        /// <summary>
        /// Counts shifts of the last reel during one spin; reset on entry.
        /// </summary>
        private int validationTries;
        private List<int> _ReelsStoppedByNudge;

        #endregion


        #region Getsetters

        public override int StateID { get { return SpinningGameState.StaticStateID; } }
        #endregion

        #region Monobehaviour

        public override void OnEnterState()
        {
            base.OnEnterState();
            this.validationTries = 0;
            this.RaiseReelPressSignal.AddListener(this.OnNudgeClicked);
            this.LowerReelPressSignal.AddListener(this.OnNudgeClicked);
            // Subscribes every present reel to stop feedback; lastSlot ends as the last non-null
            // reel, which is the one validation shifts.
            for (int i = 0; i < this.ReelManager.Slots.Count; i++)
            {
                var reel = this.ReelManager.GetReelSlot(i);
                if (!reel) { continue; }
                reel.AddOnStopped(this.OnReelStop);
                this.lastSlot = reel;
            }
            this.lastSlot.AddOnShift(this.ValidateSpin);
            this.ReelManager.onReelChanged.AddListener(this.OnSpinComplete);
            this.SpinAudio = this.AudioService.PlayPooledClip("Noise", "REELS_MUSIC");

            // A new promise per spin, so stops queued for this spin wait for this spin's response.
            waitTillAllowedToStop = new Promise();
            // Any running spin coroutine is stopped before this one starts.
            View.RestartCoroutine(this.SpinRoutine(), ref this.spinHandle);
        }

        public override void ChangeGameState()
        {
            AudioService.PlayPooledClip("Noise", "STOP_PRESS");
            // A stop press made before the server answers is queued; on rejection, a full stop
            // runs instead.
            waitTillAllowedToStop.Then(() =>
            {
                if (this.ReelManager)
                {
                    this.ReelManager.Stop();
                }
            },
            (ex) =>
            {
                if (this.ReelManager)
                {
                    this.ReelManager.FullStop();
                }
            })
            ;
        }

        public override void OnExitState()
        {
            View.TryStopCoroutine(ref this.spinHandle);
            if (this.SpinAudio)
            {
                this.SpinAudio.Stop();
            }
            this.RaiseReelPressSignal.RemoveListener(this.OnNudgeClicked);
            this.LowerReelPressSignal.RemoveListener(this.OnNudgeClicked);

            for (int i = 0; i < this.ReelManager.Slots.Count; i++)
            {
                var reel = this.ReelManager.GetReelSlot(i);
                if (!reel) { continue; }
                reel.RemoveOnStopped(this.OnReelStop);
                this.lastSlot = reel;
            }
            this.lastSlot.RemoveOnShift(this.ValidateSpin);

            this.ReelManager.onReelChanged.RemoveListener(this.OnSpinComplete);

            // Rejects only while pending, since a settled promise cannot be settled again; queued
            // stops then take their full-stop branch.
            if(waitTillAllowedToStop.CurState==PromiseState.Pending)
            {
                waitTillAllowedToStop.Reject(new Exception("Spin State was exited before Server response"));
            }

            if (this.ReelManager)
            {
                this.ReelManager.FullStop();
            }
            base.OnExitState();
        }
        #endregion

        #region Methods

        #region Event Listeners
        protected virtual void OnNudgeClicked(int reelID)
        {
            AudioService.PlayPooledClip("Noise", "REEL_FORCE_STOP");
            ReelSlot slot = this.ReelManager.GetReelSlot(reelID);
            // Stops only the pressed reel once the server has answered; CatchAndDone handles a
            // rejection so a failed spin leaves that reel to the full stop.
            this.waitTillAllowedToStop
                .Then(() =>
                {
                    if (slot)
                    {
                        slot.Stop();
                    }
                }).CatchAndDone();
        }

        protected virtual void OnSpinResponse(bool successful)
        {
            if (successful)
            {
                waitTillAllowedToStop.Resolve();
            }
            else
            {
                // Rejecting runs any queued full stop before the failure transition is requested.
                waitTillAllowedToStop.Reject(new Exception("a Server Error has occured"));
                this.InternalChangeState.Invoke(this.OnFailedGameState);
            }
        }

        protected virtual void OnReelStop(ISpinnable iSpinnableReel)
        {
            this.View.ScreenShakeAnimation.Play();
            this.AudioService.PlayPooledClip("Noise", "REEL_STOP_MOVING");
        }

        private ReelSlot lastSlot;
        /// <summary>
        /// Shifts the last reel down until the spin is valid or the reel has gone round once.
        /// </summary>
        private void ValidateSpin()
        {
            validationTries++;

            if (IsSpinValid())
            {
                return;
            }

            // The retry limit is the last reel's size, or 20 when it is unavailable; with a size
            // of 12, shifting stops once 12 validation attempts have been counted.
            int offset = 20;
            var slots = ReelManager.Slots;
            if(slots!=null)
            {
                ReelSlot slot = slots[slots.Count-1];
                if (slot)
                {
                    offset = slot.ReelSize;
                }
            }

            if (validationTries < offset)
            {
                // Each shift fires ValidateSpin again through the shift callback, so the loop
                // continues until the spin is valid or the limit is reached.
                lastSlot.Shift(api.ShiftDirection.Down, 0.05f);
            }
        }

        public virtual bool IsSpinValid()
        {
            // Computes the best nudge before the match checks.
            ReelJudge.CalculateBestNudge(this.ReelManager, this.CoreSlotsSettings.NudgesPerSpin);
            bool isSpinValid = this.ReelJudge.HasMatch(this.ReelManager, this.CasinoHouse.LineIndex, false);

            bool canMatch = this.ReelJudge.IsMatchable(
                this.CoreSlotsSettings.NudgesPerSpin,
                this.ReelManager.Slots.Count,
                includeInactive: true);

            // A spin is valid when there is no match on the active lines yet, but one is reachable
            // with the allowed nudges.
            bool spinIsValid = !isSpinValid && canMatch;

            return spinIsValid;
        }

        protected virtual void OnSpinComplete()
        {
            this.View.ScreenShakeAnimation.Play();
            this.View.SpinButtonText.text = "STAND";
            // Runs through ReelManager.onReelChanged once the reels settle.
            this.InternalChangeState.Invoke(this.OnNextGameState);
        }

        #endregion

        #region Corouines     
        protected virtual IEnumerator SpinRoutine()
        {
            _ReelsStoppedByNudge = new List<int>();
            // The server request and reel motion start together; the reels keep spinning until a
            // stop is allowed.
            this.GameMode.Spin(this.OnSpinResponse);
            this.ReelManager.Spin();

            // A non-positive delay means no automatic stop, so the reels wait for a press.
            if (this.CoreSlotsSettings.TimeBeforeFirstReelStops <= 0) { yield break; }
            this.WaitForAutoStopTime = this.WaitForAutoStopTime ?? new WaitForSeconds(this.CoreSlotsSettings.TimeBeforeFirstReelStops);
            yield return this.WaitForAutoStopTime;
            this.waitTillAllowedToStop.Then(this.StopReelHandle, this.FullStopReelHandle);
        }

        Promise waitTillAllowedToStop;

        private void StopReelHandle()
        {
            if (this.ReelManager)
            {
                this.ReelManager.Stop();
            }
        }

        private void FullStopReelHandle(Exception exception)
        {
            if (this.ReelManager)
            {
                this.ReelManager.FullStop();
            }
        }



        #endregion

        #endregion
    }
}
