using System;

using SASL = RenriVel.Resources.SASL;

namespace Sasl.Mechanisms
{
	/// <summary>
	/// The Plain authentication mechanism. Combines the authorization, authentication ids 
	/// and password in a string in single step.
	/// </summary>
	public sealed class Plain : SaslMechanism
	{
		/// <summary>
		/// Name of the Plain authentication mechanism (PLAIN).
		/// </summary>
		public override string Name {
			get { return "PLAIN"; }
		}

		/// <summary>
		/// Creates new instance of Plain authentication mechanism.
		/// </summary>
		public Plain() 
		{
		}

		/// <summary>
		/// Creates new Plain mechanism client.
		/// </summary>
		/// <param name="credential">Credential to use for new instance of Plain mechanism client.</param>
		/// <param name="serviceType">Requested name of the service. Unused by Plain.</param>
		public override SaslClient CreateClient (IClientCredential credential, string serviceType) {
			return new Plain.Client (credential);
		}

		/// <summary>
		/// Plain Client.
		/// </summary>
		private class Client : SaslClient 
		{
			private bool isComplete;
			private static System.Text.Encoding encoding = System.Text.Encoding.UTF8;

			public Client(IClientCredential credential) : base(credential) 
			{ }
			
			public override bool HasInitialResponse {
				get { return true; }
			}

            /// <exception cref="SaslException">
            /// <para>No challenge was expected, since message is already complete</para>
            /// <para>No challenge was received (should be called with a 0-length byte array)</para>
            /// </exception>
			public override byte[] EvaluateChallenge (byte[] challenge) 
			{
				if (isComplete)
				{
					throw new SaslException (SASL.Mechanisms.NoChallengeWasExpected);
				}
				if (challenge.Length != 0)
				{
					throw new SaslException (SASL.Mechanisms.GotAnUnexpectedServer);
				}
				isComplete = true;

				string authentication = Credential.AuthorizationId;
				string authorization = Credential.AuthenticationId;
				int pointer = 0;            
				char[] plain = new char[
					(authentication == null? 0: authentication.Length) + 
					authorization.Length + 
					Credential.Password.Length+2];
				if (authentication != null) 
				{
					authentication.CopyTo (0, plain, 0, authentication.Length);
					pointer = authentication.Length;
				}
				plain[pointer++] = '\u0000';
				authorization.CopyTo (0, plain, pointer, authorization.Length);
				pointer += authorization.Length;
				plain[pointer++] = '\u0000';
				Credential.Password.CopyTo (0, plain, pointer, Credential.Password.Length);
				return encoding.GetBytes (plain);
			}

			public override bool IsComplete {
				get { return isComplete; }
			}
		}
	}
}
