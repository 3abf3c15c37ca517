using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Formats.Asn1;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Bcpg.OpenPgp;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.HtmlConversion;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Security.Asn1;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Certificate;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Certificate.Query;
using RenriVel.Storage.Data;
using RenriVel.Streams;

namespace RenriVel.Security
{
    /// <summary>
    /// Combines the application's own certificate repository with the current user's personal and
    /// address book system stores and an extra source, and checks candidates for intent and
    /// validity.
    /// </summary>
    public class SecurityManager : IDisposable, ILiveBackupCapable
    {
        public event EventHandler? CertificatesUpdated;

        private readonly CertificateItemStore certificateItemStore;
        private readonly ICertificateSource additionalSource;
        /// <summary>
        /// Keyed by store and thumbprint so the same system certificate maps to one converted
        /// Certificate while something still holds it; weak references let unused entries be
        /// collected, but the keys themselves are never removed.
        /// </summary>
        private readonly Dictionary<(X509Store Store, string Thumbprint), WeakReference> systemCertificatesCache = new();
        private readonly IRepository<ICertificateRepositoryItem> certificateRepository;
        private readonly RenriVel.Storage.Security.Data.DbSecurityProfileRepository securityProfileRepository;
        private readonly X509Store? myStore;
        private readonly X509Store? otherStore;
        private readonly RepositoryBackupTool backupTool;

        public SecurityManager(DataStore dataStore, ICertificateSource additionalSource, IMasterPasswordManager masterPasswordManager, bool allowSystemStore = true)
        {
            certificateRepository = new DbCertificateRepository(dataStore, String.Empty);
            certificateRepository.AddedItems += CertificateRepository_AddedItems;
            certificateRepository.RemovedItems += CertificateRepository_RemovedItems;
            certificateRepository.ModifiedItems += CertificateRepository_ModifiedItems;
            certificateItemStore = new CertificateItemStore(certificateRepository);
            securityProfileRepository = new RenriVel.Storage.Security.Data.DbSecurityProfileRepository(dataStore, String.Empty);
            backupTool = new RepositoryBackupTool(new IBackupCapableRepository[] { certificateRepository, securityProfileRepository });

            // Stored passwords are encrypted with the master password, so they must be
            // re-encrypted when it changes or they can no longer be decrypted.
            masterPasswordManager.MasterPasswordChanged += masterPasswordChanged;

            if (allowSystemStore)
            {
                try
                {
                    // Default store is the current user's personal store; OpenExistingOnly avoids
                    // creating stores that are absent.
                    myStore = new X509Store();
                    myStore.Open(OpenFlags.OpenExistingOnly);
                    otherStore = new X509Store(StoreName.AddressBook);
                    // When opening throws, the stores that failed stay null or unopened and
                    // lookups skip those system stores. If only the address book fails, myStore is
                    // already assigned and stays in use.
                    otherStore.Open(OpenFlags.OpenExistingOnly);
                }
                catch (CryptographicException)
                {
                    // Access to physical store is denied for some reason
                }
                catch (InvalidProgramException)
                {
                    // The X509 store has been disposed, on OSX Mono.
                }
            }

            this.additionalSource = additionalSource;
        }

        private void masterPasswordChanged(MasterPasswordChangedEventArgs args)
        {
            // Covers only certificates in the local store; system store certificates keep no
            // encrypted password here.
            foreach (var certificate in AllCertificates.Where(c => !string.IsNullOrEmpty(c.EncryptedPassword)))
            {
                // Assigning the property writes back through the certificate item; empty or null
                // passwords are left as they are.
                certificate.EncryptedPassword = args.Reencrypt(certificate.EncryptedPassword!);
            }
        }

        #region IDisposable

        public void Dispose()
        {
            // The repository is disposed first, then the stores are closed; the master password
            // handler stays subscribed to the manager.
            certificateRepository.Dispose();
            securityProfileRepository.Dispose();
            otherStore?.Close();
            myStore?.Close();
        }

        #endregion

        public IRepository<ICertificateRepositoryItem> CertificateRepository => certificateRepository;

        public X509Certificate2? TestRootCertificate { get; set; }

        /// <summary>
        /// Any change in the local repository, whether added, removed or modified, raises the same
        /// single event without details.
        /// </summary>
        private void CertificateRepository_ModifiedItems(object? sender, ItemPropertyChangedEventArgs<ICertificateRepositoryItem> e)
        {
            CertificatesUpdated?.Invoke(this, EventArgs.Empty);
        }

        private void CertificateRepository_RemovedItems(object? sender, ItemEventArgs<ICertificateRepositoryItem> e)
        {
            CertificatesUpdated?.Invoke(this, EventArgs.Empty);
        }

