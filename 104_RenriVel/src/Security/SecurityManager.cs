/*
 * Looks up X509 and PGP certificates for mail use across three kinds of source: a database-backed
 * certificate repository, the current user's personal and address-book X509 stores, and an extra
 * caller-supplied source. Lookups by email, thumbprint or issuer and serial walk these sources in
 * priority order and drop candidates of the wrong kind. They then check each candidate against the
 * signing or encryption intent and validate it at the requested depth, keeping a rejected
 * candidate to report when nothing passes. System-store certificates are converted once and held
 * in a weakly referenced cache keyed by store and thumbprint. Repository change events are
 * forwarded as one coarse update event, master-password changes re-encrypt stored passwords, and
 * live backup is handed to a tool that covers only the repository.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using RenriVel.Common.UI;
using RenriVel.Storage;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Certificate.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using Mono.Security;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;

using RenriVel.Mail;

#endregion

namespace RenriVel.Security
{
	/// <summary>
	/// Service class for X509 and PGP certificate lookups
	/// </summary>
	public class SecurityManager : IDisposable, ILiveBackupCapable
	{
		#region Locals

		/// <summary>
		/// Wraps certificateRepository and serves every local query; the repository itself stays
		/// reachable through CertificateRepository for callers that need raw items.
		/// </summary>
		private readonly CertificateItemStore certificateItemStore;
		/// <summary>
		/// Consulted last by email lookups, and its results are passed through without any email,
		/// type or intent filtering inside FindCertificatesByEmailInternal.
		/// </summary>
		private readonly ICertificateSource additionalSource;

		private readonly IRepository<ICertificateRepositoryItem> certificateRepository;

		/// <summary>
		/// Null when opening failed in the constructor, so every use is guarded by a null check.
		/// </summary>
		private readonly X509Store myStore;
		/// <summary>
		/// Same null rule as myStore; it is skipped entirely for signing lookups by thumbprint and
		/// for personal-only email lookups.
		/// </summary>
		private readonly X509Store otherStore;
		
		private readonly RepositoryBackupTool backupTool;

		/// <summary>
		/// Maps (store, thumbprint) to a weak reference to the converted Certificate, or to null
		/// when the certificate was rejected, so a rejected thumbprint is skipped without reparsing
		/// while an accepted one can still be collected and rebuilt later.
		/// </summary>
		private Dictionary<Tuple<X509Store, string>, WeakReference> systemCertificatesCache =
			new Dictionary<Tuple<X509Store, string>, WeakReference>();

		#endregion

		/// <summary>
		/// Creates an instance of the SecurityManager
		/// </summary>
		/// <param name="dataStore">DataStore to retrieve data-store specific certificates and properties through</param>
		/// <param name="additionalSource">Additional ICertificateSource to retrieve certificates from</param>
		public SecurityManager(
			DataStore dataStore, ICertificateSource additionalSource, IMasterPasswordManager masterPasswordManager)
		{
			// The repository's add, remove and modify events are wired before anything else uses
			// it, so every change made through certificateItemStore reaches CertificatesUpdated.
			certificateRepository = new DbCertificateRepository(dataStore, username: "");
			certificateRepository.AddedItems += CertificateRepository_AddedItems;
			certificateRepository.RemovedItems += CertificateRepository_RemovedItems;
			certificateRepository.ModifiedItems += CertificateRepository_ModifiedItems;

			certificateItemStore = new CertificateItemStore(certificateRepository);
			backupTool = new RepositoryBackupTool(
				new IBackupCapableRepository[] { certificateRepository });
			
			// Subscribing here ties this instance to the password manager for its lifetime; the
			// handler rewrites stored certificate passwords under the new master password.
			masterPasswordManager.MasterPasswordChanged += masterPasswordChanged;

			// Opening may throw when a store is unavailable on the platform; the exception is
			// swallowed, leaving whichever store was not yet assigned as null. If the personal
			// store opens but the address book fails, only otherStore stays null.
			try
			{
				myStore = new X509Store();
				myStore.Open(OpenFlags.OpenExistingOnly);
				otherStore = new X509Store(StoreName.AddressBook);
				otherStore.Open(OpenFlags.OpenExistingOnly);
			}
			catch (System.Security.Cryptography.CryptographicException)
			{
			}
			catch (InvalidProgramException)
			{
			}

			this.additionalSource = additionalSource;
		}

		/// <summary>
		/// Re-encrypts every repository certificate that has a stored password, using
		/// args.Reencrypt, and writes the result back onto the certificate; certificates with a
		/// null or empty password are left untouched.
		/// </summary>
		private void masterPasswordChanged(MasterPasswordChangedEventArgs args)
		{
			foreach (var certificate in from certificate in AllCertificates
										where !certificate.EncryptedPassword.IsNullOrEmpty()
										select certificate)
			{
				certificate.EncryptedPassword = args.Reencrypt(certificate.EncryptedPassword);
			}
		}

		private void CertificateRepository_ModifiedItems(
			object sender, ItemPropertyChangedEventArgs<ICertificateRepositoryItem> e)
		{
			// All three repository handlers raise the same argument-less event, so subscribers
			// learn only that something changed and must re-query to see what.
			CertificatesUpdated?.Invoke(this, EventArgs.Empty);
		}

		private void CertificateRepository_RemovedItems(object sender, ItemEventArgs<ICertificateRepositoryItem> e)
		{
			CertificatesUpdated?.Invoke(this, EventArgs.Empty);
		}

		private void CertificateRepository_AddedItems(object sender, ItemEventArgs<ICertificateRepositoryItem> e)
		{
			CertificatesUpdated?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Publicly raised event when the set of certificates stored inside the SecurityManager object changes.
		/// This event does not catch changes made to the system certificate stores.
		/// </summary>
		public event EventHandler CertificatesUpdated;

		/// <summary>
		/// Disposes the instance of SecurityManager
		/// </summary>
		public void Dispose()
		{
			// The repository is disposed first; each store is closed only if it was assigned,
			// since the constructor may have left either one null.
			certificateRepository.Dispose();

			otherStore?.Close();
			myStore?.Close();
		}

		public IRepository<ICertificateRepositoryItem> CertificateRepository => certificateRepository;

		#region Management
		/// <summary>
		/// Stores the provided certificate in the user's repository
		/// </summary>
		/// <param name="certificate">The certificate to store</param>
		public void AddCertificate(Certificate certificate)
		{
			// Goes to the repository through the item store, which triggers AddedItems and in turn
			// CertificatesUpdated.
			certificateItemStore.StoreCertificate(certificate);
		}

		/// <summary>
		/// Removes the given certificate from the user's repository.
		/// </summary>
		public bool RemoveCertificate(Certificate certificate)
		{
			// The boolean comes straight from the item store's Remove.
			return certificateItemStore.Remove(certificate);
		}

		#endregion
		
		#region Enumeration

		/// <summary>
		/// Gets all certificates stored in the local certificate store
		/// </summary>
		public IEnumerable<Certificate> AllCertificates
		{
			get
			{
				// Enumerates the item store directly, lazily, so the repository is read only as
				// the caller iterates.
				foreach (Certificate cer in this.certificateItemStore)
					yield return cer;
			}
		}

		/// <summary>
		/// Gets all the local certificates
		/// </summary>
		public IEnumerable<Certificate> LocalCertificates
		{
			// An empty QueryDefinition is passed to Find, where AllCertificates enumerates the
			// item store itself.
			get { return certificateItemStore.Find(new QueryDefinition()); }
		}

		public IEnumerable<Certificate> PersonalCertificates
		{
			get { return certificateItemStore.Find(CertificateItemStore.QueryPersonalCertificates); }
		}

		/// <summary>
		/// Gets certificates available in the user's personal contact/certificate store
		/// </summary>
		public IEnumerable<Certificate> OtherCertificates
		{
			get { return certificateItemStore.Find(CertificateItemStore.QueryOtherCertificates); }
		}

		/// <summary>
		/// Gets certificates available in the user's personal contact/certificate store that
		/// are also S/MIME capable certificates (have a subjectemail)
		/// </summary>
		public IEnumerable<Certificate> SmimeCertificates
		{
			get { return certificateItemStore.Find(CertificateItemStore.QuerySmimeCertificates); }
		}

		/// <summary>
		/// Returns certificates available in the Windows certificate store
		/// </summary>
		public IEnumerable<Certificate> SystemPersonalCertificates
		{
			get
			{
				// Only certificates that pass GetSystemCertificates' key-usage and subject-email
				// filter are returned, not the whole personal store.
				if (myStore != null)
					return GetSystemCertificates(myStore, myStore.Certificates);

				return Enumerable.Empty<Certificate>();
			}
		}

		/// <summary>
		/// Lazily converts system X509 certificates into Certificate objects and keeps only those
		/// with a suitable key usage and a subject email. Results are memoised per (store,
		/// thumbprint) in systemCertificatesCache, so repeated lookups return the same instance
		/// while it is still alive.
		/// </summary>
		private IEnumerable<Certificate> GetSystemCertificates(
			X509Store store, X509Certificate2Collection collection)
		{
			foreach (X509Certificate2 syscert in collection)
			{
				var key = new Tuple<X509Store, string>(store, syscert.Thumbprint);

				lock (this.systemCertificatesCache)
				{
					// A cached null means this thumbprint was rejected earlier and is skipped. A
					// live weak target is reused. A collected target falls through and the
					// certificate is analysed again.
					if (this.systemCertificatesCache.TryGetValue(key, out WeakReference weakCertRef))
					{
						if (weakCertRef == null)
							continue;

						if (weakCertRef.Target is Certificate certificate)
						{
							yield return certificate;
							continue;
						}
					}
				}

				// keyUsageSet records whether any usage-bearing extension exists at all;
				// keyUsageFound records whether one of them allows the uses checked below.
				bool keyUsageFound = false, keyUsageSet = false;
				foreach (X509Extension ext in syscert.Extensions)
				{
					if (ext is X509EnhancedKeyUsageExtension x509ekuext)
					{
						keyUsageSet = true;

						foreach (var usage in x509ekuext.EnhancedKeyUsages)
						{
							// The enhanced key usage list is accepted only if it contains this
							// exact OID value; the search stops at the first match.
							if (usage.Value == "1.3.6.1.5.5.7.3.4")
							{
								keyUsageFound = true;
								break;
							}
						}
					}
					else if (ext is X509KeyUsageExtension x509ext)
					{
						keyUsageSet = true;

						// Any one of the three flags is enough. For example, a key usage of
						// KeyEncipherment alone gives a zero mask and does not set keyUsageFound.
						if ((x509ext.KeyUsages
							 & (X509KeyUsageFlags.DataEncipherment | X509KeyUsageFlags.NonRepudiation
							 | X509KeyUsageFlags.DigitalSignature)) != 0)
						{
							keyUsageFound = true;
						}
					}
					else if (ext.Oid.Value == "2.16.840.1.113730.1.1")
					{
						keyUsageSet = true;
						var asn = new ASN1(ext.RawData);
						// Only a value with tag 0x03 is examined; any other tag leaves
						// keyUsageFound unchanged while keyUsageSet is already true.
						if (asn.Tag == 0x03)
						{
							int netscape_value = 0x00;

							// Starts at index 1, skipping the first value byte, and folds the
							// remaining bytes big-endian. For example, value bytes {0x05, 0xA0}
							// give netscape_value = 0xA0, which has bit 0x20 set.
							int octets = 1;
							while (octets < asn.Value.Length)
								netscape_value = (netscape_value << 8) + asn.Value[octets++];

							if ((netscape_value & 0x20) != 0)
								keyUsageFound = true;
						}
					}

					// Stops scanning further extensions once a matching usage is known.
					if (keyUsageFound && keyUsageSet)
						break;
				}

				// Either key usage not set or has correct usage

				Certificate found = null;
				// A certificate with no usage extensions at all is accepted. One that has such
				// extensions but none matching is rejected, as is any certificate without a
				// subject email.
				if (keyUsageFound || !keyUsageSet)
				{
					found = Certificate.FromSystemX509(syscert);
					if (!found.HasSubjectEmail)
						found = null;
				}

				// The decision is cached even when it is a rejection, so the extension scan runs
				// once per store and thumbprint while the entry lives.
				lock (this.systemCertificatesCache)
				{
					if (found != null)
						this.systemCertificatesCache[key] = new WeakReference(found);
					else
						this.systemCertificatesCache[key] = null;
				}

				if (found != null)
					yield return found;
			}
		}

		/// <summary>
		///	Returns certificates matched by a given certificate issuer and serial number
		/// </summary>
		public IEnumerable<Certificate> FindCertificateByIssuerAndSerial(string issuerName, string serialNumber)
		{
			// Repository matches come first, then the address book, then the personal store;
			// nothing is deduplicated across sources.
			foreach (var certificate in certificateItemStore.FindCertificatesByIssuerSerial(issuerName, serialNumber))
				yield return certificate;

			if (otherStore != null)
			{
				// Both filters run with validOnly false, so expired or untrusted system
				// certificates still reach GetSystemCertificates.
				foreach (var cer in GetSystemCertificates (
					otherStore, otherStore.Certificates
						.Find(X509FindType.FindByIssuerDistinguishedName, issuerName, false)
						.Find(X509FindType.FindBySerialNumber, serialNumber, false)))
				{
					yield return cer;
				}
			}

			if (myStore != null)
			{
				foreach (var cer in GetSystemCertificates (
					myStore, myStore.Certificates
						.Find(X509FindType.FindByIssuerDistinguishedName, issuerName, false)
						.Find(X509FindType.FindBySerialNumber, serialNumber, false)))
				{
					yield return cer;
				}
			}
		}

		/// <summary>
		/// Finds a certificate by its thumbprint and verifies it.
		/// </summary>
		public bool TryFindValidCertificateByThumbprint(
			string thumbprint, CertificateValidationOptions validationOptions, CertificateUseIntent intent,
			DateTime effectiveDate, out Certificate certificate)
		{
			// The rejected candidate is discarded; only whether a fully accepted certificate
			// exists is reported.
			certificate = FindCertificateByThumbprint(
				thumbprint, validationOptions, intent, effectiveDate, out FoundCertificate rejectedCandidate);

			return certificate != null;
		}

		/// <summary>
		/// Finds a certificate by its thumbprint and verifies it.
		/// </summary>
		public Certificate FindCertificateByThumbprint(
			string thumbprint, CertificateValidationOptions validationOptions, CertificateUseIntent intent,
			DateTime effectiveDate, out FoundCertificate rejectedCandidate)
		{
			// Returns the first certificate that passes both the intent check and validation.
			// Sources are tried lazily in order: repository, personal store, then the address book
			// unless signing is requested.
			rejectedCandidate = null;

			// Select is used only to trace each yielded certificate; it passes every element
			// through unchanged.
			var primCertificates = certificateItemStore.FindCertificatesByThumbprint(thumbprint)
				.Select(certificate =>
				{
					Trace.WriteLineIf(
						certificate != null && Import.ImportTrace.TraceSwitch.TraceVerbose,
						"SecurityManager.FindCertificateByThumbprint: Local store yielded " + certificate?.Subject);
					return certificate;
				});

			IEnumerable<Certificate> secCertificates = primCertificates;

			if (myStore != null)
			{
				secCertificates = secCertificates.Concat(GetSystemCertificates(
					myStore, myStore.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false))
					.Select(certificate =>
					{
						Trace.WriteLineIf(
							certificate != null && Import.ImportTrace.TraceSwitch.TraceVerbose, 
							"SecurityManager.FindCertificateByThumbprint: " +
								"Windows' Personal certificates store yielded " + certificate?.Subject);
						return certificate;
					}));
			}

			// Search for a valid signing cert did not work out well, because user's signing cert
			// do not match somebody else's certificates for private signing key
			bool forSigning = (intent & CertificateUseIntent.Signing) != 0;

			// Signing needs a private key, so only the personal store is searched for signing.
			if (otherStore != null && !forSigning)
			{
				secCertificates = secCertificates.Concat(GetSystemCertificates(otherStore, 
						otherStore.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false))
						.Select(certificate =>
						{
							Trace.WriteLineIf(
								certificate != null && Import.ImportTrace.TraceSwitch.TraceVerbose,
								"SecurityManager.FindCertificateByThumbprint: " + 
									"Other Windows store yielded " + certificate?.Subject);
							return certificate;
						}));
			}

			// Each rejection overwrites the previous one of its kind, so these hold the last
			// candidate rejected for intent and the last rejected by validation.
			FoundCertificate rejectedCertificate = null, rejectedlyValidCertificate = null;
			foreach (Certificate certificate in secCertificates)
			{
				// Basic rejecting of clearly incorrect certificates
				CertificateRejectReason rejectReason;
				if ((rejectReason = IsSuitableForIntent(certificate, intent, validationOptions))
					!= CertificateRejectReason.Accepted)
				{
					rejectedCertificate = new FoundCertificate(
						certificate, rejectReason, ValidationErrorType.NoError);
					continue;
				}

				// Thorough validation (and rejection) of certificates
				ValidationError validationError 
					= IsCertificateValid(certificate, validationOptions, effectiveDate);
				if (validationError.Error != ValidationErrorType.NoError)
				{
					rejectedlyValidCertificate = new FoundCertificate(validationError);
					continue;
				}

				return certificate;
			}

			// A validation failure is preferred over an intent rejection. If the repository copy
			// lacks a private key and a personal-store copy is expired, the expired one is
			// reported.
			rejectedCandidate = rejectedlyValidCertificate ?? rejectedCertificate;
			return null;
		}

		/// <summary>
		/// Finds a certificate.
		/// </summary>
		public bool TryFindCertificateByThumbprint(
			string thumbprint, CertificateValidationOptions validationOptions, CertificateUseIntent intent,
			DateTime effectiveDate, out FoundCertificate certificate)
		{
			Certificate findValidCertificateByThumbprint = FindCertificateByThumbprint(
				thumbprint, validationOptions, intent, effectiveDate, out FoundCertificate rejectedCandidate);

			// Wraps a found certificate as Accepted; otherwise returns the rejected candidate,
			// which is null when no source had any certificate with that thumbprint.
			certificate = findValidCertificateByThumbprint != null
				? new FoundCertificate(
					findValidCertificateByThumbprint, CertificateRejectReason.Accepted, ValidationErrorType.NoError)
				: rejectedCandidate;

			return certificate != null;
		}

		public Certificate FindPgpCertificateByKeyId(long keyId, PgpCertificateFindOptions options
			= PgpCertificateFindOptions.Any)
		{
			// The key id is formatted as uppercase hexadecimal without padding, such as 255 giving
			// "FF"; a negative id gives its two's-complement form, such as -1 giving
			// "FFFFFFFFFFFFFFFF".
			foreach (var certificate in certificateItemStore.FindCertificatesBySerialNumber(keyId.ToString("X")))
			{
				// Skips non-PGP matches and, depending on options, those missing the public or
				// secret key list; Any only requires the PGP flag.
				if (!certificate.Flags.HasFlag(CertificateFlags.PgpCertificate)
					|| (options == PgpCertificateFindOptions.WithPublicKeyList
						&& certificate.PgpPublicKeyList == null)
					|| (options == PgpCertificateFindOptions.WithSecretKeyList
						&& certificate.PgpSecretKeyList == null))
				{
					continue;
				}

				return certificate;
			}
			return null;
		}

		/// <summary>
		/// Finds all certificates stored with the given address
		/// </summary>
		/// <returns>Zero to multiple certificates that match the given filters</returns>
		public IEnumerable<Certificate> FindCertificatesByEmail(MailAddress address,
			CertificateValidationOptions validationOptions, CertificateFindType findType,
			CertificateUseIntent intent, DateTime effectiveDate)
		{
			// Same lookup with the rejected candidate discarded.
			return FindCertificatesByEmail(address, validationOptions,
				findType, intent, effectiveDate, out FoundCertificate rejected);
		}

		public FoundCertificate TryFindCertificateByEmail(MailAddress address,
			CertificateValidationOptions validationOptions, CertificateFindType findType,
			CertificateUseIntent intent, DateTime effectiveDate)
		{
			// FirstOrDefault takes the newest accepted certificate, since the result is sorted by
			// NotBefore descending.
			Certificate found = FindCertificatesByEmail(address, validationOptions,
				findType, intent, effectiveDate, out FoundCertificate rejected).FirstOrDefault();

			return found != null
				? new FoundCertificate(found, CertificateRejectReason.Accepted, ValidationErrorType.NoError)
				: rejected;
		}

		public IEnumerable<FoundCertificate> TryFindCertificatesByEmail(MailAddress address,
			CertificateValidationOptions validationOptions, CertificateFindType findType,
			CertificateUseIntent intent, DateTime effectiveDate)
		{
			var found = FindCertificatesByEmail(address, validationOptions,
				findType, intent, effectiveDate, out FoundCertificate rejected);

			// When nothing was accepted, at most the first rejected candidate is returned so the
			// caller can show why.
			if (found.IsEmpty())
			{
				return rejected != null
					? new[] { rejected }
					: Enumerable.Empty<FoundCertificate>();
			}

			return found.Select(c => new FoundCertificate(
				c, CertificateRejectReason.Accepted, ValidationErrorType.NoError));
		}

		/// <summary>
		/// Finds all certificates stored with the given address
		/// </summary>
		/// <returns>Zero to multiple certificates that match the given filters</returns>
		public IEnumerable<Certificate> FindCertificatesByEmail(MailAddress address,
			CertificateValidationOptions validationOptions, CertificateFindType findType,
			CertificateUseIntent intent, DateTime effectiveDate, out FoundCertificate rejectedCandidate)
		{
			// MailAddress.Invalid short-circuits with an empty result and no rejected candidate.
			if (address == MailAddress.Invalid)
			{
				rejectedCandidate = null;
				return Enumerable.Empty<Certificate>();
			}

			var certificates = new List<Certificate>();
			var rejectedCertificates = new List<FoundCertificate>();

			bool forSigning = (intent & CertificateUseIntent.Signing) != 0;
			// Signing intent limits the system search to the personal store, since only
			// certificates with private keys can sign.
			foreach (var certificate in FindCertificatesByEmailInternal(address.Address, forSigning))
			{
				if (!IsCorrectType(certificate, findType))
					continue;

				// Basic rejecting of clearly incorrect certificates
				CertificateRejectReason rejectReason;
				if ((rejectReason = IsSuitableForIntent(certificate, intent, validationOptions))
					!= CertificateRejectReason.Accepted)
				{
					rejectedCertificates.Add(new FoundCertificate(
						certificate, rejectReason, ValidationErrorType.NoError));
					continue;
				}

				// An S/MIME candidate without an X509 certificate cannot be validated, so it is
				// recorded as ValidationFailed with InvalidCertificate.
				if (!certificate.IsPgpCertificate && certificate.X509Certificate == null)
				{
					rejectedCertificates.Add(new FoundCertificate(
						certificate, CertificateRejectReason.ValidationFailed, ValidationErrorType.InvalidCertificate));
					continue;
				}

				// Thorough validation (and rejection) of certificates
				ValidationError validationError
					= IsCertificateValid(certificate, validationOptions, effectiveDate);
				if (validationError.Error != ValidationErrorType.NoError)
				{
					rejectedCertificates.Add(new FoundCertificate(validationError));
					continue;
				}

				certificates.Add(certificate);
			}

			// Unlike the thumbprint lookup, the first rejection in source order is kept here.
			rejectedCandidate = rejectedCertificates.FirstOrDefault();

			// Sort by newest first
			return certificates.OrderByDescending(c => c.NotBefore);
		}

		/// <summary>
		/// Finds all certificates stored with the given email address
		/// </summary>
		/// <returns>All certificates that match the given filters</returns>
		private IEnumerable<Certificate> FindCertificatesByEmailInternal(string email, bool personalOnly = false)
		{
			Trace.WriteLineIf(Import.ImportTrace.TraceSwitch.TraceVerbose,
				"SecurityManager.FindAllCertificatesByEmail: Searching for address " + email);

			// Local certificates always have highest priority and need to be returned first
			foreach (var certificate in certificateItemStore.FindCertificatesByEmail(email))
			{
				Trace.WriteLineIf(Import.ImportTrace.TraceSwitch.TraceVerbose,
					"SecurityManager.FindAllCertificatesByEmail: Local store yielded " + certificate.Subject);
				yield return certificate;
			}

			IEnumerable<Certificate> sysCertificates = Enumerable.Empty<Certificate>();

			if (myStore != null) 
			{
				Trace.WriteLineIf(Import.ImportTrace.TraceSwitch.TraceVerbose,
					"SecurityManager.FindAllCertificatesByEmail #1");
				sysCertificates = GetSystemCertificates(
					myStore, myStore.Certificates
						.Find(X509FindType.FindBySubjectName, email, false))
					.Union(GetSystemCertificates(myStore,
						myStore.Certificates.Find(X509FindType.FindByExtension, "2.5.29.17", false)));
			}

			if (otherStore != null && !personalOnly)
			{
				Trace.WriteLineIf(Import.ImportTrace.TraceSwitch.TraceVerbose,
					"SecurityManager.FindAllCertificatesByEmail #2");
				// Address-book candidates are placed ahead of the personal-store ones in the
				// union, then the same exact email filter is applied.
				sysCertificates = GetSystemCertificates(otherStore, 
					otherStore.Certificates.Find(
						X509FindType.FindBySubjectName, email, false))
					.Union(GetSystemCertificates( otherStore,
						otherStore.Certificates.Find(
							X509FindType.FindByExtension, "2.5.29.17", false)))
					.Union(sysCertificates);
			}

			foreach (Certificate certificate in sysCertificates)
			{
				Trace.WriteLineIf(Import.ImportTrace.TraceSwitch.TraceVerbose,
					"SecurityManager.FindAllCertificatesByEmail: System store candidate " + certificate.Subject);
				// Keeps a system certificate only if one of its Emails equals the address,
				// ignoring case; a subject that merely contains the address is not enough.
				if (certificate.Emails.Any(e =>
						e.Equals(email, StringComparison.InvariantCultureIgnoreCase)))
				{
					Trace.WriteLineIf(Import.ImportTrace.TraceSwitch.TraceVerbose,
						"SecurityManager.FindAllCertificatesByEmail: System store yielded " + certificate.Subject);
					yield return certificate;
				}
			}

			// No more checks whether other candidates match.
			foreach (var cert in additionalSource.FindCertificatesByEmail(email))
				yield return cert;
		}

		/// <summary>
		/// Finds certificates by their subject.
		/// </summary>
		public IEnumerable<Certificate> FindCertificatesBySubject(string subject)
		{
			// Searches the repository only; system stores and additionalSource are not consulted.
			return certificateItemStore.FindCertificatesBySubject(subject);
		}

		/// <summary>
		/// Finds the first valid PGP certificate for the given email address
		/// </summary>
		/// <param name="email">The email address to search for</param>
		/// <returns>The first valid PGP certificate, or null</returns>
		public Certificate FindValidPgpCertificateByEmail(string email, DateTime effectiveDate)
		{
			// Unknown intent skips the signing and encryption checks in IsSuitableForIntent, so
			// full validation decides; the result is the newest valid PGP certificate or null.
			return FindCertificatesByEmail(MailAddress.Create(email),
					CertificateValidationOptions.FullValidation,
					CertificateFindType.PGP, CertificateUseIntent.Unknown, effectiveDate)
				.FirstOrDefault();
		}

		public Certificate FindValidSmimeCertificateByEmail(string email, DateTime effectiveDate)
		{
			return FindCertificatesByEmail(MailAddress.Create(email),
					CertificateValidationOptions.FullValidation,
					CertificateFindType.SMime, CertificateUseIntent.Unknown, effectiveDate)
				.FirstOrDefault();
		}

		/// <summary>
		/// Returns the newest S/MIME certificate that has a private key and passes validation at
		/// the caller's chosen depth.
		/// </summary>
		public Certificate FindValidSigningSMimeCertificate(MailAddress address, DateTime effectiveDate,
			CertificateValidationOptions validationOptions)
		{
			return FindCertificatesByEmail(address,
					validationOptions,
					CertificateFindType.SMime, CertificateUseIntent.Signing, effectiveDate)
				.FirstOrDefault();
		}

		public IEnumerable<Certificate> FindValidSigningCertificates(MailAddress address,
			DateTime effectiveDate, CertificateValidationOptions validationOptions)
		{
			return FindCertificatesByEmail(
				address, validationOptions, CertificateFindType.Both, CertificateUseIntent.Signing, effectiveDate);
		}

		public IEnumerable<Certificate> FindValidEncryptionCertificates(MailAddress address,
			DateTime effectiveDate, CertificateValidationOptions validationOptions)
		{
			return FindCertificatesByEmail(address, validationOptions,
				CertificateFindType.Both, CertificateUseIntent.Encryption, effectiveDate);
		}

		/// <summary>
		/// Runs a repository query built from UploadedUnverifiedQuery; no validation is applied.
		/// </summary>
		public IEnumerable<Certificate> FindUploadedAndUnverifiedCertificates()
		{
			return certificateItemStore.Find(
				new QueryDefinition(new UploadedUnverifiedQuery()));
		}

		/// <summary>
		/// Encryption is checked before signing, and the first failing check's reason is returned.
		/// An intent with both flags must pass both, and an intent with neither flag set is
		/// accepted.
		/// </summary>
		public CertificateRejectReason IsSuitableForIntent(Certificate certificate,
			CertificateUseIntent intent, CertificateValidationOptions validationOptions)
		{
			if ((intent & CertificateUseIntent.Encryption) != 0)
			{
				CertificateRejectReason reason = IsForEncryption(
					cert: certificate, validationOptions: validationOptions);

				Trace.WriteLineIf(
					Import.ImportTrace.TraceSwitch.TraceVerbose,
					$"{nameof(SecurityManager)}.{nameof(this.IsSuitableForIntent)} {nameof(CertificateUseIntent)}.{nameof(CertificateUseIntent.Encryption)} {reason}");

				if (reason != CertificateRejectReason.Accepted)
					return reason;
			}

			if ((intent & CertificateUseIntent.Signing) != 0)
			{
				CertificateRejectReason reason = IsForSigning(
					cert: certificate, validationOptions: validationOptions);

				Trace.WriteLineIf(
					Import.ImportTrace.TraceSwitch.TraceVerbose,
					$"{nameof(SecurityManager)}.{nameof(this.IsSuitableForIntent)} {nameof(CertificateUseIntent)}.{nameof(CertificateUseIntent.Signing)} {reason}");

				if (reason != CertificateRejectReason.Accepted)
					return reason;
			}

			return CertificateRejectReason.Accepted;
		}

		/// <summary>
		/// Any other find type throws, so new enum values must be added here before they are used.
		/// </summary>
		private bool IsCorrectType(Certificate cert, CertificateFindType findType)
		{
			switch (findType)
			{
				case CertificateFindType.PGP:
					return cert.IsPgpCertificate;

				case CertificateFindType.SMime:
					return !cert.IsPgpCertificate;

				case CertificateFindType.Both:
					return true;

				default:
					throw new NotSupportedException(
						$"Behavior of {findType} from {nameof(CertificateFindType)} is not implemented");
			}
		}

		private CertificateRejectReason IsForSigning(
			Certificate cert, CertificateValidationOptions validationOptions)
		{
			// Full validation, and any other option value, counts as a thorough check here.
			bool fastOrNoValidation =
				validationOptions == CertificateValidationOptions.NoValidation
					|| validationOptions == CertificateValidationOptions.FastValidation;

			// A private key is required for every signing certificate. PGP certificates also need
			// a signing key and, under thorough validation, a secret signing key that can actually
			// be retrieved, whose failure reason is returned.
			if (!cert.HasPrivateKey)
				return CertificateRejectReason.PrivateKeyMissingForSigning;

			if (cert.IsPgpCertificate && !cert.HasPgpSigningKey)
				return CertificateRejectReason.PrivateKeyMissingForSigning;

			if (cert.IsPgpCertificate && !fastOrNoValidation
				&& !cert.TryGetPgpSecretSigningKey(out PgpSecretKey _, out CertificateRejectReason reject))
			{
				return reject;
			}

			return CertificateRejectReason.Accepted;
		}

		private CertificateRejectReason IsForEncryption(
			Certificate cert, CertificateValidationOptions validationOptions)
		{
			// S/MIME certificates are always accepted here; a PGP certificate is checked for a
			// usable public encryption key only under thorough validation.
			bool fastOrNoValidation =
				validationOptions == CertificateValidationOptions.NoValidation
					|| validationOptions == CertificateValidationOptions.FastValidation;

			// Check only for valid encryption key available if not using Fast validation
			if (cert.IsPgpCertificate && !fastOrNoValidation
				&& !cert.TryGetPgpPublicEncryptionKey(out PgpPublicKey _, out CertificateRejectReason reject))
			{
				return reject;
			}

			return CertificateRejectReason.Accepted;
		}

		private ValidationError IsCertificateValid(Certificate cert,
			CertificateValidationOptions options, DateTime effectiveDate)
		{
			ValidationError error;
			// Full validation delegates to Certificate.Validate and passes this manager along.
			// Fast validation only checks expiry at effectiveDate, and no validation always
			// reports NoError. Any other option throws.
			if (options == CertificateValidationOptions.FullValidation)
				error = cert.Validate(effectiveDate, this);
			else if (options == CertificateValidationOptions.FastValidation)
				error = new ValidationError(cert,
					cert.ValidateExpiration(effectiveDate)
					? ValidationErrorType.NoError : ValidationErrorType.Expired);
			else if (options == CertificateValidationOptions.NoValidation)
				error = new ValidationError(cert, ValidationErrorType.NoError);
			else
			{
				throw new NotSupportedException(
					$"Behavior of {options} from {nameof(CertificateValidationOptions)} is not implemented");
			}

			Trace.WriteLineIf(Import.ImportTrace.TraceSwitch.TraceVerbose,
				$"{nameof(SecurityManager)}.{nameof(this.IsCertificateValid)} {error}");

			return error;
		}

		#endregion
		
		#region ILiveBackupCapable

		/// <summary>
		/// Only the certificate repository is backed up; system store contents are not part of the
		/// backup.
		/// </summary>
		public void DoLiveBackup(DataStore targetDataStore, CancellationToken token,
			TransferredSizeUpdated progressTracker)
		{
			this.backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
		}

		/// <summary>
		/// Reports the backup tool's size, which covers only the certificate repository.
		/// </summary>
		public long TotalSize => this.backupTool.TotalSize;

		#endregion
	}
}
