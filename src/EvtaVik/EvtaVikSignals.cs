using UnityEngine;
using strange.extensions.signal.impl;
using strange.extensions.command.impl;
using PlayFab;
using PlayFab.ClientModels;

namespace EvtaVik
{
    public class DisableGameSignal : Signal
    {

    }
    /// <summary>
    /// Carries one int per dispatch; bound without a command in EvtaVikContext.
    /// </summary>
    public class PostSpinUpdateSignal : Signal<int>
    {

    }
    public class StartSyncSignal : Signal
    {

    }
    public class StopSyncSignal : Signal
    {

    }
}
