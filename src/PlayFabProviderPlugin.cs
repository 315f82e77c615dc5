/*
 * Registers PlayFabProvider as the cross-context singleton IAuthProvider named "PlayFab", along
 * with its serialized settings and a shared PlayerCombinedData instance; unbinding removes the
 * settings and the named provider.
 */
using Zalvelix.ZalneZo.api;
using Zalvelix.Seed.Context;
using CalviVel.Unity.Auth;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Play fab provider plugin.
/// </summary>
public class PlayFabProviderPlugin : ContextPlugin
{
    [SerializeField]
    PlayFabProviderSettings _settings;
	public override RSG.IPromise BindComponents (StandardContext ctx)
	{
        ctx.InjectionBinder.Bind<PlayFabProviderSettings>().ToValue(_settings);
        ctx.InjectionBinder.Bind<PlayerCombinedData>().ToValue(new PlayerCombinedData()).CrossContext();
        // The name is what AuthenticationService.ResolveProvider matches, so a request with
        // ProviderName "PlayFab" reaches this provider.
        ctx.InjectionBinder.Bind<IAuthProvider>().To<PlayFabProvider>().ToName("PlayFab").ToSingleton().CrossContext();

		return base.BindComponents (ctx);
	}
	public override RSG.IPromise AfterBind (StandardContext ctx)
    {
        return base.AfterBind(ctx);
	}
	public override void UnbindComponents (StandardContext ctx)
	{
        ctx.InjectionBinder.Unbind<PlayFabProviderSettings>();
        ctx.InjectionBinder.Unbind<IAuthProvider>("PlayFab");
	}
}
[System.Serializable]
public class PlayFabProviderSettings
{
	/// <summary>
	/// Passed as InfoRequestParameters by the custom-ID, device, email and username logins.
	/// </summary>
	public GetPlayerCombinedInfoRequestParams InfoRequestParams;
}
