/*
 * Stores no certificate bytes; instead it locates the certificate again in the default X509 store
 * by issuer distinguished name and serial number. Setting the Referenced flag records that the
 * stored entry depends on that store.
 */
namespace RenriVel.Storage.Application.Certificate
{
    using System.Security.Cryptography.X509Certificates;
    using RenriVel.Security;

    public class CertificateSerializerReference : ICertificateSerializer
    {
        public static readonly CertificateSerializerReference Instance = new CertificateSerializerReference();

        private CertificateSerializerReference()
        {

        }

        public byte[] Serialize(X509Certificate2 certificate)
        {
            // An empty array, because Deserialize never reads the data.
            return new byte[0];
        }

        public X509Certificate2 Deserialize(ICertificate item, byte[] data)
        {
            // The parameterless store is the current user's personal store, and OpenExistingOnly
            // opens it without creating it.
            X509Store store = new X509Store();
            store.Open(OpenFlags.OpenExistingOnly);

            X509Certificate2 certificate = null;

            try
            {
                // Passing false keeps certificates that are not valid. If several match, the loop
                // leaves the last one; if none match, the method returns null.
                foreach (X509Certificate2 cert in store.Certificates.Find(X509FindType.FindByIssuerDistinguishedName, item.IssuerValues.Original, false).Find(X509FindType.FindBySerialNumber, item.SerialNumber, false))
                {
                    certificate = cert;
                }
            }
            finally
            {
                // Closing in finally releases the store even when a search throws.
                store.Close();
            }

            return certificate;
        }

        public CertificateObjectFlags UpdateFlags(CertificateObjectFlags flags)
        {
            return flags | CertificateObjectFlags.Referenced;
        }
    }
}
