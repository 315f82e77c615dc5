/*
 * Carries one authentication call's inputs; each provider method reads only the fields its
 * AuthenticationType needs.
 */
using System;
namespace CalviVel.Unity.Auth
{
	public class AuthenticationRequest
	{
		public AuthenticationType Type;
		public string ProviderName;
		public string Email;
		public string Username;
		public string Password;
		public string Id;
		public string AuthTicket;
		public Action<object> OnDataSet;
	}
}
