/*
 * Binds certificate items and their email pairs to an SQLite-backed store. Each pair keeps a
 * reference to its parent item, and each item keeps a DbCertificateRepository through which its
 * email pairs are loaded lazily, added and removed. A per-instance lock serializes access to the
 * emails list across EmailPairs, AddEmailPairs and RemoveEmailPairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RenriVel.ExceptionUtils;
using RenriVel.Security;
using RenriVel.Storage.Certificate;
using RenriVel.Storage.Certificate.Data;


namespace RenriVel.Storage.Data.SQLite
{
	/// <summary>
	/// An email-certificate pair that is tied to an SQLite database.
	/// </summary>
	internal class DbCertificateEmailPair : CertificateEmailPair
	{
		#region Constructors


		public DbCertificateEmailPair (ulong oid, DbCertificateRepositoryItem parentItem, CertificateEmailPair item)
			: base (oid, item)
		{
			this.parentItem = parentItem;
		}


		public DbCertificateEmailPair (ulong oid, DbCertificateRepositoryItem parentItem, string email, DateTime updated, CertificateEmailPairPriorities priority)
			: base (oid, email, updated, priority)
		{
			this.parentItem = parentItem;
		}


		#endregion Constructors

		#region Fields


		internal DbCertificateRepositoryItem parentItem;


		#endregion Fields
	}


	/// <summary>
	/// A certificate repository item that is attached to an SQLite database.
	/// </summary>
	internal class DbCertificateRepositoryItem : CertificateRepositoryItem
	{
		#region Constructors


		public DbCertificateRepositoryItem (ulong oid, DbCertificateRepository store,
			CertificateObjectFlags flags, byte[] serializedCertificate, List<CertificateEmailPair> emails,
			string serialNumber, string subject, string issuer,
			string thumbprint, string friendlyName, DateTime notBefore, DateTime notAfter)
			: base (oid, flags, serializedCertificate, emails, serialNumber, subject, issuer, thumbprint, friendlyName, notBefore, notAfter)
		{
			this.store = store;
		}


		/// <summary>
		/// Passes null for the emails list, which overwrites the base field initializer, so
		/// EmailPairs loads the pairs from the store on first access.
		/// </summary>
		public DbCertificateRepositoryItem (ulong oid, DbCertificateRepository store, ICertificateRepositoryItem item)
			: this (oid, store, item.Flags, item.SerializedCertificate, null, item.SerialNumber, item.Subject, item.Issuer, item.Thumbprint, item.FriendlyName, item.NotBefore, item.NotAfter)
		{
		}


		#endregion Constructors

		#region Fields


		internal DbCertificateRepository store;

		/// <summary>
		/// Guards the emails field, including its lazy load from the store.
		/// </summary>
		private object instanceLock = new object ();


		#endregion Fields

		#region Properties


		public override ICollection<CertificateEmailPair> EmailPairs
		{
			get
			{
				if (store == null)
				{ return new List<CertificateEmailPair> ().AsReadOnly (); }

				lock (instanceLock)
				{
					// The pairs are loaded only once, under the lock; a copy is returned, so a
					// list already handed out does not change after later additions or removals.
					if (emails == null)
					{ emails = store.LoadEmailPairs (this); }

					return new List<CertificateEmailPair> (emails).AsReadOnly ();
				}
			}
		}


		#endregion Properties

		#region Methods


		public override IEnumerable<CertificateEmailPair> AddEmailPairs (IEnumerable<CertificateEmailPair> items)
		{
			lock (instanceLock)
			{
				// With a store attached, adding is delegated to it along with the current emails
				// list, and the store's result is returned instead of items.
				if (store != null)
				{ return store.AddEmailPairs (this, items, emails); }

				emails.AddRange (items);
				return items;
			}
		}


		public override bool RemoveEmailPairs (IEnumerable<CertificateEmailPair> items)
		{
			lock (instanceLock)
			{
				bool flag = false;

				foreach (var item in items)
				{
					// Pairs are removed from the in-memory list first; the store removal runs
					// afterwards for all items, whether or not they were found locally.
					if (!emails.Remove (item))
					{ flag = true; }
				}

				if (store != null)
				{ store.RemoveEmailPairs (items); }

				return flag;
			}
		}


		public override IRepositoryItem Copy ()
		{
			// Reading through EmailPairs loads the pairs from the store if needed; every copied
			// pair and the returned item get OID 0, and the result is a plain
			// CertificateRepositoryItem with no store.
			var emails = new List<CertificateEmailPair> (EmailPairs.Count);
			foreach (var email in EmailPairs)
			{ emails.Add (new CertificateEmailPair (0, email)); }

			return new CertificateRepositoryItem (0, Flags, SerializedCertificate, emails, SerialNumber,
				Subject, Issuer, Thumbprint, FriendlyName, NotBefore, NotAfter);
		}


		#endregion Methods
	}
}