        private void CertificateRepository_AddedItems(object? sender, ItemEventArgs<ICertificateRepositoryItem> e)
        {
            CertificatesUpdated?.Invoke(this, EventArgs.Empty);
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
        /// The stored security profiles.
        /// </summary>
        public IEnumerable<SecurityProfile> AllSecurityProfiles =>
            securityProfileRepository.Find(null).Select(item => new SecurityProfile(securityProfileRepository, item)).ToList();

        /// <summary>
        /// Stores a new security profile; from then on its changes are written to the store.
        /// </summary>
        public void AddSecurityProfile(SecurityProfile profile)
        {
            foreach (var added in securityProfileRepository.Add(null, new[] { profile.DataObject }))
            {
                profile.repository = securityProfileRepository;
                profile.DataObject = added;
                return;
            }
        }

        public void RemoveSecurityProfile(SecurityProfile profile)
        {
            securityProfileRepository.Remove(null, new[] { profile.DataObject });
        }

        /// <summary>
        /// Drops the cached system certificates, so nothing held from an opened certificate's
        /// details keeps the store's files open.
        /// </summary>
        public void CleanUpUnusedReferences()
        {
            lock (systemCertificatesCache)
            {
                systemCertificatesCache.Clear();
            }
        }

        public IEnumerable<Certificate> AllCertificates
        {
            get
            {
                foreach (var cert in certificateItemStore)
                    yield return cert;
            }
        }

        /// <summary>
        /// Unlike AllCertificates, this goes through the store's query path with no filter.
        /// </summary>
        public IEnumerable<Certificate> LocalCertificates => certificateItemStore.Find(null);

        public IEnumerable<Certificate> PersonalCertificates =>
            certificateItemStore.Find(CertificateItemStore.QueryPersonalCertificates);

        public IEnumerable<Certificate> OtherCertificates =>
            certificateItemStore.Find(CertificateItemStore.QueryOtherCertificates);

        public IEnumerable<Certificate> SmimeCertificates =>
            certificateItemStore.Find(CertificateItemStore.QuerySmimeCertificates);

        public IEnumerable<Certificate> PgpCertificates =>
            certificateItemStore.Find(CertificateItemStore.QueryPgpCertificates);

        /// <summary>
        /// Empty when system store access was disabled or failed to open.
        /// </summary>
        public IEnumerable<Certificate> SystemPersonalCertificates =>
            myStore != null ? GetSystemCertificates(myStore, GetCertificatesSafe(myStore)) : Enumerable.Empty<Certificate>();

        private static CertificateUseIntent? ReadIntentsFromExtensions(X509ExtensionCollection extensions)
        {
            CertificateUseIntent? ownerIntents = null;
            CertificateUseIntent? allowedIntents = null;
            CertificateUseIntent? allowedIntentsOld = null;

            foreach (var extension in extensions)
            {
                if (extension is X509EnhancedKeyUsageExtension euKeyUse)
                {
                    ownerIntents = CertificateUseIntent.Unknown;
                    foreach (var euUse in euKeyUse.EnhancedKeyUsages)
                    {
                        // OpenSSL calls this "id-kp-emailProtection"
                        // https://oidref.com/1.3.6.1.5.5.7.3.4
                        if (euUse.Value == "1.3.6.1.5.5.7.3.4")
                        {
                            ownerIntents = CertificateUseIntent.Signing | CertificateUseIntent.Encryption;
                            break;
                        }
                    }
                }
                else if (extension is X509KeyUsageExtension keyUse)
                {
                    allowedIntents = CertificateUseIntent.Unknown;
                    // Only DataEncipherment is checked here; a certificate with KeyEncipherment
                    // alone gets no Encryption flag from this extension.
                    if ((keyUse.KeyUsages & X509KeyUsageFlags.DataEncipherment) != 0)
                    {
                        allowedIntents |= CertificateUseIntent.Encryption;
                    }
                    if ((keyUse.KeyUsages & (X509KeyUsageFlags.NonRepudiation | X509KeyUsageFlags.DigitalSignature)) != 0)
                    {
                        allowedIntents |= CertificateUseIntent.Signing;
                    }
                }
                else if (extension.Oid?.Value == "2.16.840.1.113730.1.1") // Netscape certificate type
                {
                    allowedIntentsOld = CertificateUseIntent.Unknown;
                    // Decodes the raw extension value as a DER BIT STRING into the named flags;
                    // malformed data throws out of this method.
                    var type = AsnDecoder.ReadNamedBitListValue<NetscapeCertificateType>(extension.RawData,
                            AsnEncodingRules.DER,
                            out _);
                    if ((type & NetscapeCertificateType.Email) != 0)
                    {
                        allowedIntentsOld = CertificateUseIntent.Signing | CertificateUseIntent.Encryption;
                    }
                }
            }

            // Null means the certificate carries none of the three usage extensions, and callers
            // then treat it as unrestricted.
            if (ownerIntents != null || allowedIntents != null || allowedIntentsOld != null)
            {
                // Extended key usage decides first: when it is present, the result is
                // Signing|Encryption only if email protection is listed, otherwise Unknown, and
                // key usage bits are never consulted. Without it, key usage and then the Netscape
                // type apply, with Unknown masked off. When an extension exists but sets no usable
                // bit, the nullable masks still give a value, so no usage results.
                var atLeastOneMatchingUsage = ownerIntents ??
                                              (allowedIntents & ~CertificateUseIntent.Unknown) ??
                                              (allowedIntentsOld & ~CertificateUseIntent.Unknown) ??
                                              ~CertificateUseIntent.Unknown;
                return atLeastOneMatchingUsage;
            }

            return null;
        }

        private static bool CertificateIsRestrictedByKeyUsageFor(X509Certificate2? cert, CertificateUseIntent intent)
        {
            if (cert != null)
            {
                if (ReadIntentsFromExtensions(cert.Extensions) is { } ownerIntents)
                    return !ownerIntents.HasFlag(intent);
            }
            return false;
        }

        private X509Certificate2Collection GetCertificatesSafe(X509Store store)
        {
            try
            {
                return store.Certificates;
            }
            catch (CryptographicException e)
            {
                Trace.WriteLineIf(TraceSwitches.SecurityTrace.TraceVerbose, $"SecurityManager.GetCertificatesSafe failed with exception: {e}");
                // An unreadable store is treated as empty so lookups continue with the other
                // sources.
                return new X509Certificate2Collection();
            }
        }

        private IEnumerable<Certificate> GetSystemCertificates(X509Store store, X509Certificate2Collection collection)
        {
            foreach (var systemCert in collection)
            {
                // First lookup is unlocked as a fast path; the check is repeated under the lock so
                // two threads do not both convert the same certificate.
                if (!systemCertificatesCache.TryGetValue((store, systemCert.Thumbprint),
                        out WeakReference? reference)
                    || !reference.IsAlive)
                {
                    // The dictionary is also read outside this lock, so writes elsewhere must take
                    // this same lock.
                    lock (systemCertificatesCache)
                    {
                        if (!systemCertificatesCache.TryGetValue((store, systemCert.Thumbprint),
                                out reference)
                            || !reference.IsAlive)
                        {
                            var cert = Certificate.FromSystemX509(systemCert);
                            reference = new WeakReference(cert);
                            systemCertificatesCache[(store, systemCert.Thumbprint)] = reference;
                        }
                    }
                }

                // Reference is read again here, so the target can have been collected between the
                // IsAlive check and this read, giving null; keep this in mind when changing the
                // cache to hold strong references or not.
                yield return (Certificate) reference.Target!;
            }
        }

        public IEnumerable<Certificate> FindCertificateByIssuerAndSerial(string issuerName, string serialNumber)
        {
            foreach (var cert in certificateItemStore.FindCertificatesByIssuerSerial(issuerName, serialNumber))
            {
                yield return cert;
            }

            if (otherStore != null)
            {
                // Issuer and serial are matched in both system stores, with no filter on intent,
                // and local results come first.
                var oResult = GetCertificatesSafe(otherStore)
                    .Find(X509FindType.FindByIssuerDistinguishedName, issuerName, false)
                    .Find(X509FindType.FindBySerialNumber, serialNumber, false);

                foreach (var cert in GetSystemCertificates(otherStore, oResult))
                {
                    yield return cert;
                }
            }

            if (myStore != null)
            {
                var oResult = GetCertificatesSafe(myStore)
                    .Find(X509FindType.FindByIssuerDistinguishedName, issuerName, false)
                    .Find(X509FindType.FindBySerialNumber, serialNumber, false);

                foreach (var cert in GetSystemCertificates(myStore, oResult))
                {
                    yield return cert;
                }
            }
        }

        /// <summary>
        /// Find a smime or pgp certificate by its thumbprint.
        /// </summary>
        /// <param name="thumbprint">Case insensitive thumbprint of the certificate</param>
        /// <param name="validationOptions">How to validate the certificate</param>
        /// <param name="intent">What intent the certificate is expected to have</param>
        /// <param name="effectiveDate">What point in time to check the validity of the certificate against</param>
        /// <param name="certificate">The certificate or null</param>
        /// <returns>True if the certificate was found, else false</returns>
        public bool TryFindValidCertificateByThumbprint(string thumbprint, CertificateValidationOptions validationOptions, CertificateUseIntent intent, DateTime effectiveDate, [NotNullWhen(true)] out Certificate? certificate)
        {
            // Rejected candidates are discarded here; callers needing the reason use
            // TryFindCertificateByThumbprint.
            certificate = FindCertificateByThumbprint(thumbprint, validationOptions, intent, mustContainPrivateKey: false, effectiveDate, out _);
            return certificate != null;
        }

        /// <summary>
        /// Find a smime or pgp certificate by its thumbprint.
        /// </summary>
        /// <param name="thumbprint">Case insensitive thumbprint of the certificate</param>
        /// <param name="validationOptions">How to validate the certificate</param>
        /// <param name="intent">What intent the certificate is expected to have</param>
        /// <param name="mustContainPrivateKey">true if a certificate without secret keys should be rejected, false otherwise</param>
        /// <param name="effectiveDate">What point in time to check the validity of the certificate against</param>
        /// <param name="certificate">The certificate or null</param>
        /// <returns>True if the certificate was found, else false</returns>
        public bool TryFindValidCertificateByThumbprint(string thumbprint, CertificateValidationOptions validationOptions, CertificateUseIntent intent, bool mustContainPrivateKey, DateTime effectiveDate, [NotNullWhen(true)] out Certificate? certificate)
        {
            certificate = FindCertificateByThumbprint(thumbprint, validationOptions, intent, mustContainPrivateKey, effectiveDate, out _);
            return certificate != null;
        }

        /// <summary>
        /// Find a smime or pgp certificate by its thumbprint.
        /// </summary>
        /// <param name="thumbprint">Case insensitive thumbprint of the certificate</param>
        /// <param name="validationOptions">How to validate the certificate</param>
        /// <param name="intent">What intent the certificate is expected to have</param>
        /// <param name="mustContainPrivateKey">true if a certificate without secret keys should be rejected, false otherwise</param>
        /// <param name="effectiveDate">What point in time to check the validity of the certificate against</param>
        /// <param name="rejectedCandidate">A candidate certificate was found but was rejected. use this certificate instead of an S/MIME decrypted certificate</param>
        /// <returns>The certificate or null</returns>
        public Certificate? FindCertificateByThumbprint(string thumbprint,
            CertificateValidationOptions validationOptions, CertificateUseIntent intent,
            bool mustContainPrivateKey, DateTime effectiveDate, out FoundCertificate? rejectedCandidate)
        {
            rejectedCandidate = null;
            var candidates = certificateItemStore.FindCertificatesByThumbprint(thumbprint)
                .Select(certificate =>
                {
                    if (TraceSwitches.SecurityTrace.TraceVerbose)
                        Trace.WriteLine($"SecurityManager.FindCertificateByThumbprint: Local store yielded {certificate.Subject}");
                    return certificate;
                });
            if (myStore != null)
            {
                // Find with validOnly false returns expired or untrusted certificates too;
                // validity is judged later by IsCertificateValid against effectiveDate.
                candidates = candidates.Concat(GetSystemCertificates(myStore, GetCertificatesSafe(myStore).Find(X509FindType.FindByThumbprint, thumbprint, false))
                    .Select(certificate =>
                    {
                        if (TraceSwitches.SecurityTrace.TraceVerbose)
                            Trace.WriteLine($"SecurityManager.FindCertificateByThumbprint: Windows' Personal certificates store yielded {certificate.Subject}");
                        return certificate;
                    }));
            }
            // Don't use the Addressbook store when we're looking for a signing certificate
            bool findSigning = (intent & CertificateUseIntent.Signing) != 0;
            if (otherStore != null && !findSigning)
            {
                candidates = candidates.Concat(GetSystemCertificates(otherStore, GetCertificatesSafe(otherStore).Find(X509FindType.FindByThumbprint, thumbprint, false))
                    .Select(certificate =>
                    {
                        if (TraceSwitches.SecurityTrace.TraceVerbose)
                            Trace.WriteLine($"SecurityManager.FindCertificateByThumbprint: Other Windows store yielded {certificate.Subject}");
                        return certificate;
                    }));
            }

            FoundCertificate? firstCandidate = null;
            FoundCertificate? firstExpiredCandidate = null;

            // Candidates come in order: local store, personal system store, then address book
            // store. The first one that passes all checks wins, and later ones are not enumerated.
            foreach (var candidate in candidates)
            {
                CertificateRejectReason rejectReason;
                if ((rejectReason = IsSuitableForIntent(candidate, intent, validationOptions)) != CertificateRejectReason.Accepted)
                {
                    // Each rejection overwrites the earlier one, so despite the name this keeps
                    // the last candidate rejected for intent or missing key.
                    firstCandidate = new FoundCertificate(candidate, rejectReason, ValidationErrorType.NoError);
                }
                else if (mustContainPrivateKey && !candidate.HasPrivateKey)
                {
                    Trace.WriteLineIf(TraceSwitches.SecurityTrace.TraceVerbose, "SecurityManager.FindCertificateByThumbprint: Certificate does not contain required private key");
                    firstCandidate = new FoundCertificate(candidate, CertificateRejectReason.NoPrivateKey, ValidationErrorType.NoError);
                }
                else
                {
                    var isValid = IsCertificateValid(candidate, validationOptions, effectiveDate);
                    if (isValid.Error != ValidationErrorType.NoError)
                    {
                        firstExpiredCandidate = new FoundCertificate(isValid);
                    }
                    else
                    {
                        return candidate;
                    }
                }
            }

            // A candidate that passed intent and key checks but failed validation is reported in
            // preference to one rejected earlier in the checks.
            rejectedCandidate = firstExpiredCandidate ?? firstCandidate;
            return null;
        }

        /// <summary>
        /// Find a smime or pgp certificate by its thumbprint.
        /// </summary>
        /// <param name="thumbprint">Case insensitive thumbprint of the certificate</param>
        /// <param name="validationOptions">How to validate the certificate</param>
        /// <param name="intent">What intent the certificate is expected to have</param>
        /// <param name="effectiveDate">What point in time to check the validity of the certificate against</param>
        /// <param name="certificate">The certificate or null</param>
        /// <returns>True if the certificate was found, else false</returns>
        public bool TryFindCertificateByThumbprint(string thumbprint, CertificateValidationOptions validationOptions,
            CertificateUseIntent intent, DateTime effectiveDate, [NotNullWhen(true)] out FoundCertificate? certificate)
        {
            var validCertificate = FindCertificateByThumbprint(thumbprint, validationOptions, intent,
                mustContainPrivateKey: false, effectiveDate, out var failedCertificate);
            // Returns true even for a rejected certificate; check IsAccepted or the reject reason
            // on the result.
            certificate = validCertificate != null ? new FoundCertificate(validCertificate, CertificateRejectReason.Accepted, ValidationErrorType.NoError) : failedCertificate;
            return certificate != null;
        }

        /// <summary>
        /// Find a smime or pgp certificate by its thumbprint.
        /// </summary>
        /// <param name="thumbprint">Case insensitive thumbprint of the certificate</param>
        /// <param name="validationOptions">How to validate the certificate</param>
        /// <param name="intent">What intent the certificate is expected to have</param>
        /// <param name="mustContainPrivateKey">true if a certificate without secret keys should be rejected, false otherwise</param>
        /// <param name="effectiveDate">What point in time to check the validity of the certificate against</param>
        /// <param name="certificate">The certificate or null</param>
        /// <returns>True if the certificate was found, else false</returns>
        public bool TryFindCertificateByThumbprint(string thumbprint, CertificateValidationOptions validationOptions,
            CertificateUseIntent intent, bool mustContainPrivateKey, DateTime effectiveDate, [NotNullWhen(true)] out FoundCertificate? certificate)
        {
            var validCertificate = FindCertificateByThumbprint(thumbprint, validationOptions, intent,
                mustContainPrivateKey, effectiveDate, out var failedCertificate);
            certificate = validCertificate != null ? new FoundCertificate(validCertificate, CertificateRejectReason.Accepted, ValidationErrorType.NoError) : failedCertificate;
            return certificate != null;
        }

        /// <summary>
        /// Find a pgp certificate by its long key id.
        /// </summary>
        /// <param name="keyId">Search for the key that has this key id </param>
        /// <returns>the pgp certificate or null</returns>
        public Certificate? FindPgpCertificateByKeyId(long keyId, PgpCertificateFindOptions options = PgpCertificateFindOptions.Any)
        {
            // PGP key ids are stored as serial numbers in uppercase hex without padding, so the
            // lookup must format the same way, e.g. 0x1A2B gives "1A2B".
            foreach (var cert in certificateItemStore.FindCertificatesBySerialNumber(keyId.ToString("X"))
                .Where(c => c.IsPgpCertificate))
            {
                if (options == PgpCertificateFindOptions.WithPublicKeyList && cert.PgpPublicKeyList == null)
                    continue;
                // Any, the default, still requires a secret key list; only WithPublicKeyList
                // accepts public-only keys, provided a public key list exists.
                if (options == PgpCertificateFindOptions.Any && cert.PgpSecretKeyList == null)
                    continue;
                return cert;
            }
            return null;
        }

        /// <summary>
        /// Find all S/MIME certificates that can be used for encryption or signing that matches the specified email.
        /// </summary>
        /// <param name="address">The email address to find a certificate for</param>
        /// <param name="validationOptions"></param>
        /// <param name="findType">Only find certificates of this type</param>
        /// <param name="intent">Only find certificates intended for this purpose</param>
        /// <param name="effectiveDate">What point in time should it use when validating the validity of the certificate.</param>
        /// <param name="findFirstOnly">return a single match as fast as possible</param>
        /// <returns>A list of found certificates. Empty if none was found.</returns>
        public IEnumerable<Certificate> FindCertificatesByEmail(MailAddress address,
            CertificateValidationOptions validationOptions, CertificateFindType findType, CertificateUseIntent intent,
            DateTime effectiveDate, bool findFirstOnly = false)
            => FindCertificatesByEmail(address, validationOptions, findType, intent, effectiveDate, out _, findFirstOnly);

        /// <summary>
        /// Find the first suitable S/MIME certificate that can be used for encryption or signing that matches the specified email, and return a certificate that
        /// indicates whether the certificate is valid.
        /// </summary>
        /// <param name="address">The email address to find a certificate for</param>
        /// <param name="validationOptions"></param>
        /// <param name="findType">Only find certificates of this type</param>
        /// <param name="intent">Only find certificates intended for this purpose</param>
        /// <param name="effectiveDate">What point in time should it use when validating the validity of the certificate.</param>
        /// <returns>The certificate found and whether it is valid or InvalidCertificate on other errors</returns>
        public FoundCertificate? TryFindCertificateByEmail(MailAddress address,
            CertificateValidationOptions validationOptions, CertificateFindType findType, CertificateUseIntent intent,
            DateTime effectiveDate)
        {
            var validCertificate = FindCertificatesByEmail(address, validationOptions, findType, intent,
                effectiveDate, out var failedCertificate, findFirstOnly: false).FirstOrDefault();
            // Null only when nothing was found at all for the address.
            return validCertificate != null ? new FoundCertificate(validCertificate, CertificateRejectReason.Accepted, ValidationErrorType.NoError) : failedCertificate;
        }

        /// <summary>
        /// Find the first suitable S/MIME certificate that can be used for encryption or signing that matches the specified email, and return a certificate that
        /// indicates whether the certificate is valid.
        /// </summary>
        /// <param name="address">The email address to find a certificate for</param>
        /// <param name="validationOptions">How the certificate should be validated</param>
        /// <param name="findType">Only find certificates of this type</param>
        /// <param name="intent">Only find certificates intended for this purpose</param>
        /// <param name="effectiveDate">What point in time should it use when validating the validity of the certificate.</param>
        /// <returns>All certificate found and whether it is valid or InvalidCertificate on other errors</returns>
        public IEnumerable<FoundCertificate> TryFindCertificatesByEmail(MailAddress address,
            CertificateValidationOptions validationOptions, CertificateFindType findType, CertificateUseIntent intent,
            DateTime effectiveDate)
        {
            var validCertificate = FindCertificatesByEmail(address, validationOptions, findType, intent,
                effectiveDate, out var failedCertificate, findFirstOnly: false);
            // Any enumerates the ordered result and the Select below enumerates it again; both
            // run over the list already built, not a new search.
            if (!validCertificate.Any())
                return failedCertificate != null ? [failedCertificate] : Enumerable.Empty<FoundCertificate>();
            return validCertificate.Select(c => new FoundCertificate(c, CertificateRejectReason.Accepted, ValidationErrorType.NoError));
        }

        /// <summary>
        /// Find all S/MIME certificates that can be used for encryption or signing that matches the specified email.
        /// </summary>
        /// <param name="address">The email address to find a certificate for</param>
        /// <param name="validationOptions"></param>
        /// <param name="findType">Only find certificates of this type</param>
        /// <param name="intent">Only find certificates intended for this purpose</param>
        /// <param name="effectiveDate">What point in time should it use when validating the validity of the certificate.</param>
        /// <param name="rejectedCandidate">A candidate certificate was found but was rejected. use this certificate instead of an S/MIME decrypted certificate</param>
        /// <param name="findFirstOnly">return a single match as fast as possible</param>
        /// <param name="personalOnly">only accept personal certificates (defaults to true for signing, false for encrypting)</param>
        /// <returns>A list of found certificates. Empty if none was found.</returns>
        public IEnumerable<Certificate> FindCertificatesByEmail(MailAddress address,
            CertificateValidationOptions validationOptions, CertificateFindType findType, CertificateUseIntent intent,
            DateTime effectiveDate, out FoundCertificate? rejectedCandidate, bool findFirstOnly = false, bool? personalOnly = null)
        {
            if (address == MailAddress.Invalid)
            {
                rejectedCandidate = null;
                return Enumerable.Empty<Certificate>();
            }
            var list = new List<Certificate>();
            var list2 = new List<FoundCertificate>();
            // Signing defaults to personal certificates only, since it needs a private key;
            // encryption-only searches also take contacts' certificates unless the caller
            // overrides this.
            var personal = personalOnly ?? (intent & CertificateUseIntent.Signing) != 0;
            foreach (var cert in FindCertificatesByEmailInternal(address.Address, personal))
            {
                if (!IsCorrectType(cert, findType))
                    continue;

                CertificateRejectReason rejectReason;
                if ((rejectReason = IsSuitableForIntent(cert, intent, validationOptions, effectiveDate)) != CertificateRejectReason.Accepted)
                {
                    list2.Add(new FoundCertificate(cert, rejectReason, ValidationErrorType.NoError));
                    continue;
                }

                // S/MIME entries without a parsed X509 certificate cannot be validated and are
                // reported as invalid, not skipped silently.
                if (!cert.IsPgpCertificate && cert.X509Certificate == null)
                {
                    list2.Add(new FoundCertificate(cert, CertificateRejectReason.ValidationFailed, ValidationErrorType.InvalidCertificate));
                    continue;
                }

                var certError = IsCertificateValid(cert, validationOptions, effectiveDate);
                if (certError.Error != ValidationErrorType.NoError)
                {
                    list2.Add(new FoundCertificate(certError));
                    continue;
                }

                list.Add(cert);
                // Stopping early leaves list2 partial, so rejectedCandidate reflects only
                // candidates seen before the first match.
                if (findFirstOnly)
                    break;
            }
            // This is the first rejection encountered, in search order, regardless of its reason.
            rejectedCandidate = list2.FirstOrDefault();
            // Newest issued first, so FirstOrDefault callers get the most recently issued valid
            // certificate.
            return list.OrderByDescending(c => c.NotBefore);
        }

        private IEnumerable<Certificate> FindCertificatesByEmailInternal(string email, bool personalOnly = false)
        {
            if (TraceSwitches.SecurityTrace.TraceVerbose)
                Trace.WriteLine($"SecurityManager.FindAllCertificatesByEmail: Searching for address {email}");
            foreach (var cert in certificateItemStore.FindCertificatesByEmail(email, personalOnly))
            {
                if (TraceSwitches.SecurityTrace.TraceVerbose)
                    Trace.WriteLine($"SecurityManager.FindAllCertificatesByEmail: Local store yielded {cert.Subject}");
                yield return cert;
            }

            IEnumerable<Certificate> system = Enumerable.Empty<Certificate>();

            if (myStore != null)
            {
                if (TraceSwitches.SecurityTrace.TraceVerbose)
                    Trace.WriteLine("SecurityManager.FindAllCertificatesByEmail #1");
                var searchResult = GetCertificatesSafe(myStore);
                system = GetSystemCertificates(myStore,
                            searchResult.Find(X509FindType.FindBySubjectName, email, false))
                    .Union(GetSystemCertificates(myStore,
                        searchResult.Find(X509FindType.FindByExtension, "2.5.29.17", false)));
            }

            if (otherStore != null && !personalOnly)
            {
                if (TraceSwitches.SecurityTrace.TraceVerbose)
                    Trace.WriteLine("SecurityManager.FindAllCertificatesByEmail #2");
                var findResult = GetCertificatesSafe(otherStore);
                system = GetSystemCertificates(otherStore,
                        findResult.Find(X509FindType.FindBySubjectName, email, false))
                    .Union(GetSystemCertificates(otherStore,
                        findResult.Find(X509FindType.FindByExtension, "2.5.29.17", false)))
                    .Union(system);
            }

            foreach (var cert in system)
            {
                if (TraceSwitches.SecurityTrace.TraceVerbose)
                    Trace.WriteLine($"SecurityManager.FindAllCertificatesByEmail: System store candidate {cert.Subject}");
                // Addresses are compared case-insensitively, so a subject name that only contains
                // the address as a substring does not match.
                if (cert.Emails.Any(e => e.Equals(email, StringComparison.InvariantCultureIgnoreCase)))
                {
                    if (TraceSwitches.SecurityTrace.TraceVerbose)
                        Trace.WriteLine($"SecurityManager.FindAllCertificatesByEmail: System store yielded {cert.Subject}");
                    yield return cert;
                }
            }

            // The additional source is searched only for non-personal lookups; it gives other
            // people's certificates.
            if (!personalOnly)
            {
                foreach (var cert in additionalSource.FindCertificatesByEmail(email))
                {
                    yield return cert;
                }
            }
        }

        public IEnumerable<Certificate> FindCertificatesBySubject(string subject)
        {
            return certificateItemStore.FindCertificatesBySubject(subject);
        }

        /// <summary>
        /// Find all S/MIME certificates that may be used when signing a message from the specified email.
        /// </summary>
        /// <param name="address">The email address of the sender of the message</param>
        /// <param name="effectiveDate">What point in time to use when validating the certificate</param>
        /// <param name="validationOptions"></param>
        /// <returns>A list of valid certificates</returns>
        public IEnumerable<Certificate> FindValidSigningCertificates(MailAddress address, DateTime effectiveDate, CertificateValidationOptions validationOptions, bool findFirstOnly)
        {
            return FindCertificatesByEmail(address, validationOptions, CertificateFindType.Both, CertificateUseIntent.Signing, effectiveDate, findFirstOnly);
        }

        /// <summary>
        /// Find all S/MIME certificates that can encrypt a message to the specified email.
        /// </summary>
        /// <param name="address">The email address of the recipient of the message</param>
        /// <param name="effectiveDate">What point in time to use when validating the certificate</param>
        /// <param name="validationOptions"></param>
        /// <returns>A list of valid certificates</returns>
        public IEnumerable<Certificate> FindValidEncryptionCertificates(MailAddress address, DateTime effectiveDate, CertificateValidationOptions validationOptions, bool findFirstOnly)
            => FindCertificatesByEmail(address, validationOptions, CertificateFindType.Both, CertificateUseIntent.Encryption, effectiveDate, out _, findFirstOnly, personalOnly: true);

        /// <summary>
        /// Find all certificates that has been uploaded but not verified.
        /// </summary>
        /// <returns>A list of unverified certificates</returns>
        public IEnumerable<Certificate> FindUploadedAndUnverifiedCertificates()
            => certificateItemStore.Find(new UploadedUnverifiedQuery());

        public bool HasCertificateByEmail(MailAddress mailAddress)
        {
            var cert = TryFindCertificateByEmail(mailAddress, CertificateValidationOptions.FastValidation,
                CertificateFindType.Both, CertificateUseIntent.Signing | CertificateUseIntent.Encryption,
                DateTime.UtcNow);
            // True only for an accepted certificate with a private key that allows both signing
            // and encryption, valid now.
            return cert?.Certificate?.HasPrivateKey == true && cert.IsAccepted;
        }

        public CertificateRejectReason IsSuitableForIntent(Certificate certificate, CertificateUseIntent intent, CertificateValidationOptions validationOptions, DateTime? effectiveDate = null)
        {
            // Encryption is checked before signing, so a certificate failing both reports the
            // encryption reason.
            if ((intent & CertificateUseIntent.Encryption) != 0)
            {
                var rejectReason = IsForEncryption(certificate, validationOptions, effectiveDate);
                Trace.WriteLineIf(TraceSwitches.SecurityTrace.TraceVerbose, $"SecurityManager.IsSuitableForIntent CertificateUseIntent.Encryption {rejectReason}");
                if (rejectReason != CertificateRejectReason.Accepted)
                    return rejectReason;
            }

            if ((intent & CertificateUseIntent.Signing) != 0)
            {
                var rejectReason = IsForSigning(certificate, validationOptions, effectiveDate);
                Trace.WriteLineIf(TraceSwitches.SecurityTrace.TraceVerbose, $"SecurityManager.IsSuitableForIntent CertificateUseIntent.Signing {rejectReason}");
                if (rejectReason != CertificateRejectReason.Accepted)
                    return rejectReason;
            }

            return CertificateRejectReason.Accepted;
        }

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
                    // New enum members must be added here or searches throw.
                    throw new NotSupportedException($"Behavior of {findType} from {nameof(CertificateFindType)} is not implemented");
            }
        }

