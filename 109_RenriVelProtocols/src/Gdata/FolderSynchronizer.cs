/*
 * Folder synchronizer for folders whose set is fixed. Subfolder and folder-list requests report
 * success at once, and activation does nothing. Create and Remove accept only the names given to
 * the constructor; any other name raises OperationException, as do rename, property updates and
 * moves within one account. Create returns an accepted folder unchanged, and Remove drops it from
 * the local database and the synchronization lists. Moves to another account return DeleteAndCopy.
 */
using System;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Storage.Synchronization;
using System.Threading;
using Google.GData.Client;
using RenriVel.Protocols.Resources;

namespace RenriVel.Protocols.Gdata
{
	internal class FolderSynchronizer : IFolderSynchronizer
	{
        void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Invisible(Folder folder) { }
        void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Visible(Folder folder) { }


        /// <summary>
        /// GdataCalendarAccount builds one instance with "Tasks" and "Calendars" and one with no
        /// names; the second refuses every create and remove.
        /// </summary>
        readonly string[] allowedNames;

        public FolderSynchronizer(params string[] allowedNames)
        {
            this.allowedNames = allowedNames;
        }

        public void SynchronizeSubfolders(Folder folder, SynchronizationPriority priority, Action<RenriVel.Commands.CompletionEventArgs> completed)
		{
			// Nothing is fetched, and the callback runs synchronously with RanToCompletion, so the
			// caller's continuation runs before this method returns.
			if (completed != null) completed(new RenriVel.Commands.CompletionEventArgs(RenriVel.Commands.CompletionStatus.RanToCompletion));
		}

        /// <summary>
        /// The home folders are fixed, so there is no list to fetch: success is reported at once and no command is queued.
        /// </summary>
        public RenriVel.Commands.Command RunEnqueueGetFolderList(Folder homeFolder, Action<RenriVel.Commands.CompletionEventArgs> completed, bool runInPlace = false, bool prioritize = false)
        {
            if (completed != null) completed(new RenriVel.Commands.CompletionEventArgs(RenriVel.Commands.CompletionStatus.RanToCompletion));
            return null;
        }

        /// <summary>
        /// The items of the fixed folders are synchronized by their own synchronizers; there is nothing to start or stop
        /// per folder here.
        /// </summary>
        public void Activate(Folder folder)
        {
        }

        public void Deactivate(Folder folder)
        {
        }

        public Folder Create(Folder folder)
        {
            // An accepted name returns the same folder; nothing is created on the server.
            if (allowedNames.Contains(folder.Name)) return folder;

            if (folder.Type == FolderType.Contact)
                throw new OperationException(global::RenriVel.Resources.Protocols.CalDav.Synchronizer.NoMkcol);

            if ((folder.Type & (FolderType.Event | FolderType.Task)) != 0)
                throw new OperationException(global::RenriVel.Resources.Protocols.CalDav.Synchronizer.NoMkcalendar);    
            
            // Every other type ends here, and the helper always throws, so the return below is
            // never reached.
            ThrowNotSupportedException();
            return null;
        }

		public RemoveResult Remove(Folder folder)
		{
            // If the folder's in the list, we may remove it from synchronization list
            // Otherwise we don't really do anything
            if (allowedNames.Contains(folder.Name))
            {
                // Only local state is dropped: the subfolder predicate returns false, the
                // server-folder and ID callbacks do nothing, and the flags clear the fetch cache,
                // the synchronize list, subfolders and synchronization settings.
                AccountUtils.RemoveFolderFromDb(folder.ItemRepositories, folder.dataObject
                    , subfolder => false
                    , serverFolder => { }
                    , folderId => { }
                    , AccountUtils.RemoveFolderFlags.RemoveFromServerFetchCache
                      | AccountUtils.RemoveFolderFlags.RemoveFromServerSynchronize
                      | AccountUtils.RemoveFolderFlags.RemoveSubfolders
                      | AccountUtils.RemoveFolderFlags.RemoveSynchronizationSettings);

                return RemoveResult.Removed;
            }

            ThrowNotSupportedException();

			return RemoveResult.Removed;
		}

        public void Copy(Folder folder, Folder targetFolder, CancellationToken cancellationToken)
        {
            
        }

        /// <summary>
        /// A move within the same account is refused; across accounts the DeleteAndCopy result is
        /// handed back for the caller to carry out.
        /// </summary>
        public MoveResult Move(Folder folder, Folder targetFolder)
        {
            if (Equals(folder.Account, targetFolder.Account))
            {
                ThrowNotSupportedException();
            }

            return MoveResult.DeleteAndCopy;
        }

		public bool Rename(Folder folder, string newName)
		{
            ThrowNotSupportedException();

			return false;
		}

		public void UpdateProperties(Folder folder)
		{
            ThrowNotSupportedException();
		}

        /// <summary>
        /// Reports the framework's NotSupportedException message as an OperationException, the
        /// exception type every refusal in this class raises.
        /// </summary>
        private static void ThrowNotSupportedException()
        {
            throw new OperationException((new NotSupportedException()).Message);
        }

    }
}
