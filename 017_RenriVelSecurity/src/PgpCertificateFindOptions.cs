namespace RenriVel.Security;

/// <summary>
/// Specifies where to find pgp certificates.
/// </summary>
public enum PgpCertificateFindOptions
{
    /// <summary>
    /// Find pgp certificate in secret key list.
    /// </summary>
    WithSecretKeyList,

    /// <summary>
    /// Find pgp certificate public key list.
    /// </summary>
    WithPublicKeyList,

    /// <summary>
    /// Find any certificates in any list.
    /// </summary>
    Any
}
