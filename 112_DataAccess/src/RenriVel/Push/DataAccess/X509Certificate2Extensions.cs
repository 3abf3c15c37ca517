/*
 * Returns a certificate without its private key. Null and key-less certificates are returned as
 * they are; otherwise only the public certificate is exported and reloaded.
 */
using System.Security.Cryptography.X509Certificates;

namespace RenriVel.Push.DataAccess;

public static class X509Certificate2Extensions
{
    public static X509Certificate2? StripPrivateKey(this X509Certificate2? certificate)
    {
        if (certificate == null)
        {
            return null;
        }

        if (!certificate.HasPrivateKey)
        {
            return certificate;
        }

        var certBytesWithoutPrivateKey = certificate.Export(X509ContentType.Cert);
        // The input certificate is disposed here, so callers must use only the returned instance.
        certificate.Dispose();

        return X509CertificateLoader.LoadCertificate(certBytesWithoutPrivateKey);
    }
}