        private CertificateRejectReason IsForSigning(Certificate cert, CertificateValidationOptions validationOptions, DateTime? effectiveDate = null)
        {
            // Fast and no validation skip the PGP subkey checks, which look at expiry against
            // effectiveDate, and keep only the cheap presence checks.
            var fast = validationOptions is CertificateValidationOptions.FastValidation or CertificateValidationOptions.NoValidation;
            // This check comes before the PGP checks, so a PGP certificate without secret keys is
            // always rejected for signing, even with NoValidation.
            if (!cert.HasPrivateKey)
                return CertificateRejectReason.PrivateKeyMissingForSigning;
            if (cert.IsPgpCertificate && !cert.HasPgpSigningKey)
                return CertificateRejectReason.PrivateKeyMissingForSigning;
            if (cert.IsPgpCertificate && !fast && !cert.TryGetPgpSecretSigningKey(effectiveDate ?? DateTime.UtcNow, out _, out var rejectReason))
                return rejectReason;
            if (CertificateIsRestrictedByKeyUsageFor(cert.X509Certificate, CertificateUseIntent.Signing))
                return CertificateRejectReason.RestrictedByKeyUsage;
            return CertificateRejectReason.Accepted;
        }

        private CertificateRejectReason IsForEncryption(Certificate cert, CertificateValidationOptions validationOptions, DateTime? effectiveDate = null)
        {
            var fast = validationOptions is CertificateValidationOptions.FastValidation or CertificateValidationOptions.NoValidation;
            if (cert.IsPgpCertificate && !fast && !cert.TryGetPgpPublicEncryptionKey(effectiveDate ?? DateTime.UtcNow, out _, out var rejectReason))
                return rejectReason;
            if (CertificateIsRestrictedByKeyUsageFor(cert.X509Certificate, CertificateUseIntent.Encryption))
                return CertificateRejectReason.RestrictedByKeyUsage;
            return CertificateRejectReason.Accepted;
        }

        private ValidationError IsCertificateValid(Certificate cert, CertificateValidationOptions options, DateTime effectiveDate)
        {
            // Fast validation checks only the validity period; chain and revocation checks run
            // only with normal validation.
            ValidationError validError = options switch
            {
                CertificateValidationOptions.FullValidation
                    => cert.Validate(effectiveDate, this),
                CertificateValidationOptions.FastValidation
                    => new ValidationError(cert,
                        cert.ValidateExpiration(effectiveDate)
                            ? ValidationErrorType.NoError
                            : ValidationErrorType.DateExpired),
                CertificateValidationOptions.NoValidation  // don't validate anything
                    => new ValidationError(cert, ValidationErrorType.NoError),
                _ => throw new NotSupportedException($"Behavior of {options} from {nameof(CertificateValidationOptions)} is not implemented")
            };
            if (TraceSwitches.SecurityTrace.TraceVerbose)
                Trace.WriteLine($"SecurityManager.IsCertificateValid {validError}");
            return validError;
        }

        public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
        }

        public long TotalSize => backupTool.TotalSize;
    }
}
