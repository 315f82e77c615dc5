/*
 * Adds a finished combo's awarded points to the shared score and then dispatches a repaint, so
 * listeners such as the coins counter read the new total.
 */
using strange.extensions.command.impl;

namespace NinjaGame.command
{
    public class SetComboNinjaGameCommand : Command
    {
        [Inject]
        public model.ModelComboPayloadNinjaGameView ComboPayload { get; set; }

        [Inject]
        public model.ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public signal.RepaintNinjaGameSignal OnRepaint { get; set; }

        public override void Execute()
        {
            Settings.Points += ComboPayload.PointsAwarded;

            OnRepaint.Dispatch();
        }
    }
}
