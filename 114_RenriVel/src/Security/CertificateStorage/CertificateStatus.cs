/*
 * Holds the result of a certificate lookup: a presence status, NotFound unless set, plus any
 * S/MIME and PGP certificates found.
 */
using RenriVel.Security;
using System.Collections.Generic;

namespace RenriVel.Security.CertificateStorage
{
	public class CertificateStatus
	{
		public CertificatePresenceStatus Status { get; set; } = CertificatePresenceStatus.NotFound;
		public List<Certificate> SMimeCertificate { get; set; }
		public List<LookupCertificate> PGPCertificates { get; set; }
	}


}
