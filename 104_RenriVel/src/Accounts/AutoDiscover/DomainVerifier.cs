/*
 * Does not discover settings itself; it checks only whether the address's domain resolves,
 * returning DomainNotFound if not and NotFound otherwise.
 */
using System;
using RenriVel.Protocols.Discovery;
using RenriVel.Resources.Accounts;

namespace RenriVel.Accounts.AutoDiscover
{
	public class DomainVerifier : Provider
	{
		public override string Name => AutoDiscover_base.DomainVerifier;

		public override AutoDiscoverResult TryCreateAccount(AutoDiscoverRequest request, Action<AutoDiscoverProgress> progress, System.Threading.CancellationToken token)
		{
			progress?.Invoke(new AutoDiscoverProgress(this, AutoDiscover_base.SearchingDomainRecords, AutoDiscover_base.SearchingDomainRecords));
			// DomainNotFound needs both lookups to return null. Because && short-circuits, the MX
			// query runs only when the IPv4 lookup returned null.
			if (Utils.GetIPv4AddressesHash(request.MailAddress.Host) == null &&
				GetPreferredMxRecord(request.MailAddress.Host) == null)
				return AutoDiscoverResult.DomainNotFound;
			return AutoDiscoverResult.NotFound;
		}
	}
}
