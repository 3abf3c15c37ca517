using System;

using Sasl.Ntlm;
using RenriVel.Authentication.Mechanisms.Ntlm;
using System.Net;
using SASL = RenriVel.Resources.SASL;

namespace Sasl.Mechanisms
{
	/// <summary>
	/// A Decorator/Adapter for NTLM that follows the SaslMechanism pattern. 
	/// </summary>
	public sealed class Ntlm : SaslMechanism 
	{
		/// <summary>
		/// Creates instance of Ntlm authentication mechanism.
		/// </summary>
        public Ntlm() {
		}

		/// <summary>
		/// Name of the NTLM authentication mechanism (NTLM).
		/// </summary>
		public override string Name {
			get {
				return "NTLM";
			}
		}

		/// <summary>
		/// Creates new NTLM mechanism client.
		/// </summary>
		/// <param name="credential">Credential to use for new instance of NTLM mechanism client.</param>
		/// <param name="serviceType">Requested name of the service. Unused by most SaslMechanism.</param>
		public override SaslClient CreateClient(IClientCredential credential, string serviceType) {
			return new Client (credential);
		}

		/// <summary>
		/// NTLM Client.
		/// </summary>
		private class Client : SaslClient {
			private int messageType;
			private NtlmFlags ntlmFlags;

			public Client(IClientCredential credential) : base(credential) {
				this.messageType = 1;
				this.ntlmFlags = NtlmFlags.RequestTarget | NtlmFlags.NegotiateExtendedSessionSecurity | NtlmFlags.Negotiate128;
			}

			public override bool HasInitialResponse {
				get { return true; }
			}

            /// <exception cref="SaslException">
            /// <para>The server was expected to send a type 1 message.</para>
            /// <para>the server was expected to send a type 2 message.</para>
            /// </exception>
            /// <exception cref="ProtocolViolationException">
            /// A validation of type 2 message failed with an ArgumentException: either the server sent a non-ascii domain name (unsupported yet) 
            /// or the client sets a domain name with non-ascii characters (all undesirable situations).
            /// </exception>
			public override byte[] EvaluateChallenge(byte[] buffer) {
				try {
				
				switch (messageType) {
				case 1:
					if (buffer.Length != 0)
						throw new SaslException (SASL.Mechanisms.GotAnUnexpectedServer);

					this.messageType = 2;
					NegotiateMessage nego = new NegotiateMessage();
					nego.Domain = Credential.Domain;
					nego.Flags |= ntlmFlags;
					buffer = nego.GetBytes();
					break;

				case 2:
					this.messageType = 3;

					ChallengeMessage cm = new ChallengeMessage(buffer);
					this.ntlmFlags &= cm.Flags;
					AuthenticateMessage am = new AuthenticateMessage(cm,
						Credential.Domain, System.Environment.MachineName,
						Credential.AuthenticationId, Credential.Password, this.ntlmFlags);
					buffer = am.GetBytes();
					break;

				default:
					throw new SaslException (SASL.Mechanisms.GotAnUnexpectedServer);
				}
				
				return buffer;
					
				} catch (ArgumentException e) {
					this.messageType = 3;
					throw new ProtocolViolationException (e.Message);
				}
			}

			public override bool IsComplete {
				get {
					return this.messageType == 3;
				}
			}

			private static System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("iso-8859-1");
		}
	}
}
