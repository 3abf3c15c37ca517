using System;

namespace RenriVel.Security
{
	/// <summary>
	/// Represents PGP integrity manager exception thrown when no 
	/// passphrase is received via PassphraseNeeded event.
	/// </summary>
	public class NoPassphraseException :
		Exception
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
		/// Creates a new exception for the specified key.
		/// </summary>
		/// <param name="keyId">Key identification number</param>
		/// <param name="userId">Primary user identification</param>
		public NoPassphraseException(long keyId, string userId)
			: base(String.Format(Resources.UI.Forms.PasswordForPrivateKey, keyId))
		{
			// The message shows only the key id; UserId is kept for handlers that show the key's
			// owner.
			this.KeyId = keyId;
			this.UserId = userId;
		}
	}
}
