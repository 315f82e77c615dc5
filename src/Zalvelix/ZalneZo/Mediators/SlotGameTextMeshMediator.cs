/*
 * Keeps the credits text on the view in step with the virtual currency balance held in
 * PlayFabDataStore. On register it subscribes to VirtualCurrencyChangedSignal and animates once
 * right away, so the text shows the current balance without waiting for a change. On remove it
 * unsubscribes the same method. The overloads below pass int, float or double values to the view's
 * number text, either animating them through ChangeTo or setting them directly through UpdateText.
 */
using Zalvelix.ZalneZo.Models;
using Zalvelix.ZalneZo.Views;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Zalvelix.ZalneZo.Mediators
{
    public class SlotGameTextMeshMediator : Mediator
    {


        [Inject] public SlotGameTextMeshView View { get; set; }
        [Inject] public VirtualCurrencyChangedSignal VirtualCurrencyChangedSignal { get; set; }
        [Inject] public PlayFabDataStore PlayFabDataStore { get; set; }


        public SlotGameTextMeshMediator() { }

        public override void OnRegister()
        {
            VirtualCurrencyChangedSignal.AddListener(AnimateTextMeshes);
            base.OnRegister();
            AnimateTextMeshes();
        }

        public override void OnRemove()
        {
            // Passing the same method group detaches this listener, so the signal no longer calls
            // into a removed mediator.
            VirtualCurrencyChangedSignal.RemoveListener(AnimateTextMeshes);
            base.OnRemove();
        }

        void InitTextMeshes()
        {
            // Sets the value directly instead of animating toward it.
            UpdateText(View.tmp_credits, PlayFabDataStore.VirtualCurrency["CD"]);
        }

        void AnimateTextMeshes()
        {
            AnimateText(View.tmp_credits, PlayFabDataStore.VirtualCurrency["CD"]);
        }

        void AnimateText(SlotGameTextMeshView.TMP_NumberText text, int value)
        {
            // A view without this text field is skipped silently, here and in every overload
            // below.
            if (text == null)
                return;

            text.ChangeTo(value, this);
        }

        void AnimateText(SlotGameTextMeshView.TMP_NumberText text, float value)
        {
            if (text == null)
                return;

            text.ChangeTo(value, this);
        }

        void AnimateText(SlotGameTextMeshView.TMP_NumberText text, double value)
        {
            if (text == null)
                return;

            text.ChangeTo(value, this);
        }

        void UpdateText(SlotGameTextMeshView.TMP_NumberText text, int value)
        {
            if (text == null)
                return;

            text.UpdateText<int>(value);
        }

        void UpdateText(SlotGameTextMeshView.TMP_NumberText text, float value)
        {
            if (text == null)
                return;

            text.UpdateText<float>(value);

        }

        void UpdateText(SlotGameTextMeshView.TMP_NumberText text, double value)
        {
            if (text == null)
                return;

            text.UpdateText<double>(value);
        }
    }
}
