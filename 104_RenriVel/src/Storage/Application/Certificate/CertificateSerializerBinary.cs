/*
 * Stores a certificate as PFX bytes protected by the password held in key, and rebuilds it with
 * the same password and the shared CertificateItemStore flags. Clearing the Referenced flag marks
 * the stored entry as carrying its own data.
 */
namespace RenriVel.Storage.Application.Certificate
{
    using System.Security.Cryptography.X509Certificates;
    using RenriVel.Security;

    public class CertificateSerializerBinary : ICertificateSerializer
    {
        private readonly string key;

        public static readonly CertificateSerializerBinary Instance = new CertificateSerializerBinary();

        private CertificateSerializerBinary()
        {
            // Serialize and Deserialize must use the same value, so changing it makes previously
            // stored bytes unreadable.
            this.key = "<CERTIFICATE_EXPORT_PASSWORD>";
        }

        public byte[] Serialize(X509Certificate2 certificate)
        {
            return certificate.Export(X509ContentType.Pfx, this.key);
        }

        public X509Certificate2 Deserialize(ICertificate item, byte[] data)
        {
            return new X509Certificate2(data, this.key, CertificateItemStore.CERTIFICATE_FLAGS);
        }

        public CertificateObjectFlags UpdateFlags(CertificateObjectFlags flags)
        {
            // Clears only the Referenced bit and leaves all other flags as they are.
            return flags & ~CertificateObjectFlags.Referenced;
        }
    }
}
