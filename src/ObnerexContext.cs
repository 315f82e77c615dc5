/*
 * Plugs the login receiver into the context: it maps ObnerexReciever to its mediator, ties
 * ObnerexLoginReady to LoginToPlayFabCommand and fills LoginData before the base plugin binds;
 * unbinding removes both mappings.
 */
using System;
using Zalvelix.Seed.Context;
using strange.extensions.context.impl;
using Obnerex;
using RSG;
using UnityEngine;

[System.Obsolete("Depreciated, use account service instead")]
public class ObnerexContext : ContextPlugin
{
	public ObnerexDataModel LoginData;

	public override IPromise BindComponents(StandardContext ctx)
	{
		MVCSContext mvcsContext = ctx;
		mvcsContext.MediationBinder.Bind<ObnerexReciever> ().To<ObnerexRecieverMediator> ();
		mvcsContext.CommandBinder.Bind<ObnerexLoginReady> ().To<LoginToPlayFabCommand> ();

		// LoginData is a serialized field; if it is left unassigned this call throws before the
		// base binding runs.
		LoginData.SetData();

		return base.BindComponents (ctx);
	}

	public override void UnbindComponents(StandardContext ctx)
	{
		MVCSContext mvcsContext = ctx;
		mvcsContext.MediationBinder.Unbind<ObnerexReciever> ();
		mvcsContext.CommandBinder.Unbind<ObnerexLoginReady> ();
		base.UnbindComponents (ctx);
	}
}
