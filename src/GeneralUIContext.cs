/*
 * Context plugin that binds the login view to its mediator and registers four login and register
 * signals, then unbinds the same five bindings on teardown, deferring to the base plugin last each
 * time.
 */
using RSG;
using Zalvelix.Seed.Context;
public class GeneralUIContext : ContextPlugin {

    public GeneralUIContext() : base() { }

    public override IPromise BindComponents(StandardContext ctx) {
        ctx.MediationBinder.Bind<LoginView>().To<LoginMediator>();

        // These signals are bound with no command attached.
        ctx.CommandBinder.Bind<LoginDataCollectedSignal>();
        ctx.CommandBinder.Bind<RegisterDataCollectedSignal>();
        ctx.CommandBinder.Bind<LoginRegisterFailedSignal>();
        ctx.CommandBinder.Bind<LoginRegisterSuccessSignal>();

        return base.BindComponents(ctx);
    }

    public override void UnbindComponents(StandardContext ctx) {
        ctx.MediationBinder.Unbind<LoginView>();
        ctx.CommandBinder.Unbind<LoginDataCollectedSignal>();
        ctx.CommandBinder.Unbind<RegisterDataCollectedSignal>();
        ctx.CommandBinder.Unbind<LoginRegisterFailedSignal>();
        ctx.CommandBinder.Unbind<LoginRegisterSuccessSignal>();

        base.UnbindComponents(ctx);
    }
}
