/*
 * Bit flags for certificate uses; values are powers of two, so TlsClient|TlsServer combines to 3.
 */
using System;

namespace RenriVel.Security.Asn1
{
    [Flags()]
    internal enum NetscapeCertificateType
    { 
        TlsClient = 1,
        TlsServer = 2,
        Email = 4,
        ObjectSigning = 8,
        Reserved = 16,
        TlsCertificateAuthority = 32,
        EmailCertificateAuthority = 64,
        ObjectSigningCertificateAuthority = 128
    }
}
