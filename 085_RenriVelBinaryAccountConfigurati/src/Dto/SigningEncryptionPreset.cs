/*
 * Immutable signing and encryption choices with optional certificate thumbprints. They are built
 * from arguments, or from an NRBF ClassRecord whose member names follow the property backing
 * fields.
 */
using System;
using System.Formats.Nrbf;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [Serializable]
    public class SigningEncryptionPreset
    {
        /// <summary>
        /// The three thumbprints are optional and default to null, so a preset can carry flags
        /// alone.
        /// </summary>
        public SigningEncryptionPreset(bool signMessages, bool encryptMessages, bool includeCertificates, 
            string smimeEncryptionCertificateThumbprint = null, string pgpEncryptionCertificateThumbprint = null,
            string signingCertificateThumbprint = null)
        {
            SignMessages = signMessages;
            EncryptMessages = encryptMessages;
            IncludeCertificates = includeCertificates;
            SmimeEncryptionCertificateThumbprint = smimeEncryptionCertificateThumbprint;
            PgpEncryptionCertificateThumbprint = pgpEncryptionCertificateThumbprint;
            SigningCertificateThumbprint = signingCertificateThumbprint;
        }

        /// <summary>
        /// Flags are read with false as the second argument. Each thumbprint is guarded by
        /// HasMember and stays null when absent.
        /// </summary>
        internal SigningEncryptionPreset(ClassRecord record) : this(
            record.GetBoolValue("<SignMessages>k__BackingField", false),
            record.GetBoolValue("<EncryptMessages>k__BackingField", false),
            record.GetBoolValue("<IncludeCertificates>k__BackingField", false),
            record.HasMember("<SmimeEncryptionCertificateThumbprint>k__BackingField") ? record.GetString("<SmimeEncryptionCertificateThumbprint>k__BackingField") : null,
            record.HasMember("<PgpEncryptionCertificateThumbprint>k__BackingField") ? record.GetString("<PgpEncryptionCertificateThumbprint>k__BackingField") : null,
            record.HasMember("<SigningCertificateThumbprint>k__BackingField") ? record.GetString("<SigningCertificateThumbprint>k__BackingField") : null
        )
        { }

        /// <summary>
        /// Get-only auto properties, so all values are fixed at construction.
        /// </summary>
        public bool SignMessages { get; }
        public bool EncryptMessages { get; }
        public bool IncludeCertificates { get; }
        public string SmimeEncryptionCertificateThumbprint { get; }
        public string PgpEncryptionCertificateThumbprint { get; }
        public string SigningCertificateThumbprint { get; }
    }
}
