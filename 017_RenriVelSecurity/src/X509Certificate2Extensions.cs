/*
 * Extension methods that say whether an X509 certificate is a certification authority and whether
 * it may sign certificates. Each reads one output of Certificate.GetIsCACanSignCertificatesInfo
 * and ignores the other, and a null certificate gives false.
 */
using System.Formats.Asn1;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace RenriVel.Security
{
    public static class X509Certificate2Extensions
    {
        public static bool IsCertificationAuthority(this X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                return false;
            }

            Certificate.GetIsCACanSignCertificatesInfo(certificate, out bool isCertificationAuthority, out var _);
            return isCertificationAuthority;
        }

        public static bool CanSignCertificates(this X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                return false;
            }

            Certificate.GetIsCACanSignCertificatesInfo(certificate, out bool _, out var canSignCertificates);
            return canSignCertificates;
        }
    }
}
