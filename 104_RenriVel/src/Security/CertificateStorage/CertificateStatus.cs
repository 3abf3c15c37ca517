/*
 * Holds the PGP and S/MIME certificates found for a lookup, together with a presence status.
 */
using System.Collections.Generic;

namespace RenriVel.Security.CertificateStorage
{
    public class CertificateStatus
    {
        public List<LookupCertificate> PGPCertificates { get; set; }
        public List<Certificate> SMimeCertificate { get; set; }

        public CertificatePresenceStatus Status { get; set; }
    }
}
