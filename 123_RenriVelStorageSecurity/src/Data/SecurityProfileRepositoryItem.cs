namespace RenriVel.Storage.Security.Data
{
	using System;

	using RenriVel.Storage.Data;

	/// <summary>
	/// Repository specific security profile item.
	/// </summary>
	public class SecurityProfileRepositoryItem :
		RepositoryItem,
		ISecurityProfileRepositoryItem
	{
		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SecurityProfileRepositoryItem"/> class.
		/// </summary>
		/// <param name="oid">
		/// The oid.
		/// </param>
		/// <param name="uniqueId">
		/// The unique id.
		/// </param>
		/// <param name="flags">
		/// The flags.
		/// </param>
		/// <param name="name">
		/// The name.
		/// </param>
		public SecurityProfileRepositoryItem(
            ulong oid,
            Guid uniqueId,
            SecurityProfileObjectFlags flags,
            string name,
            string encryptionAlgorythm,
            int encryptionAlgorithmKeyLength,
            string encryptionCertificateThumbprint,
            string signatureAlgorithm,
            string signatureCertificateThumbprint)
			: base(oid)
		{
            // UniqueId has a private setter and is fixed here for the item's lifetime. The Update
            // path in the repository never writes it.
            this.UniqueId = uniqueId;
            this.Flags = flags;
		    this.Name = name;

            this.EncryptionAlgorithm = encryptionAlgorythm;
            // The thumbprints are stored as given and may be null. Load produces null for missing
            // database values.
            this.EncryptionCertificateThumbprint = encryptionCertificateThumbprint;
            // A key length of 0 is what Load produces when the column is NULL.
            this.EncryptionAlgorithmKeyLength = encryptionAlgorithmKeyLength;

            this.SignatureAlgorithm = signatureAlgorithm;
            this.SignatureCertificateThumbprint = signatureCertificateThumbprint;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SecurityProfileRepositoryItem"/> class.
		/// </summary>
		/// <param name="uniqueId">
		/// The unique id.
		/// </param>
		/// <param name="flags">
		/// The flags.
		/// </param>
		/// <param name="name">
		/// The name.
		/// </param>
		public SecurityProfileRepositoryItem(
			Guid uniqueId, 
            SecurityProfileObjectFlags flags, 
            string name,
            string encryptionAlgorythm,
            int encryptionAlgorithmKeyLength,
            string encryptionCertificateThumbprint,
            string signatureAlgorithm,
            string signatureCertificateThumbprint)
            : this(0, uniqueId, flags, name, 
                   encryptionAlgorythm, encryptionAlgorithmKeyLength, encryptionCertificateThumbprint, 
                   signatureAlgorithm, signatureCertificateThumbprint)
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the unique id of the profile.
		/// </summary>
		public Guid UniqueId { get; private set; }

		/// <summary>
		/// Gets or sets the flags of the profile.
		/// </summary>
		public SecurityProfileObjectFlags Flags { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name { get; set; }

        /// <summary>
        /// Gets or sets the encryption algorithm.
        /// </summary>
        public string EncryptionAlgorithm { get; set; }

        /// <summary>
        /// Gets or sets the length of the encryption algorithm KEY.
        /// </summary>
        public int EncryptionAlgorithmKeyLength { get; set; }

        /// <summary> 
        /// Gets or sets the encryption certificate thumbprint.
        /// </summary>
        public string EncryptionCertificateThumbprint { get; set; }

        /// <summary>
        /// Gets or sets the signature algorithm.
        /// </summary>
        public string SignatureAlgorithm { get; set; }

        /// <summary>
        /// Gets or sets the signature certificate thumbprint.
        /// </summary>
        public string SignatureCertificateThumbprint { get; set; }

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// The copy.
		/// </summary>
		/// <returns>
		/// The <see cref="IRepositoryItem"/>.
		/// </returns>
		public override IRepositoryItem Copy()
		{
            // The copy gets Oid 0, so it counts as unsaved. It is not equal to the original under
            // Equals.
            return new SecurityProfileRepositoryItem(
                0,
                this.UniqueId, 
                this.Flags,
                this.Name,
                this.EncryptionAlgorithm,
                this.EncryptionAlgorithmKeyLength,
                this.EncryptionCertificateThumbprint,
                this.SignatureAlgorithm,
                this.SignatureCertificateThumbprint);
		}

		#endregion

        #region Methods

        /// <summary>Serves as a hash function for a particular type. </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // The hash is the low 32 bits of Oid, so an Oid of 4294967297 hashes to 1. Every
            // unsaved item (Oid 0) hashes to 0.
            return (int)this.Oid;
        }

        /// <summary>Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.</summary>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        /// <param name="obj"><see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>. </param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            // Two stored items are equal when their Oids match, even if their other fields differ.
            var item = obj as SecurityProfileRepositoryItem;
            if (item == null) return false;
            
            if (item.Oid == this.Oid)
            {
                // Unsaved items all share Oid 0, so they fall back to base equality instead of all
                // comparing equal.
                if (this.Oid == 0) return base.Equals(obj);
                return true;
            }

            return false;
        }

        #endregion
    }
}
