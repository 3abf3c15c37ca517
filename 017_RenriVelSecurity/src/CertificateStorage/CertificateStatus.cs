/*
 * Carries one lookup result: PGP certificates found with their services, S/MIME certificates, and
 * an overall presence status.
 */
using System.Collections.Generic;

namespace RenriVel.Security.CertificateStorage
{
    public class CertificateStatus
    {
        public List<LookupCertificate>? PGPCertificates { get; set; }
        public List<Certificate>? SMimeCertificate { get; set; }

        public CertificatePresenceStatus Status { get; set; }
    }
}
