/*
 * Runs on the close signal. It closes the mini-game through the manager, picks the reward bucket
 * matching the coins earned in the round, and dispatches the exit signal with that bucket.
 */
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.UI;

namespace CandyCatch
{
    public class CloseCandyCatchGameCommand : Command
    {
        [Inject]
        public CandyCatchGameSettings Settings { set; get; }

        [Inject]
		public ExitMiniGameSignal ExitMiniGameSignal {set; get;}

		[Inject]
		public MiniGamesManager MiniGamesManager { set; get; }

		public override void Execute()
		{
			MiniGamesManager.CloseMinigame();

			int winInd = MiniGameRewardBucket.GetIndOfWin(Settings.CurrentCoins, Settings.MiniGameRewardBuckets);

			ExitMiniGameSignal.Dispatch(new MiniGameEndModel(Settings.MiniGameRewardBuckets[winInd]));
			
		}
	}
}
