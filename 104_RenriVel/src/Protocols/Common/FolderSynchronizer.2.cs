using System;
using RenriVel.Commands;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Protocols.Common
{
    internal class FolderDeleteContext : IFolderDeleteContext
    {
        private readonly FolderSynchronizer folderSynchronizer;
        private Folder folder;

        public FolderDeleteContext(FolderSynchronizer folderSynchronizer, Folder folder)
        {
            this.folderSynchronizer = folderSynchronizer;
            this.folder = folder;

            // A folder without a server uniqueId has nothing to delete on the server, so the
            // command is aborted.
            if (folder.dataObject.UniqueId == null)
            {
                throw new CommandAbortedException();
            }
        }

        public void Commit()
        {
            this.folderSynchronizer.RemoveFolderFromDb(this.folder.dataObject, RenriVel.Accounts.AccountUtils.RemoveFolderFlags.None);
            // Clearing the folder marks the context as finished; a second Commit or Revert would
            // throw.
            this.folder = null;
        }

        public void Revert()
        {
            // Revert keeps the local folder and clears its pending-delete mark.
            this.folder.dataObject.Flags &= ~FolderFlags.Deleted;
            this.folder.ItemRepositories.FolderRepository.ModifyItem(this.folder.dataObject, "flags");

            this.folder = null;
        }

        public void Dispose()
        {
        }
    }

    internal class FolderUploadContext : IDisposable
    {
        private Folder folder;

        public FolderUploadContext(Folder folder)
        {
            this.folder = folder;

            // Prevent modification by another account:
            folder.dataObject.SynchronizationFlags &= ~SynchronizationFlags.ItemIsOutdated;
        }

        public void Commit()
        {
            folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, new[] { "uniqueId", "versionId", "syncFlags" });
            this.folder = null;
        }

        /// <summary>
        /// Stores the server's answer to the upload with the named properties it changed; outdated keeps the folder
        /// marked for another upload.
        /// </summary>
        public void Commit(bool outdated, params string[] changedProperties)
        {
            if (outdated)
                folder.dataObject.SynchronizationFlags |= SynchronizationFlags.ItemIsOutdated;
            folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, ["uniqueId", "versionId", "syncFlags", .. changedProperties]);
            this.folder = null;
        }

        /// <summary>The server refused to create the folder: it is marked so and the refusal is reported.</summary>
        public void FailedToCreate(string message)
        {
            folder.dataObject.Flags |= FolderFlags.FailedToCreate;
            folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, "flags");
            this.folder = null;
            throw new OperationException(message);
        }

        /// <summary>
        /// Server state wins: the local folder is overwritten from the server folder and only the
        /// sync flags are persisted.
        /// </summary>
        public void RevertTo(Folder serverFolder)
        {
            if (serverFolder == null)
            {
                throw new ArgumentNullException(nameof(serverFolder));
            }

            FolderSynchronizer.UpdateFolder(folder, serverFolder);

            folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, "syncFlags");
            this.folder = null;
        }

        public void Dispose()
        {
            // Reached uncommitted only when neither Commit nor RevertTo ran; the outdated flag is
            // restored in memory so other accounts may modify the folder again, but it is not
            // persisted here.
            if (folder != null && folder.dataObject.UniqueId != null)
            {
                // Set the flags in a way modification by another account is allowed:
                folder.dataObject.SynchronizationFlags |= SynchronizationFlags.ItemIsOutdated;
            }
        }
    }

    /// <summary>
    /// The synchronization flags of a stored folder: an outdated folder (syncFlags 1) is one whose
    /// local state the server has not taken yet, so the next folder synchronization uploads it.
    /// </summary>
    internal static class SynchronizationFlags
    {
        public const ulong ItemIsOutdated = 1;
        /// <summary>An item whose scheduling the server does, so the client sends no scheduling messages for it.</summary>
        public const ulong IgnoreScheduling = 2;
    }
}
