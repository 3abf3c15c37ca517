using SASL = RenriVel.Resources.SASL;

namespace Sasl.Mechanisms
{
	/// <summary>
	/// The External authentication mechanism. Uses only the authentication and 
	/// authorization ids, to be used when there is some other form of trust, such as 
	/// the cryptographic identities available from SSL or TLS.
	/// </summary>
	public sealed class External : SaslMechanism
	{
		/// <summary>
		/// Creates new instance of External authentication mechanism.
		/// </summary>
		public External() 
		{
		}

		/// <summary>
		/// Name of the External authentication mechanism (EXTERNAL).
		/// </summary>
		public override string Name {
			get { return "EXTERNAL"; }
		}

		/// <summary>
		/// Creates new External mechanism client.
		/// </summary>
		/// <param name="credential">Credential to use for new instance of External mechanism client.</param>
		/// <param name="serviceType">Requested name of the service. Unused by External.</param>
		public override SaslClient CreateClient(IClientCredential credential, string serviceType ) 
		{
			return new External.Client(credential);
		}

		/// <summary>
		/// External Client.
		/// </summary>
		private class Client : SaslClient  
		{
			private bool isComplete;

			public Client (IClientCredential credential) : base(credential) 
			{ }

			public override bool HasInitialResponse {
				get { return true; }
			}

            /// <exception cref="SaslException">
            /// <para>No challenge was expected, since message is already complete</para>
            /// <para>No challenge was received (should be called with a 0-length byte array)</para>
            /// </exception>
			public override byte[] EvaluateChallenge(byte[] buffer)
			{
				if (isComplete)
				{
					throw new SaslException (SASL.Mechanisms.NoChallengeWasExpected);
				}
				if (buffer.Length != 0) 
				{
					throw new SaslException (SASL.Mechanisms.GotAnUnexpectedServer);
				}
				isComplete = true;

				return System.Text.Encoding.ASCII.GetBytes (Credential.AuthorizationId ?? string.Empty);
			}

			public override bool IsComplete {
				get { return isComplete; }
			}
		}
	}
}
