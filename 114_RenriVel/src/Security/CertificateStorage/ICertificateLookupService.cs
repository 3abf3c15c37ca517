using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Security.CertificateStorage
{
	/// <summary>
	/// Looks up certificates for an address at a lookup service.
	/// </summary>
	public interface ICertificateLookupService
	{
		Task<List<LookupCertificate>> SearchForCertificatesAsync(string emailAddress, CancellationToken cancellationToken);

		/// <summary>
		/// Checks whether the CertificateLookupService is enabled.
		/// Returns FALSE if the CertificateLookupService needs to be enabled
		/// (e.g. by setting some flag in system properties).
		/// </summary>
		bool IsEnabled { get; }

		string Name { get; }

		/// <summary>
		/// Returns URL/informative text wirh HTML where informations about the certificate source can be found.
		/// </summary>
		string InformationLink { get; }
	}
}
