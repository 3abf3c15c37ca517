/*
 * Folder operations for web calendar accounts, which have no folder hierarchy on a server. Folders
 * live only in the local store: creation just validates, renaming and removal change local data,
 * and listing or synchronizing subfolders reports success immediately. Copy and move throw an
 * OperationException built from the NotSupportedException message.
 */
using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Commands;
using RenriVel.Storage.Data;
using System.Threading;

namespace RenriVel.Protocols.WebCal
{
	internal class WebCalFolderSynchronizer : RenriVel.Storage.Synchronization.IFolderSynchronizer
	{
		void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Invisible(Folder folder) { }
		void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Visible(Folder folder) { }

		public WebCalFolderSynchronizer(WebCalAccount account)
		{
		}

		public void Copy(RenriVel.Storage.Application.Folder folder, RenriVel.Storage.Application.Folder targetFolder, CancellationToken cancellationToken)
		{
			ThrowNotSupportedException();
		}

		public RenriVel.Storage.Application.Folder Create(RenriVel.Storage.Application.Folder folder)
		{
			// Accepted only for an event folder directly under the root whose unique id is a
			// string holding an absolute URL, which the calendar synchronizer later fetches;
			// anything else throws.
			if (folder.Type != FolderType.Event
			    || folder.ParentFolder.Type != FolderType.Root
				|| folder.dataObject.UniqueId?.IsString != true
				|| !Uri.IsWellFormedUriString((String)folder.dataObject.UniqueId, UriKind.Absolute))
			{
 				ThrowNotSupportedException();
			}
			// No server call is made; the folder is returned unchanged.
			return folder;
		}

		public RenriVel.Storage.Synchronization.MoveResult Move(RenriVel.Storage.Application.Folder folder, RenriVel.Storage.Application.Folder targetFolder)
		{
			ThrowNotSupportedException();
			return default;
		}

		public RenriVel.Storage.Synchronization.RemoveResult Remove(RenriVel.Storage.Application.Folder folder)
		{
			// The folder and its subfolders are removed from the database and the folder manager,
			// the callbacks do nothing, and Removed is returned in every case.
			AccountUtils.RemoveFolderFromDb(folder.ItemRepositories, folder.dataObject,
				f => false,
				f => { },
				f => { },
				AccountUtils.RemoveFolderFlags.RemoveFromDB | AccountUtils.RemoveFolderFlags.RemoveFromFolderManager | AccountUtils.RemoveFolderFlags.DeleteSubfolders | AccountUtils.RemoveFolderFlags.AllowDeletedRelatedItem
			);
			return RenriVel.Storage.Synchronization.RemoveResult.Removed;
		}

		public bool Rename(RenriVel.Storage.Application.Folder folder, string newName)
		{
			folder.dataObject.Properties["displayName"] = newName;
			// Dropping the flag stops WebCalCalendarSynchronizer from overwriting the chosen name
			// with the feed's X-WR-CALNAME.
			folder.dataObject.Properties.Remove("displayNameIsTemporary");
			folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, new string[] { "properties" });
			return false;
		}

		public void SynchronizeSubfolders(RenriVel.Storage.Application.Folder folder, RenriVel.Storage.Synchronization.SynchronizationPriority priority, Action<CompletionEventArgs> completed)
		{
			// The callback runs synchronously before this method returns, which
			// WebCalAccount.Synchronize relies on to continue with the per-folder sync.
			if (completed != null)
				completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
		}

		/// <summary>
		/// There is no folder list on the server: success is reported at once and no command is queued.
		/// </summary>
		public Command RunEnqueueGetFolderList(RenriVel.Storage.Application.Folder homeFolder, Action<CompletionEventArgs> completed, bool runInPlace = false, bool prioritize = false)
		{
			if (completed != null)
				completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
			return null;
		}

		/// <summary>
		/// A feed is fetched by the synchronization of its folder; there is nothing to start or stop per folder.
		/// </summary>
		public void Activate(RenriVel.Storage.Application.Folder folder)
		{
		}

		public void Deactivate(RenriVel.Storage.Application.Folder folder)
		{
		}

		public void UpdateProperties(RenriVel.Storage.Application.Folder folder)
		{
		}
		
		/// <summary>
		/// Wraps only the message, not the exception, so callers see an OperationException.
		/// </summary>
		private static void ThrowNotSupportedException()
		{
			throw new OperationException(new NotSupportedException().Message);
		}
	}
}
