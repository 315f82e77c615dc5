/*
 * Binds the login, top bar, store, settings and help views to their mediators in the given
 * context, then returns the base plugin's promise from the same call.
 */
using Zalvelix.Seed.Context;
using RSG;

public class TopBarContext : ContextPlugin
{
	public override IPromise BindComponents(StandardContext ctx)
	{
		ctx.MediationBinder.Bind<LoginView>().To<LoginMediator>();
		ctx.MediationBinder.Bind<TopbarView>().To<TopbarMediator>();
		ctx.MediationBinder.Bind<StoreWindowView>().To<StoreWindowMediator>();
		ctx.MediationBinder.Bind<SettingsWindowView>().To<SettingsWindowMediator>();
		ctx.MediationBinder.Bind<HelpWindowView>().To<HelpWindowMediator>();
		return base.BindComponents(ctx);
	}
}
