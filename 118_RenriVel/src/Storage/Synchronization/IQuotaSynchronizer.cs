/*
 * Declares quota queries: a per-folder support check and a callback-based fetch whose quota array
 * may be null.
 */
using RenriVel.Accounts.Quota;
using RenriVel.Commands;
using RenriVel.Storage.Application;

namespace RenriVel.Storage.Synchronization;

public interface IQuotaSynchronizer
{
	public bool SupportsQuota(Folder folder);

	void GetQuotaInformationAsync(Folder folder, CancellationToken cancellationToken,
		Action<CompletionEventArgs, QuotaInformation[]?> completed);
}
