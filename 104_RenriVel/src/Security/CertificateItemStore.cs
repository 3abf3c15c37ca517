/*
 * Exposes a certificate repository as a queryable collection of Certificate objects. Each Find
 * method builds a QueryDefinition, runs it on the repository and lazily wraps every returned item
 * in a new Certificate bound to the same repository. A null repository makes reads yield nothing
 * but makes Add throw. StoreCertificate looks up the certificate by thumbprint and then does one
 * of three things: upgrades a stored public-only copy to the private-key copy, rebinds the
 * caller's certificate to the stored data, or adds it as new. One static lock, shared by every
 * instance, serializes storing and removal.
 */
using RenriVel.Contact;
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Application;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Certificate;
using System.Collections;

namespace RenriVel.Security
{
	internal class CertificateItemStore :
		IEnumerable<Certificate>
	{
		internal Storage.Data.IRepository<ICertificateRepositoryItem> repository;
		/// <summary>
		/// Static, so it serializes StoreCertificate and Remove across all instances, even ones
		/// over different repositories.
		/// </summary>
		private static readonly object staticLock = new object();

		protected static readonly QueryCondition fieldQueryPersonalCertificates =
			new Storage.Certificate.Query.CertificateFlagsQuery(CertificateObjectFlags.HasPrivateKey);
		
		/// <summary>
		/// Matches certificates whose flags lack HasPrivateKey, the complement of the personal
		/// query.
		/// </summary>
		protected static readonly QueryCondition fieldQueryOtherCertificates =
			new NotQuery(fieldQueryPersonalCertificates);

		public static readonly QueryDefinition QueryPersonalCertificates =
			new QueryDefinition(fieldQueryPersonalCertificates);

		public static readonly QueryDefinition QueryOtherCertificates =
			new QueryDefinition(fieldQueryOtherCertificates);

		/// <summary>
		/// Wraps the SMIME flag query in NotQuery, so it matches certificates whose flags do not
		/// include SMIME.
		/// </summary>
		private static readonly QueryCondition fieldQuerySmimeCertificates =
			new NotQuery(new Storage.Certificate.Query.CertificateFlagsQuery(CertificateObjectFlags.SMIME));

		public static readonly QueryDefinition QuerySmimeCertificates =
			new QueryDefinition(fieldQuerySmimeCertificates);

		public CertificateItemStore(Storage.Data.IRepository<ICertificateRepositoryItem> certificateRepository)
		{
			this.repository = certificateRepository;
		}

		/// <summary>
		/// MatchAll requires both the serial number and the issuer to match; as an iterator, the
		/// repository null check runs only when enumeration starts, not at the call.
		/// </summary>
		public IEnumerable<Certificate> FindCertificatesByIssuerSerial(string issuerName, string serialNumber)
		{
			if (repository != null)
			{
				foreach (var repositoryItem in repository.Find(new QueryDefinition(
					BooleanQuery.MatchAll(
					new Storage.Certificate.Query.SerialNumberQuery(serialNumber),
					new Storage.Certificate.Query.IssuerQuery(issuerName)
					))))
				{
					yield return new Certificate(repository, repositoryItem);
				}
			}
		}

		public IEnumerable<Certificate> FindCertificatesBySerialNumber(string serialNumber)
		{
			if (repository != null)
			{
				foreach (var repositoryItem in repository.Find(new QueryDefinition(
					new Storage.Certificate.Query.SerialNumberQuery(serialNumber))))
				{
					yield return new Certificate(repository, repositoryItem);
				}
			}
		}

		public IEnumerable<Certificate> FindCertificatesByThumbprint(string thumbprint)
		{
			if (repository != null)
			{
				foreach (var repositoryItem in repository.Find(new QueryDefinition(
					new Storage.Certificate.Query.ThumbprintQuery(thumbprint))))
				{
					yield return new Certificate(repository, repositoryItem);
				}
			}
		}

		public IEnumerable<Certificate> FindCertificatesByEmail(string email)
		{
			if (repository != null)
			{
				foreach (var repositoryItem in repository.Find(new QueryDefinition(
					new Storage.Certificate.Query.EmailQuery(email))))
				{
					yield return new Certificate(repository, repositoryItem);
				}
			}
		}

		public IEnumerable<Certificate> FindCertificatesBySubject(string subject)
		{
			if (repository != null)
			{
				foreach (var repositoryItem in repository.Find(new QueryDefinition(
					new Storage.Certificate.Query.SubjectQuery(subject))))
				{
					yield return new Certificate(repository, repositoryItem);
				}
			}
		}

		public IEnumerable<Certificate> Find(QueryDefinition customQuery)
		{
			if (repository != null)
			{
				foreach (var repositoryItem in repository.Find(customQuery))
				{
					yield return new Certificate(repository, repositoryItem);
				}
			}
		}

		/// <summary>
		/// Returns true only when the item was newly added; a found match returns false, whether it
		/// was upgraded or rebound. Referenced certificates are rejected before any lookup.
		/// </summary>
		public bool StoreCertificate(Certificate item)
		{
			// Add to the store only when there is no other instance of the same certificate (report success)
			// Replace the data object of the certificate by the one from the store when present
			// Add or replace the certificate

			bool isAdded = false;

			if (item.IsReferenced)
			{
				throw new ArgumentException("Referenced system certificates can't be stored.", "item");
			}

			lock (staticLock)
			{
				// Thumbprint narrows the candidates, IsSameCertificate confirms the match, and the
				// first confirmed match ends the loop.
				foreach (Certificate storedCertificate in this.FindCertificatesByThumbprint(item.Thumbprint))
				{
					if (storedCertificate.IsSameCertificate(item))
					{
						// Replace the public data object with private variant when needed
						if (!storedCertificate.HasPrivateKey && item.HasPrivateKey)
						{
							// Trust flags are copied from the stored copy before it is removed, so
							// upgrading to a private-key copy keeps them.
							item.MergeTrustFlags(storedCertificate);
							this.Remove(storedCertificate);
							this.Add(item);
						}
						else
							// Make the certificate reflect the data object changes
						{
							// Nothing is written here; the item simply shares the stored data
							// object, and its own data is dropped.
							item.repository = this.repository;
							item.dataObject = storedCertificate.dataObject;
						}

						// Here isAdded means a match was found, which is why the method returns
						// its negation.
						isAdded = true;
						break;
					}
				}

				if (!isAdded)
				{
					this.Add(item);
				}
			}

			// Report success
			return !isAdded;
		}

		/// <summary>
		/// The first data object returned by the repository replaces the item's own, so later
		/// changes go to the stored copy.
		/// </summary>
		private void Add(Certificate item)
		{
			if (this.repository == null)
				throw new Storage.Application.OperationException(Resources.Storage.Application.Security.CertificateStoreDeleted);

			// Keep the updated data object in the certificate
			foreach (var repositoryItem in this.repository.Add(new[] { item.dataObject }))
			{
				item.repository = this.repository;
				item.dataObject = repositoryItem;
				break;
			}
		}

		public bool Remove(Certificate item)
		{
			// Monitor locks are reentrant, so StoreCertificate can call this while already holding
			// staticLock; there is no null check, and the result is always true.
			lock (staticLock)
			{
				this.repository.Remove(new[] { item.dataObject });
			}

			return true;
		}

		public IEnumerator<Certificate> GetEnumerator()
		{
			if (this.repository != null)
			{
				// Find with no query returns every stored item, each wrapped in a fresh
				// Certificate.
				foreach (var repositoryItem in this.repository.Find())
				{
					yield return new Certificate(repository, repositoryItem);
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
