/*
 * When the game closes, resets the sliced-fruit count in the shared settings to zero and leaves
 * the points unchanged.
 */
using strange.extensions.command.impl;

namespace NinjaGame.command
{
    public class CloseNinjaGameCommand : Command
    {
        [Inject]
        public model.ModelNinjaGameSettings Settings { get; set; }

        public override void Execute()
        {
            Settings.FruitsSlashed = 0;
        }
    }
}
