/*
 * Mediator for EvtaVikSplashView that receives the view by injection and registers no listeners.
 */
using strange.extensions;
using strange.extensions.signal.impl;
using Obnerex;
using strange.extensions.mediation.impl;

public class EvtaVikSplashMediator : Mediator
{
    [Inject]
    public EvtaVikSplashView View { get; set; }

    public override void OnRegister()
    {
    }
}
