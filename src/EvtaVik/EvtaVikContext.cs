/*
 * Registers the EvtaVik pieces with a StandardContext and removes them again. BindComponents
 * shares the scene-assigned EvtaVikData as a cross-context singleton, maps the two views to their
 * mediators and registers four signals with the command binder. UnbindComponents undoes each of
 * those bindings in the same order. Both methods hand off to the base plugin last.
 */
using Zalvelix.Seed.Context;
using strange.extensions.context.impl;
using strange.extensions.context.api;
using strange.extensions.signal.impl;
using strange.extensions.mediation.api;
using Obnerex;
using RSG;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace EvtaVik
{
    public class EvtaVikContext : ContextPlugin
    {
        [SerializeField]
        private EvtaVikData evtavikData;

        public override IPromise BindComponents(StandardContext ctx)
        {
            // ToSingleton with CrossContext lets other contexts inject this same serialized
            // instance, so values written by SetData are shared by every place it is injected.
            ctx.InjectionBinder.Bind<EvtaVikData>().To(evtavikData).ToSingleton().CrossContext();

            // Assigning ctx to an MVCSContext reference gives access to the mediation and command
            // binders used below.
            MVCSContext mvcsContext = ctx;

            mvcsContext.MediationBinder.Bind<EvtaVikView>().To<EvtaVikMediator>();
            mvcsContext.MediationBinder.Bind<EvtaVikSplashView>().To<EvtaVikSplashMediator>();
            mvcsContext.CommandBinder.Bind<DisableGameSignal>();
            mvcsContext.CommandBinder.Bind<PostSpinUpdateSignal>();
            mvcsContext.CommandBinder.Bind<StartSyncSignal>();
            mvcsContext.CommandBinder.Bind<StopSyncSignal>();
            
            return base.BindComponents(ctx);
        }

        public override void UnbindComponents(StandardContext ctx)
        {
            ctx.InjectionBinder.Unbind<EvtaVikData>();

            MVCSContext mvcsContext = ctx;
            mvcsContext.MediationBinder.Unbind<EvtaVikView>();
            mvcsContext.MediationBinder.Unbind<EvtaVikSplashView>();
            mvcsContext.CommandBinder.Unbind<DisableGameSignal>();
            mvcsContext.CommandBinder.Unbind<PostSpinUpdateSignal>();
            mvcsContext.CommandBinder.Unbind<StartSyncSignal>();
            mvcsContext.CommandBinder.Unbind<StopSyncSignal>();

            base.UnbindComponents(ctx);
        }
    }
}
