namespace RenriVel.Storage.Security.Data
{
	using System;

	using RenriVel.Storage.Data;

	/// <summary>
	/// The security profile repository item.
	/// </summary>
	public interface ISecurityProfileRepositoryItem :
		IRepositoryItem
	{
		#region Public Properties

		/// <summary>
		/// Gets the unique id.
		/// </summary>
		Guid UniqueId { get; }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        SecurityProfileObjectFlags Flags { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		string Name { get; set; }

        /// <summary>
        /// Gets or sets the encryption algorithm.
        /// </summary>
        string EncryptionAlgorithm { get; set; }

        /// <summary>
        /// Gets or sets the length of the encryption algorithm KEY.
        /// </summary>
        int EncryptionAlgorithmKeyLength { get; set; }

        /// <summary>
        /// Gets or sets the encryption certificate thumbprint.
        /// </summary>
        string EncryptionCertificateThumbprint { get; set; }

        /// <summary>
        /// Gets or sets the signature algorithm.
        /// </summary>
        string SignatureAlgorithm { get; set; }

		/// <summary>
		/// Gets or sets the Signature certificate thumbprint.
		/// </summary>
		string SignatureCertificateThumbprint { get; set; }

	    #endregion
	}
}
