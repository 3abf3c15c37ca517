/*
 * Authenticates each outgoing HttpWebRequest with an OAuth 2 bearer header built from the
 * credential's password; when the password is null, the request is left unchanged.
 */
using System.Net;
using Google.Apis.Authentication;
using RenriVel.Accounts;

namespace RenriVel.Protocols.Gdata
{
	internal class OAuth2Authenticator : IAuthenticator
	{
		private readonly Credentials credential;

		public OAuth2Authenticator(Credentials credential)
		{
			this.credential = credential;
		}
		
		public void ApplyAuthenticationToRequest(HttpWebRequest request)
		{
			var token = credential.Password;
			if(token != null)
				request.Headers["Authorization"] = "Bearer " + token;
		}
	}
}
