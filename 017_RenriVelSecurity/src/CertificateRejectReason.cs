namespace RenriVel.Security;

/// <summary>
/// The reason why the certificate was rejected.
/// </summary>
public enum CertificateRejectReason
{ 
    /// <summary>
    /// Zero means the certificate was accepted; values 3 to 5 apply to sealing, 6 to 8 to opening.
    /// </summary>
    Accepted = 0,
    PrivateKeyMissingForSigning = 1,
    ValidationFailed = 2,

    // seal
    NoPublicKey = 3,
    NoSuitablePublicKey = 4,
    AllSuitablePublicKeysExpired = 5,

    // open
    NoPrivateKey = 6,
    NoSuitablePrivateKey = 7,
    AllSuitablePrivateKeysExpired = 8,

    RestrictedByKeyUsage = 9
}
