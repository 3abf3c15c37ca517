namespace RenriVel.Authentication.Mechanisms {
	using System.ComponentModel;
	using System.Net;
	using Gssapi;

	/// <summary>
	/// Generic Security Services Application Program Interface (GSSAPI) or Kerberos mechanism.
	/// </summary>
	public sealed class GssapiMechanism : SaslMechanism {
		private string name;

		/// <summary>
		/// Initializes a new instance of the GssapiMechanism class.
		/// </summary>
		/// <param name="name">The mechanism name.</param>
		public GssapiMechanism (string name) {
			this.name = name;
		}

		/// <summary>
		/// Gets the name of the mechanism.
		/// </summary>
		/// <remarks>
		/// Gets the name of the authentication mechanism.
		/// </remarks>
		/// <value>The name of the mechanism.</value>
		public override string Name {
			get { return name; }
		}

		/// <summary>
		/// Gets the mechanism capabilities.
		/// </summary>
		/// <remarks>
		/// The GSSAPI and Kerberos mechanisms support the use of default credentials.
		/// </remarks>
		/// <value>The capabilities.</value>
		public override SaslMechanismCapability Capabilities {
			get { return SaslMechanismCapability.DefaultCredential; }
		}

		/// <summary>
		/// Creates a new SASL client session.
		/// </summary>
		/// <remarks>
		/// Creates a new SASL client session.
		/// </remarks>
		/// <returns>The client session.</returns>
		/// <param name="credential">The client credential.</param>
		/// <param name="serviceType">The service type.</param>
		/// <param name="serverName">The FQDN of the host that accepts the service type.</param>
		/// <param name="context">The transport channel binding context.</param>
		public override SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context)
		{
			return new Client (credential, serviceType, serverName, name);
		}

		class Client : SaslClient {
			GssapiSession session;
			string packageName;
			bool initialized;
			bool isComplete;

			public Client (ClientCredential credential, string serviceType, string serverName, string protocolName) : base (credential)
			{
				// Any protocol name other than "NTLM", including null, selects the Kerberos
				// package.
				packageName = protocolName == "NTLM" ? "NTLM" : "Kerberos";
				// The target is formed as "serviceType/serverName"; for example "imap" and
				// "mail.example.com" give "imap/mail.example.com".
				session = new GssapiSession (serviceType + "/" + serverName);

				// Default credentials let the security package use the signed-in user's login;
				// otherwise the explicit user name is passed, with a null domain or password sent
				// as an empty string.
				if (credential is DefaultClientCredential)
					session.AcquireCredentials (packageName);
				else
					session.AcquireCredentials (packageName, Credential.AuthenticationId, Credential.Domain ?? string.Empty, Credential.Password ?? string.Empty);
			}

			public override bool HasInitialResponse {
				get { return true; }
			}

			/// <summary>
			/// Context setup runs first; once it reports done, the next server message goes through
			/// one unwrap and wrap round before the exchange is marked complete.
			/// </summary>
			public override byte[] EvaluateChallenge (byte[] challenge)
			{
				try {
					byte[] output;

					if (!initialized) {
						output = session.InitializeClient (challenge, out initialized);
						// NTLM has no wrap round after setup, so it completes as soon as the
						// context is established; Kerberos still expects the server's wrapped
						// message.
						isComplete = initialized && packageName == "NTLM";

						// A null token becomes an empty array so the caller always has something
						// to send.
						return output ?? new byte[0];
					}

					// The unwrapped server message is not inspected and is overwritten below; only
					// the unwrap step itself is needed.
					var input = session.DecryptMessage (challenge);

					// This fixed four-byte reply is wrapped and sent back to the server.
					var encrypt = new [] { (byte) 1, (byte) 0, (byte) 0, (byte) 0 };

					input = session.EncryptMessage (encrypt);

					isComplete = true;

					return input ?? new byte[0];
				} catch (Win32Exception ex) {
					throw new SaslException (Properties.Resources.InvalidState, ex);
				}
			}

			public override bool IsComplete {
				get { return isComplete; }
			}
		}
	}
}
