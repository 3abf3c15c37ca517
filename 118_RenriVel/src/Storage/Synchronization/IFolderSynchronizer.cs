/*
 * Declares the folder operations a storage backend synchronizes: subfolder and folder-list
 * refreshes that report through completion callbacks, structural changes such as create, move,
 * copy and rename, and toggles for a folder's activation and visibility.
 */
using RenriVel.Commands;
using RenriVel.Storage.Application;

namespace RenriVel.Storage.Synchronization;

public interface IFolderSynchronizer
{
	void SynchronizeSubfolders(Folder folder, SynchronizationPriority priority,
		Action<CompletionEventArgs> completed);

	Command RunEnqueueGetFolderList(Folder homeFolder, Action<CompletionEventArgs> completed, bool runInPlace = false, bool prioritize = false);

	Folder Create(Folder folder);

	RemoveResult Remove(Folder folder);

	void Copy(Folder folder, Folder targetFolder, CancellationToken cancellationToken);

	MoveResult Move(Folder folder, Folder targetFolder);

	bool Rename(Folder folder, string newName);

	void UpdateProperties(Folder folder);

	void Activate(Folder folder);

	void Deactivate(Folder folder);

	public void Visible(Folder folder);

	public void Invisible(Folder folder);
}
