using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography.X509Certificates;

using RenriVel.ExceptionUtils;
using RenriVel.Security;


namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represents a use association of a certificate to an email.
	/// </summary>
	/// <remarks>
	/// This class is not thread-safe.
	/// </remarks>
	public class CertificateEmailPair : RepositoryItem
	{
		#region Constructors


		/// <summary>
		/// Copies another certificate-email pair.
		/// </summary>
		/// <param name="item">
		/// The other certificate to copy.
		/// </param>
		public CertificateEmailPair (CertificateEmailPair item)
			: this (0, item)
		{
		}


		/// <summary>
		/// Copies another certificate-email pair.
		/// </summary>
		/// <param name="oid">
		/// The OID to use.
		/// </param>
		/// <param name="item">
		/// The other certificate to copy.
		/// </param>
		public CertificateEmailPair (ulong oid, CertificateEmailPair item)
			: this (oid, item.Email, item.Updated, item.Priority)
		{
		}


		/// <summary>
		/// Copies another certificate-email pair.
		/// </summary>
		/// <param name="item">
		/// The other certificate to copy.
		/// </param>
		public CertificateEmailPair (ICertificateEmailPair item)
			: this (0, item)
		{ }


		/// <summary>
		/// Copies another certificate-email pair.
		/// </summary>
		/// <param name="oid">
		/// The OID to use.
		/// </param>
		/// <param name="item">
		/// The other certificate to copy.
		/// </param>
		public CertificateEmailPair (ulong oid, ICertificateEmailPair item)
			: this (oid, item.Email, item.Updated, item.Priority)
		{ }


		/// <summary>
		/// Creates a new instance of a certificate-email pair.
		/// </summary>
		/// <param name="email">
		/// The email to use.
		/// </param>
		/// <param name="updated">
		/// The time the pair was created or updated.
		/// </param>
		/// <param name="priority">
		/// The priority for the use of the certificate.
		/// </param>
		public CertificateEmailPair (string email, DateTime updated, CertificateEmailPairPriorities priority)
			: this (0, email, updated, priority)
		{
		}


		/// <summary>
		/// Creates a new instance of a certificate-email pair.
		/// </summary>
		/// <param name="oid">
		/// The OID to use.
		/// </param>
		/// <param name="email">
		/// The email to use.
		/// </param>
		/// <param name="updated">
		/// The time the pair was created or updated.
		/// </param>
		/// <param name="priority">
		/// The priority for the use of the certificate.
		/// </param>
		public CertificateEmailPair (ulong oid, string email, DateTime updated, CertificateEmailPairPriorities priority)
			: base (oid)
		{
			this.email = email;
			this.updated = updated;
			this.priority = priority;
		}


		#endregion

		#region Fields


		/// <summary>
		/// The email address for which this certificate is used.
		/// </summary>
		private string email;

		/// <summary>
		/// The time the pair was created or updated.
		/// </summary>
		private DateTime updated;

		/// <summary>
		/// The priority for the use of this certificate.
		/// </summary>
		private CertificateEmailPairPriorities priority;


		#endregion

		#region Properties


		/// <summary>
		/// Gets or sets the email address for which this certificate is used.
		/// </summary>
		public virtual string Email
		{
			get { return email; }
			set { email = value; }
		}


		/// <summary>
		/// Gets or sets the time the pair was created or updated.
		/// </summary>
		public virtual DateTime Updated
		{
			get { return updated; }
			set { updated = value; }
		}


		/// <summary>
		/// Gets or sets the priority for the use of the certificate.
		/// </summary>
		public virtual CertificateEmailPairPriorities Priority
		{
			get { return priority; }
			set { priority = value; }
		}


		#endregion

		#region Methods


		/// <summary>
		/// Copies the contents to a new instance.
		/// </summary>
		/// <returns>
		/// A copy of the value.
		/// </returns>
		public override IRepositoryItem Copy ()
		{
			// The copy gets OID 0, so it is detached from any stored row; Updated is carried over
			// unchanged.
			return new CertificateEmailPair (0, Email, Updated, Priority);
		}


		/// <summary>
		/// Indicates whether the specified item equals this item by checking everything save the Updated value.
		/// </summary>
		/// <param name="pair">
		/// The item to compare.
		/// </param>
		/// <returns>
		/// Whether the fields are equal save for the <see cref="Updated"/> value.
		/// </returns>
		public bool DiffersOnlyByUpdate (ICertificateEmailPair pair)
		{
			return Priority == pair.Priority && Email.Equals (pair.Email, StringComparison.InvariantCultureIgnoreCase);
		}


		#endregion
	}


	/// <summary>
	/// Represents a certificate in a repository.
	/// </summary>
	public class CertificateRepositoryItem : RepositoryItem, ICertificateRepositoryItem
	{
		#region Constructors


		/// <summary>
		/// Creates a new instance of a certificate.
		/// </summary>
		/// <param name="flags">
		/// The flags.
		/// </param>
		/// <param name="serializedCertificate">
		/// The serialized certificate.
		/// </param>
		/// <param name="emails">
		/// A collection of emails associated to this certificate.
		/// </param>
		/// <param name="serialNumber">
		/// The serial number.
		/// </param>
		/// <param name="subject">
		/// The subject name, from <see cref="X509Certificate2.SubjectName"/>.
		/// </param>
		/// <param name="issuer">
		/// The issuer subject name, from <see cref="X509Certificate2.IssuerName"/>.
		/// </param>
		/// <param name="thumbprint">
		/// The certificate's thumbprint, from <see cref="X509Certificate2.Thumbprint"/>.
		/// </param>
		/// <param name="friendlyName">
		/// The certificate's friendly name.
		/// </param>
		/// <param name="notBefore">
		/// The valid from date.
		/// </param>
		/// <param name="notAfter">
		/// The valid to date.
		/// </param>
		public CertificateRepositoryItem (CertificateObjectFlags flags, byte[] serializedCertificate, List<CertificateEmailPair> emails,
			string serialNumber, string subject, string issuer,
			string thumbprint, string friendlyName, DateTime notBefore, DateTime notAfter)
			: this (0, flags, serializedCertificate, emails, serialNumber, subject, issuer, thumbprint, friendlyName, notBefore, notAfter)
		{ }


		/// <summary>
		/// Creates a new instance of a certificate.
		/// </summary>
		/// <param name="oid">
		/// The OID.
		/// </param>
		/// <param name="flags">
		/// The flags.
		/// </param>
		/// <param name="serializedCertificate">
		/// The serialized certificate.
		/// </param>
		/// <param name="emails">
		/// A collection of emails associated to this certificate.
		/// </param>
		/// <param name="serialNumber">
		/// The serial number.
		/// </param>
		/// <param name="subject">
		/// The subject name, from <see cref="X509Certificate2.SubjectName"/>.
		/// </param>
		/// <param name="issuer">
		/// The issuer subject name, from <see cref="X509Certificate2.IssuerName"/>.
		/// </param>
		/// <param name="thumbprint">
		/// The certificate's thumbprint, from <see cref="X509Certificate2.Thumbprint"/>.
		/// </param>
		/// <param name="friendlyName">
		/// The certificate's friendly name.
		/// </param>
		/// <param name="notBefore">
		/// The valid from date.
		/// </param>
		/// <param name="notAfter">
		/// The valid to date.
		/// </param>
		public CertificateRepositoryItem (ulong oid, CertificateObjectFlags flags, byte[] serializedCertificate, List<CertificateEmailPair> emails,
			string serialNumber, string subject, string issuer,
			string thumbprint, string friendlyName, DateTime notBefore, DateTime notAfter)
			: base (oid)
		{
			this.flags = flags;
			this.serializedCertificate = serializedCertificate;
			// The list is kept by reference, not copied, so the caller and this item share it; a
			// null list leaves emails null and later add or remove calls throw.
			this.emails = emails;
			this.serialNumber = serialNumber;
			this.subject = subject;
			this.issuer = issuer;
			this.thumbprint = thumbprint;
			this.friendlyName = friendlyName;
			this.notAfter = notAfter;
			this.notBefore = notBefore;
		}


		#endregion

		#region Fields


		/// <summary>
		/// The flags.
		/// </summary>
		protected CertificateObjectFlags flags;

		/// <summary>
		/// The serial number.
		/// </summary>
		protected string serialNumber;

		/// <summary>
		/// The subject name, from <see cref="X509Certificate2.SubjectName"/>.
		/// </summary>
		protected string subject;

		/// <summary>
		/// The issuer subject name, from <see cref="X509Certificate2.IssuerName"/>.
		/// </summary>
		protected string issuer;

		/// <summary>
		/// The certificate's thumbprint, from <see cref="X509Certificate2.Thumbprint"/>.
		/// </summary>
		protected string thumbprint;

		/// <summary>
		/// The certificate's friendly name.
		/// </summary>
		protected string friendlyName;

		/// <summary>
		/// The valid from date.
		/// </summary>
		protected DateTime notBefore;

		/// <summary>
		/// The valid to date.
		/// </summary>
		protected DateTime notAfter;

		/// <summary>
		/// The serialized certificate.
		/// </summary>
		protected byte[] serializedCertificate;

		/// <summary>
		/// A collection of emails associated to this certificate.
		/// </summary>
		protected List<CertificateEmailPair> emails = new List<CertificateEmailPair> ();


		#endregion

		#region Methods


		/// <summary>
		/// Adds the specified emails to the current certificate object.
		/// </summary>
		/// <param name="items">
		/// The emails to add.
		/// </param>
		/// <returns>
		/// The current collection of certificates emails.
		/// </returns>
		public virtual IEnumerable<CertificateEmailPair> AddEmailPairs (IEnumerable<CertificateEmailPair> items)
		{
			// No duplicate check is made, so the same address can be paired more than once.
			emails.AddRange (items);
			// Returns the argument itself, not the whole collection; a lazy sequence passed in is
			// enumerated again by the caller.
			return items;
		}


		/// <summary>
		/// Removes the specified certificate email pairs, returning whether any operation failed.
		/// </summary>
		/// <param name="items">
		/// The emails to remove.
		/// </param>
		/// <returns>
		/// Whether any email pair failed to be removed, possibly because it does not exist.
		/// </returns>
		public virtual bool RemoveEmailPairs (IEnumerable<CertificateEmailPair> items)
		{
			// Stays false only if every item was found; one missing item makes the whole call
			// report true.
			var flag = false;

			foreach (var item in items)
			{
				// List.Remove uses CertificateEmailPair equality, so a copy with the same values
				// is not found unless RepositoryItem defines value equality.
				if (!emails.Remove (item))
				{ flag = true; }
			}

			return flag;
		}


		#endregion

		#region Properties


		/// <summary>
		/// Gets the serial number.
		/// </summary>
		public string SerialNumber
		{
			get { return serialNumber; }
		}


		/// <summary>
		/// Gets the issuer subject name, from <see cref="X509Certificate2.IssuerName"/>.
		/// </summary>
		public string Issuer
		{
			get { return issuer; }
		}


		/// <summary>
		/// Gets the subject name, from <see cref="X509Certificate2.SubjectName"/>.
		/// </summary>
		public string Subject
		{
			get { return subject; }
		}


		/// <summary>
		/// Gets the certificate's thumbprint, from <see cref="X509Certificate2.Thumbprint"/>.
		/// </summary>
		public string Thumbprint
		{
			get { return thumbprint; }
		}


		/// <summary>
		/// Gets the certificate's friendly name.
		/// </summary>
		public string FriendlyName
		{
			get { return friendlyName; }
		}


		/// <summary>
		/// Gets or sets the flags.
		/// </summary>
		public CertificateObjectFlags Flags
		{
			get { return flags; }
			set { flags = value; }
		}


		/// <summary>
		/// Gets the valid from date.
		/// </summary>
		public DateTime NotBefore
		{
			get { return notBefore; }
		}


		/// <summary>
		/// Gets the valid to date.
		/// </summary>
		public DateTime NotAfter
		{
			get { return notAfter; }
		}


		/// <summary>
		/// Gets the serialized certificate.
		/// </summary>
		public byte[] SerializedCertificate
		{
			get { return serializedCertificate; }
		}


		/// <summary>
		/// Gets a collection of items associated to this certificate.
		/// </summary>
		public virtual ICollection<CertificateEmailPair> EmailPairs
		{
			// A read-only wrapper over the live list: callers cannot modify it, but they do see
			// later additions and removals.
			get { return emails.AsReadOnly (); }
		}


		#endregion

		#region IRepositoryItem Members

		public override bool Equals (object obj)
		{
			var item = obj as CertificateRepositoryItem;
			if (item == null)
			{ return false; }

			// Two items with the same nonzero OID are equal whatever their contents, since the OID
			// identifies the stored row.
			if (item.Oid == Oid)
			{
				// OID 0 means not stored yet, so equality falls back to the base comparison rather
				// than treating every unstored item as equal.
				if (Oid == 0)
				{ return base.Equals (obj); }
				return true;
			}

			return false;
		}

		public override int GetHashCode()
		{
 			 // The hash uses only the OID, matching Equals for stored items; all unstored items
 			 // share hash 0, and OIDs above int range are truncated.
 			 return (int)Oid;
		}

		public override IRepositoryItem Copy ()
		{
			// Each pair is copied so the new item shares no pair objects with this one; the
			// certificate bytes array is still shared.
			var emails = new List<CertificateEmailPair> (this.emails.Count);
			foreach (var email in this.emails)
			{ emails.Add (new CertificateEmailPair (email)); }

			// OID 0 marks the copy as a new, unstored item.
			return new CertificateRepositoryItem (0, Flags, SerializedCertificate, emails, SerialNumber,
				Subject, Issuer, Thumbprint, FriendlyName, NotBefore, NotAfter);
		}


		#endregion
	}


}
