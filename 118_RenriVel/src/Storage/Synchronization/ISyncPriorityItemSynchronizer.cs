/*
 * Declares raising or lowering a folder's synchronization priority, each returning a bool.
 */
using RenriVel.Storage.Application;

namespace RenriVel.Storage.Synchronization;

public interface ISyncPriorityItemSynchronizer
{
	public bool PrioritizeSync(Folder folder);

	public bool DeprioritizeSync(Folder folder);
}
