/*
 * When a context binds, registers the inspector-assigned HelpMenuSettings instance as an
 * injectable value and maps HelpMenuView to HelpMenuMediator, then defers to the base plugin.
 * Unbinding removes both mappings.
 */
using Zalvelix.Seed.Context;
using strange.extensions.context.impl;
using strange.framework.api;
using strange.extensions.injector.api;

namespace Obnerex.ZalneZo.Context
{
	public class HelpMenuContextPlugin : ContextPlugin
	{
		//Assign this in the inspector
		public HelpMenuSettings helpMenuSettings;
		
		override public RSG.IPromise BindComponents(StandardContext ctx)
		{
			// Bind any componenet 
			ctx.InjectionBinder.Bind<HelpMenuSettings>().ToValue(helpMenuSettings);
			ctx.MediationBinder.Bind<HelpMenuView>().To<HelpMenuMediator>();
			return base.BindComponents(ctx);
		}

		override public void UnbindComponents(StandardContext ctx)
		{
			ctx.InjectionBinder.Unbind<HelpMenuSettings>();
			ctx.MediationBinder.Unbind<HelpMenuView>();
		}
	}
}
