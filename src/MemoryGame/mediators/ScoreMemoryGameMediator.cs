using UnityEngine;
using MemoryGame.views;
using MemoryGame.models;
using MemoryGame.signals;

namespace MemoryGame.mediators
{
	/// <summary>
	/// Redraws the score view whenever the update-UI signal fires, and fills the rewards once
	/// startup finishes.
	/// </summary>
	public class ScoreMemoryGameMediator : strange.extensions.mediation.impl.Mediator
	{
		// properties
		[Inject]
		public ScoreMemoryGameView View{ get; set; }

		[Inject]
		public ModelMemoryGameSettings Settings{ get; set; }

        [Inject]
        public StartupFinishedSignal StartupFinishedSignal { get; set; }

        /// <summary>
        /// The same model as Settings, injected under a second property.
        /// </summary>
        [Inject]
        public ModelMemoryGameSettings ModelMemoryGameSettings { get; set; }

		[Inject]
		public UpdateUIMemoryGameSignal OnUpdateUI{ get; set; }

        /// <summary>
        /// When registered with the mediation service, register all callbacks
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            OnUpdateUI.AddListener(WhenUpdateUI);

            this.StartupFinishedSignal.AddListener(OnStartupFinished);
        }

        /// <summary>
        /// When removed from the mediation service (when the object is destroyed),  unregister all the callbacks
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            OnUpdateUI.RemoveListener(WhenUpdateUI);

            // Removed here as well, so a destroyed view is not filled after startup.
            this.StartupFinishedSignal.RemoveListener(OnStartupFinished);

        }

		private void WhenUpdateUI(){
            View.RefreshGUI(Settings);
		}

        public void OnStartupFinished()
        {
            View.MiniGameRewardsView.GenerateContents(0, ModelMemoryGameSettings.MiniGameRewardBuckets, true);
        }
    }
}
