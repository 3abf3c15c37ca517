using RenriVel.Storage.Application;

namespace RenriVel.Storage.Synchronization;

public interface ISyncPriorityItemSynchronizer
{
	/// <summary>
	/// Both default to false.
	/// </summary>
	public bool PrioritizeSync(Folder folder) => false;

	public bool DeprioritizeSync(Folder folder) => false;
}
