/*
 * Registers the Whack-a-Mole bindings in the context. The settings asset becomes an injectable
 * value, WhackAMoleView is mediated by WhackAMoleMediator, and four signals are bound on the
 * command binder. UnbindComponents removes exactly the same set, so a binding added to one method
 * needs its match in the other.
 */
using RSG;
using Zalvelix.Seed.Context;
using Signals;
using strange.extensions.context.impl;
using UnityEngine;

public class SetupWhackAMoleContext : ContextPlugin
{
    public WhackAMoleSettings whackAMoleSettings;

    public override IPromise BindComponents(StandardContext ctx)
    {
        // ToValue binds the single inspector-assigned instance, so every injection receives the
        // same settings object.
        ctx.InjectionBinder.Bind<WhackAMoleSettings>().ToValue(whackAMoleSettings);
        ctx.MediationBinder
            .Bind<WhackAMoleView>().To<WhackAMoleMediator>();
        ctx.CommandBinder
            .Bind<StartWhackAMoleSignal>();
        ctx.CommandBinder
            .Bind<OfferWhackAMoleSignal>();
        ctx.CommandBinder.Bind<RequestExitWhackAMoleSignal>();
        ctx.CommandBinder.Bind<MoleClickedSignal>();

        return base.BindComponents(ctx);
    }

    public override void UnbindComponents(StandardContext ctx)
    {
        ctx.InjectionBinder.Unbind<WhackAMoleSettings>();
        ctx.MediationBinder
            .Unbind<WhackAMoleView>();
        ctx.CommandBinder
            .Unbind<StartWhackAMoleSignal>();
        ctx.CommandBinder
            .Unbind<OfferWhackAMoleSignal>();
        ctx.CommandBinder
            .Unbind<RequestExitWhackAMoleSignal>();
        ctx.CommandBinder.Unbind<MoleClickedSignal>();
    }
}
