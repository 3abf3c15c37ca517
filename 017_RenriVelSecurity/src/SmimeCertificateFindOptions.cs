namespace RenriVel.Security;

/// <summary>
/// Specifies where to find S/MIME certificates.
/// </summary>
public enum SmimeCertificateFindOptions
{
    /// <summary>
    /// Search for smime certificates only without a public key.
    /// </summary>
    WithSecretKeyList,

    /// <summary>
    /// Search for smime certificates only with a public key.
    /// </summary>
    WithPublicKeyList,

    /// <summary>
    /// No filter.
    /// </summary>
    Any
}
