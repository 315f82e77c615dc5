/*
 * Sets up networking for a StandardContext. It gives the inspector-set NetworkingSettings this
 * component as coroutine runner and a new NetworkClient, and shares those settings as a
 * cross-context singleton. It binds the connect and handler signals to their commands, and
 * UnbindComponents removes those same bindings.
 */
using UnityEngine;
using UnityEngine.Networking;
using Zalvelix.Seed.Context;
using RSG;
using strange.extensions.injector.api;
using strange.extensions.context.impl;
using strange.extensions.command.impl;

public class NetworkingContext : ContextPlugin 
{
	public NetworkingSettings networkSettings;

	//important: Networking context must be loaded AFTER the StrangeContext
	//to insure necessary bindings will be registered
	public override IPromise BindComponents(StandardContext ctx)
	{
		// Without a runner, NetworkingSettings.StartCoroutine returns null.
		networkSettings.runner = this;
		networkSettings.Client = new NetworkClient();

		ctx.InjectionBinder.Bind<NetworkingSettings>().To(networkSettings).ToSingleton().CrossContext();

		ctx.CommandBinder.Bind<ConnectClientSignal>().To<ConnectClientCommand>();
		ctx.CommandBinder.Bind<RegisterHandlerSignal> ().To<RegisterHandlerCommand> ();

		return base.BindComponents(ctx);
	}

	public override void UnbindComponents(StandardContext ctx)
	{
		ctx.InjectionBinder.Unbind<NetworkingSettings>();

		ctx.CommandBinder.Unbind<ConnectClientSignal>();
		ctx.CommandBinder.Unbind<RegisterHandlerSignal>();

		base.UnbindComponents(ctx);
	}
}
