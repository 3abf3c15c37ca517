using System;

namespace RenriVel.Security;

/// <summary>
/// Represents an intent for using a certificate.
/// </summary>
[Flags]
public enum CertificateUseIntent
{ 
    /// <summary>
    /// No specific intent.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// The certificate is intended to be used for signing.
    /// </summary>
    Signing = 1,

    /// <summary>
    /// The certificate is intended to be used for encryption.
    /// </summary>
    Encryption = 2
}
