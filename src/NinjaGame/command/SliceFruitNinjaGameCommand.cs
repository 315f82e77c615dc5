/*
 * Counts one more sliced fruit and dispatches a repaint. The injected pointValue is not added
 * here; points reach the score through SetComboNinjaGameCommand.
 */
using strange.extensions.command.impl;

namespace NinjaGame.command
{
    public class SliceFruitNinjaGameCommand : Command
    {
        [Inject]
        public model.ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public signal.RepaintNinjaGameSignal OnRepaint { get; set; }


        [Inject]
        public int pointValue { get; set; }

        public override void Execute()
        {
            Settings.FruitsSlashed++;
            OnRepaint.Dispatch();

        }
    }
}
