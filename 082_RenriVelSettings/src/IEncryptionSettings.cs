/*
 * Declares three read-write boolean defaults for encryption, signing and certificate inclusion.
 */
namespace RenriVel.Settings;

public interface IEncryptionSettings
{
    bool EncryptByDefault { get; set; }
    bool SignByDefault { get; set; }
    bool IncludeCertificatesByDefault { get; set; }
}
