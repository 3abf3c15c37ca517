/*
 * Adds an OAuth 2 bearer Authorization header to each outgoing request, using the stored
 * credential's password as the access token.
 */
using System.Net;
using RenriVel.Commands;
using Google;

namespace RenriVel.Protocols.Gdata
{
	class OAuth2Authenticator : Google.Apis.Authentication.IAuthenticator
	{
		#region Fields

		private readonly Accounts.ICredentials credential;

		#endregion

		#region Constructors

		public OAuth2Authenticator(Accounts.ICredentials credential)
		{
			this.credential = credential;
		}

		#endregion

		#region Methods

		public void ApplyAuthenticationToRequest(HttpWebRequest request)
		{
			var accessToken = credential.Password;

			// With no token, the request is sent without an Authorization header.
			if (accessToken != null)
			{
				request.Headers["Authorization"] = "Bearer " + accessToken;
			}
		}

		#endregion
	}
}
