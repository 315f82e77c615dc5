/*
 * Routes authentication requests to a named IAuthProvider fetched from the injection binder and
 * returns that provider's promise.
 */
using RSG;
using System;
using UnityEngine;
namespace CalviVel.Unity.Auth
{
	[Serializable]
	public class AuthenticationSettings
	{
		public bool SomeSetting;
	}
	public class AuthenticationService : IAuthenticationService
    {
        public AutheticationState State;
        [Inject]
		public AuthenticationSettings Settings { get; set; }
        [Inject]
        public strange.extensions.injector.api.IInjectionBinder InjectionBinder { get; set; }
        public IPromise Authenticate(AuthenticationRequest request)
		{
            try
            {
                return ResolveProvider(request.ProviderName).Authenticate(request);
            }
            catch (strange.extensions.injector.impl.InjectionException ex)
            {
                // A missing provider binding becomes a rejected promise; other exceptions thrown
                // by the provider itself still propagate.
                return Promise.Rejected(ex);
            }
		}
		public IAuthProvider ResolveProvider(string ProviderName)
        {

            // Looks up by binding name; PlayFabProviderPlugin registers its provider as "PlayFab".
            return InjectionBinder.GetInstance<IAuthProvider>(ProviderName);
		}
    }
}
