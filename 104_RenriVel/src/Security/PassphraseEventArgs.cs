using System;

namespace RenriVel.Security
{
	/// <summary>
	/// Represents event data for token passphrase requests.
	/// </summary>
	public class PassphraseEventArgs :
		EventArgs
	{
		/// <summary>
		/// Gets the identification number of key.
		/// </summary>
		public long KeyId
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the primary user identification of key.
		/// </summary>
		public string UserId
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the request has been
		/// cancelled.
		/// </summary>
		public bool Cancel
		{
			// Set by a handler to decline the request; the caller decides what follows.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets an entered or default passphrase to login to the token.
		/// </summary>
		public string Passphrase
		{
			get;
			set;
		}

		/// <summary>
		/// Creates a new event.
		/// </summary>
		/// <param name="keyId">Key identification number</param>
		/// <param name="userId">Primary user identification</param>
		public PassphraseEventArgs(long keyId, string userId)
		{
			// Handlers reply by setting Passphrase or Cancel; the key identity stays read-only so
			// a handler can't redirect the request.
			this.KeyId = keyId;
			this.UserId = userId;
		}
	}
}
