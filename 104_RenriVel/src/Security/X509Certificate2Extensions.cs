using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace RenriVel.Security
{
    public static class X509Certificate2Extensions
    {
        /// <summary>
        /// Determines whether the specified X509 certificate belongs to a certification authority.
        /// </summary>
        /// <returns><c>true</c> if the certificate is a certification authority; otherwise <c>false</c>.</returns>
        /// <param name="certificate">The certificate.</param>
        public static bool IsCertificationAuthority(this X509Certificate2 certificate)
        {
            // A null certificate is reported as not a certification authority instead of throwing.
            if (certificate == null)
                return false;

            bool isCertificationAuthority, canSignCertificates;

            // Both flags are computed together; only the first is needed here.
            Certificate.GetIsCACanSignCertificatesInfo(certificate, out isCertificationAuthority, out canSignCertificates);
            return isCertificationAuthority;
        }

        /// <summary>
        /// Determines whether the specified X509 certificate may sign other certificates.
        /// </summary>
        /// <returns><c>true</c> if the certificate can sign certificates; otherwise <c>false</c>.</returns>
        /// <param name="certificate">The certificate.</param>
        public static bool CanSignCertificates(this X509Certificate2 certificate)
        {
            // A null certificate counts as unable to sign.
            if (certificate == null)
                return false;

            bool isCertificationAuthority, canSignCertificates;

            Certificate.GetIsCACanSignCertificatesInfo(certificate, out isCertificationAuthority, out canSignCertificates);

            return canSignCertificates;
        }

        internal static SafeHandle GetCertContext(this X509Certificate2 certificate)
        {
            var certContextProperty = typeof(X509Certificate2).GetProperty("CertContext", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            // No CertContext property was found, so the handle is read from the private
            // _certContext field of the certificate's Pal object instead.
            if (certContextProperty == null)
            {
                var palProperty = certificate.GetType().BaseType.GetProperty("Pal", BindingFlags.NonPublic | BindingFlags.Instance);
                if (palProperty != null)
                {
                    var palInstance = palProperty.GetValue(certificate);
                    var cerContextField = palInstance?.GetType().GetField("_certContext", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (cerContextField != null)
                        return (SafeHandle)cerContextField.GetValue(palInstance);
                }

                // Neither the property nor the Pal field exists on this runtime, so there is no
                // way to reach the native handle.
                throw new NotSupportedException();
            }
            
            // The returned handle belongs to the certificate and must not outlive it.
            return (SafeHandle)certContextProperty.GetValue(certificate, new object[0]);
        }
    }
}
