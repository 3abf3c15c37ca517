/*
 * Treats a certificate as a reference into the current user's personal store rather than as stored
 * bytes. Serializing yields no data, and deserializing looks the certificate up again by the
 * item's issuer name and serial number. UpdateFlags sets DataOnFilesystem to mark records handled
 * this way.
 */
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using RenriVel.Storage.Certificate;

namespace RenriVel.Security
{
    internal class CertificateSerializerReference : ICertificateSerializer
    {
        public static readonly CertificateSerializerReference Instance = new CertificateSerializerReference();

        private CertificateSerializerReference()
        {
        }

        public byte[] Serialize(X509Certificate2 certificate)
        {
            // An empty array is enough because Deserialize never reads the data argument.
            return new byte[0];
        }

        public X509Certificate2 Deserialize(Certificate item, byte[] data)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            // OpenExistingOnly makes Open throw instead of creating the store when it does not
            // exist.
            store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            X509Certificate2 certificate = null;
            try
            {
                // find certificate with same issuer and serial
                X509Certificate2Collection matches = store.Certificates
                    .Find(X509FindType.FindByIssuerDistinguishedName, item.IssuerValues.Original, false)
                    .Find(X509FindType.FindBySerialNumber, item.SerialNumber, false);
                // When several certificates match, the last one enumerated wins; with no match the
                // method returns null.
                foreach (X509Certificate2 c in matches)
                {
                    certificate = c;
                }
            }
            finally
            {
                store.Close();
            }

            return certificate;
        }

        public CertificateObjectFlags UpdateFlags(CertificateObjectFlags flags)
        {
            return flags | CertificateObjectFlags.DataOnFilesystem;
        }
    }
}
