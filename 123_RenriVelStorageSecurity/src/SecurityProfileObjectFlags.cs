namespace RenriVel.Storage.Security
{
	using System;
	
	/// <summary>
	/// Security object flags.
	/// </summary>
	[Serializable]
	[Flags]
	public enum SecurityProfileObjectFlags : int
	{
		/// <summary>
		/// Default profile.
		/// </summary>
		DefaultProfile = 1, 
		
		/// <summary>
		/// Sign outgoing messages.
		/// </summary>
		SignOutgoingMessage = 2,

		/// <summary>
		/// Encrypt outgoing messages.
		/// </summary>
		EncryptOutgoingMessage = 4,

		/// <summary>
		/// Send certificates with signed message.
		/// </summary>
		SendCertificatesWithSignedMessage = 8,
	}
}
