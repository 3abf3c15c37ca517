using SASL = RenriVel.Resources.SASL;
using System.Security.Cryptography;

namespace Sasl.Mechanisms
{
	/// <summary>
	/// The CramMD5 authentication mechanism. Uses a two step protocol, where theclient sends a message to 
	/// the server, the server challenges the client with a 128-bit message, which the
	/// client is expected to MD5 hash with the password and send back to the server. 
	/// This is intended for legacy client/server and interactive e-mail sessions; 
	/// better protocols exist for client/sender SMTP (rfc2554) and use within ESMTP.
	/// </summary>
	public sealed class CramMD5 : SaslMechanism
	{
		/// <summary>
		/// Creates new instance of CramMD5 authentication mechanism.
		/// </summary>
		public CramMD5() 
		{
		}

		/// <summary>
		/// Name of the CramMD5 authentication mechanism (CRAM-MD5).
		/// </summary>
		public override string Name {
			get { return  "CRAM-MD5"; }
		}

		/// <summary>
		/// Creates new CramMD5 mechanism client.
		/// </summary>
		/// <param name="credential">Credential to use for new instance of CramMD5 mechanism client.</param>
		/// <param name="serviceType">Requested name of the service. Unused by CramMD5.</param>
		public override SaslClient CreateClient (IClientCredential credential, string serviceType) {
			return new CramMD5.Client(credential); 
		}

		/// <summary>
		/// CramMD5 Client.
		/// </summary>
		private class Client : SaslClient 
		{
			private bool isComplete;
			private static System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("iso-8859-1");

			public Client (IClientCredential credential) : base(credential) 
			{ }

			public override bool HasInitialResponse {
				get { return false; }
			}
			
			/// <exception cref="SaslException">When the shared secret is sent twice (when one is expected).</exception>
			public override byte[] EvaluateChallenge (byte[] sharedSecret) 
			{
				char[] HEX_DIGITS = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f'};

				HMACMD5 hmac = new HMACMD5 (encoding.GetBytes (Credential.Password));
				if (isComplete)
				{
					throw new SaslException (SASL.Mechanisms.GotTheSharedSecretTwice);
				}
				isComplete = true;

				byte[] digest = hmac.ComputeHash (sharedSecret);

				System.Text.StringBuilder response = new System.Text.StringBuilder(Credential.AuthenticationId + " ");

				foreach (byte b in digest)
				{
					response.Append(HEX_DIGITS[(b >> 4) & 0xf]);
					response.Append(HEX_DIGITS[b & 0xf]);
				}

				return encoding.GetBytes (response.ToString());
			}

			public override bool IsComplete {
				get { return isComplete; }
			}
		}
	}
}
