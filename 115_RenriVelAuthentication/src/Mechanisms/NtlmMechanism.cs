namespace RenriVel.Authentication.Mechanisms {
	using System;
	using System.Net;
	using Ntlm;
	using Sasl.Ntlm;

	/// <summary>
	/// Implements the NTLM authentication mechanism.
	/// </summary>
	public sealed class NtlmMechanism : SaslMechanism {
		/// <summary>
		/// Client half of an NTLM exchange, which moves from negotiate (1) through challenge (2) to
		/// authenticate (3).
		/// </summary>
		class Client : SaslClient {
			int messageType;
			NtlmFlags ntlmFlags;

			public Client (ClientCredential credential) : base (credential)
			{
				messageType = 1;
				// These are the flags the client asks for; the challenge later narrows them to
				// what the server also set.
				ntlmFlags = NtlmFlags.RequestTarget | NtlmFlags.NegotiateExtendedSessionSecurity | NtlmFlags.Negotiate128;
			}

			public override bool HasInitialResponse {
				get { return true; }
			}

			public override byte[] EvaluateChallenge (byte[] buffer)
			{
				try {
					switch (messageType) {
					case 1:
						// The first step must be sent before the server says anything, so a
						// non-empty server message here is a protocol error.
						if (buffer.Length != 0)
							throw new SaslException (Properties.Resources.GotAnUnexpectedServer);

						messageType = 2;

						var negotiateMessage = new NegotiateMessage ();
						negotiateMessage.Domain = Credential.Domain;
						negotiateMessage.Flags |= ntlmFlags;
						return negotiateMessage.GetBytes ();
					case 2:
						messageType = 3;

						var challengeMessage = new ChallengeMessage (buffer);

						// Only flags both sides set are kept, so the authenticate message never
						// claims an option the server left out.
						ntlmFlags &= challengeMessage.Flags;

						// A null domain or password becomes an empty string here, and the local
						// machine name is sent as the workstation.
						var authenticateMessage = new AuthenticateMessage (challengeMessage,
							Credential.Domain ?? String.Empty, Environment.MachineName, Credential.AuthenticationId, Credential.Password ?? String.Empty,
							ntlmFlags);

						return authenticateMessage.GetBytes ();
					default:
						throw new SaslException (Properties.Resources.GotAnUnexpectedServer);
					}
				} catch (ArgumentException ex) {
					messageType = 3;
					throw new ProtocolViolationException (ex.Message);
				}
			}

			public override bool IsComplete {
				// Completion means the authenticate message has been built, or the exchange was
				// ended by a parse error.
				get { return messageType == 3; }
			}
		}

		/// <summary>
		/// Gets the name of the mechanism.
		/// </summary>
		/// <remarks>
		/// Gets the name of the authentication mechanism.
		/// </remarks>
		/// <value>The name of the mechanism.</value>
		public override string Name {
			get { return "NTLM"; }
		}

		/// <summary>
		/// Gets the mechanism capabilities.
		/// </summary>
		/// <remarks>
		/// The NTLM mechanism supports the use of password-based credentials.
		/// </remarks>
		/// <value>The capabilities.</value>
		public override SaslMechanismCapability Capabilities {
			get { return SaslMechanismCapability.PasswordCredential; }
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
			return new Client (credential);
		}
	}
}
