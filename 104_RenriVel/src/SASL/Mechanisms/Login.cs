/*
 * Client side of the LOGIN mechanism. The nested client sends no initial response. It answers the
 * first challenge with the authentication id and the second with the password, both encoded as
 * ISO-8859-1, and counts as complete after that. Asking for a server throws NotSupportedException.
 */
using System;
using System.Text;

namespace Sasl.Mechanisms {
	public sealed class Login : SaslMechanism {
		private class Client : SaslClient {
			private static Encoding encoding = Encoding.GetEncoding("iso-8859-1");
			private int step;

			public Client(IClientCredential credential) : base(credential) {
			}

			public override bool HasInitialResponse {
				get {
					return false;
				}
			}

			public override byte[] EvaluateChallenge(byte[] challenge) {
				// The challenge bytes are never read; only the step counter picks the reply, and a
				// third call throws SaslException.
				switch (step) {
					case 0:
						step = 1;
						return encoding.GetBytes(Credential.AuthenticationId);
					case 1:
						step = 2;
						return encoding.GetBytes(Credential.Password);
					default:
						throw new SaslException(RenriVel.Resources.SASL.Mechanisms.NoChallengeWasExpected);
				}
			}

			public override bool IsComplete {
				get {
					return step == 2;
				}
			}
		}

		public Login() {
		}

		public override string Name {
			get {
				return "LOGIN";
			}
		}

		public override SaslClient CreateClient(IClientCredential credential, string serviceType) {
			return new Client(credential);
		}

		public override SaslServer CreateServer(IServerAuthorizer authorizer) {
			throw new NotSupportedException();
		}
	}
}
