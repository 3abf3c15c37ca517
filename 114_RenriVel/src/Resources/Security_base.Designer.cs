namespace RenriVel.Resources {
    /// <summary>
    ///   En stark typad resursklass för att bland annat söka efter lokaliserade strängar.
    /// </summary>
    // Den här klassen har genererats automatiskt av StronglyTypedResourceBuilder
    // -klass via ett verktyg som t.ex. ResGen eller Visual Studio.
    // För att lägga till eller ta bort en medlem ändrar du .ResX-filen och kör sedan ResGen
    // igen med /str-alternativet, eller så bygger du om ditt VS-projekt.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Security_base {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Security_base() {
        }

        /// <summary>
        ///   Returnerar den cachelagrade ResourceManager-instans som används av den här klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.Security_base", typeof(Security_base).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Åsidosätter den aktuella trådens CurrentUICulture-egenskap för alla
        ///   uppslagningar av resurser med hjälp av den här starkt typade resursklassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar AES (128-bit key).
        /// </summary>
        public static string AES128 {
            get {
                return ResourceManager.GetString("AES128", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar AES (192-bit key).
        /// </summary>
        public static string AES192 {
            get {
                return ResourceManager.GetString("AES192", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar AES (256-bit key).
        /// </summary>
        public static string AES256 {
            get {
                return ResourceManager.GetString("AES256", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Algorithm.
        /// </summary>
        public static string Algorithm {
            get {
                return ResourceManager.GetString("Algorithm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Unable to decrypt symmetric object. All suitable private keys have expired.
        /// </summary>
        public static string AllSuitablePrivateKeysExpired {
            get {
                return ResourceManager.GetString("AllSuitablePrivateKeysExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Unable to verify signature. All suitable public keys have expired.
        /// </summary>
        public static string AllSuitablePublicKeysExpired {
            get {
                return ResourceManager.GetString("AllSuitablePublicKeysExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Blowfish (128-bit key, 16 rounds).
        /// </summary>
        public static string Blowfish {
            get {
                return ResourceManager.GetString("Blowfish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Camellia (128-bit key).
        /// </summary>
        public static string Camellia128 {
            get {
                return ResourceManager.GetString("Camellia128", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Camellia (192-bit key).
        /// </summary>
        public static string Camellia192 {
            get {
                return ResourceManager.GetString("Camellia192", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Camellia (256-bit key).
        /// </summary>
        public static string Camellia256 {
            get {
                return ResourceManager.GetString("Camellia256", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar CAST5 (128-bit key, 16 rounds).
        /// </summary>
        public static string Cast5 {
            get {
                return ResourceManager.GetString("Cast5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Certificate details.
        /// </summary>
        public static string CertificateDetails {
            get {
                return ResourceManager.GetString("CertificateDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Certificate is invalid..
        /// </summary>
        public static string CertificateDetailsCertificateInvalid {
            get {
                return ResourceManager.GetString("CertificateDetailsCertificateInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar {0} (SN: {1}).
        /// </summary>
        public static string CertificateItemFriendlyIdentification {
            get {
                return ResourceManager.GetString("CertificateItemFriendlyIdentification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Certificate store deleted. Certificate `{0}` was deleted..
        /// </summary>
        public static string CertificateStoreDeleted {
            get {
                return ResourceManager.GetString("CertificateStoreDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar CA.
        /// </summary>
        public static string CertificationAuthorityAbbreviation {
            get {
                return ResourceManager.GetString("CertificationAuthorityAbbreviation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Creation date.
        /// </summary>
        public static string CreationDate {
            get {
                return ResourceManager.GetString("CreationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar DES (56-bit key).
        /// </summary>
        public static string DES {
            get {
                return ResourceManager.GetString("DES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Diffie-Hellman (X9.42).
        /// </summary>
        public static string DiffieHellmanX942 {
            get {
                return ResourceManager.GetString("DiffieHellmanX942", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Experimental DoubleWidth-SHA (pre-RIPEMD).
    /// </summary>
        public static string DoubleWidthSHAExperimental {
            get {
                return ResourceManager.GetString("DoubleWidthSHAExperimental", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar DSA (Digital Signature Standard).
        /// </summary>
        public static string DSADigitalSignatureStandard {
            get {
                return ResourceManager.GetString("DSADigitalSignatureStandard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar ECDSA.
        /// </summary>
        public static string ECDSA {
            get {
                return ResourceManager.GetString("ECDSA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Elgamal (encryption only).
        /// </summary>
        public static string ElgamalEncryptOnly {
            get {
                return ResourceManager.GetString("ElgamalEncryptOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Elgamal (encrypt or sign).
        /// </summary>
        public static string ElgamalEncryptOrSign {
            get {
                return ResourceManager.GetString("ElgamalEncryptOrSign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Elliptic Curve.
        /// </summary>
        public static string EllipticCurve {
            get {
                return ResourceManager.GetString("EllipticCurve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar zenviLix delete failed.
        /// </summary>
        public static string zenviLixDeleteFailedCaption {
            get {
                return ResourceManager.GetString("zenviLixDeleteFailedCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar The request was valid, but server responded with an error..
        /// </summary>
        public static string zenviLixDeleteFailedDescription {
            get {
                return ResourceManager.GetString("zenviLixDeleteFailedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar &lt;p&gt;Hello&lt;/p&gt;
        ///&lt;p&gt;We have received a request to delete the certificate `{0}` associated with the following email {1}&lt;/p&gt;
        ///&lt;p&gt;If you have not made the request you can ignore this message.&lt;/p&gt;
        ///&lt;p&gt;If you want to delete this key press the button or click the link below:&lt;/p&gt;.
        /// </summary>
        public static string zenviLixDeleteMailBody {
            get {
                return ResourceManager.GetString("zenviLixDeleteMailBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Delete entry.
        /// </summary>
        public static string zenviLixDeleteMailButtonText {
            get {
                return ResourceManager.GetString("zenviLixDeleteMailButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar zenviLix - Do you want to delete your public key?.
        /// </summary>
        public static string zenviLixDeleteMailHeader {
            get {
                return ResourceManager.GetString("zenviLixDeleteMailHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar The selected key has no unique ID..
        /// </summary>
        public static string zenviLixDeleteNoKeyId {
            get {
                return ResourceManager.GetString("zenviLixDeleteNoKeyId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar A request to delete the key was registered for verification..
        /// </summary>
        public static string zenviLixDeleteRequestRegistered {
            get {
                return ResourceManager.GetString("zenviLixDeleteRequestRegistered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar zenviLix - Delete public key verification.
        /// </summary>
        public static string zenviLixDeleteVerifyCaption {
            get {
                return ResourceManager.GetString("zenviLixDeleteVerifyCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Downloading Certificate from zenviLix........
        /// </summary>
        public static string zenviLixDownloadingCertificate {
            get {
                return ResourceManager.GetString("zenviLixDownloadingCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar &lt;p&gt;Hello&lt;/p&gt;
        ///&lt;p&gt;We have received a request to add the certificate `{0}` associated with the following email {1}&lt;/p&gt;
        ///&lt;p&gt;If you have not made the request you can ignore this message.&lt;/p&gt;
        ///&lt;p&gt;If you want to add this key press the button or click the link below:&lt;/p&gt;.
        /// </summary>
        public static string zenviLixMailBody {
            get {
                return ResourceManager.GetString("zenviLixMailBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Verify entry.
        /// </summary>
        public static string zenviLixMailButtonText {
            get {
                return ResourceManager.GetString("zenviLixMailButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar zenviLix - Do you want to upload your public key?.
        /// </summary>
        public static string zenviLixMailHeader {
            get {
                return ResourceManager.GetString("zenviLixMailHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar The message was accepted. You need to verify the message, please check your inbox in a few minutes..
        /// </summary>
        public static string zenviLixMailProcessed {
            get {
                return ResourceManager.GetString("zenviLixMailProcessed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Certificate not found.
        /// </summary>
        public static string zenviLixSearchNotFoundMessageBoxTitle {
            get {
                return ResourceManager.GetString("zenviLixSearchNotFoundMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar More then one e-mail address cant be associated with a key..
        /// </summary>
        public static string zenviLixStoreErrorMoreThenOneEmail {
            get {
                return ResourceManager.GetString("zenviLixStoreErrorMoreThenOneEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Uploading Certificate to zenviLix........
        /// </summary>
        public static string zenviLixUploadingCertificate {
            get {
                return ResourceManager.GetString("zenviLixUploadingCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar zenviLix public key upload failed.
        /// </summary>
        public static string zenviLixUploadingPublicKeyFailed {
            get {
                return ResourceManager.GetString("zenviLixUploadingPublicKeyFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar The request was valid, but server responded with an error..
        /// </summary>
        public static string zenviLixUploadingPublicKeyFailedDescription {
            get {
                return ResourceManager.GetString("zenviLixUploadingPublicKeyFailedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar zenviLix - Public key not verified.
        /// </summary>
        public static string zenviLixUploadNotVerifiedCaption {
            get {
                return ResourceManager.GetString("zenviLixUploadNotVerifiedCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Your public key has not yet been verified. Please follow the instructions that was sent to the email associated with the certificate..
        /// </summary>
        public static string zenviLixUploadNotVerifiedDesciption {
            get {
                return ResourceManager.GetString("zenviLixUploadNotVerifiedDesciption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Upload public key to zenviLix for &lt;b&gt;{0}&lt;/b&gt; (&lt;b&gt;{1}&lt;/b&gt;)?.
        /// </summary>
        public static string zenviLixUploadWithFingerprintAndEmail {
            get {
                return ResourceManager.GetString("zenviLixUploadWithFingerprintAndEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar zenviLix - Verify public key.
        /// </summary>
        public static string zenviLixVerify {
            get {
                return ResourceManager.GetString("zenviLixVerify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Experimental.
        /// </summary>
        public static string Experimental {
            get {
                return ResourceManager.GetString("Experimental", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Expiration date.
        /// </summary>
        public static string ExpirationDate {
            get {
                return ResourceManager.GetString("ExpirationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Fingerprint.
        /// </summary>
        public static string Fingerprint {
            get {
                return ResourceManager.GetString("Fingerprint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Export public key....
        /// </summary>
        public static string FormPGPInfoExportPublicKeyButtonText {
            get {
                return ResourceManager.GetString("FormPGPInfoExportPublicKeyButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Has private key.
        /// </summary>
        public static string HasPrivateKey {
            get {
                return ResourceManager.GetString("HasPrivateKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar HAVAL (5 pass, 160-bit hash).
        /// </summary>
        public static string HAVAL5pass160bit {
            get {
                return ResourceManager.GetString("HAVAL5pass160bit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar IDEA (128-bit key).
        /// </summary>
        public static string IDEA {
            get {
                return ResourceManager.GetString("IDEA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Is encryption key.
        /// </summary>
        public static string IsEncryptionKey {
            get {
                return ResourceManager.GetString("IsEncryptionKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Is master key.
        /// </summary>
        public static string IsMasterKey {
            get {
                return ResourceManager.GetString("IsMasterKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Is signing key.
        /// </summary>
        public static string IsSigningKey {
            get {
                return ResourceManager.GetString("IsSigningKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Key.
        /// </summary>
        public static string Key {
            get {
                return ResourceManager.GetString("Key", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Key ID.
        /// </summary>
        public static string KeyID {
            get {
                return ResourceManager.GetString("KeyID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar No public key could be found for &lt;b&gt;&lt;a {0}&gt;{1}&lt;/a&gt;&lt;/b&gt;..
        /// </summary>
        public static string KeyLookupServiceSearchNotFoundMessageBoxDescriptonWithEmail {
            get {
                return ResourceManager.GetString("KeyLookupServiceSearchNotFoundMessageBoxDescriptonWithEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Length.
        /// </summary>
        public static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Certificate stored at keybook host `{0}`.
        /// </summary>
        public static string ManageCertificatesUploadedToTooltip {
            get {
                return ResourceManager.GetString("ManageCertificatesUploadedToTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Certificate verified in `{0}`.
        /// </summary>
        public static string ManageCertificatesVerifiedInTooltip {
            get {
                return ResourceManager.GetString("ManageCertificatesVerifiedInTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar MD2.
        /// </summary>
        public static string MD2 {
            get {
                return ResourceManager.GetString("MD2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar MD5.
        /// </summary>
        public static string MD5 {
            get {
                return ResourceManager.GetString("MD5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Never.
        /// </summary>
        public static string Never {
            get {
                return ResourceManager.GetString("Never", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar No.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar None.
        /// </summary>
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar No private key available.
        /// </summary>
        public static string NoPrivateKey {
            get {
                return ResourceManager.GetString("NoPrivateKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar No public key available.
        /// </summary>
        public static string NoPublicKey {
            get {
                return ResourceManager.GetString("NoPublicKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Unable to decrypt symmetric object. No suitable private key exists on this profile.
        /// </summary>
        public static string NoSuitablePrivateKey {
            get {
                return ResourceManager.GetString("NoSuitablePrivateKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Unable to verify signature, no suitable public key exists on this profile.
        /// </summary>
        public static string NoSuitablePublicKey {
            get {
                return ResourceManager.GetString("NoSuitablePublicKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Password for private key information should be provided..
        /// </summary>
        public static string PasswordForPrivateKey {
            get {
                return ResourceManager.GetString("PasswordForPrivateKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Keychain information.
        /// </summary>
        public static string PgpKeychainInformation {
            get {
                return ResourceManager.GetString("PgpKeychainInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar The suitable private key for performing signing is missing..
        /// </summary>
        public static string PrivateKeyMissingForSigning {
            get {
                return ResourceManager.GetString("PrivateKeyMissingForSigning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar RIPE-MD/160.
        /// </summary>
        public static string RIPEMD160 {
            get {
                return ResourceManager.GetString("RIPEMD160", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar RSA (encryption only).
        /// </summary>
        public static string RSAEncryptOnly {
            get {
                return ResourceManager.GetString("RSAEncryptOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar RSA (encrypt or sign).
        /// </summary>
        public static string RSAEncryptOrSign {
            get {
                return ResourceManager.GetString("RSAEncryptOrSign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar RSA (sign only).
        /// </summary>
        public static string RSASignOnly {
            get {
                return ResourceManager.GetString("RSASignOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar SAFER-SK (128-bit key, 13 rounds).
        /// </summary>
        public static string SaferSK128 {
            get {
                return ResourceManager.GetString("SaferSK128", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar SHA-1.
        /// </summary>
        public static string SHA1 {
            get {
                return ResourceManager.GetString("SHA1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar SHA-224.
        /// </summary>
        public static string SHA224 {
            get {
                return ResourceManager.GetString("SHA224", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar SHA-256.
        /// </summary>
        public static string SHA256 {
            get {
                return ResourceManager.GetString("SHA256", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar SHA-384.
        /// </summary>
        public static string SHA384 {
            get {
                return ResourceManager.GetString("SHA384", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar SHA-512.
        /// </summary>
        public static string SHA512 {
            get {
                return ResourceManager.GetString("SHA512", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar TIGER/192.
        /// </summary>
        public static string TIGER192 {
            get {
                return ResourceManager.GetString("TIGER192", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Triple-DES (168-bit key, 3-key, 3-rail).
        /// </summary>
        public static string TripleDES {
            get {
                return ResourceManager.GetString("TripleDES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Twofish (128-bit key).
        /// </summary>
        public static string Twofish {
            get {
                return ResourceManager.GetString("Twofish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Unable to decode data.
        /// </summary>
        public static string UnableToDecodePGPData {
            get {
                return ResourceManager.GetString("UnableToDecodePGPData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar {0} expected, but got {1}.
        /// </summary>
        public static string UnexpectedPgpMessageStructure {
            get {
                return ResourceManager.GetString("UnexpectedPgpMessageStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Unknown error.
        /// </summary>
        public static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Unnamed profile.
        /// </summary>
        public static string UnnamedProfile {
            get {
                return ResourceManager.GetString("UnnamedProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar User ID.
        /// </summary>
        public static string UserID {
            get {
                return ResourceManager.GetString("UserID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar UTC.
        /// </summary>
        public static string UTC {
            get {
                return ResourceManager.GetString("UTC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Certificate chain for public key is valid..
        /// </summary>
        public static string ValidationErrorCertificateChainValid {
            get {
                return ResourceManager.GetString("ValidationErrorCertificateChainValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Public key is valid..
        /// </summary>
        public static string ValidationErrorCertificateValid {
            get {
                return ResourceManager.GetString("ValidationErrorCertificateValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Date expired.
        /// </summary>
        public static string ValidationErrorDateExpired {
            get {
                return ResourceManager.GetString("ValidationErrorDateExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Date not valid yet.
        /// </summary>
        public static string ValidationErrorDateNotValidYet {
            get {
                return ResourceManager.GetString("ValidationErrorDateNotValidYet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Unable to validate public key..
        /// </summary>
        public static string ValidationErrorError {
            get {
                return ResourceManager.GetString("ValidationErrorError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Public key {0}.
        /// </summary>
        public static string ValidationErrorHumanReadable {
            get {
                return ResourceManager.GetString("ValidationErrorHumanReadable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Certificate is invalid..
        /// </summary>
        public static string ValidationErrorInvalidCertificate {
            get {
                return ResourceManager.GetString("ValidationErrorInvalidCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Key signing credentials are invalid..
        /// </summary>
        public static string ValidationErrorKeySigningCredentials {
            get {
                return ResourceManager.GetString("ValidationErrorKeySigningCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Missing referenced certificates could not be found..
        /// </summary>
        public static string ValidationErrorMissingReferenced {
            get {
                return ResourceManager.GetString("ValidationErrorMissingReferenced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Certificate chain have been revoked..
        /// </summary>
        public static string ValidationErrorRevoked {
            get {
                return ResourceManager.GetString("ValidationErrorRevoked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Unknown reason..
        /// </summary>
        public static string ValidationErrorUnknown {
            get {
                return ResourceManager.GetString("ValidationErrorUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Certificate chain is not trusted..
        /// </summary>
        public static string ValidationErrorUntrusted {
            get {
                return ResourceManager.GetString("ValidationErrorUntrusted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Yes.
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name on the certificate does not match the server name..
        /// </summary>
        public static string CertificateNameMismatch {
            get {
                return ResourceManager.GetString("CertificateNameMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server did not present a certificate..
        /// </summary>
        public static string CertificateNotAvailable {
            get {
                return ResourceManager.GetString("CertificateNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No email.
        /// </summary>
        public static string NoEmail {
            get {
                return ResourceManager.GetString("NoEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not recommended.
        /// </summary>
        public static string NotRecommended {
            get {
                return ResourceManager.GetString("NotRecommended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to recommended.
        /// </summary>
        public static string Recommended {
            get {
                return ResourceManager.GetString("Recommended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Erase public key failed.
        /// </summary>
        public static string eMKeybookDeleteFailedCaption {
            get {
                return ResourceManager.GetString("eMKeybookDeleteFailedCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The public key you are trying to erase is not your own key. This action is allowed only to your own private keys..
        /// </summary>
        public static string eMKeybookDeleteFailedDescription {
            get {
                return ResourceManager.GetString("eMKeybookDeleteFailedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Erase public key from keybook.
        /// </summary>
        public static string eMKeybookDeleteMailBody {
            get {
                return ResourceManager.GetString("eMKeybookDeleteMailBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Erase.
        /// </summary>
        public static string eMKeybookDeleteMailButtonText {
            get {
                return ResourceManager.GetString("eMKeybookDeleteMailButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Public key erase request.
        /// </summary>
        public static string eMKeybookDeleteMailHeader {
            get {
                return ResourceManager.GetString("eMKeybookDeleteMailHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The public key has no key ID..
        /// </summary>
        public static string eMKeybookDeleteNoKeyId {
            get {
                return ResourceManager.GetString("eMKeybookDeleteNoKeyId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kindly click Upload button below to store your public key to our keybook or copy and paste the link to your browser..
        /// </summary>
        public static string eMKeybookMailBody {
            get {
                return ResourceManager.GetString("eMKeybookMailBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload.
        /// </summary>
        public static string eMKeybookMailButtonText {
            get {
                return ResourceManager.GetString("eMKeybookMailButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload your public key to Email keybook.
        /// </summary>
        public static string eMKeybookMailHeader {
            get {
                return ResourceManager.GetString("eMKeybookMailHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The upload verification email has been processed..
        /// </summary>
        public static string eMKeybookMailProcessed {
            get {
                return ResourceManager.GetString("eMKeybookMailProcessed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No record found!.
        /// </summary>
        public static string eMKeybookSearchNotFoundMessageBoxTitle {
            get {
                return ResourceManager.GetString("eMKeybookSearchNotFoundMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload of public key failed!.
        /// </summary>
        public static string eMKeybookUploadingPublicKeyFailed {
            get {
                return ResourceManager.GetString("eMKeybookUploadingPublicKeyFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verify.
        /// </summary>
        public static string eMKeybookVerify {
            get {
                return ResourceManager.GetString("eMKeybookVerify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing the certificate failed..
        /// </summary>
        public static string eMProcessCertificateFailed {
            get {
                return ResourceManager.GetString("eMProcessCertificateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kindly click Search button below to search public keys of {0} from our keybook server, or copy and paste the link to your browser..
        /// </summary>
        public static string emKeybookSearchNotFoundMessageBoxDescriptonWithEmail {
            get {
                return ResourceManager.GetString("emKeybookSearchNotFoundMessageBoxDescriptonWithEmail", resourceCulture);
            }
        }
        public static string InAppNotificationKeybookDeleteRequestRegisteredTitle => "Key deletion requested";
        public static string eMKeybookDeleteRequestRegistered => "The request to delete your public key from the key server was registered. Confirm it with the link in the e-mail sent to you.";
        public static string eMKeybookStoreErrorMoreThenOneEmail => "The certificate holds more than one e-mail address and cannot be stored on the key server.";
        public static string eMKeybookUploadNotVerifiedDesciption => "The public key {0} for {1} has not been verified on the key server yet. Keep waiting for the verification e-mail?";
        public static string eMKeybookUploadNotVerifiedCaption => "Public key not verified";
        public static string eMKeybookUploadingPublicKeyFailedDescription => "Uploading the public key to the key server failed.";
    }
}
