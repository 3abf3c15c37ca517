/*
 * Client side of XOAUTH2 SASL: one initial response sends the user and bearer token, and any later
 * challenge raises an error. Creating a server is not supported.
 */
using System;
using System.Text;
using RenriVel.Sasl;

namespace RenriVel.Imap
{
	class XOAuth2: SaslMechanism
	{
		public override string Name { get { return "XOAUTH2"; } }

		class Client: SaslClient
		{
			bool isComplete;

			public Client(IClientCredential credential): base(credential) {}

			public override bool HasInitialResponse
			{
				get { return true; }
			}

			public override byte[] EvaluateChallenge(byte[] challenge)
			{
				// Once the response has been sent, a further challenge holds the server's error
				// text, which becomes the exception message.
				if (isComplete) {
					throw new SaslException(Encoding.UTF8.GetString(challenge));
				}

				if (challenge.Length != 0) {
					throw new SaslException("Unexpected server response");
				}

				isComplete = true;
				// Credential.Password goes out as the bearer token; each field ends with \x01 and
				// the message ends with two.
				return Encoding.UTF8.GetBytes("user=" + AuthenticationIdWithDomain + "\x01auth=Bearer " + Credential.Password + "\x01\x01");
			}

			public override bool IsComplete { get { return isComplete; } }

		}

		public override SaslClient CreateClient(IClientCredential credential, string serviceType)
		{
			return new Client(credential);
		}

		public override SaslServer CreateServer(IServerAuthorizer authorizer)
		{
			throw new NotSupportedException();
		}

	}
}
