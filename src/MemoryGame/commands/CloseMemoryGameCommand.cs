/*
 * Closes the memory game by playing the close clip on the game audio channel, disabling controls
 * and telling the minigame manager to close. It then dispatches the exit signal with the reward
 * bucket chosen for the current coin total.
 */
using strange.extensions.command.impl;
using MemoryGame.models;
using MemoryGame.signals;

namespace MemoryGame.commands
{
    public class CloseMemoryGameCommand : Command
    {
        [Inject]
        public ModelMemoryGameSettings Settings { get; set; }
        [Inject]
        public DisableControlMemoryGameSignal OnDisableControls { get; set; }

        [Inject]
        public ExitMiniGameSignal ExitMiniGameSignal { get; set; }
        [Inject]
        public MiniGamesManager MiniGamesManager { get; set; }

        public override void Execute()
        {
            var gc = Settings.GameChannel;
            gc.clip = Settings.AudioGameClose;
            gc.Play();

            OnDisableControls.Dispatch();

            MiniGamesManager.CloseMinigame();
            // The index from GetIndOfWin is read back from the same bucket list it was computed
            // over.
            int index = MiniGameRewardBucket.GetIndOfWin(Settings.CurrentCoins, Settings.MiniGameRewardBuckets);
            ExitMiniGameSignal.Dispatch(new MiniGameEndModel(Settings.MiniGameRewardBuckets[index]));
        }
    }
}
