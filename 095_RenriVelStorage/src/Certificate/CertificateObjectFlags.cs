#region

using System;

#endregion

namespace RenriVel.Storage.Certificate; 

[Serializable]
[Flags]
public enum CertificateObjectFlags {
    /// <summary>
    /// Bit 0 is unused and no member equals zero, so a certificate with no flags set holds 0, which
    /// has no name.
    /// </summary>
    HasEmail = 1 << 1,
    HasPrivateKey = 1 << 2,
    UseSignCertificates = 1 << 3,
    SelfSigned = 1 << 4,
    IsCA = 1 << 5,
    IsPGPCertificate = 1 << 6,
    HasPGPSigningKey = 1 << 7,
    /// <summary>The certificate failed validation; the import of a version 6 store leaves it out.</summary>
    NotValid = 1 << 8,
    Revoked = 1 << 14,
    Trusted = 1 << 15
}
