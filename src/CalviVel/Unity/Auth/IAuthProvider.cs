using RSG;

namespace CalviVel.Unity.Auth
{
    /// <summary>
    /// A sign-in back end, bound by name (AuthenticationRequest.ProviderName).
    /// </summary>
    public interface IAuthProvider
    {
        IPromise Authenticate(AuthenticationRequest request);
    }
}
