/*
 * Checks only whether the address's domain exists, without finding any settings. It reports
 * progress and looks up the host's IPv4 addresses. It looks up the preferred MX record only when
 * no address was found. If neither exists the result is DomainNotFound, otherwise NotFound.
 */
namespace RenriVel.Accounts.AutoDiscover
{
    using RenriVel.Protocols.Discovery;
    using RenriVel.Resources.Accounts;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class DomainVerifier : Provider
    {
        public override async Task<AutoDiscoverResult> TryCreateAccountAsync(AutoDiscoverRequest request, Action<AutoDiscoverProgress>? progress,
            IInteractionController interactionController, CancellationToken token)
        {
            progress?.Invoke(new AutoDiscoverProgress(this, AutoDiscover_base.SearchingDomainRecords, AutoDiscover_base.SearchingDomainRecords));

            var hashIPv4 = await Utils.GetIPv4AddressesHashAsync(request.MailAddress.Host);
            // Either an address hash or an MX record is enough to count the domain as present, so
            // the MX lookup is skipped once addresses were found.
            var mxRecord = hashIPv4 is null ? await Provider.GetPreferredMxRecordAsync(request.MailAddress.Host) : null;

            return hashIPv4 is null && mxRecord is null ? AutoDiscoverResult.DomainNotFound : AutoDiscoverResult.NotFound;
        }

        public DomainVerifier()
        {
        }

        public override string Name => AutoDiscover_base.DomainVerifier;
    }
}
