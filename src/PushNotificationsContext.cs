/*
 * Wires push notifications into the context: the scene's PushNotificationsService is shared as a
 * cross-context singleton and subscribed to Firebase events, PopUpMessageSignal is registered and
 * PushMessageView is mapped to PushMessageMediator.
 */
using Zalvelix.Seed.Context;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using RSG;
using UnityEngine;
using PlayFab.ClientModels;
using PlayFab;

public class PushNotificationsContext : ContextPlugin
{
    public PushNotificationsService PushNotificationsService;

    public override IPromise BindComponents(StandardContext ctx)
    {
        ctx.InjectionBinder.Bind<PushNotificationsService>().ToValue(PushNotificationsService).ToSingleton().CrossContext();
        // This lookup has to follow the binding above; it hooks the Firebase handlers on the bound
        // instance.
        ctx.InjectionBinder.GetInstance<PushNotificationsService>().BindComponents();

        MVCSContext mvcsContext = ctx;
        mvcsContext.CommandBinder.Bind<PopUpMessageSignal>();
        mvcsContext.MediationBinder.Bind<PushMessageView>().To<PushMessageMediator>();

        return base.BindComponents(ctx);
    }

    public override void UnbindComponents(StandardContext ctx)
    {
        // Unhooks the Firebase handlers and stops any pending token wait before the base plugin
        // unbinds.
        ctx.InjectionBinder.GetInstance<PushNotificationsService>().UnbindComponents();
        base.UnbindComponents(ctx);
    }
}
