/*
 * Prepares a new round when the game opens. It clears the points and the sliced-fruit count,
 * refills the remaining duration from the maximum, and then dispatches a repaint so the views show
 * the reset values.
 */
using strange.extensions.command.impl;

namespace NinjaGame.command
{
    public class OpenNinjaGameCommand : Command
    {
        [Inject]
        public model.ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public signal.RepaintNinjaGameSignal OnRepaint { get; set; }

        public override void Execute()
        {
            Settings.Points = 0;
            Settings.FruitsSlashed = 0;
            Settings.GameCurrentDuration = Settings.GameMaxDuration;

            OnRepaint.Dispatch();
        }


    }
}
