/*
 * Extends the PlayFab provider plugin so a serialized PlayerCombinedData is shared across contexts
 * and authentication can start once binding is done. BindComponents runs the base binding, then
 * binds the data object cross-context; AfterBind creates OnAuthenticated, resolves it from the
 * authentication request's OnDataSet callback, and makes each listed feature wait on the data's
 * OnDataReady promise. UnbindComponents removes only the data binding.
 */
using CalviVel.Unity.Auth;
using Zalvelix.Extensions.Services.Unity;
using Zalvelix.Seed.api;
using CalviVel.Unity;
using PlayFab;
using Zalvelix.Seed.Context;
using UnityEngine;
using RSG;
using Zalvelix.Extensions.Services.api;
using PlayFab.ClientModels;
using Zalvelix.ZalneZo.api;

#pragma warning disable 649
namespace Zalvelix.ZalneZo.Context
{
	public class PlayfabSlotsContextPlugin : PlayFabProviderPlugin
	{
		[SerializeField]
		PlayerCombinedData playerCombinedInfo;

		public Promise OnAuthenticated;
		
		[Tooltip("Designate which features the should wait for the authentication")]
		public DependencyFeatureData[] FeaturesWhichWaitForAuthentication;

		public bool AutoAuthenticate = true;
		
		public override IPromise BindComponents(StandardContext ctx)
		{
			var success = base.BindComponents(ctx);

			ctx.InjectionBinder
				.Bind<PlayerCombinedData>()
				.ToValue(playerCombinedInfo)
				.CrossContext();

			return success;
		}

		public override IPromise AfterBind(StandardContext ctx)
		{
			var success = base.AfterBind(ctx);
			var dependencyService = ctx.InjectionBinder.GetInstance<IDependencyService>();
			var authenticationService = ctx.InjectionBinder.GetInstance<IAuthenticationService>();

			// A new promise is made on every AfterBind, so handlers must attach after this runs;
			// it stays pending when AutoAuthenticate is false or no authentication service is
			// bound.
			OnAuthenticated = new Promise();
			if (AutoAuthenticate && authenticationService != null)
			{
				AuthenticationRequest request = new AuthenticationRequest
				{
					OnDataSet = (result) =>
					{
						this.OnAuthenticated.Resolve();
					}
				};

				authenticationService.Authenticate(request);
			}

			if (dependencyService != null)
			{
				// The array must be non-null here; each feature receives OnDataReady as it stands
				// at this moment, so that promise must already be assigned before AfterBind.
				for (var i = 0; i < FeaturesWhichWaitForAuthentication.Length; i++)
				{
					var dependencyFeatureData = (FeaturesWhichWaitForAuthentication[i]);
					dependencyService.IncludeDependencyFor(dependencyFeatureData, playerCombinedInfo.OnDataReady);
				}
			}

			return success;
		}

		public override void UnbindComponents(StandardContext ctx)
		{
			ctx.InjectionBinder.Unbind<PlayerCombinedData>();
			
		}

	}
}
