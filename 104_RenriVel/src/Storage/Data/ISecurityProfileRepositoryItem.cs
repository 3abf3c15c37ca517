using System;
using RenriVel.Security.Cryptography.X509Certificates;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represents a set of security properties used to enable protection using
	/// encryption and signing.
	/// </summary>
	public interface ISecurityProfileRepositoryItem : IRepositoryItem
	{
		/// <summary>
		/// State flags of the profile.
		/// </summary>
		SecurityProfileObjectFlags Flags { get; set;}
		
		string Name { get;set;}
		/// <summary>
		/// Encryption algorithm name and key length in bits.
		/// </summary>
		string EncryptionAlgorithm { get;set;}
		int EncryptionAlgorithmKeyLength { get;set;}
		/// <summary>
		/// Oid of the certificate used to encrypt.
		/// </summary>
		ulong EncryptionCertificate { get;set;}
		string SignatureAlgorithm { get; set;}
		/// <summary>
		/// Oid of the certificate used to sign.
		/// </summary>
		ulong SignatureCertificate { get;set;}
	}
}
