/*
 * Ends the roulette game and reports the reward bucket that matches the current coins.
 */
using RouletteGame.model;
using RouletteGame.signal;
using strange.extensions.command.impl;

namespace RouletteGame.command {
    public class CloseRouletteGameCommand : Command {
        
        [Inject]
        public ModelRouletteGameSettings Settings { get; set; }

        [Inject]
        public ExitMiniGameSignal OnExitMinigame { get; set; }

        [Inject]
        public MiniGamesManager MiniGamesManager { get; set; }

        public override void Execute () {
            // The winning bucket index is worked out from the coin total before the minigame is
            // closed.
            var winBucketIndex = MiniGameRewardBucket.GetIndOfWin (Settings.CurrentCoins, Settings.MiniGameRewardBuckets);
            MiniGamesManager.CloseMinigame ();
            // The exit signal carries an end model built from the chosen bucket.
            var modelMiniGameEnd = new MiniGameEndModel (Settings.MiniGameRewardBuckets [winBucketIndex]);
            OnExitMinigame.Dispatch (modelMiniGameEnd);
        }
    }
}
