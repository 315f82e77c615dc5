/*
 * Makes the purchase button clickable only while the game is locked, that is, during the cooldown.
 * The state is re-applied on every lock change and on every openGame event.
 */
using DailyScratcher.Services;
using DailyScratcher.Views;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace DailyScratcher.Mediators
{
    public class ScratcherPurchaseButtonMediator : Mediator
    {
        [Inject]
        public ScratcherPurchaseButtonView View { get; set; }
        [Inject]
        public DailyScratcherService Service { get; set; }
        
        public override void OnRegister()
        {
            base.OnRegister();
            Service.openGame -= OnOpened;
            Service.openGame += OnOpened;
            Service.OnLockStateChange.AddListener(OnLockStateChanged);
            OnLockStateChanged(Service.Locked);
        }

        public override void OnRemove()
        {
            Service.openGame -= OnOpened;
            Service.OnLockStateChange.RemoveListener(OnLockStateChanged);
			
            base.OnRemove();
        }

        private void OnOpened()
        {
            OnLockStateChanged(Service.Locked);
        }

        private void OnLockStateChanged(bool locked)
        {
            if (!View) return;
            if (!View.purchaseButton) return;
            // The button's interactability mirrors the lock flag: an unlocked, playable game
            // disables purchasing.
            View.purchaseButton.interactable = locked;
        }
    }
}
