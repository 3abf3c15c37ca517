using System.Linq;
using System.Net;
using System.Windows.Forms;
using Google.Apis.Authentication;
using Google.GData.Client;
using SaslIClientCredential = Sasl.IClientCredential;

namespace RenriVel.Protocols.Gdata
{
	/// <summary>
	/// Wrapper for a GDATA client login authenticator that sets authentication headers in requests.
	/// </summary>
	internal class ClientLoginAuthenticator : IAuthenticator
	{
		/// <summary>
		/// Read on every request, so changes to the stored login take effect without rebuilding
		/// this object.
		/// </summary>
		private readonly SaslIClientCredential credential;
		private Google.GData.Client.ClientLoginAuthenticator auth;
		private string lastPassword;

		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		/// <param name="credential">An IClientCredential to read the credentials from.</param>
		public ClientLoginAuthenticator(SaslIClientCredential credential)
		{
			this.credential = credential;
			// Set again in CreateAuthenticator; seeding it here matches the first authenticator
			// built below.
			lastPassword = credential.Password;
			CreateAuthenticator();
		}

		/// <summary>
		/// Gets the user name from the client credential object.
		/// </summary>
		private string UserName
		{
			get
			{
				// With a domain the login is "id@domain"; a null id with no domain becomes an
				// empty string.
				string username = string.IsNullOrEmpty(credential.Domain) ? credential.AuthenticationId : credential.AuthenticationId + "@" + credential.Domain;
				if (username == null) username = string.Empty;
				return username;
			}
		}

		/// <summary>
		/// Creates a new authenticator.
		/// </summary>
		private void CreateAuthenticator()
		{
			lastPassword = credential.Password;
			auth = new Google.GData.Client.ClientLoginAuthenticator(
				Application.ProductName,
				"cl",
				new GDataCredentials(UserName, credential.Password)
			);
		}

		/// <summary>
		/// Applies authentication headers to the specified HTTP web request.
		/// </summary>
		/// <param name="request">The request.</param>
		public void ApplyAuthenticationToRequest(HttpWebRequest request)
		{
			// Rebuilds the inner authenticator when the user name or password has changed since it
			// was built, so requests are never signed with outdated credentials.
			if (UserName != auth.Credentials.Username || credential.Password != lastPassword)
			{
				CreateAuthenticator();
			}

			auth.ApplyAuthenticationToRequest(request);
		}
	}
}
