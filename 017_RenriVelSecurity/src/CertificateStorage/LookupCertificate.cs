/*
 * Pairs a certificate with the lookup service that found it, so callers can tell where each key
 * came from; both values are fixed after initialization.
 */
namespace RenriVel.Security.CertificateStorage
{
    public class LookupCertificate
    {
        public Certificate Certificate { get; init; }
        public ICertificateLookupService LookupService { get; init; }

        public LookupCertificate(Certificate certificate, ICertificateLookupService lookupService)
        {
            Certificate = certificate;
            this.LookupService = lookupService;
        }
    }
}
