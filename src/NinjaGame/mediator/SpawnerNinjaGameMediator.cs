/*
 * Starts and stops the spawner view in response to game signals. A start signal runs the spawner
 * with the settings object, and either a bomb explosion or the timer expiring stops it. The
 * listeners added on registration are removed on removal.
 */
namespace NinjaGame.mediator
{
    using NinjaGame.ext;
    using NinjaGame.model;
    using NinjaGame.signal;
    using NinjaGame.view;
    using strange.extensions.mediation.impl;

    /// <summary>
    /// Spawner ninja game mediator.
    /// </summary>
    public class SpawnerNinjaGameMediator : Mediator
    {
        [Inject]
        public SpawnerNinjaGameView View { get; set; }
        [Inject]
        public ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public BombExplodesNinjaGameSignal OnBombExplosion { get; set; }

        [Inject]
        public TimeExpiredNinjaGameSignal OnTimeout { get; set; }

        [Inject]
        public StartNinjaGameSignal OnStart { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            this.OnBombExplosion.AddListener(this.StopSpawning);
            this.OnTimeout.AddListener(this.StopSpawning);
            this.OnStart.AddListener(this.StartSpawning);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            this.OnBombExplosion.RemoveListener(this.StopSpawning);
            this.OnTimeout.RemoveListener(this.StopSpawning);
            this.OnStart.RemoveListener(this.StartSpawning);
        }

        private void StartSpawning()
        {
            // Passes the settings object itself rather than values sampled now;
            // TimerNinjaGameMediator copies the timer into its GameCurrentDuration every frame.
            this.View.RunSpawner(this.Settings);
        }

        private void StopSpawning()
        {
            this.View.StopSpawner();
        }
    }
}
