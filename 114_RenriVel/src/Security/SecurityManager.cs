/*
 * Resolves certificates for mail signing and encryption from three places: a database-backed
 * certificate repository, the current user's Windows personal and address-book stores, and, for
 * e-mail lookups only, an extra certificate source. The constructor hangs a CertificateItemStore,
 * a backup tool and change-event handlers off the repository, then opens both system stores;
 * lookups skip any system store whose field is null. Lookups by thumbprint, by issuer and serial,
 * or by e-mail gather candidates from the local store first and then from the system stores. They
 * run each candidate through type, intent and validity checks, keeping accepted ones and reporting
 * one rejected candidate for diagnostics.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;
using RenriVel.HtmlConversion;
using RenriVel.Mail;
using RenriVel.Security.Asn1;
using RenriVel.Security.PKCS;
using RenriVel.Storage;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Certificate.Query;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Utils.Streams;
using RenriVel.Utils.Tracing;
using RenriVel.Xml;
using Org.BouncyCastle.Bcpg.OpenPgp;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Security
{
    /// <summary>
    /// Implements ILiveBackupCapable by delegating to a RepositoryBackupTool built over the single
    /// certificate repository, and Dispose releases the repository and closes whichever stores were
    /// assigned.
    /// </summary>
    public class SecurityManager : IDisposable, ILiveBackupCapable
    {
        private readonly Dictionary<Tuple<X509Store, string>, WeakReference> systemCertificatesCache
            = new Dictionary<Tuple<X509Store, string>, WeakReference>();

        /// <summary>
        /// Query and storage wrapper over certificateRepository; every local lookup and each
        /// AllCertificates enumeration goes through it.
        /// </summary>
        private readonly CertificateItemStore certificateItemStore;
        /// <summary>
        /// Consulted only by e-mail lookups, after the local and system stores, and its results are
        /// not filtered by address in this class.
        /// </summary>
        private readonly ICertificateSource additionalSource;
        private readonly IRepository<ICertificateRepositoryItem> certificateRepository;
        /// <summary>
        /// The parameterless X509Store is the current user's Personal (My) store; the field stays
        /// null only if an exception is caught before it is assigned.
        /// </summary>
        private readonly X509Store myStore;
        /// <summary>
        /// Address-book store of other people's certificates; searched by issuer/serial lookups and
        /// by thumbprint and e-mail lookups unless the intent includes signing.
        /// </summary>
        private readonly X509Store otherStore;
        private readonly RepositoryBackupTool backupTool;

        public event EventHandler CertificatesUpdated;

        public SecurityManager(DataStore dataStore, ICertificateSource additionalSource,
            IMasterPasswordManager masterPasswordManager)
        {
            // The repository is created first because the item store, the backup tool and the
            // event handlers below all depend on it.
            certificateRepository = new DbCertificateRepository(dataStore, string.Empty);

            // All three repository change events collapse into the single parameterless
            // CertificatesUpdated event.
            certificateRepository.AddedItems += CertificateRepository_AddedItems;
            certificateRepository.RemovedItems += CertificateRepository_RemovedItems;
            certificateRepository.ModifiedItems += CertificateRepository_ModifiedItems;

            certificateItemStore = new CertificateItemStore(certificateRepository);
            backupTool = new RepositoryBackupTool(new IBackupCapableRepository[] { certificateRepository });

            // Keeps stored certificate passwords decryptable after the master password changes;
            // see masterPasswordChanged.
            masterPasswordManager.MasterPasswordChanged += masterPasswordChanged;

            // OpenExistingOnly makes Open throw instead of creating a missing store. If opening
            // the personal store throws, otherStore is never assigned and stays null, and the
            // manager still serves the local repository.
            try
            {
                myStore = new X509Store();
                myStore.Open(OpenFlags.OpenExistingOnly);
                otherStore = new X509Store(StoreName.AddressBook);
                otherStore.Open(OpenFlags.OpenExistingOnly);
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                //skip
            }
            catch (System.InvalidProgramException)
            {
                //skip
            }
            
            
            this.additionalSource = additionalSource;
        }

        /// <summary>
        /// Walks every local certificate that carries an encrypted password and assigns back
        /// args.Reencrypt of the old value; null or empty passwords are skipped. AllCertificates is
        /// lazy, so the item store is iterated live while the assignments happen.
        /// </summary>
        private void masterPasswordChanged(MasterPasswordChangedEventArgs args)
        {
            foreach (Certificate c in AllCertificates.Where(c => !string.IsNullOrEmpty(c.EncryptedPassword)))
            {
                c.EncryptedPassword = args.Reencrypt(c.EncryptedPassword);
            }
        }

        /// <summary>
        /// Raised for any modification; subscribers get no detail about which certificate changed
        /// and must re-query.
        /// </summary>
        private void CertificateRepository_ModifiedItems(object sender, ItemPropertyChangedEventArgs<ICertificateRepositoryItem> e)
        {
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
        /// The repository is disposed before the stores are closed; the null-conditional calls
        /// cover store fields that were never assigned.
        /// </summary>
        public void Dispose()
        {
            certificateRepository.Dispose();
            otherStore?.Close();
            myStore?.Close();
        }

        /// <summary>
        /// Exposes the repository itself, so changes made through it also raise CertificatesUpdated
        /// via the handlers wired in the constructor.
        /// </summary>
        public IRepository<ICertificateRepositoryItem> CertificateRepository
        {
            get
            {
                return certificateRepository;
            }
        }

        public void AddCertificate(Certificate certificate)
        {            
            certificateItemStore.StoreCertificate(certificate);
        }
        
        public bool RemoveCertificate(Certificate certificate)
        {
            return certificateItemStore.Remove(certificate);
        }

        /// <summary>
        /// Lazy iterator: every enumeration re-reads certificateItemStore, so results reflect later
        /// additions and removals.
        /// </summary>
        public IEnumerable<Certificate> AllCertificates
        {
            get
            {
                foreach (var certificate in certificateItemStore)
                    yield return certificate;
            }
        }

        public IEnumerable<Certificate> LocalCertificates
        {
            get
            {
                return certificateItemStore.Find(new QueryDefinition(null));
            }
        }

        public IEnumerable<Certificate> PersonalCertificates
        {
            get
            {
                return certificateItemStore.Find(CertificateItemStore.QueryPersonalCertificates);
            }
        }
        public IEnumerable<Certificate> OtherCertificates
        {
            get
            {
                return certificateItemStore.Find(CertificateItemStore.QueryOtherCertificates);
            }
        }
        public IEnumerable<Certificate> SmimeCertificates
        {
            get
            {
                return certificateItemStore.Find(CertificateItemStore.QuerySmimeCertificates);
            }
        }

        /// <summary>
        /// Each access wraps a fresh set of Certificate objects from the personal store, all marked
        /// IsInSystemStore; empty when myStore is null.
        /// </summary>
        public IEnumerable<Certificate> SystemPersonalCertificates
        {
            get
            {
                return myStore != null ? GetSystemCertificates(myStore, myStore.Certificates) : Enumerable.Empty<Certificate>();
            }
        }

        /// <summary>
        /// Lazily wraps each X509Certificate2 with Certificate.Create and flags it as coming from a
        /// system store, so callers can tell it apart from repository entries. The store parameter
        /// is not read; only the collection matters.
        /// </summary>
        private IEnumerable<Certificate> GetSystemCertificates(X509Store store, X509Certificate2Collection collection)
        {
            foreach (var c in collection)
            {
                Certificate certificate = Certificate.Create(c);
                certificate.IsInSystemStore = true;
                yield return certificate;
            }
        }

        /// <summary>
        /// Reading Certificates can throw CryptographicException; this returns an empty collection
        /// instead, tracing the exception when verbose tracing is on, so a failing system store
        /// only drops its own results rather than aborting the whole search.
        /// </summary>
        private X509Certificate2Collection GetCertificatesSafe(X509Store store)
        {
            try
            {
                return store.Certificates;
            }
            catch (System.Security.Cryptography.CryptographicException cex)
            {
                System.Diagnostics.Trace.WriteLineIf(SecurityTrace.TraceVerbose,
                    "SecurityManager.GetCertificatesSafe failed with exception: " + cex);
                return new X509Certificate2Collection();
            }
        }

        /// <summary>
        /// Yields repository matches first, then address-book matches, then personal-store matches.
        /// Being an iterator, it reads the system stores only once the caller enumerates past the
        /// local results.
        /// </summary>
        public IEnumerable<Certificate> FindCertificateByIssuerAndSerial(string issuerName, string serialNumber)
        {
            foreach (var certificate in certificateItemStore.FindCertificatesByIssuerSerial(issuerName, serialNumber))
                yield return certificate;

            if (otherStore != null)
            {
                X509Certificate2Collection collection = GetCertificatesSafe(otherStore);
                // The two Find calls narrow successively, by issuer distinguished name and then by
                // serial number; validOnly false keeps expired or untrusted certificates and
                // leaves validity to the caller.
                foreach (var certificate in GetSystemCertificates(otherStore, collection
                    .Find(X509FindType.FindByIssuerDistinguishedName, issuerName, false)
                    .Find(X509FindType.FindBySerialNumber, serialNumber, false)))
                    yield return certificate;
            }
            if (myStore != null)
            {
                X509Certificate2Collection collection = GetCertificatesSafe(myStore);
                foreach (var certificate in GetSystemCertificates(myStore, collection
                    .Find(X509FindType.FindByIssuerDistinguishedName, issuerName, false)
                    .Find(X509FindType.FindBySerialNumber, serialNumber, false)))
                    yield return certificate;
            }
        }

        
        /// <summary>
        /// True only when a certificate passed both the intent and the validation checks; the
        /// rejected candidate is discarded.
        /// </summary>
        public bool TryFindValidCertificateByThumbprint(string thumbprint, CertificateValidationOptions validationOptions, CertificateUseIntent intent, DateTime effectiveDate, 
                                                        [NotNullWhen(returnValue: true)]out Certificate certificate)
        {
            certificate = FindCertificateByThumbprint(thumbprint, validationOptions, intent, effectiveDate, out _);
            return certificate != null;
        }



        /// <summary>
        /// Returns the first candidate, in local, personal, address-book order, that passes
        /// IsSuitableForIntent and then IsCertificateValid, or null. Both system stores are read
        /// and filtered by thumbprint while the sequence is built, but Certificate objects are
        /// created lazily as the loop reaches them, and the loop stops at the first acceptable one.
        /// </summary>
        public Certificate FindCertificateByThumbprint(string thumbprint, CertificateValidationOptions validationOptions, CertificateUseIntent intent, DateTime effectiveDate, out FoundCertificate rejectedCandidate)
        {
            rejectedCandidate = null;

		    IEnumerable<Certificate> certificates = certificateItemStore.FindCertificatesByThumbprint(thumbprint)
                .Select(certificate =>
                {   
                    Trace.WriteLineIf(SecurityTrace.TraceVerbose, "SecurityManager.FindCertificateByThumbprint: Local store yielded " + certificate.Subject);
                    return certificate;
                });

            if (myStore != null)
            {
                X509Certificate2Collection collection = GetCertificatesSafe(myStore);
		        certificates = certificates.Concat(GetSystemCertificates(myStore, collection.Find(X509FindType.FindByThumbprint, thumbprint, false)).Select(certificate =>
                {   
                    Trace.WriteLineIf(SecurityTrace.TraceVerbose, "SecurityManager.FindCertificateByThumbprint: Windows' Personal certificates store yielded " + certificate.Subject);
                    return certificate;
                }));
            }
            // A signing intent skips the address-book store; IsForSigning rejects any certificate
            // without a private key in any case.
            bool isForSigning = (intent & CertificateUseIntent.Signing) != 0;
            if (otherStore != null && !isForSigning)
            {
                X509Certificate2Collection collection = GetCertificatesSafe(otherStore);
                certificates = certificates.Concat(GetSystemCertificates(otherStore, collection.Find(X509FindType.FindByThumbprint, thumbprint, false)).Select(certificate =>
                {
                    Trace.WriteLineIf(SecurityTrace.TraceVerbose, "SecurityManager.FindCertificateByThumbprint: Other Windows store yielded " + certificate.Subject);
                    return certificate;
                }));
            }


            // Each rejection overwrites its variable, so despite the names these end up holding
            // the last intent-rejected and the last invalid certificate seen.
            FoundCertificate firstCandidate = null;
            FoundCertificate firstInvalidCertificate = null;

            foreach (var cert in certificates)
            {
                CertificateRejectReason isSuitableForIntent;

                if ((isSuitableForIntent = IsSuitableForIntent(cert, intent, validationOptions)) != CertificateRejectReason.Accepted)
                {
                    firstCandidate = new FoundCertificate(cert, isSuitableForIntent, ValidationErrorType.NoError);
                    continue;
                }

                var err = IsCertificateValid(cert, validationOptions, effectiveDate);

                if (err.Error != ValidationErrorType.NoError)
                {
                    firstInvalidCertificate = new FoundCertificate(err);
                    continue;
                }

                return cert;
            }

            // A validation failure outranks an intent rejection. Example: if the sequence yields A
            // (no private key for signing) and then B (expired), rejectedCandidate is B; with only
            // A it is A; with no thumbprint matches at all it stays null.
            rejectedCandidate = firstInvalidCertificate ?? firstCandidate;
            return null;
        }

        /// <summary>
        /// Returns true when either a valid certificate or a rejected candidate exists, so callers
        /// must check the FoundCertificate's reject reason; true alone doesn't mean usable. False
        /// only when no certificate with that thumbprint was found anywhere.
        /// </summary>
        public bool TryFindCertificateByThumbprint(string thumbprint, CertificateValidationOptions validationOptions, CertificateUseIntent intent, DateTime effectiveDate,
                                                    [NotNullWhen(returnValue: true)]out FoundCertificate certificate)
        {
            Certificate result = FindCertificateByThumbprint(thumbprint, validationOptions, intent, effectiveDate, out FoundCertificate rejectedCandidate);
            certificate = result != null ? new FoundCertificate(result, CertificateRejectReason.Accepted, ValidationErrorType.NoError) : rejectedCandidate;
            return certificate != null;
        }

        
        /// <summary>
        /// The key ID is looked up as a serial number formatted in uppercase hex without leading
        /// zeros, e.g. 0x00AB12 becomes "AB12", and a negative key ID formats as its 16-digit
        /// two's-complement form. The first PGP entry that meets the requested key-list option is
        /// returned.
        /// </summary>
        public Certificate FindPgpCertificateByKeyId(long keyId, PgpCertificateFindOptions options = PgpCertificateFindOptions.Any)
        {
            foreach (var pgp in certificateItemStore.FindCertificatesBySerialNumber(keyId.ToString("X")))
            {
                // An X.509 entry that happens to have the same serial string is skipped by this
                // flag check.
                if ((pgp.Flags & CertificateFlags.PgpCertificate) == 0)
                    continue;
                
                if (options == PgpCertificateFindOptions.WithPublicKeyList && pgp.PgpPublicKeyList is null)
                    continue;
                if (options == PgpCertificateFindOptions.WithSecretKeyList && pgp.PgpSecretKeyList is null)
                    continue;

                return pgp;
            }

            return null;
        }

        
        public IEnumerable<Certificate> FindCertificatesByEmail(MailAddress address, CertificateValidationOptions validationOptions, CertificateFindType findType, CertificateUseIntent intent, DateTime effectiveDate)
            => FindCertificatesByEmail(address, validationOptions, findType, intent, effectiveDate, out _);

        /// <summary>
        /// Prefers the newest accepted certificate, otherwise returns the first rejected one, or
        /// null when nothing matched the address at all.
        /// </summary>
        public FoundCertificate TryFindCertificateByEmail(MailAddress address, CertificateValidationOptions validationOptions, CertificateFindType findType, CertificateUseIntent intent, DateTime effectiveDate)
        {
            var certificate = FindCertificatesByEmail(address, validationOptions, findType, intent, effectiveDate, out var rejectedCandidate).FirstOrDefault();
            return certificate != null ? new FoundCertificate(certificate, CertificateRejectReason.Accepted, ValidationErrorType.NoError) : rejectedCandidate;
        }

        /// <summary>
        /// Returns all accepted certificates wrapped as Accepted; if none were accepted, it returns
        /// just the first rejected candidate, or an empty sequence.
        /// </summary>
        public IEnumerable<FoundCertificate> TryFindCertificatesByEmail(MailAddress address, CertificateValidationOptions validationOptions, CertificateFindType findType, CertificateUseIntent intent, DateTime effectiveDate)
        {
            var certificates = FindCertificatesByEmail(address, validationOptions, findType, intent, effectiveDate, out var rejectedCandidate);
            if (certificates.IsEmpty())
                return rejectedCandidate is null ? Enumerable.Empty<FoundCertificate>() : new FoundCertificate[] { rejectedCandidate };
            else
                return certificates.Select(c => new FoundCertificate(c, CertificateRejectReason.Accepted, ValidationErrorType.NoError));
        }

        /// <summary>
        /// Unlike the thumbprint search, this is eager: the whole candidate stream is consumed
        /// before returning so that rejectedCandidate can be set. Filters run in the order type,
        /// intent, X.509 presence, validity, and the first rejection recorded is reported. Accepted
        /// results are sorted newest NotBefore first; OrderByDescending is stable, so equal dates
        /// keep discovery order.
        /// </summary>
        public IEnumerable<Certificate> FindCertificatesByEmail(MailAddress address, CertificateValidationOptions validationOptions, CertificateFindType findType, CertificateUseIntent intent, DateTime effectiveDate, out FoundCertificate rejectedCandidate)
        {
            // An invalid address yields nothing and no rejected candidate, without touching any
            // store.
            if (address == MailAddress.Invalid) {
                rejectedCandidate = null;
                return Enumerable.Empty<Certificate>();
            }

            List<Certificate> cands = new List<Certificate>();
            List<FoundCertificate> rejects = new List<FoundCertificate>();
            // A signing intent restricts the raw search to the repository, the personal store and
            // the additional source, skipping the address book.
            bool isForSigning = (intent & CertificateUseIntent.Signing) != 0;
            foreach (var cert in FindCertificatesByEmailInternal(address.Address, isForSigning))
            {
                // Type mismatches are dropped silently and never become the rejected candidate.
                if (!IsCorrectType(cert, findType))
                    continue;

                CertificateRejectReason reason;
                if ((reason = IsSuitableForIntent(cert, intent, validationOptions)) != CertificateRejectReason.Accepted)
                {
                    rejects.Add(new FoundCertificate(cert, reason, ValidationErrorType.NoError));
                    continue;
                }
                
                // An S/MIME certificate with no X509Certificate is recorded as an
                // invalid-certificate rejection before IsCertificateValid would run on it.
                if (!cert.IsPgpCertificate && cert.X509Certificate is null)
				{
					rejects.Add(new FoundCertificate(cert, CertificateRejectReason.ValidationFailed, ValidationErrorType.InvalidCertificate));
					continue;
				}
                        
                var err = IsCertificateValid(cert, validationOptions, effectiveDate);
                if (err.Error != ValidationErrorType.NoError)
                {
                    rejects.Add(new FoundCertificate(err));
                    continue;
                }
                
                cands.Add(cert);
            }

            rejectedCandidate = rejects.FirstOrDefault();
            return cands.OrderByDescending(c => c.NotBefore);
        }

        /// <summary>
        /// Yields repository matches first, then system-store matches, then whatever
        /// additionalSource returns; personalOnly drops the address-book store.
        /// </summary>
        private IEnumerable<Certificate> FindCertificatesByEmailInternal(string email, bool personalOnly = false)
        {
            Trace.WriteLineIf(SecurityTrace.TraceVerbose, "SecurityManager.FindAllCertificatesByEmail: Searching for address " + email);

            foreach (var certificate in certificateItemStore.FindCertificatesByEmail(email))
            {
                Trace.WriteLineIf(SecurityTrace.TraceVerbose, "SecurityManager.FindAllCertificatesByEmail: Local store yielded " + certificate.Subject);
                yield return certificate;
            }

            IEnumerable<Certificate> systemCertificates = Enumerable.Empty<Certificate>();

            if (myStore != null)
            {
                Trace.WriteLineIf(SecurityTrace.TraceVerbose, "SecurityManager.FindAllCertificatesByEmail #1");

                X509Certificate2Collection collection = GetCertificatesSafe(myStore);
                systemCertificates = GetSystemCertificates(myStore, collection.Find(X509FindType.FindBySubjectName, email, false))
                    .Union(GetSystemCertificates(myStore, collection.Find(X509FindType.FindByExtension, "2.5.29.17", false)));
            }

            if (otherStore != null && !personalOnly)
            {
                Trace.WriteLineIf(SecurityTrace.TraceVerbose, "SecurityManager.FindAllCertificatesByEmail #2");

                X509Certificate2Collection collection = GetCertificatesSafe(otherStore);

                // Address-book results come before personal-store results because the earlier
                // sequence is unioned onto the end; the Union chain itself runs only in the loop
                // below.
                systemCertificates = GetSystemCertificates(otherStore, collection.Find(X509FindType.FindBySubjectName, email, false)).
                    Union(GetSystemCertificates(otherStore, collection.Find(X509FindType.FindByExtension, "2.5.29.17", false))).
                    Union(systemCertificates);
            }

            foreach (var certificate in systemCertificates)
            {
                Trace.WriteLineIf(SecurityTrace.TraceVerbose, "SecurityManager.FindAllCertificatesByEmail: System store candidate " + certificate.Subject);
                // Keeps only certificates whose Emails contain the address exactly, ignoring case,
                // so a certificate found merely for having a SAN, or for a subject containing the
                // address inside a longer one, is dropped.
                if (certificate.Emails.Any(e => e.Equals(email, StringComparison.InvariantCultureIgnoreCase)))
                {
                    Trace.WriteLineIf(SecurityTrace.TraceVerbose, "SecurityManager.FindAllCertificatesByEmail: System store yielded " + certificate.Subject);
                    yield return certificate;
                }
            }
            
            // Results from the additional source are yielded as they come, without the Emails
            // check applied to system-store candidates.
            foreach (var certificate in additionalSource.FindCertificatesByEmail(email))
            {
                yield return certificate;
            }
        }

        public IEnumerable<Certificate> FindCertificatesBySubject(string subject)
        {
            return certificateItemStore.FindCertificatesBySubject(subject);
        }

        /// <summary>
        /// Uses full validation, and the result list is newest-first, so this returns the valid PGP
        /// certificate with the latest NotBefore, or null.
        /// </summary>
        public Certificate FindValidPgpCertificateByEmail(string email, DateTime effectiveDate)
        {
            return FindCertificatesByEmail(MailAddress.Create(email), CertificateValidationOptions.FullValidation, CertificateFindType.PGP, CertificateUseIntent.Unknown, effectiveDate)
                .FirstOrDefault();
        }

        public Certificate FindValidSmimeCertificateByEmail(string email, DateTime effectiveDate)
        {
            return FindCertificatesByEmail(MailAddress.Create(email), CertificateValidationOptions.FullValidation, CertificateFindType.SMime, CertificateUseIntent.Unknown, effectiveDate)
                .FirstOrDefault();
        }

        /// <summary>
        /// A signing intent requires a private key and skips the address-book store; the newest
        /// acceptable S/MIME certificate wins.
        /// </summary>
        public Certificate FindValidSigningSMimeCertificate(MailAddress address, DateTime effectiveDate, CertificateValidationOptions validationOptions)
        {
            return FindCertificatesByEmail(address, validationOptions, CertificateFindType.SMime, CertificateUseIntent.Signing, effectiveDate)
                .FirstOrDefault();
        }

        /// <summary>
        /// Unlike the single-result variants, these return every accepted certificate of either
        /// type, newest first.
        /// </summary>
        public IEnumerable<Certificate> FindValidSigningCertificates(MailAddress address, DateTime effectiveDate, CertificateValidationOptions validationOptions)
        {
            return FindCertificatesByEmail(address, validationOptions, CertificateFindType.Both, CertificateUseIntent.Signing, effectiveDate);
        }

        public IEnumerable<Certificate> FindValidEncryptionCertificates(MailAddress address, DateTime effectiveDate, CertificateValidationOptions validationOptions)
        {
            return FindCertificatesByEmail(address, validationOptions, CertificateFindType.Both, CertificateUseIntent.Encryption, effectiveDate);
        }

        public IEnumerable<Certificate> FindUploadedAndUnverifiedCertificates()
        {
            return certificateItemStore.Find(new QueryDefinition(new UploadedUnverifiedQuery()));
        }

        /// <summary>
        /// Checks encryption suitability before signing; an intent with both flags must pass both,
        /// and the first failing reason is returned. An intent with neither flag is always
        /// Accepted.
        /// </summary>
        public CertificateRejectReason IsSuitableForIntent(Certificate certificate, CertificateUseIntent intent, CertificateValidationOptions validationOptions)
        {
            if ((intent & CertificateUseIntent.Encryption) != 0)
            {
                CertificateRejectReason isForEncryption = IsForEncryption(certificate, validationOptions);
                Trace.WriteLineIf(SecurityTrace.TraceVerbose, $"SecurityManager.IsSuitableForIntent CertificateUseIntent.Encryption {isForEncryption}");
                
                if (isForEncryption != CertificateRejectReason.Accepted)
                    return isForEncryption;
            }

            if ((intent & CertificateUseIntent.Signing) != 0)
            {
                CertificateRejectReason isForSigning = IsForSigning(certificate, validationOptions);
                Trace.WriteLineIf(SecurityTrace.TraceVerbose, $"SecurityManager.IsSuitableForIntent CertificateUseIntent.Signing {isForSigning}");

                if (isForSigning != CertificateRejectReason.Accepted)
                    return isForSigning;
            }

            return CertificateRejectReason.Accepted;
        }

        /// <summary>
        /// Any CertificateFindType value other than PGP, SMime or Both throws instead of matching.
        /// </summary>
        private bool IsCorrectType(Certificate cert, CertificateFindType findType)
        {
            if (findType == CertificateFindType.PGP)
                return cert.IsPgpCertificate;

            if (findType == CertificateFindType.SMime)
                return !cert.IsPgpCertificate;

            if (findType == CertificateFindType.Both)
                return true;

            throw new NotSupportedException($"Behavior of {findType} from {nameof(CertificateFindType)} is not implemented");
        }

        /// <summary>
        /// Every certificate needs a private key for signing, and PGP certificates also need a
        /// signing key. Only at a validation level other than No or Fast is the PGP secret signing
        /// key actually extracted, and its failure reason is passed through.
        /// </summary>
        private CertificateRejectReason IsForSigning(Certificate cert, CertificateValidationOptions validationOptions)
        {
            bool fastOrNoValidation = validationOptions == CertificateValidationOptions.NoValidation || validationOptions == CertificateValidationOptions.FastValidation;

            if (!cert.HasPrivateKey)
                return CertificateRejectReason.PrivateKeyMissingForSigning;
            if (cert.IsPgpCertificate && !cert.HasPgpSigningKey)
                return CertificateRejectReason.PrivateKeyMissingForSigning;
            if (cert.IsPgpCertificate && !fastOrNoValidation && !cert.TryGetPgpSecretSigningKey(out _, out var rejectReason))
                return rejectReason;

            return CertificateRejectReason.Accepted;
        }

        /// <summary>
        /// Non-PGP certificates are always accepted here; PGP certificates at a validation level
        /// other than No or Fast must yield a public encryption key.
        /// </summary>
        private CertificateRejectReason IsForEncryption(Certificate cert, CertificateValidationOptions validationOptions)
        {
            bool fastOrNoValidation = validationOptions == CertificateValidationOptions.NoValidation || validationOptions == CertificateValidationOptions.FastValidation;

            if (cert.IsPgpCertificate && !fastOrNoValidation && !cert.TryGetPgpPublicEncryptionKey(out _, out var rejectReason))
                return rejectReason;

            return CertificateRejectReason.Accepted;
        }

        /// <summary>
        /// Maps the validation level to the work done: Full runs cert.Validate for effectiveDate,
        /// passing this manager; Fast checks only expiry against effectiveDate and reports
        /// CertificateExpired on failure; None always reports NoError. Any other level throws
        /// NotSupportedException.
        /// </summary>
        private ValidationError IsCertificateValid(Certificate cert, CertificateValidationOptions options, DateTime effectiveDate)
        {
            ValidationError ret;

            if (options == CertificateValidationOptions.FullValidation)
                ret = cert.Validate(effectiveDate, this, null);
            else if (options == CertificateValidationOptions.FastValidation)
                ret = new ValidationError(cert, cert.ValidateExpiration(effectiveDate) ? ValidationErrorType.NoError : ValidationErrorType.CertificateExpired);
            else if (options == CertificateValidationOptions.NoValidation)
                ret = new ValidationError(cert, ValidationErrorType.NoError);
            else
                throw new NotSupportedException($"Behavior of {options} from {nameof(CertificateValidationOptions)} is not implemented");

            Trace.WriteLineIf(SecurityTrace.TraceVerbose, $"SecurityManager.IsCertificateValid {ret}");
            return ret;
        }

        /// <summary>
        /// Copies the certificate repository into targetDataStore through the backup tool, which
        /// receives the cancellation token and the progress callback.
        /// </summary>
        public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
        }


        /// <summary>
        /// Size as reported by the backup tool, which covers only the certificate repository.
        /// </summary>
        public long TotalSize => backupTool.TotalSize;
    }
}
