/*
 * Pairs a found certificate with the lookup service that produced it. The internal constructor
 * limits creation to this assembly.
 */
using RenriVel.Security;

namespace RenriVel.Security.CertificateStorage
{
	public class LookupCertificate
	{
		public Certificate Certificate { get; init; }
		public ICertificateLookupService LookupService { get; init; }

		internal LookupCertificate(Certificate certificate, ICertificateLookupService lookupService)
		{
			Certificate = certificate;
			LookupService = lookupService;
		}
	}
}
