/*
 * Declares three read-write boolean switches, one for each named certificate lookup service.
 */
using RenriVel.Settings;

namespace RenriVel.Security.CertificateStorage;

public interface ICertificateLookupServiceSettings
{
    bool EnableKeybook { get; set; }
    bool EnableKeysOpenPGPOrg { get; set; }
    bool EnableProtonMail { get; set; }
}
