/*
 * Declares optional asynchronous item repair behind a SupportsRepair capability flag.
 */
namespace RenriVel.Storage.Synchronization;

public interface IItemRepairSynchronizer
{
	public bool SupportsRepair { get; }

	Task<int?> RepairItemsAsync(IEnumerable<object> items);
}
