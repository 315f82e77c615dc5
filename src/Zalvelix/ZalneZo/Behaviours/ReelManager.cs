/*
 * Drives a list of reel slots as one machine: it passes settings, symbol layouts, spin and bomb
 * requests to each slot, and reports results through two events. Spin starts every slot at once.
 * Stop runs a coroutine that stops the slots in list order, optionally waiting for each one before
 * the next. The machine counts as spinning while any slot spins or shifts, and that state gates
 * spinning, stopping and change events. onReelChanged fires when a full stop settles, when a
 * bombing finishes, or when a slot changes while nothing is spinning.
 */
using System.Collections;
using System.Collections.Generic;
using Zalvelix.ZalneZo;
using Zalvelix.ZalneZo.api;
using Zalvelix.ZalneZo.Views;
using UnityEngine;
using TMPro;
using ValraRia.Events;
using UnityEngine.Events;
using Random = UnityEngine.Random;
using RSG;
using ValraRia.Environment;
using ValraRia.Utilities;

namespace Zalvelix.ZalneZo.Behaviours
{
    public class ReelManager : MonoBehaviour, IBombable, ISpinnable, ICoreSlotsConfigurable
    {
        [Tooltip("The Slots (in order of when they spin/stop) that this ReelManager controls, link this up in the inspector")]
        public List<ReelSlot> Slots;
        
        [Tooltip("determines how many seconds after a previous reel stops when the next should begin stopping")]
        public float secondsStopSpread;

        public ActionEvent onReelChanged;

        /// <summary>
        /// Event for all of <see cref="Slots"/> stopping
        /// </summary>
        private SpinnableSlotEvent onStopped = new SpinnableSlotEvent();

        private Coroutine handle;

        private CoreSlotsSettings m_coreSlotsSettings;

        /// <summary>
        /// Paired with OnDisable, so each slot's change handler is attached only while this
        /// component is enabled.
        /// </summary>
        private void OnEnable()
        {
            for (int i = 0; i < Slots.Count; i++)
                Slots[i].AddOnReelChanged(WhenAnySlotChanged);
        }

        private void WhenAnySlotChanged(ReelSlot whichSlot)
        {
            // Slot changes during a spin are suppressed; StopRoutine raises a single change event
            // once every slot has settled.
            if (!IsSpinning)
                onReelChanged.Invoke();
        }

        private void OnDisable()
        {
            for (int i = 0; i < Slots.Count; i++)
                Slots[i].RemoveOnReelChanged(WhenAnySlotChanged);
        }

        /// <summary>
        /// Get a specific slot at a specific index 
        /// </summary>
        /// <param name="slotIndex"></param>
        /// <returns></returns>
        public ReelSlot GetReelSlot(int slotIndex)
        {
            if (slotIndex < 0 || slotIndex >= Slots.Count)
                return null;

            return Slots[slotIndex];
        }

        /// <summary>
        /// Set the reel/machine's symbol layout
        /// </summary>
        /// <param name="reelData">the layout</param>
        public void SetReelSymbols(int[][] reelData)
        {
            // Only the first min(slot count, row count) reels are set. For example, 5 slots with 3
            // rows of data leave the last two slots untouched, and extra rows are ignored.
            var slotMax = System.Math.Min(Slots.Count, reelData.GetLength(0));

            for (int i = 0; i < slotMax; i++)
            {
                ReelSlot slot = Slots[i];
                int[] reelSymbols = reelData[i];
                
                slot.SetReelSymbols(reelSymbols);
            }
        }

        /// <summary>
        /// Set configurable <see cref="CoreSlotsSettings"/>
        /// </summary>
        /// <param name="settings">settings for core slot mechanics</param>
        public void SetSlotSettings(CoreSlotsSettings settings)
        {
            m_coreSlotsSettings = settings;
            for (int i = 0; i < Slots.Count; i++)
            {
                Slots[i].SetSlotSettings(settings);
            }
        }
        
        /// <summary>
        /// Spin, all of the reel slots
        /// </summary>
        /// <returns></returns>
        public bool Spin()
        {
            if (IsSpinning)
                return false;

            // Stop returns early while handle is set, so the handle left by an earlier stop is
            // released before the new spin.
            this.TryStopCoroutine(ref handle);

            for (int i = 0; i < Slots.Count; i++)
            {
                Slots[i].Spin();
            }

            return true;
        }

        /// <summary>
        /// Begin holistic stopping of all the reel slots
        /// </summary>
        public void Stop()
        {
            if (!IsSpinning)
                return;

            // A set handle means a staggered stop is already running, so repeated Stop calls do
            // not restart it; FullStop skips this check and replaces the routine.
            if (handle != null)
                return;

            this.RestartCoroutine(StopRoutine(secondsStopSpread), ref handle);
            // Listeners are told when stopping begins, not when the reels come to rest; the
            // settled state comes later from onReelChanged.
            onStopped.Invoke(this);
        }

        public void FullStop()
        {
            if (!IsSpinning)
                return;

            this.RestartCoroutine(StopRoutine(0), ref handle);
            onStopped.Invoke(this);
        }

        public void AddOnStopped(UnityAction<ISpinnable> call)
        {
            onStopped.AddListener(call);
        }

        public void RemoveOnStopped(UnityAction<ISpinnable> call)
        {
            onStopped.RemoveListener(call);
        }

        /// <summary>
        /// Holistically stop each reel slot
        /// </summary>
        /// <returns></returns>
        private IEnumerator StopRoutine(float stopSpread)
        {
            // One wait object is reused for every reel.
            WaitForSeconds wait = new WaitForSeconds(stopSpread);
            for (int i = 0; i < Slots.Count; i++)
            {
                ReelSlot slot = Slots[i];
                slot.Stop();
                
                // With a zero spread, as FullStop passes, all slots are told to stop in the same
                // frame. With a positive spread, each slot must stop spinning and then the spread
                // must pass before the next slot stops. For example, with 0.5 seconds, slot 2
                // starts stopping 0.5 seconds after slot 1 halts.
                if (slot.IsSpinning && stopSpread > 0)
                {
                    while (slot.IsSpinning)
                        yield return null;

                    yield return wait;
                }
            }

            // Waits for any spin or shift still running on a slot before announcing the change.
            while (IsSpinning)
                yield return null;

            onReelChanged.Invoke();
        }

        public bool IsSpinning
        {
            get
            {
                // any slot spinning is bad
                for (int i = 0; i < Slots.Count; i++)
                {
                    ReelSlot reel = Slots[i];
                    // A shifting slot also counts as busy, so it blocks Spin and suppresses change
                    // events.
                    if (reel.IsSpinning || reel.IsShifting)
                        return true;
                }

                return false;
            }
        }

        public IPromise BombSymbolId(int symbolID)
        {
            // The bomb promises from all slots are combined. onReelChanged fires only after they
            // all resolve, and the combined promise is returned so callers can wait for the same
            // completion.
            IPromise[] promises = new IPromise[Slots.Count];
            for (int i = 0; i < Slots.Count; i++)
            {
                ReelSlot slot = Slots[i];
                promises[i] = slot.BombSymbolId(symbolID);
            }

            var combined = Promise.All(promises);
            combined.Then(() => { onReelChanged.Invoke(); })
                .CatchAndDone();
            return combined;
        }
    }
}
