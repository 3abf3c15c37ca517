/*
 * Exports a certificate as a password-protected PKCS #12 blob and rebuilds it from such a blob,
 * using the same fixed key in both directions.
 */
using System.Security.Cryptography.X509Certificates;
using RenriVel.Storage.Certificate;

namespace RenriVel.Security
{
	internal class CertificateSerializerBinary : ICertificateSerializer
	{
	    public static readonly CertificateSerializerBinary Instance = new CertificateSerializerBinary();

	    private readonly string key;

        private CertificateSerializerBinary()
        {
            key = "<certificate-export-password>";
        }

	    public byte[] Serialize(X509Certificate2 certificate)
		{
            return certificate.Export(X509ContentType.Pkcs12, key);
		}

        public X509Certificate2 Deserialize(Certificate item, byte[] data)
        {
            return new X509Certificate2(data, key, Certificate.CERTIFICATE_FLAGS);
        }

        public CertificateObjectFlags UpdateFlags(CertificateObjectFlags flags)
        {
            // Clears only DataOnFilesystem and keeps every other bit; the reference serializer
            // sets this same flag.
            return flags & (~(CertificateObjectFlags.DataOnFilesystem));
        }
	}
}
