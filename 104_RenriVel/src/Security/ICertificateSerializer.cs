/*
 * Converts X509 certificates to bytes and back, pairing the bytes with a stored certificate item,
 * and adjusts certificate object flags.
 */
using RenriVel.Storage.Certificate;
using System.Security.Cryptography.X509Certificates;

namespace RenriVel.Security
{
    public interface ICertificateSerializer
    {
        byte[] Serialize(X509Certificate2 certificate);
        X509Certificate2 Deserialize(Certificate item, byte[] data);
        CertificateObjectFlags UpdateFlags(CertificateObjectFlags flags);
    }
}
