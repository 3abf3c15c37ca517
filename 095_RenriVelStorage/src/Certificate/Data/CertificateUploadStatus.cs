/*
 * Holds a mutable record of when a certificate was uploaded to a named provider and, if set, when
 * it was verified.
 */
namespace RenriVel.Storage.Certificate.Data;

public class CertificateUploadStatus
{
    public string ProviderName { get; set; }

    public DateTime Uploaded { get; set; }

    public DateTime? Verified { get; set; }

    public CertificateUploadStatus(
        string providerName,
        DateTime uploaded,
        DateTime? verified)
    {
        ProviderName = providerName;
        Uploaded = uploaded;
        Verified = verified;
    }
}
