/*
 * Declares how a folder-capable account hands out synchronizers: one for a folder itself, and a
 * typed one for that folder's items of a given FolderType.
 */
namespace RenriVel.Accounts
{
    using RenriVel.Operations;
    using RenriVel.Storage;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Synchronization;

    public interface ISynchronizableAccount : IAccountWithFolder
    {
        IFolderSynchronizer GetFolderSynchronizer(Folder folder);

        IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType);
    }
}
