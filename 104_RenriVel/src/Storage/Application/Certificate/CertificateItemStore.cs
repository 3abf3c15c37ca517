using System;
using System.Collections.Generic;
using System.Collections;
using RenriVel.Security;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Resources.Storage;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;


namespace RenriVel.Storage.Application.Certificate
{
	/// <summary>
	/// The container class for certificate object data store.
	/// </summary>
	public class CertificateItemStore : IEnumerable<ICertificate>
	{
		/// <summary>
		/// The type of data repository.
		/// </summary>
		/// <remarks>This object is not set to private to allow the derive class to use this object directly for improving
		/// the performance.</remarks>
		internal RenriVel.Storage.Data.ICertificateRepository repositoryObject;

		/// <summary>
		/// Construct an storage for certificate objects.
		/// </summary>
		public CertificateItemStore()
		{
			repositoryObject = RepositoryFactory.CertificateRepository;
		}

		/// <summary>
		/// Exportable with PersistKeySet, so imported private keys stay in the key store and can be
		/// exported later.
		/// </summary>
		public static X509KeyStorageFlags CERTIFICATE_FLAGS = X509KeyStorageFlags.Exportable |
			X509KeyStorageFlags.PersistKeySet;
		private static readonly object staticLock = new object();

		/// <summary>
		/// Certificates with flag bit 4 set are personal ones; all others count as other
		/// certificates.
		/// </summary>
		protected static readonly QueryCondition fieldQueryPersonalCertificates = new FlagsQuery(
			4ul);

		protected static readonly QueryCondition fieldQueryOtherCertificates = new NotQuery(
			fieldQueryPersonalCertificates);

		/// <summary>
		/// Flag bit 524288 marks a referenced certificate, and local means that bit is clear.
		/// </summary>
		protected static readonly QueryCondition fieldQueryReferenced = new FlagsQuery(
			524288ul);

		protected static readonly QueryCondition fieldQueryLocal = new NotQuery(
			fieldQueryReferenced);

		/// <summary>
		/// Personal certificates must also be local, so referenced personal certificates are left
		/// out.
		/// </summary>
		public static readonly QueryDefinition QueryPersonalCertificates = new QueryDefinition(
			new BooleanQuery(
				true,
				fieldQueryPersonalCertificates,
				fieldQueryLocal));

		/// <summary>
		/// Other certificates are likewise limited to local ones.
		/// </summary>
		public static readonly QueryDefinition QueryOtherCertificates = new QueryDefinition(
			new BooleanQuery(
				true,
				fieldQueryOtherCertificates,
				fieldQueryLocal));

		public static readonly QueryDefinition QueryReferencedCertificates = new QueryDefinition(
			fieldQueryReferenced);

		public static readonly QueryDefinition QueryLocalCertificates = new QueryDefinition(
			fieldQueryLocal);

