using System.Security.Cryptography.X509Certificates;

namespace RenriVel.UI.Security;

/// <summary>
/// Provides utilities for dealing with X.509 certificates.
/// </summary>
public static class CertificateExtensions
{
    /// <summary>
    /// Determines whether a certificate is a leaf certificate.
    /// </summary>
    /// <param name="certificate">The certificate to check.</param>
    /// <returns>True if the certificate is a leaf certificate.</returns>
    public static bool IsLeaf(this X509Certificate2 certificate)
    {
        // No extensions, or no basic constraints marked as an authority, counts as a leaf; a
        // single authority flag makes it a non-leaf.
        return certificate.Extensions.Count == 0 ||
            certificate.Extensions.OfType<X509BasicConstraintsExtension>().All(b => !b.CertificateAuthority);
    }
}
