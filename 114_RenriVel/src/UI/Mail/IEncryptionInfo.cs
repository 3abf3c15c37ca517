using RenriVel.Security;
using System.Collections.Generic;

namespace RenriVel.UI.Mail
{
    /// <summary>
    /// What is known about the encryption of a mail part: whether it was decrypted, with which
    /// algorithm and certificates, and what went wrong.
    /// </summary>
    public interface IEncryptionInfo
    {
        bool EncryptionDecoded { get; }

        string EncryptionError { get; }

        AlgorithmInfo Algorithm { get; }

        string EncryptionCertificateIssuer { get; }

        string EncryptionCertificateSerialNumber { get; }

        IList<Certificate> EncryptionCertificates { get; }

        bool EncryptionCertificatePasswordNeeded { get; }

        bool HasEncryptionError { get; }

        ValidationError CertificateValidationError { get; }
    }
}
