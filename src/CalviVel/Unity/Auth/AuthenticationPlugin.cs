/*
 * Plugs the authentication service into a context: BindComponents binds the serialized settings
 * and a cross-context singleton IAuthenticationService, AfterBind resolves that service, and
 * UnbindComponents removes both bindings.
 */
using Zalvelix.Seed.Context;
using UnityEngine;
namespace CalviVel.Unity.Auth
{
	public class AuthenticationPlugin : ContextPlugin
    {
        /// <summary>
        /// Set in the inspector; becomes the value injected into AuthenticationService.Settings.
        /// </summary>
        [SerializeField]
		AuthenticationSettings _settings;
		public AuthenticationPlugin()
		{
		}
		public override RSG.IPromise BindComponents(StandardContext ctx)
		{
            ctx.InjectionBinder.Bind<AuthenticationSettings>().ToValue(_settings);

            ctx.InjectionBinder.Bind<IAuthenticationService>().To<AuthenticationService>().ToSingleton().CrossContext();
            return RSG.PromiseHelper.Resolved;
		}
		public override RSG.IPromise AfterBind (StandardContext ctx)
		{
            var auth_service = ctx.InjectionBinder.GetInstance<IAuthenticationService>();
			return base.AfterBind (ctx);
		}
		public override void UnbindComponents (StandardContext ctx)
		{
            ctx.InjectionBinder.Unbind<AuthenticationSettings>();
            ctx.InjectionBinder.Unbind<IAuthenticationService>();
		}
    }
}
