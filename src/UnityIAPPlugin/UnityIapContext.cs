/*
 * Binds the scene's IAP service and settings asset as cross-context singletons, then lets the
 * service fetch the model from the binder. That call must follow the model binding, or the lookup
 * fails. Unbinding removes both entries.
 */
using Zalvelix.Seed.Context;
using Zalvelix.Seed.GlobalPlugin;
using RSG;
using UnityEngine;

namespace UnityIAPPlugin
{
    public class UnityIapContext : ContextPlugin
    {
        [SerializeField]
        private UnityIAPService UnityIAPService;

        [SerializeField] 
        private UnityIAPSettingsModel UnityIAPSettingsModel;

        public override IPromise BindComponents(StandardContext ctx)
        {
            ctx.InjectionBinder.Bind<UnityIAPService>().ToValue(UnityIAPService).ToSingleton().CrossContext();
            ctx.InjectionBinder.Bind<UnityIAPSettingsModel>().ToValue(UnityIAPSettingsModel).ToSingleton().CrossContext();
            UnityIAPService.BindComponents(ctx); 
            // Resolves at once instead of deferring to the base plugin's binding.
            return PromiseHelper.Resolved;
        }
        
        public override IPromise AfterBind(StandardContext ctx)
        {
            return base.AfterBind(ctx);
        }

        public override void UnbindComponents(StandardContext ctx)
        {
            ctx.InjectionBinder.Unbind<UnityIAPService>();
            ctx.InjectionBinder.Unbind<UnityIAPSettingsModel>();
        }

    }
}
