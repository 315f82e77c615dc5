/*
 * A signal carrying a combo payload with its fruit count and awarded points.
 */
using strange.extensions.signal.impl;

namespace NinjaGame.signal
{
    public class SetComboNinjaGameSignal : Signal<NinjaGame.model.ModelComboPayloadNinjaGameView>
    {
    }
}
