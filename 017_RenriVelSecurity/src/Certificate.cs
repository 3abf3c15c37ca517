/*
 * Wraps one stored certificate record, either an S/MIME X.509 certificate or an OpenPGP key ring,
 * and reads most of its properties straight from the repository item's fields and flags. The two
 * private constructors build a fresh item from already parsed data, deriving flags, addresses,
 * serial numbers or key ids, the validity window and the serialized bytes. The public constructor
 * wraps an existing item and parses nothing until X509Certificate or a PGP key list is read; Parse
 * then picks the format by the stored PGP flag. Setters for flags, password and upload state
 * change the item and then call repository.ModifyItem with a field name when a repository is set.
 * Validation, key selection and armored export work on the lazily parsed keys.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Bcpg.Sig;

using RenriVel.Storage.Certificate;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Security
{
    /// <summary>
    /// A certificate of the security manager: an S/MIME X.509 certificate or an OpenPGP key ring
    /// (public, or secret with its public keys), with the trust flags, e-mail addresses and
    /// key-server upload state kept in its repository item.
    /// </summary>
    public class Certificate
    {
        /// <summary>Storage flags used to load PKCS #12 (PFX) data holding private keys.</summary>
        public const X509KeyStorageFlags CERTIFICATE_FLAGS = X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.UserKeySet;

        /// <summary>
        /// The private constructors never assign this, so it is null for certificates built from
        /// X.509 or PGP data; every write uses repository?. and then skips persisting.
        /// </summary>
        internal IRepository<ICertificateRepositoryItem> repository;
        /// <summary>
        /// Holds every persisted field; the read-only properties below go here rather than to the
        /// parsed certificate or keys.
        /// </summary>
        internal ICertificateRepositoryItem dataObject;

        private X509Certificate2? x509Certificate;
        private List<PgpPublicKey>? pgpPublicKeyList;
        private List<PgpSecretKey>? pgpSecretKeyList;
        /// <summary>
        /// Set before a parse is tried, so an empty or failing parse is not repeated; the private
        /// constructors set it because they fill the cache themselves.
        /// </summary>
        private bool parsed;

        /// <summary>
        /// Wraps an existing repository item; no certificate data is parsed here.
        /// </summary>
        public Certificate(IRepository<ICertificateRepositoryItem> repository, ICertificateRepositoryItem dataObject)
        {
            this.repository = repository;
            this.dataObject = dataObject;
        }

        /// <summary>
        /// The item built here gets no Trusted or Revoked flag and a null encrypted password; the
        /// caller stores it if needed.
        /// </summary>
        private Certificate(X509Certificate2 certificate, bool isReferenced)
        {
            x509Certificate = certificate;
            parsed = true;
            IsReferenced = isReferenced;

            // Only the CA answer is kept; CanSignCertificates recomputes the signing answer from
            // the parsed certificate on each read.
            GetIsCACanSignCertificatesInfo(certificate, out bool isCA, out bool _);
            var flags = (CertificateObjectFlags)0;
            var emails = GetX509Emails(certificate).ToList();
            if (emails.Count > 0)
                flags |= CertificateObjectFlags.HasEmail;
            if (certificate.HasPrivateKey)
                flags |= CertificateObjectFlags.HasPrivateKey;
            // Self-signed is judged by ordinal equality of the subject and issuer names, without
            // checking the signature.
            if (string.Equals(certificate.Subject, certificate.Issuer, StringComparison.Ordinal))
                flags |= CertificateObjectFlags.SelfSigned;
            if (isCA)
                flags |= CertificateObjectFlags.IsCA;
            // HasDigitalSignatureUsage answers true when there is no key usage extension, so such
            // certificates also get this flag.
            if (HasDigitalSignatureUsage(certificate))
                flags |= CertificateObjectFlags.UseSignCertificates;

            // With a private key the data is PKCS #12 under an empty password, which is what Parse
            // expects when HasPrivateKey is set; otherwise it is the DER bytes. The flag and the
            // format must stay in step.
            byte[] serialized = certificate.HasPrivateKey ? certificate.Export(X509ContentType.Pkcs12, string.Empty) : certificate.RawData;
            dataObject = new CertificateRepositoryItem(
                flags, serialized, emails, new List<string> { certificate.SerialNumber },
                certificate.Subject, certificate.Issuer, certificate.Thumbprint, certificate.FriendlyName,
                certificate.NotBefore.ToUniversalTime(), certificate.NotAfter.ToUniversalTime(), null!, new List<CertificateUploadStatus>());
        }

        private Certificate(PgpPublicKeyRing publicKeyRing, PgpSecretKeyRing? secretKeyRing)
        {
            pgpPublicKeyList = publicKeyRing.GetPublicKeys().ToList();
            pgpSecretKeyList = secretKeyRing?.GetSecretKeys().ToList();
            parsed = true;

            // First throws when the ring has no master key, so a ring without one cannot be
            // wrapped.
            var masterKey = pgpPublicKeyList.First(k => k.IsMasterKey);
            var userIds = masterKey.GetUserIds().OfType<string>().ToList();
            // Each user id yields at most one address (see GetEmailFromUserId); ids without one
            // are dropped and duplicates differing only in case are merged.
            var emails = userIds.Select(GetEmailFromUserId).Where(e => e != null).Select(e => e!).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

            // Every PGP certificate is flagged self-signed.
            var flags = CertificateObjectFlags.IsPGPCertificate | CertificateObjectFlags.SelfSigned;
            if (emails.Count > 0)
                flags |= CertificateObjectFlags.HasEmail;
            if (secretKeyRing != null)
                flags |= CertificateObjectFlags.HasPrivateKey;
            // A secret key ring alone gives HasPrivateKey; HasPGPSigningKey also needs a secret
            // key marked for signing whose key flags or algorithm allow signing.
            if (secretKeyRing != null && secretKeyRing.GetSecretKeys().Cast<PgpSecretKey>().Any(k => k.IsSigningKey && CanSign(k.PublicKey)))
                flags |= CertificateObjectFlags.HasPGPSigningKey;

            // The uppercase hex fingerprint of the master key becomes the thumbprint, which drives
            // equality and hashing.
            string fingerprint = ToHex(masterKey.GetFingerprint());
            long validSeconds = masterKey.GetValidSeconds();
            DateTime notBefore = masterKey.CreationTime.ToUniversalTime();
            // A validity of 0 seconds means no expiry and gives DateTime.MaxValue; for example
            // 86400 seconds ends the window one day after creation.
            DateTime notAfter = validSeconds > 0 ? notBefore.AddSeconds(validSeconds) : DateTime.MaxValue;

            // The secret ring is stored when present, so Parse later finds a secret ring and
            // restores both key lists.
            byte[] serialized = secretKeyRing != null ? secretKeyRing.GetEncoded() : publicKeyRing.GetEncoded();
            // Key ids in hex act as serial numbers, and the first user id serves as subject,
            // issuer and friendly name, or an empty string when there is none.
            dataObject = new CertificateRepositoryItem(
                flags, serialized, emails, pgpPublicKeyList.Select(k => k.KeyId.ToString("X")).ToList(),
                userIds.FirstOrDefault() ?? string.Empty, userIds.FirstOrDefault() ?? string.Empty, fingerprint,
                userIds.FirstOrDefault() ?? string.Empty, notBefore, notAfter, null!, new List<CertificateUploadStatus>());
        }

        #region Creation

        /// <summary>Wraps an X.509 certificate (not stored yet).</summary>
        public static Certificate FromX509(X509Certificate2 certificate) => new Certificate(certificate, false);

        /// <summary>Wraps an X.509 certificate of a system store; it is referenced there and is not stored.</summary>
        public static Certificate FromSystemX509(X509Certificate2 certificate) => new Certificate(certificate, true) { IsInSystemStore = true };

        /// <summary>Wraps an X.509 certificate.</summary>
        public static Certificate Create(X509Certificate2 certificate) => new Certificate(certificate, false);

        /// <summary>
        /// Reads every OpenPGP key ring of the (armored or binary) stream; a secret key ring gives a
        /// certificate with its private keys.
        /// </summary>
        public static List<Certificate> ManyFromPGP(Stream stream, CancellationToken cancellationToken)
        {
            var result = new List<Certificate>();
            foreach (var pgpObject in EnumeratePgpObjects(stream))
            {
                // Cancellation is checked once per PGP object, before it is wrapped.
                cancellationToken.ThrowIfCancellationRequested();
                switch (pgpObject)
                {
                    // Objects that are neither public nor secret key rings are skipped silently.
                    case PgpPublicKeyRing publicKeyRing:
                        result.Add(new Certificate(publicKeyRing, null));
                        break;
                    case PgpSecretKeyRing secretKeyRing:
                        var publicKeys = secretKeyRing.GetPublicKeys().Cast<PgpPublicKey>().ToList();
                        // The constructor needs a public ring, so the secret ring's public keys
                        // are encoded back to back and read again as a PgpPublicKeyRing.
                        result.Add(new Certificate(new PgpPublicKeyRing(publicKeys.SelectMany(k => k.GetEncoded()).ToArray()), secretKeyRing));
                        break;
                }
            }
            return result;
        }

        /// <summary>Reads the first OpenPGP key ring of the stream, or null when it holds none.</summary>
        public static Certificate? SingleFromPGP(Stream stream) => ManyFromPGP(stream, CancellationToken.None).FirstOrDefault();

        #endregion

        #region Data

        public ICertificateRepositoryItem DataObject
        {
            get => dataObject;
            set => dataObject = value;
        }

        /// <summary>The serialized certificate (DER or PKCS #12 for X.509, the encoded key ring for PGP).</summary>
        public byte[] Data => dataObject.SerializedCertificate;

        /// <summary>
        /// Lazily fills the X.509 or PGP cache from the stored bytes; null or empty data leaves
        /// every cache null, so the key getters return null.
        /// </summary>
        private void Parse()
        {
            if (parsed)
                return;
            parsed = true;
            var data = dataObject.SerializedCertificate;
            if (data == null || data.Length == 0)
                return;

            // The format is chosen by the stored flag, not by looking at the bytes.
            if (IsPgpCertificate)
            {
                using var stream = new MemoryStream(data);
                // Only the first key ring in the data is used, whichever kind comes first.
                foreach (var pgpObject in EnumeratePgpObjects(stream))
                {
                    if (pgpObject is PgpSecretKeyRing secretKeyRing)
                    {
                        pgpSecretKeyList = secretKeyRing.GetSecretKeys().Cast<PgpSecretKey>().ToList();
                        pgpPublicKeyList = secretKeyRing.GetPublicKeys().Cast<PgpPublicKey>().ToList();
                        break;
                    }
                    if (pgpObject is PgpPublicKeyRing publicKeyRing)
                    {
                        pgpPublicKeyList = publicKeyRing.GetPublicKeys().Cast<PgpPublicKey>().ToList();
                        break;
                    }
                }
            }
            else
            {
                // The private-key flag decides between PKCS #12 with an empty password and plain
                // DER, matching how the X.509 constructor serialized it.
                x509Certificate = HasPrivateKey
                    ? new X509Certificate2(data, string.Empty, CERTIFICATE_FLAGS)
                    : new X509Certificate2(data);
            }
        }

        private static IEnumerable<PgpObject> EnumeratePgpObjects(Stream stream)
        {
            // GetDecoderStream accepts both ASCII armor and binary input; objects are yielded
            // lazily, so the stream must stay open until the loop ends.
            var factory = new PgpObjectFactory(PgpUtilities.GetDecoderStream(stream));
            PgpObject? pgpObject;
            while ((pgpObject = factory.NextPgpObject()) != null)
                yield return pgpObject;
        }

        /// <summary>The X.509 certificate, or null for a PGP certificate.</summary>
        public X509Certificate2? X509Certificate
        {
            // Each key getter runs Parse first; after the first call only the cached value is
            // returned.
            get { Parse(); return x509Certificate; }
        }

        /// <summary>The public keys of the PGP key ring (master key first), or null for an X.509 certificate.</summary>
        public List<PgpPublicKey>? PgpPublicKeyList
        {
            get { Parse(); return pgpPublicKeyList; }
        }

        /// <summary>The secret keys of the PGP key ring, or null when it has none.</summary>
        public List<PgpSecretKey>? PgpSecretKeyList
        {
            get { Parse(); return pgpSecretKeyList; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// IsRevoked and IsTrusted also write through this setter, so each change is persisted
        /// under the "flags" field.
        /// </summary>
        public CertificateObjectFlags Flags
        {
            get => dataObject.Flags;
            set { dataObject.Flags = value; repository?.ModifyItem(dataObject, "flags"); }
        }

        public string Subject => dataObject.Subject;

        public string? Issuer => dataObject.Issuer;

        public string Thumbprint => dataObject.Thumbprint;

        public ICollection<string> SerialNumbers => dataObject.SerialNumbers;

        /// <summary>
        /// For PGP this is the first stored key id; for X.509 the only serial number; empty when
        /// the collection is empty.
        /// </summary>
        public string SerialNumber => dataObject.SerialNumbers.FirstOrDefault() ?? string.Empty;

        public DateTime NotBefore => dataObject.NotBefore;

        public DateTime NotAfter => dataObject.NotAfter;

        public ICollection<string> Emails => dataObject.Emails;

        public string EncryptedPassword
        {
            get => dataObject.EncryptedPassword;
            set { dataObject.EncryptedPassword = value; repository?.ModifyItem(dataObject, "password"); }
        }

        /// <summary>
        /// An empty stored friendly name falls back to the name taken from the subject.
        /// </summary>
        public string FriendlyName => !string.IsNullOrEmpty(dataObject.FriendlyName) ? dataObject.FriendlyName : FriendlySubjectName;

        /// <summary>The common name (X.509) or the user id's name (PGP), else the subject.</summary>
        public string FriendlySubjectName
        {
            get
            {
                if (IsPgpCertificate)
                {
                    var subject = Subject ?? string.Empty;
                    // For PGP the name is the text before the first '<', trimmed; for example
                    // "Name <value>" gives "Name". A '<' at index 0 or an empty result falls back
                    // to the whole subject.
                    int bracket = subject.IndexOf('<');
                    var name = bracket > 0 ? subject.Substring(0, bracket).Trim() : subject;
                    return name.Length > 0 ? name : subject;
                }
                var cert = X509Certificate;
                // Reading X509Certificate may trigger the lazy parse; a null certificate or empty
                // name falls back to the subject.
                var cn = cert?.GetNameInfo(X509NameType.SimpleName, false);
                return !string.IsNullOrEmpty(cn) ? cn! : Subject ?? string.Empty;
            }
        }

        /// <summary>The friendly name with the serial number (X.509) or the key id (PGP).</summary>
        public string FriendlyIdentification => FriendlySubjectName + " (" + SerialNumber + ")";

        /// <summary>
        /// X.509 addresses are read again from the parsed certificate; PGP (or unparsable data)
        /// uses the stored list.
        /// </summary>
        public IEnumerable<string> SubjectEmails =>
            X509Certificate is { } cert ? GetX509Emails(cert) : Emails;

        /// <summary>
        /// These flag tests read the stored item only; nothing is recomputed from the certificate
        /// data.
        /// </summary>
        public bool HasSubjectEmail => (Flags & CertificateObjectFlags.HasEmail) != 0;

        public bool HasPrivateKey => (Flags & CertificateObjectFlags.HasPrivateKey) != 0;

        public bool IsPgpCertificate => (Flags & CertificateObjectFlags.IsPGPCertificate) != 0;

        public bool HasPgpSigningKey => (Flags & CertificateObjectFlags.HasPGPSigningKey) != 0;

        public bool IsSelfSigned => (Flags & CertificateObjectFlags.SelfSigned) != 0;

        public bool IsCertificationAuthority => (Flags & CertificateObjectFlags.IsCA) != 0;

        public bool CanSignCertificates
        {
            get
            {
                // Always false for PGP or when the X.509 data cannot be parsed.
                if (X509Certificate is not { } cert)
                    return false;
                GetIsCACanSignCertificatesInfo(cert, out _, out bool canSign);
                return canSign;
            }
        }

        public bool UseSignCertificates() => (Flags & CertificateObjectFlags.UseSignCertificates) != 0;

        public bool IsRevoked
        {
            get => (Flags & CertificateObjectFlags.Revoked) != 0;
            // Adds or clears just the Revoked bit, keeping every other flag.
            set => Flags = value ? Flags | CertificateObjectFlags.Revoked : Flags & ~CertificateObjectFlags.Revoked;
        }

        public bool IsTrusted
        {
            get => (Flags & CertificateObjectFlags.Trusted) != 0;
            set => Flags = value ? Flags | CertificateObjectFlags.Trusted : Flags & ~CertificateObjectFlags.Trusted;
        }

        /// <summary>Whether the certificate lives in a system store and is only referenced from there.</summary>
        public bool IsReferenced { get; private set; }

        /// <summary>Whether the certificate was read from a system certificate store.</summary>
        public bool IsInSystemStore { get; set; }

        #endregion

        #region Key server upload state

        /// <summary>
        /// Returns null when there is no upload list or no entry for the provider.
        /// </summary>
        public DateTime? GetUploadedValueForProvider(string providerName) =>
            dataObject.UploadStatus?.FirstOrDefault(s => s.ProviderName == providerName)?.Uploaded;

        public DateTime? GetVerifiedValueForProvider(string providerName) =>
            dataObject.UploadStatus?.FirstOrDefault(s => s.ProviderName == providerName)?.Verified;

        /// <summary>Sets the upload time for a provider; null forgets the provider's upload (and verification).</summary>
        private void SetUploaded(string providerName, DateTime? value)
        {
            // Only the first entry for the provider is considered; the replacement is added at the
            // end of the list and keeps its earlier verification time.
            var status = dataObject.UploadStatus.FirstOrDefault(s => s.ProviderName == providerName);
            // The stored statuses are values: a changed one is replaced, so the repository writes it.
            if (status != null)
                dataObject.UploadStatus.Remove(status);
            // A null value removes the entry entirely, so its verification time is lost too.
            if (value != null)
                dataObject.UploadStatus.Add(new CertificateUploadStatus(providerName, value.Value, status?.Verified));
            repository?.ModifyItem(dataObject, "uploadStatus");
        }

        private void SetVerified(string providerName, DateTime? value)
        {
            var status = dataObject.UploadStatus.FirstOrDefault(s => s.ProviderName == providerName);
            // With no entry, a non-null verification time is also used as the upload time; a null
            // one changes nothing but still calls the repository.
            if (status == null)
            {
                if (value != null)
                    dataObject.UploadStatus.Add(new CertificateUploadStatus(providerName, value.Value, value));
            }
            else
            {
                // With an entry, the upload time is kept and only the verification time changes,
                // even when it becomes null.
                dataObject.UploadStatus.Remove(status);
                dataObject.UploadStatus.Add(new CertificateUploadStatus(providerName, status.Uploaded, value));
            }
            repository?.ModifyItem(dataObject, "uploadStatus");
        }

        /// <summary>
        /// Each key server has its own entry, keyed by that provider's name.
        /// </summary>
        public DateTime? UploadedToKeybook
        {
            get => GetUploadedValueForProvider(CertificateStorage.Keybook.KeybookCertificateStorageServiceBase.ProviderName);
            set => SetUploaded(CertificateStorage.Keybook.KeybookCertificateStorageServiceBase.ProviderName, value);
        }

        public DateTime? VerifiedInKeybook
        {
            get => GetVerifiedValueForProvider(CertificateStorage.Keybook.KeybookCertificateStorageServiceBase.ProviderName);
            set => SetVerified(CertificateStorage.Keybook.KeybookCertificateStorageServiceBase.ProviderName, value);
        }

        public DateTime? UploadedToOpenPGPOrg
        {
            get => GetUploadedValueForProvider(CertificateStorage.Keys.OpenPGPOrg.OpenPGPOrgServiceBase.ProviderName);
            set => SetUploaded(CertificateStorage.Keys.OpenPGPOrg.OpenPGPOrgServiceBase.ProviderName, value);
        }

        public DateTime? VerifiedInOpenPGPOrg
        {
            get => GetVerifiedValueForProvider(CertificateStorage.Keys.OpenPGPOrg.OpenPGPOrgServiceBase.ProviderName);
            set => SetVerified(CertificateStorage.Keys.OpenPGPOrg.OpenPGPOrgServiceBase.ProviderName, value);
        }

        #endregion

        #region Validation

        /// <summary>Checks the validity period against the given time (the current time by default).</summary>
        public bool ValidateExpiration(DateTime? effectiveDateUtc = null)
        {
            // Both ends are inclusive and the stored dates are UTC, so a supplied time should be
            // UTC; a PGP key with no expiry has NotAfter equal to DateTime.MaxValue.
            var now = effectiveDateUtc ?? DateTime.UtcNow;
            return NotBefore <= now && now <= NotAfter;
        }

        /// <summary>
        /// Validates the certificate at the given time: X.509 through its chain (with the given extra
        /// certificates), PGP by its revocation, trust and expiration.
        /// </summary>
        public ValidationError Validate(DateTime effectiveDate, SecurityManager securityManager, IEnumerable<Certificate>? additionalCertificates = null)
        {
            // The stored Revoked flag wins for both kinds, before any key or chain is checked.
            if (IsRevoked)
                return new ValidationError(this, ValidationErrorType.Revoked);

            if (IsPgpCertificate)
            {
                var masterKey = PgpPublicKeyList?.FirstOrDefault(k => k.IsMasterKey);
                // Missing or unparsable key data gives no master key and so an invalid
                // certificate.
                if (masterKey == null)
                    return new ValidationError(this, ValidationErrorType.InvalidCertificate);
                if (masterKey.HasRevocation())
                    return new ValidationError(this, ValidationErrorType.Revoked);
                // The start is compared in UTC against the stored NotBefore, while the expiry test
                // receives the date as given.
                if (effectiveDate.ToUniversalTime() < NotBefore)
                    return new ValidationError(this, ValidationErrorType.DateNotValidYet);
                if (masterKey.IsExpired(effectiveDate))
                    return new ValidationError(this, ValidationErrorType.DateExpired);
                return new ValidationError(this, ValidationErrorType.NoError);
            }

            // Null when the X.509 data is empty or the certificate is PGP-flagged, so chain
            // building is skipped.
            if (X509Certificate == null)
                return new ValidationError(this, ValidationErrorType.InvalidCertificate);

            var chain = new ValidationChain(this, securityManager, additionalCertificates ?? Enumerable.Empty<Certificate>());
            // The chain checks at the UTC form of the date, and its Error becomes the result.
            chain.Revalidate(effectiveDate.ToUniversalTime());
            return chain.Error;
        }

        /// <summary>Whether this certificate is signed by the given (parent) certificate.</summary>
        public bool ValidateSignature(Certificate parentCertificate) =>
            Utils.X509SignatureValidator.ValidateSignature(X509Certificate, parentCertificate?.X509Certificate);

        #endregion

        #region PGP keys

        /// <summary>
        /// Uses the current UTC time as the effective date.
        /// </summary>
        public bool TryGetPgpSecretSigningKey([NotNullWhen(true)] out PgpSecretKey? signingKey, out CertificateRejectReason reason) =>
            TryGetPgpSecretSigningKey(DateTime.UtcNow, out signingKey, out reason);

        /// <summary>Finds a secret key that may sign at the given time (not revoked, not expired).</summary>
        public bool TryGetPgpSecretSigningKey(DateTime effectiveDate, [NotNullWhen(true)] out PgpSecretKey? signingKey, out CertificateRejectReason reason)
        {
            signingKey = null;
            var secretKeys = PgpSecretKeyList;
            if (secretKeys == null || secretKeys.Count == 0)
            {
                reason = CertificateRejectReason.NoPrivateKey;
                return false;
            }

            // A candidate must be marked for signing, hold secret material, be allowed to sign by
            // its key flags or algorithm, and not be revoked; expiry is tested afterwards so the
            // reason can tell "none suitable" from "all expired".
            var candidates = secretKeys.Where(k => k.IsSigningKey && !k.IsPrivateKeyEmpty && CanSign(k.PublicKey) && !k.PublicKey.HasRevocation()).ToList();
            if (candidates.Count == 0)
            {
                reason = CertificateRejectReason.NoSuitablePrivateKey;
                return false;
            }

            // Among the unexpired candidates the newest by creation time wins.
            signingKey = candidates.Where(k => !k.PublicKey.IsExpired(effectiveDate)).OrderByDescending(k => k.PublicKey.CreationTime).FirstOrDefault();
            if (signingKey == null)
            {
                reason = CertificateRejectReason.AllSuitablePrivateKeysExpired;
                return false;
            }

            reason = CertificateRejectReason.Accepted;
            return true;
        }

        /// <summary>
        /// Uses the current UTC time as the effective date.
        /// </summary>
        public bool TryGetPgpPublicEncryptionKey([NotNullWhen(true)] out PgpPublicKey? encryptionKey, out CertificateRejectReason reason) =>
            TryGetPgpPublicEncryptionKey(DateTime.UtcNow, out encryptionKey, out reason);

        /// <summary>Finds a public key that may encrypt at the given time (not revoked, not expired).</summary>
        public bool TryGetPgpPublicEncryptionKey(DateTime effectiveDate, [NotNullWhen(true)] out PgpPublicKey? encryptionKey, out CertificateRejectReason reason)
        {
            encryptionKey = null;
            var publicKeys = PgpPublicKeyList;
            if (publicKeys == null || publicKeys.Count == 0)
            {
                reason = CertificateRejectReason.NoPublicKey;
                return false;
            }

            // A candidate must be an encryption key that its key flags allow to encrypt and that
            // is not revoked.
            var candidates = publicKeys.Where(k => k.IsEncryptionKey && CanEncrypt(k) && !k.HasRevocation()).ToList();
            if (candidates.Count == 0)
            {
                reason = CertificateRejectReason.NoSuitablePublicKey;
                return false;
            }

            // A subkey is preferred over the master key, the newest first.
            encryptionKey = candidates.Where(k => !k.IsExpired(effectiveDate)).OrderBy(k => k.IsMasterKey).ThenByDescending(k => k.CreationTime).FirstOrDefault();
            // Null here means every suitable key had expired at the effective date.
            if (encryptionKey == null)
            {
                reason = CertificateRejectReason.AllSuitablePublicKeysExpired;
                return false;
            }

            reason = CertificateRejectReason.Accepted;
            return true;
        }

        /// <summary>
        /// Exports the public key ring ASCII-armored; <paramref name="fingerprint"/> is the master
        /// key's fingerprint. False for an X.509 certificate.
        /// </summary>
        public bool TryGetPublicKeyArmoredStream([NotNullWhen(true)] out string? fingerprint, [NotNullWhen(true)] out Stream? publicKeyStream)
        {
            // Both outputs stay null when the method returns false.
            fingerprint = null;
            publicKeyStream = null;
            var publicKeys = PgpPublicKeyList;
            if (publicKeys == null || publicKeys.Count == 0)
                return false;

            // The caller owns and must dispose the returned memory stream.
            var output = new MemoryStream();
            // The armored writer is closed before rewinding so that its end lines are written into
            // the output.
            using (var armored = new ArmoredOutputStream(output))
            {
                // Every public key of the ring is encoded, master key and subkeys alike.
                foreach (var key in publicKeys)
                    key.Encode(armored);
            }
            output.Position = 0;
            // For a PGP certificate the thumbprint holds the master key's hex fingerprint set by
            // the constructor.
            fingerprint = Thumbprint;
            publicKeyStream = output;
            return true;
        }

        private static bool CanSign(PgpPublicKey key)
        {
            // Key flags decide when present; only without them does the algorithm fallback below
            // apply.
            int flags = GetKeyFlags(key);
            if (flags != 0)
                return (flags & KeyFlags.SignData) != 0;
            // Without key flags only RSA (general or sign), DSA, ECDSA and legacy EdDSA keys count
            // as signing capable.
            return key.Algorithm is PublicKeyAlgorithmTag.RsaGeneral or PublicKeyAlgorithmTag.RsaSign or PublicKeyAlgorithmTag.Dsa
                or PublicKeyAlgorithmTag.ECDsa or PublicKeyAlgorithmTag.EdDsa_Legacy;
        }

        private static bool CanEncrypt(PgpPublicKey key)
        {
            int flags = GetKeyFlags(key);
            // A key without key flags counts as able to encrypt whatever its algorithm; otherwise
            // it needs the communications or storage encryption flag.
            return flags == 0 || (flags & (KeyFlags.EncryptComms | KeyFlags.EncryptStorage)) != 0;
        }

        /// <summary>The key flags of the key's self-signature or binding signature, 0 when none says.</summary>
        private static int GetKeyFlags(PgpPublicKey key)
        {
            foreach (PgpSignature signature in key.GetSignatures())
            {
                // The first signature, in the order GetSignatures returns them, whose hashed
                // subpackets carry non-zero key flags decides.
                if (signature.HasSubpackets && signature.GetHashedSubPackets() is { } subpackets && subpackets.GetKeyFlags() != 0)
                    return subpackets.GetKeyFlags();
            }
            return 0;
        }

        #endregion

        #region Comparison and helpers

        /// <summary>
        /// Identity is the thumbprint compared case-insensitively; Equals and GetHashCode use the
        /// same rule, so equal certificates hash alike.
        /// </summary>
        public bool IsSameCertificate(Certificate cert) =>
            cert != null && string.Equals(Thumbprint, cert.Thumbprint, StringComparison.OrdinalIgnoreCase);

        /// <summary>Takes over the trust and revocation flags of the given certificate.</summary>
        public void MergeTrustFlags(Certificate certificate)
        {
            // Both assignments go through the Flags setter, so the repository is written twice.
            IsTrusted = certificate.IsTrusted;
            IsRevoked = certificate.IsRevoked;
        }

        public string GetCertHashString() => Thumbprint;

        /// <summary>
        /// A certificate without expiry (DateTime.MaxValue) gives an empty string; otherwise the
        /// local short date.
        /// </summary>
        public string GetExpirationDateString() =>
            NotAfter == DateTime.MaxValue ? string.Empty : NotAfter.ToLocalTime().ToString("d");

        public override bool Equals(object? obj) => obj is Certificate other && IsSameCertificate(other);

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Thumbprint ?? string.Empty);

        public override string ToString() => FriendlyIdentification;

        /// <summary>
        /// Reads the basic constraints (certification authority) and key usage (certificate signing)
        /// of an X.509 certificate. Without a key usage extension a CA may sign certificates.
        /// </summary>
        public static void GetIsCACanSignCertificatesInfo(X509Certificate2 certificate, out bool isCertificationAuthority, out bool canSignCertificates)
        {
            // Both outputs start false; when an extension type occurs more than once, the last one
            // wins.
            isCertificationAuthority = false;
            canSignCertificates = false;
            bool hasKeyUsage = false;
            foreach (var extension in certificate.Extensions)
            {
                if (extension is X509BasicConstraintsExtension basicConstraints)
                    isCertificationAuthority = basicConstraints.CertificateAuthority;
                else if (extension is X509KeyUsageExtension keyUsage)
                {
                    hasKeyUsage = true;
                    canSignCertificates = (keyUsage.KeyUsages & X509KeyUsageFlags.KeyCertSign) != 0;
                }
            }
            // Without key usage the CA answer is used: a CA with only basic constraints may sign,
            // while a CA whose key usage lacks KeyCertSign may not.
            if (!hasKeyUsage)
                canSignCertificates = isCertificationAuthority;
        }

        /// <summary>
        /// The first key usage extension decides; a certificate without one counts as usable for
        /// signing.
        /// </summary>
        private static bool HasDigitalSignatureUsage(X509Certificate2 certificate)
        {
            foreach (var extension in certificate.Extensions)
            {
                if (extension is X509KeyUsageExtension keyUsage)
                    return (keyUsage.KeyUsages & (X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation)) != 0;
            }
            return true;
        }

        /// <summary>The e-mail addresses of the subject (E= attributes and the subject alternative name).</summary>
        private static IEnumerable<string> GetX509Emails(X509Certificate2 certificate)
        {
            var emails = new List<string>();
            // The simple e-mail name and the subject's E= or EMAIL= values may repeat the same
            // address; the final Distinct merges them.
            var simple = certificate.GetNameInfo(X509NameType.EmailName, false);
            if (!string.IsNullOrEmpty(simple))
                emails.Add(simple);
            // Each match captures the value up to the next comma; for example "CN=Name, E=value"
            // yields "value".
            foreach (Match match in Regex.Matches(certificate.Subject ?? string.Empty, @"(?:^|,\s*)E(?:MAIL)?=([^,]+)", RegexOptions.IgnoreCase))
                emails.Add(match.Groups[1].Value.Trim());
            foreach (var extension in certificate.Extensions)
            {
                // Subject alternative name (2.5.29.17): rfc822Name entries.
                if (extension.Oid?.Value == "2.5.29.17")
                {
                    // Relies on the multi-line text form of the extension, keeping each line whose
                    // label before the first '=' starts with "RFC822".
                    foreach (var line in new AsnEncodedData(extension.Oid, extension.RawData).Format(true).Split('\n'))
                    {
                        int equals = line.IndexOf('=');
                        if (equals > 0 && line.Substring(0, equals).Trim().StartsWith("RFC822", StringComparison.OrdinalIgnoreCase))
                            emails.Add(line.Substring(equals + 1).Trim());
                    }
                }
            }
            // Duplicates are removed ignoring case, keeping the first spelling found.
            return emails.Distinct(StringComparer.OrdinalIgnoreCase);
        }

        private static string? GetEmailFromUserId(string userId)
        {
            // The last angle brackets win; for example "Name <value>" gives "value". Without
            // brackets the whole trimmed id is used only if it contains '@', else null.
            int start = userId.LastIndexOf('<');
            int end = userId.LastIndexOf('>');
            if (start >= 0 && end > start)
                return userId.Substring(start + 1, end - start - 1).Trim();
            return userId.Contains('@') ? userId.Trim() : null;
        }

        private static string ToHex(byte[] data)
        {
            // Two uppercase hex digits per byte; for example bytes 0x0A and 0xFF give "0AFF".
            var sb = new StringBuilder(data.Length * 2);
            foreach (var b in data)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        #endregion
    }
}
