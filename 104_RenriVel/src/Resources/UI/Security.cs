namespace RenriVel.Resources.UI
{
    /// <summary>
    /// The security texts (identity verification, certificates, signing, encryption, PGP), in their plain
    /// English form (the first commit has no .resx).
    /// </summary>
    internal static class Security
    {
        /// <summary>{0}: the brand's short name; {1}: why the identity is verified.</summary>
        internal static string VerifyUserIdentityMessageFormat => "{0} needs to verify your identity: {1}";

        internal static string SensitiveDataIsBeingExportedFromApp => "sensitive data is being exported from the application.";

        internal static string AppNeedsToVerifyUserIdentityWhenImportingCertificates => "certificates with private keys are being imported.";

        internal static string ApplicationRepositoryAlreadyContains => "The application's certificate repository already contains this key; it was replaced.";

        /// <summary>{0}: the key's friendly name.</summary>
        internal static string PGPKeyImportedSuccessfully => "The PGP key {0} was imported successfully.";

        internal static string UnexpectedPgpMessageStructure => "Unexpected PGP message structure.";

        internal static string CertificateNotAvailable => "The server did not present a certificate.";

        internal static string CertificateNameMismatch => "The server's certificate was issued for another name.";

        /// <summary>{0}: the error; {1}: what it might be related to; {2}: EncryptionMessageErrorSendWithoutEncryption.</summary>
        internal static string EncryptionMessageErrorContent => "The message could not be encrypted: {0}\n{1}\n\n{2}";

        internal static string EncryptionMessageErrorSendWithoutEncryption => "Do you want to send it without encryption?";

        /// <summary>{0}: the certificate.</summary>
        internal static string SigningNoPrivateKeyWantToSendUnsigned => "The certificate {0} has no private key, so the message cannot be signed. Do you want to send it unsigned?";

        /// <summary>{0}: the certificate.</summary>
        internal static string SigningPublicKeyAlgorithmUnsupportedWantToSendUnsigned => "The key algorithm of the certificate {0} is not supported for signing. Do you want to send the message unsigned?";

        /// <summary>{0}: the error.</summary>
        internal static string SigningMessageExceptionWantToSendUnsigned => "The message could not be signed: {0}\n\nDo you want to send it unsigned?";

        /// <summary>{0}: the addresses; {1}: the certificate type.</summary>
        internal static string SendPublicKeyEmailSubjectCertificateTypeParam => "{1} public key of {0}";

        /// <summary>{0}: the addresses; {1}: the brand's name; {2}: the brand's web address; {3}: the certificate type.</summary>
        internal static string SendPublicKeyEmailCertificateTypeParam => "Attached is the {3} public key of {0}. Import it to send encrypted messages to {0} and to verify their signatures.\n\nSent from {1} ({2}).";
    

        /// <summary>{0}: the certificate; {1}: the key server.</summary>
        internal static string DownloadedCertificateImportQuestion => "The certificate {0} was found on {1}. Do you want to import it?";

        /// <summary>{0}: the sender's address.</summary>
        internal static string SenderPresetCertificateMissingSendUnsigned => "The signing certificate chosen for {0} is missing. Do you want to send the message unsigned?";

        /// <summary>{0}: the sender's address.</summary>
        internal static string NoSigningCertificateSendUnsigned => "There is no valid signing certificate for {0}. Do you want to send the message unsigned?";

        internal static string PgpUnsignedAttachmentsQuestion => "Inline PGP cannot sign the attachments. Do you want to send the message with unsigned attachments?";

        internal static string PgpUnencryptedAttachmentsQuestion => "Inline PGP cannot encrypt the attachments. Do you want to send the message with unencrypted attachments?";

        /// <summary>{0}: the addresses.</summary>
        internal static string MissingEncryptionCertificatesSendUnencrypted => "There is no encryption certificate for: {0}. Do you want to send the message unencrypted?";

        /// <summary>{0}: the addresses.</summary>
        internal static string MissingEncryptionCertificatesSaveUnencrypted => "There is no encryption certificate for: {0}. Do you want to save the draft unencrypted?";

        /// <summary>{0}: the addresses.</summary>
        internal static string InvalidEncryptionCertificatesSendUnencrypted => "The encryption certificates of these recipients are not valid: {0}. Do you want to send the message unencrypted?";

        internal static string NoCommonEncryptionSendUnencrypted => "The recipients do not share one encryption method (S/MIME or PGP). Do you want to send the message unencrypted?";
    

        /// <summary>{0}: the key's user id; {1}: the key id.</summary>
        internal static string EnterPassphraseOfKey => "Enter the passphrase of the key {0} ({1:X8}).";
    }
}
