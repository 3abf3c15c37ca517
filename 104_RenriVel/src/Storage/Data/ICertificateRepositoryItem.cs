using System;
using System.Collections.Generic;
using RenriVel.Security.Cryptography.X509Certificates;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represents an object storing X509 certificate information.
	/// </summary>
	/// <remarks>
	/// Keys are represented by the interface <see cref="ISecurityProfileRepositoryItem"/>.
	/// </remarks>
	public interface ICertificateRepositoryItem : IRepositoryItem
	{
		/// <summary>
		/// Gets the serial number assigned by the certificate issuer.
		/// </summary>
		string SerialNumber { get;}

		/// <summary>
		/// Gets the distinguishing name that identifies the entity associated with the
		/// public key stored in the certificate.
		/// </summary>
		string Subject { get;}

		/// <summary>
		/// Gets the distinguished name of the certificate issuer.
		/// </summary>
		string Issuer { get;}

		/// <summary>
		/// Gets the hex value of the certificate SHA1 thumb print.
		/// </summary>
		string Thumbprint { get;}

		/// <summary>
		/// Gets or sets a collection of X509 certificate flags that configure the certificate.
		/// </summary>
		CertificateObjectFlags Flags { get;set;}

		/// <summary>
		/// Gets a short display name.
		/// </summary>
		string FriendlyName { get;}
		
        /// <summary>
		/// Gets the date and time, expressed as the local time, before which a certificate is not 
        /// valid.
        /// </summary>
        DateTime NotBefore { get;}

        /// <summary>
        /// Gets the date and time, expressed as the local time, after which a certificate is not 
        /// valid.
        /// </summary>
        DateTime NotAfter { get;}

        /// <summary>
        /// Gets the serialized certificate data array.
        /// </summary>
        byte[] SerializedCertificate { get;}
        
        /// <summary>
        /// Gets the email pairs associated with this certificate.
        /// </summary>
        ICollection<CertificateEmailPair> EmailPairs { get;}

		/// <summary>
		/// Adds email pairs through the owning repository and returns those that were added.
		/// </summary>
		IEnumerable<CertificateEmailPair> AddEmailPairs(IEnumerable<CertificateEmailPair> items);
		/// <summary>
		/// Returns whether the pairs were removed.
		/// </summary>
		bool RemoveEmailPairs(IEnumerable<CertificateEmailPair> items);
	}
}
