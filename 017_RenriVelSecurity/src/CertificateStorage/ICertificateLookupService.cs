using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Security.CertificateStorage;

using System.Collections.Generic;

public interface ICertificateLookupService
{
    /// <summary>
    /// searches publicly for certificates for the given e-mail address.
    /// </summary>
    /// <returns>list of the certificates found</returns>
    Task<List<LookupCertificate>> SearchForCertificatesAsync(string emailAddress, CancellationToken cancellationToken);

    /// <summary>
    /// Name and InformationLink describe which public directory this service searches.
    /// </summary>
    bool IsEnabled { get; }
    string Name { get; }
    string InformationLink { get; }
}
