using strange.extensions;
using strange.extensions.signal.impl;
using Obnerex;
using strange.extensions.mediation.impl;

namespace EvtaVik
{
    /// <summary>
    /// Mediates EvtaVikView per EvtaVikContext's binding; it registers no listeners.
    /// </summary>
    public class EvtaVikMediator : Mediator
    {

    }
}
