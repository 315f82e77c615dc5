/*
 * Keeps a countdown view in step with the service's cooldown deadline and unlocks the game when
 * the countdown completes. The timer is reset on every updateTimer or openGame event and once
 * after login resolves. The completion listener is attached only when the view's bindTimer is set,
 * so only one bound view drives the unlock.
 */
using DailyScratcher.Services;
using DailyScratcher.Views;
using PlayFab;
using PlayFab.ClientModels;
using strange.extensions.mediation.impl;
using UnityEngine;
using ValraRia.Extensions;

namespace DailyScratcher.Mediators
{
    public class ScratcherDailyTimerMediator : Mediator
    {
        [Inject]
        public ScratcherDailyTimerView View { get; set; }
        [Inject]
        public DailyScratcherService Service { get; set; }
        [Inject]
        public PlayFabDataStore PlayFabDataStore { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            if (View.bindTimer)
            {
                View.timer.AddOnTimeCompleteListener(OnTimerComplete);
            }
            // Removing before adding keeps a second registration from running the handler twice.
            Service.updateTimer -= OnUpdateTimer;
            Service.openGame -= OnUpdateTimer;
            Service.updateTimer += OnUpdateTimer;
            Service.openGame += OnUpdateTimer;
            PlayFabDataStore.OnLoggedIn.Promise.Then(() => OnUpdateTimer());
        }

        public override void OnRemove()
        {
            if (View.bindTimer)
            {
                View.timer.RemoveOnTimeCompleteListener(OnTimerComplete);
            }
            Service.updateTimer -= OnUpdateTimer;
            Service.openGame -= OnUpdateTimer;
            base.OnRemove();
        }

        private void OnTimerComplete()
        {
            Service.SetLockGame(false);
        }

        private void OnUpdateTimer()
        {
            // Returns silently if the view, its timer or the service is missing, because the login
            // callback can arrive at any later time.
            if (!View) return;
            if (!View.timer) return;
            if (!Service) return;
            View.timer.SetTimer(Service.coolDownTimer, true);
            View.timer.StartTimer();
        }
    }
}
