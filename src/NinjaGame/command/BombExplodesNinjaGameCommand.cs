/*
 * Handles a bomb explosion by dispatching a repaint first and then the end-game signal. This order
 * lets the displays show the final score before the game ends.
 */
using strange.extensions.command.impl;

namespace NinjaGame.command
{
    public class BombExplodesNinjaGameCommand : Command
    {
        [Inject]
        public model.ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public signal.RepaintNinjaGameSignal OnRepaint{get;set;}

        [Inject]
        public signal.EndNinjaGameSignal Gameover { get; set; }
        public override void Execute()
        {
            OnRepaint.Dispatch();

            //end the game
            Gameover.Dispatch();

        }
    }
}
