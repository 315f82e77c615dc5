/*
 * Makes the inspector-filled ResettablePromiseDictionary available for injection while the context
 * binds. After binding, it passes the context to each entry, using the entry's key as the promise
 * name, which installs that promise's feature dependencies.
 */
using UnityEngine;

namespace Zalvelix.ZalneZo.Context
{
	using Zalvelix.Extensions.ResettablePromise;
	using Zalvelix.Seed.Context;
	using strange.extensions.context.impl;
	using strange.extensions.injector.api;

	public class ContextReadyDependencyContextPlugin : ContextPlugin
	{
		public ResettablePromiseDictionary promiseMap = new ResettablePromiseDictionary () ;

		override public RSG.IPromise BindComponents(StandardContext ctx)
		{
			ctx.InjectionBinder.Bind<ResettablePromiseDictionary>()
				.ToValue(promiseMap);
			return base.BindComponents(ctx);
		}

		override public RSG.IPromise AfterBind(StandardContext ctx)
		{
			foreach(var item in promiseMap)
				item.Value.SetStandardContext(ctx,item.Key);
			return base.AfterBind(ctx);
		}
	}
}
