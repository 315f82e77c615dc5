/*
 * When a context binds, registers the inspector-assigned NudgeSettings instance as an injectable
 * value and maps NudgeView to NudgeMediator, then defers to the base plugin. Unbinding removes
 * both mappings.
 */
using Zalvelix.Seed.Context;
using strange.extensions.context.impl;
using strange.framework.api;
using strange.extensions.injector.api;

namespace Obnerex.ZalneZo.Context
{
	public class NudgeContextPlugin : ContextPlugin
	{
		//Assign this in the inspector
		public NudgeSettings nudgeSettings;
		
		override public RSG.IPromise BindComponents(StandardContext ctx)
		{
			// Bind any componenet 
			ctx.InjectionBinder.Bind<NudgeSettings>().ToValue(nudgeSettings);
			ctx.MediationBinder.Bind<NudgeView>().To<NudgeMediator>();
			return base.BindComponents(ctx);
		}

		override public void UnbindComponents(StandardContext ctx)
		{
			ctx.InjectionBinder.Unbind<NudgeSettings>();
			ctx.MediationBinder.Unbind<NudgeView>();
		}
	}
}
