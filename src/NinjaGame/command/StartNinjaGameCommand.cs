/*
 * Resets the points and the sliced-fruit count at the start of a round and dispatches a repaint.
 * Unlike the open command, it leaves GameCurrentDuration unchanged.
 */
using strange.extensions.command.impl;

namespace NinjaGame.command
{
    public class StartNinjaGameCommand : Command
    {
        [Inject]
        public model.ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public signal.RepaintNinjaGameSignal Repaint { get; set; }

        public override void Execute()
        {
            Settings.Points = 0;
            Settings.FruitsSlashed = 0;

            Repaint.Dispatch();            
        }
    }
}
