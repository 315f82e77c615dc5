/*
 * Closes the minigame and reports its result. The final points choose a reward bucket, the points
 * are reset to zero, and the exit signal carries a model built from that bucket.
 */
using strange.extensions.command.impl;

namespace NinjaGame.command
{
    public class CloseSplashScreenNinjaGameCommand : Command
    {
        [Inject]
        public model.ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public ExitMiniGameSignal ExitMiniGameSignal { get; set; }

        [Inject]
        public MiniGamesManager MiniGamesManager { get; set; }

        public override void Execute()
        {
            MiniGamesManager.CloseMinigame();
            // The bucket index is taken before the points are reset, because the lookup needs the
            // final score.
            var index = MiniGameRewardBucket.GetIndOfWin(Settings.Points, Settings.MiniGameRewardBuckets);
            
            //reset score
            Settings.Points = 0;

            ExitMiniGameSignal.Dispatch(new MiniGameEndModel(Settings.MiniGameRewardBuckets[index]));
        }
    }
}