		/// <summary>
		/// Find a certificate by its object identifier.
		/// </summary>
		/// <param name="id">The object identifier of the certificate.</param>
		/// <returns>The found certificate; if not found, returns <b>null</b>.</returns>
		public ICertificate FindCertificateById(ulong id)
		{
			// When there is no repository, every lookup yields null or an empty sequence instead
			// of throwing.
			if (repositoryObject == null)
			{
				return null;
			}

			// Optimum finding for ID;
			ICertificateRepositoryItem itemObject = repositoryObject.FindByOid(id);
			if (itemObject != null)
			{
				return new CertificateItem(itemObject);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Find the certificiate exactly in compliance with the requested issuer-serial.
		/// </summary>
		/// <param name="issuerSerial">The requested issuer name and serial number.</param>
		/// <returns>The found certificate; if not found, returns <b>null</b>.</returns>
		public ICertificate FindCertificatesByIssuerSerial(X509IssuerSerial issuerSerial)
		{
			if (repositoryObject != null)
			{
				// Serial number and issuer must both match. Only the first row found is returned,
				// even when more match.
				foreach (ICertificateRepositoryItem item in repositoryObject.Find(
					new QueryDefinition(
						new BooleanQuery(
							true,
							new FieldQuery("serialNumber", issuerSerial.SerialNumber),
							new FieldQuery("issuer", issuerSerial.IssuerName)))))
				{
					// This returns from inside the foreach, so the repository enumeration is
					// disposed after the first hit.
					return new CertificateItem(item);
				}
			}

			return null;
		}

		/// <summary>
		/// Find password certificates by serial number.
		/// </summary>
		/// <param name="serialNumber">The serial number to find certificates.</param>
		/// <returns>An enumerable object to access the results.</returns>
		public IEnumerable<ICertificate> FindCertificatesBySerialNumber(string serialNumber)
		{
			if (repositoryObject != null)
			{
				foreach (ICertificateRepositoryItem item in repositoryObject.Find(
				new QueryDefinition(new FieldQuery("serialNumber", serialNumber))))
				{
					yield return new CertificateItem(item);
				}
			}
		}

		/// <summary>
		/// Find password certificates by thumbprint.
		/// </summary>
		/// <param name="thumbprint">The thumbprint to find certificates.</param>
		/// <returns>An enumerable object to access the results.</returns>
		public IEnumerable<ICertificate> FindCertificatesByThumbprint(string thumbprint)
		{
			if (repositoryObject != null)
			{
				foreach (ICertificateRepositoryItem item in repositoryObject.Find(
					new QueryDefinition(new FieldQuery("thumbprint", thumbprint))))
				{
					yield return new CertificateItem(item);
				}
			}
		}
		
		/// <summary>
		/// Find password certificates by email.
		/// </summary>
		/// <param name="email">The email to find certificates.</param>
		/// <returns>An enumerable object to access the results.</returns>
		public IEnumerable<ICertificate> FindCertificatesByEmail(string email)
		{
			if (repositoryObject != null)
			{
				foreach (ICertificateRepositoryItem item in repositoryObject.FindCertificatesByEmail(email))
				{
					yield return new CertificateItem(item);
				}
			}
		}

		/// <summary>
		/// Find password certificates by Subject name.
		/// </summary>
		/// <param name="subject">The Subject name to find certificates.</param>
		/// <returns>An enumerable object to access the results.</returns>
		public IEnumerable<ICertificate> FindCertificatesBySubject(string subject)
		{
			if (repositoryObject != null)
			{
				foreach (ICertificateRepositoryItem item in repositoryObject.Find(
					new QueryDefinition(new FieldQuery("subject", subject))))
				{
					yield return new CertificateItem(item);
				}
			}
		}

		/// <summary>
		/// Find password certificates by custom query definition.
		/// </summary>
		/// <param name="customQuery">The custom query definition.</param>
		/// <returns>An enumerable object to access the results.</returns>
		public IEnumerable<ICertificate> Find(QueryDefinition customQuery)
		{
			if (repositoryObject != null)
			{
				foreach (ICertificateRepositoryItem item in repositoryObject.Find(customQuery))
				{
					yield return new CertificateItem(item);
				}
			}
		}

		/// <summary>
		/// Save or update a password certificate.
		/// </summary>
		/// <param name="item">The password certificate.</param>
		/// <returns><b>true</b> if create a new certificate. <b>false</b> if update an existing certificate.</returns>
		public bool StoreCertificate(ICertificate item)
		{
			// Stays false unless a stored copy with the same thumbprint passes IsSameCertificate;
			// the method returns its inverse, so true means a new row was added.
			bool isSave = false;
			// The lock is static, so all store instances share it. Removal and add for one
			// thumbprint cannot interleave with another caller's search for that same thumbprint.
			lock (staticLock)
			{
				foreach (ICertificate entry in FindCertificatesByThumbprint(item.Thumbprint))
				{
					if (entry.IsSameCertificate(item))
					{
						// A stored copy without a private key is replaced by an incoming copy that
						// has one. Its trust flags and email pairs are merged into the incoming
						// copy first, so they survive the Remove.
						if (!entry.HasPrivateKey && item.HasPrivateKey)
						{
							// Newly imported identity always replace older one.
							item.MergeTrustFlags(entry);
							item.MergeEmailPairs(entry);
							// Remove runs before Add, so the two copies never sit side by side
							// with the same thumbprint.
							Remove(entry);
							Add(item);
						}
						else
						{
							// Otherwise the stored copy stays, and only the incoming email pairs
							// are merged into it. The caller's item is then pointed at the stored
							// data object, so later use acts on the existing row.
							entry.MergeEmailPairs(item);
							item.DataObject = entry.DataObject;
						}

						isSave = true;
						// Only the first matching copy is merged; other rows with the same
						// thumbprint are left alone.
						break;
					}
				}

				if (!isSave)
				{
					Add(item);
				}
			}
			return !isSave;
		}

		/// <summary>
		/// Save a password certificate.
		/// </summary>
		/// <param name="item">The password certificate.</param>
		private void Add(ICertificate item)
		{
			if (repositoryObject == null)
			{
				// Add throws when there is no repository, while the find methods return empty
				// results in that case.
				throw new OperationException(Application_base.FolderHasBeenDeleted);
			}

			// Only the first item the repository returns is kept as the new data object. If it
			// returns nothing, the item keeps the data object it had.
			foreach (ICertificateRepositoryItem entry in repositoryObject.Add(item.DataObject))
			{
				item.DataObject = entry;
				break;
			}
		}

		#region Collection Members

		/// <summary>
		/// Synchronization method to clear all the password certificates.
		/// </summary>
		public void Clear()
		{
			lock (staticLock)
			{
				// The rows are copied into a list before removal, so the query enumeration is not
				// live while rows are deleted.
				List<ICertificate> certificates = new List<ICertificate>(this);
				RemoveRange(certificates);
			}
		}

		/// <summary>
		/// Returns whether a password certificate exists by checking the object identifier of the password certificate.
		/// </summary>
		/// <param name="item">The password certificate to check.</param>
		/// <returns>An indicator of whether the password certificate exists.</returns>
		public bool Contains(ICertificate item)
		{
			if (repositoryObject == null)
			{
				return false;
			}

			// Matching is by object id only, so a copy of the same certificate that has not been
			// saved counts as absent.
			return repositoryObject.GetCount(
				new QueryDefinition(
					new FieldQuery("id", item.DataObject.Oid))) != 0;
		}

		/// <summary>
		/// Gets the amount of all the stored password certificates.
		/// </summary>
		public Int32 Count
		{
			get 
			{
				// A null query counts every certificate, both local and referenced.
				return GetCount(null);
			}
		}

		/// <summary>
		/// Indicator of is the current collection can't be modified.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Remove the password certificate by synchronization.
		/// </summary>
		/// <param name="item">The password certificate.</param>
		/// <returns>The indicator whether the remove operation succed.</returns>
		public bool Remove(ICertificate item)
		{
			lock (staticLock)
			{
				// There is no null check on the repository here, unlike the find methods.
				repositoryObject.Remove(item.DataObject);
			}

			return true;
		}

		/// <summary>
		/// Remove the range of password certificates by synchronization.
		/// </summary>
		/// <param name="items">The password certificates.</param>
		/// <returns>The indicator whether the remove operation succed.</returns>
		public bool RemoveRange(IEnumerable<ICertificate> items)
		{
			lock (staticLock)
			{
				foreach (ICertificate item in items)
				{
					this.Remove(item);
				}
			}

			return true;
		}

		#endregion

		#region IEnumerable<ICertificate> Members

		/// <summary>
		/// Get an enumerator to access all the password certificates.
		/// </summary>
		/// <returns>The enumerator to access the password certificates.</returns>
		public IEnumerator<ICertificate> GetEnumerator()
		{
			// A null query enumerates all stored certificates.
			return GetEnumerator((QueryDefinition)null);
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Get an enumerator to access all the password certificates.
		/// </summary>
		/// <returns>The enumerator to access the password certificates.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Get an enumerator to access all the password certificates.
		/// </summary>
		/// <param name="customQuery">The custom query definition.</param>
		/// <returns>The enumerator to access the password certificates.</returns>
		private IEnumerator<ICertificate> GetEnumerator(QueryDefinition customQuery)
		{
			if (repositoryObject != null)
			{
				foreach (ICertificateRepositoryItem item in repositoryObject.Find(customQuery))
				{
					yield return new CertificateItem(item);
				}
			}
		}

		#endregion

		/// <summary>
		/// Get password certificates count matching the input limitation condition.
		/// </summary>
		/// <param name="customQuery">The custom query definition.</param>
		/// <returns>Matched password certificates count.</returns>
		public Int32 GetCount(QueryDefinition customQuery)
		{
			if (repositoryObject == null)
			{
				return 0;
			}

			// The repository count is cast to Int32 without a range check.
			return (Int32)repositoryObject.GetCount(customQuery);
		}
	}
}
