/*
 * A folder synchronizer that lets only the folder names given to its constructor be created or
 * removed. Creating one of those names returns the folder unchanged, and removing one deletes it
 * from the local database. Other creates, renames, property updates and moves within the same
 * account folder throw OperationException. Subfolder synchronization reports success at once, and
 * copy does nothing.
 */
using System;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Resources.Protocols;
using RenriVel.Storage.Application;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Data;
using MailExceptions;

namespace RenriVel.Protocols.Gdata {
	class FolderSynchronizer: IFolderSynchronizer {
		readonly string[] allowedNames;

		public FolderSynchronizer(params string[] allowedNames) {
			this.allowedNames = allowedNames;
		}

#region IFolderSynchronizer Members
		public void SynchronizeSubfolders(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed) {
			// No subfolders are fetched; the callback, if any, gets RanToCompletion right away.
			if(completed != null)
				completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
		}

		public Folder Create(Folder folder) {
			if(allowedNames.Contains(folder.Name))
				return folder;

			// The contact check comes first, so a contact folder gets the contact-specific message
			// before the calendar test is reached.
			if(folder.Type == FolderType.Contact)
				throw new OperationException(RenriVel.Resources.Protocols.CalDav.Synchronizer.NoMkcol);
			// The bitwise test matches any type that has the Event flag, the Task flag or both
			// set.
			if(((FolderType.Event | FolderType.Task) & folder.Type) != 0)
				throw new OperationException(RenriVel.Resources.Protocols.CalDav.Synchronizer.NoMkcalendar);

			// C# still requires the return below, because it cannot see that the helper always
			// throws.
			ThrowNotSupportedException();
			return null;
		}

		public RemoveResult Remove(Folder folder) {
			if(allowedNames.Contains(folder.Name)) {
				// The no-op callbacks and flags make this a purely local removal of the folder and
				// its items.
				AccountUtils.RemoveFolderFromDb(folder.dataObject, f => false, f => { }, folderId => { }, AccountUtils.RemoveFolderFlags.IgnoreActions | AccountUtils.RemoveFolderFlags.RemoveTopFolder | AccountUtils.RemoveFolderFlags.RemoveTopItems | AccountUtils.RemoveFolderFlags.IgnoreCopies);
				return RemoveResult.RemovePending;
			}

			ThrowNotSupportedException();
			return RemoveResult.RemovePending;
		}

		public void Copy(Folder folder, Folder targetFolder) {
		}
		public MoveResult Move(Folder folder, Folder targetFolder) {
			// A move within the same account folder is refused; across account folders the caller
			// is told to delete and copy instead.
			if(object.Equals(folder.AccountFolder, targetFolder.AccountFolder)) {
				ThrowNotSupportedException();
			}
			return MoveResult.DeleteAndCopy;
		}

		public bool Rename(Folder folder, string newName) {
			ThrowNotSupportedException();
			return false;
		}

		public void UpdateProperties(Folder folder) {
			ThrowNotSupportedException();
		}
#endregion

		/// <summary>
		/// Reuses the framework's NotSupportedException message inside OperationException, so
		/// callers catch one exception type for every refusal.
		/// </summary>
		static void ThrowNotSupportedException() {
			var error = new NotSupportedException();
			throw new OperationException(error.Message);
		}
	}
}
