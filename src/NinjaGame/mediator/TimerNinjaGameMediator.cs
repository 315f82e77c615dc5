/*
 * Ties the timer view to the game signals and mirrors its value into the shared settings. Opening
 * the game resets the timer to GameMaxDuration, starting resets it and runs it, the pause signal
 * stops or resumes it, and game over stops it. When the view's timer completes, the time-expired
 * signal is sent, and the spawner stops on that signal. Every frame the timer's value is copied
 * into GameCurrentDuration, which LerpOverDuration reads.
 */
namespace NinjaGame.mediator
{
    using NinjaGame.ext;
    using NinjaGame.model;
    using NinjaGame.signal;
    using NinjaGame.view;

    using UnityEngine;

    using strange.extensions.mediation.impl;

    /// <summary>
    /// Timer ninja game mediator.
    /// </summary>
    /// //////////////interfaces with timer to pause it/track it
    public class TimerNinjaGameMediator : Mediator
    {
        [Inject]
        public TimerNinjaGameView View { get; set; }

        [Inject]
        public ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public StartNinjaGameSignal OnStart { get; set; }
        [Inject]
        public OpenNinjaGameSignal OnOpen { get; set; }
        [Inject]
        public PauseTimerNinjaGameSignal OnPause { get; set; }
        [Inject]
        public TimeExpiredNinjaGameSignal OnTimeExpire { get; set; }
        [Inject]
        public EndNinjaGameSignal OnGameOver { get; set; }

        private Coroutine _timerHandle;
        private bool _paused;

        public override void OnRegister()
        {
            base.OnRegister();
            this.OnStart.AddListener(this.WhenGameStarts);
            this.OnOpen.AddListener(this.WhenGameOpens);
            this.OnPause.AddListener(this.WhenGamePauses);
            this.OnGameOver.AddListener(this.WhenGameEnds);

            this.View.UI_Text.AddOnTimeCompleteListener(this.WhenTimerCompletes);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            this.OnStart.RemoveListener(this.WhenGameStarts);
            this.OnOpen.RemoveListener(this.WhenGameOpens);
            this.OnPause.RemoveListener(this.WhenGamePauses);
            this.OnGameOver.RemoveListener(this.WhenGameEnds);

            this.View.UI_Text.RemoveOnTimeCompleteListener(this.WhenTimerCompletes);
        }

        private void Update()
        {
            // Unity's overloaded boolean check is false for both null and destroyed objects, so
            // the copy is skipped once the view or its text is gone.
            if (!this.View)
            {
                return;
            }
            if (!this.View.UI_Text)
            {
                return;
            }
            // This per-frame copy is what moves every LerpOverDuration result during play; without
            // it the difficulty values would stay where WhenGameOpens put them.
            this.Settings.GameCurrentDuration = this.View.Timer;
        }

        private void WhenGameOpens()
        {
            // Seeding GameCurrentDuration with the maximum puts LerpOverDuration at its start
            // values before the first Update copy.
            this.Settings.GameCurrentDuration = this.Settings.GameMaxDuration;
            this.View.UI_Text.SetTimer(this.Settings.GameMaxDuration, true);
        }

        private void WhenGameStarts()
        {
            this.View.UI_Text.SetTimer(this.Settings.GameMaxDuration, true);
            this.View.UI_Text.StartTimer();
        }

        private void WhenGamePauses(bool paused)
        {
            this._paused = paused;
            if (paused)
            {
                this.View.UI_Text.StopTimer();
            }
            else
            {
                this.View.UI_Text.StartTimer();
            }
        }

        private void WhenGameEnds()
        {
            this.View.UI_Text.StopTimer();
        }

        private void WhenTimerCompletes()
        {

            this.OnTimeExpire.Dispatch();
        }
    }
}
