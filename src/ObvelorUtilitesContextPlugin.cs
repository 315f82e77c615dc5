/*
 * Exposes a scene utility object across contexts as IUtilityService, and this plugin as a
 * MonoBehaviour named CoroutineRunner so other code can run coroutines on it. Launch runs the
 * service's external setup after binding and before the base launch.
 */
using Zalvelix.Seed.Context;
using Zalvelix.Seed.GlobalPlugin;
using UnityEngine;
using RSG;
using Obvelor;

public class ObvelorUtilitesContextPlugin : ContextPlugin
{
    public Obvelor.Utilites utilites;

    public override IPromise BindComponents(StandardContext ctx)
    {
        ctx.InjectionBinder.Bind<IUtilityService>().ToValue(utilites).CrossContext();
        ctx.InjectionBinder.Bind<MonoBehaviour>().ToValue(this).ToName(ObvelorUtilites.CoroutineRunner).CrossContext();
        return base.BindComponents(ctx);
    }

    public override void Launch(StandardContext ctx)
    {
        var instance = ctx.InjectionBinder.GetInstance<IUtilityService>();
        instance.ExecuteExternalSetup();
        base.Launch(ctx);
    }

    public override void UnbindComponents(StandardContext ctx)
    {
        ctx.InjectionBinder.Unbind<IUtilityService>();
        // The MonoBehaviour binding is named, so unbinding must pass the same name.
        ctx.InjectionBinder.Unbind<MonoBehaviour>(ObvelorUtilites.CoroutineRunner);
    }
}
