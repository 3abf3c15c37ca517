namespace RenriVel.Security;

/// <summary>
/// Whether mails of one sender address are signed and encrypted by default, with the certificates
/// chosen for it; a null thumbprint means the certificate is picked automatically.
/// </summary>
public sealed record SigningEncryptionPreset(
    bool SignMessages,
    bool EncryptMessages,
    bool IncludeCertificates,
    string? SmimeEncryptionCertificateThumbprint = null,
    string? PgpEncryptionCertificateThumbprint = null,
    string? SigningCertificateThumbprint = null)
{
    public bool HasSmimeEncryptionCertificateThumbprint => !string.IsNullOrEmpty(SmimeEncryptionCertificateThumbprint);

    public bool HasPgpEncryptionCertificateThumbprint => !string.IsNullOrEmpty(PgpEncryptionCertificateThumbprint);

    public bool HasSigningCertificateThumbprint => !string.IsNullOrEmpty(SigningCertificateThumbprint);
}
