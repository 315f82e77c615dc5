/*
 * Declares a service that authenticates a request and returns an RSG promise, which carries no
 * result value.
 */
using RSG;

namespace CalviVel.Unity.Auth
{
    public interface IAuthenticationService
    {
        IPromise Authenticate(AuthenticationRequest request);
    }
}
