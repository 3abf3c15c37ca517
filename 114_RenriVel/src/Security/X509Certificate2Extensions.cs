/*
 * Extension helpers that read the CA and certificate-signing flags derived by
 * Certificate.GetIsCACanSignCertificatesInfo from an X509Certificate2. A null certificate yields
 * false for both.
 */
using System.Security.Cryptography.X509Certificates;

namespace RenriVel.Security
{
	public static class X509Certificate2Extensions
	{
		public static bool IsCertificationAuthority(this X509Certificate2 certificate)
		{
			if (certificate == null)
				return false;

			Certificate.GetIsCACanSignCertificatesInfo(certificate, out bool isCA, out bool canSignCertificates);

			return isCA;
		}

		public static bool CanSignCertificates(this X509Certificate2 certificate)
		{
			if (certificate == null)
				return false;

			Certificate.GetIsCACanSignCertificatesInfo(certificate, out bool isCA, out bool canSignCertificates);

			return canSignCertificates;
		}
	}
}
