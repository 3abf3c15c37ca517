using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using RenriVel.Storage;
using RenriVel.Storage.Data;
using Diag = System.Diagnostics.Debug;

namespace RenriVel.Security
{
	using System.Windows.Forms;

	using System.Security.Cryptography.X509Certificates;
	using System.Security.Cryptography;

	using RenriVel.Storage;
	using RenriVel.Storage.Data;
using RenriVel.Storage.Security.Data;

	/// <summary>
	/// Provides easy access to myriad of certificates and provides security settings
	/// for sending messages.
	/// </summary>
	public interface ISecurityProfile
	{
		/// <summary>
		/// Gets or sets user-defined name.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Gets localized display name of default profiles.
		/// </summary>
		string DisplayName { get; }

		/// <summary>
		/// Gets profile identifier.
		/// </summary>
		ulong Oid { get; }

		/// <summary>
		/// Gets or sets symmetric algorithm used for message encryption.
		/// </summary>
		Oid EncryptionAlgorithm { get; set; }

		/// <summary>
		/// Gets or sets certificate that is injected to message signature and is used for decrypting encrypted message.
		/// </summary>
		ICertificate EncryptionCertificate { get; set; }

		/// <summary>
		/// Gets or sets strength of encryption algorithm in bits.
		/// </summary>
		int EncryptionAlgorithmKeyLength { get; set; }

		/// <summary>
		/// Gets or sets hashing algorithm used for signing message.
		/// </summary>
		Oid SignatureAlgorithm { get; set; }

		/// <summary>
		/// Gets or sets certificate that is injected to message signature and is used for verification
		/// of message signature.
		/// </summary>
		ICertificate SignatureCertificate { get; set; }

		/// <summary>
		/// Gets or sets whether outgoing message is signed.
		/// </summary>
		bool SignMessageSettings { get; set; }
		
		/// <summary>
		/// Determines, whether message is signed.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// All errors are thrown to MAPI in case Certificate.Certificate is null.
		/// </remarks>
		bool SignMessage();

		/// <summary>
		/// Gets or sets whether outgoing message is encrypted.
		/// </summary>
		bool EncryptMessageSettings { get; set; }
		/// <summary>
		/// Determines, whether message should be encrypted.
		/// </summary>
		/// <returns></returns>
		bool EncryptMessage();

		/// <summary>
		/// Gets or sets whether certificate should be appended to signed message or not.
		/// </summary>
		bool SendCertificatesWithSignedMessage { get; set; }

		/// <summary>
		/// Gets whether profile is set to sign new e-mail messages (yet not replies).
		/// </summary>
		bool SignNewMessage { get; }

		/// <summary>
		/// Gets or sets data object.
		/// </summary>
		ISecurityProfileRepositoryItem DataObject { get; set; }
	}
}
