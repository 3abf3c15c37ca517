using System;

namespace RenriVel.Security
{
	/// <summary>
	/// Represents decoded PGP message.
	/// </summary>
	public class PGPDecodedMessage
	{
		/// <summary>
		/// Decoded message when available.
		/// </summary>
		public String Message;

		/// <summary>
		/// Indicates whether the message is encrypted.
		/// </summary>
		public bool IsEncrypted;

		/// <summary>
		/// Indicates whether the encrypted message has valid format.
		/// </summary>
		public bool IsMessageFormatOk;

		/// <summary>
		/// Indicates whether the encryption key is available.
		/// </summary>
		public bool IsEncryptionKeyAvailable;

		/// <summary>
		/// Indicates whether the password for encryption key is correct.
		/// </summary>
		public bool IsEncryptionKeyPasswordOk;

		/// <summary>
		/// Identification number of encryption key when available.
		/// </summary>
		public String EncryptionKeyId;

		/// <summary>
		/// Encryption key algorithm. (i.e. "RSA" ).
		/// </summary>
		public String EncryptionKeyAlgorithm;

		/// <summary>
		/// Encryption key size. (-1 when unknown)
		/// </summary>
		public int EncryptionKeySize;

		/// <summary>
		/// Encryption key identification represented as an email.
		/// </summary>
		public String EncryptionKeyUserId;

		/// <summary>
		/// Encryption algorithm. (i.e. "TripleDes" ).
		/// </summary>
		public String EncryptionSymmetricAlgorithm;

		/// <summary>
		/// True only when the message has been decoded successfuly.
		/// </summary>
		public bool IsDecryptedSuccessfuly;

		/// <summary>
		/// Indicates whether the message has integrity protection.
		/// </summary>
		public bool HasIntegrityProtection;

		/// <summary>
		/// Indicates whether integrity protection has been verified.
		/// </summary>
		public bool IsIntegrityVerified;

		/// <summary>
		/// Indicates whether the message has been signed.
		/// </summary>
		public bool IsSigned;

		/// <summary>
		/// Indicates whether the signed message has a valid format.
		/// </summary>
		public bool IsSignatureFormatOk;

		/// <summary>
		/// Indicates whether the signature key is available.
		/// </summary>
		public bool IsSignatureKeyAvailable;

		/// <summary>
		/// Signature key algorithm. (i.e. "RSA" ).
		/// </summary>
		public String SignatureKeyAlgorithm;

		/// <summary>
		/// Signature hash algorithm. (i.e. "Sha256" ).
		/// </summary>
		public String SignatureHashAlgorithm;

		/// <summary>
		/// Identification number of signature key.
		/// </summary>
		public String SignatureKeyId;

		/// <summary>
		/// Time when the signature was created.
		/// </summary>
		public DateTime SignatureCreationTime;

		/// <summary>
		/// User identification for signature key.
		/// </summary>
		public String SignatureKeyUserId;

		/// <summary>
		/// Indicates whether the user identification and message sender are the same.
		/// </summary>
		public bool IsSignatureKeyUserIdMatching;

		/// <summary>
		/// Expiration time of public signature key when signature key is expirable;
		/// otherwise the value is null.
		/// </summary>
		public DateTime? PublicKeyExpirationDate;

		/// <summary>
		/// Indicates whether the expiration time of public signature
		/// key has not passed yet when signature key is expirable;
		/// otherwise the value is null.
		/// </summary>
		public bool? IsPublicKeyInValidityPeriod;

		/// <summary>
		/// Public key creation date.
		/// </summary>
		public DateTime? PublicKeyCreationDate;

		/// <summary>
		/// Indicates whether the signature has been verified.
		/// </summary>
		public bool IsSignatureVerified;

#nullable enable
		public PGPDecodedMessage()
		{
		}
#nullable restore

		/// <summary>
		/// Returns true only when signed message has any error.
		/// </summary>
		/// <returns>True when errors occured, false when the signature is OK</returns>
		public bool HasAnySignatureErrors()
		{
			// An unsigned message never reports signature errors.
			if (this.IsSigned)
			{
				// Valid only when the signature verifies, the key is unexpired or has no expiry,
				// and the key user id matches the sender; any single failure is an error.
				if (this.IsSignatureVerified &&
					(!this.IsPublicKeyInValidityPeriod.HasValue || this.IsPublicKeyInValidityPeriod.Value) &&
					this.IsSignatureKeyUserIdMatching)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// Returns true only when encrypted message has any error.
		/// </summary>
		/// <returns>True when errors occured, false when the decrypted message is OK</returns>
		public bool HasAnyEncryptionErrors()
		{
			// An unencrypted message never reports encryption errors.
			if (this.IsEncrypted)
			{
				// A missing key validity value means the key doesn't expire, so it passes;
				// integrity is required only when protection is present.
				if (this.IsMessageFormatOk
					&& this.IsDecryptedSuccessfuly
					&& (!this.IsPublicKeyInValidityPeriod.HasValue || this.IsPublicKeyInValidityPeriod.Value)
					&& (!this.HasIntegrityProtection || this.IsIntegrityVerified))
				{
					// Even a cleanly decrypted message counts as an error when it has neither a
					// signature nor integrity protection. Example: decrypted, unsigned, no MDC
					// gives true.
					return !this.IsSigned && !this.HasIntegrityProtection;
				}
				else
				{
					return true;
				}
			}

			return false;
		}
	}
}
