/*
 * Opens a data file as an account and copies its mail, events, tasks, contacts and notes into an
 * import target, folder by folder. GetFolders creates the account lazily and wraps its root
 * folder. Import then walks that tree depth-first, building each folder's path from display names
 * and asking the target for a matching folder. Dispose releases the account, so a later GetFolders
 * call opens the file again.
 */
namespace RenriVel.Import.DataFile;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Accounts;
using Storage.Application;
using Storage.Application.Contact;
using Storage.Application.Event;
using Storage.Application.Mail;
using Storage.Application.Note;
using Storage.Application.Task;
using Storage.Data;

public class DataFileImport : Importer, IImporterWithFolders, IDisposable {
	private readonly string       dataFilePath;
	private readonly IInteractionController interactionController;
	/// <summary>
	/// Null until GetFolders succeeds, and again after Dispose.
	/// </summary>
	private DataFileAccount? account;

	public DataFileImport( string fileName, IInteractionController controller ) {
		this.dataFilePath = fileName;
		this.interactionController = controller;
	}

	public void Dispose() {
		this.account?.Dispose();
		this.account = null;
	}

	public IImportFolder? GetFolders() {
		// While the field is still null, every call tries to open the file again, so an unreadable
		// file makes each call return null rather than throw.
		this.account ??= CreateDataFileAccount();
		if( this.account?.FolderCache.AccountFolder == null ) {
			return null;
		}

		return new DataFileImportFolder( this.account.FolderCache.AccountFolder );
	}

	public override void Import( CancellationToken cancellationToken, IImportTarget importTarget, IImportProgress progress ) {
		// An unreadable file or a missing root folder ends the import quietly, with nothing
		// copied.
		if( GetFolders() is not DataFileImportFolder folder ) {
			return;
		}

		ImportFolder( folder, importTarget, [], progress, cancellationToken );
	}

	private void ImportFolder( DataFileImportFolder folder, IImportTarget rootTarget, IEnumerable<string> folderPath, IImportProgress progress,
		CancellationToken cancellationToken ) {
		if( cancellationToken.IsCancellationRequested ) {
			throw new OperationCanceledException();
		}

		// The root's own name is included, so "Inbox" under a root named "Archive" is looked up as
		// ["Archive", "Inbox"].
		List<string> folderPathList = [..folderPath, folder.DisplayName];
		// The root folder never receives items, and a folder with Import turned off is skipped
		// while its subfolders are still visited.
		if( folder.FolderType != FolderType.Root && folder.Import ) {
			Folder? targetFolder = rootTarget.GetTargetFolder( folder.FolderType, folderPathList.ToArray() );
			if( targetFolder == null ) {
				// Returning here also skips the subfolder loop, so the whole subtree of a folder
				// the target cannot place is left out.
				return;
			}

			switch( folder.FolderType ) {
			case FolderType.Mail: {
				List<MailItem> items = [
					..folder.Folder.MailItems.Select( m => new MailItem( m ) )
				];
				// AddRange is called only when the source folder holds at least one item.
				if( items.Count > 0 ) {
					targetFolder.MailItems.AddRange( items, cancellationToken );
				}

				break;
			}

			case FolderType.Event: {
				List<EventItem> items = [
					..folder.Folder.EventItems.Select( e => new EventItem( e, false ) )
				];
				if( items.Count > 0 ) {
					targetFolder.EventItems.AddRange( items, cancellationToken );
				}

				break;
			}

			case FolderType.Task: {
				List<TaskItem> items = [
					..folder.Folder.TaskItems.Select( t => new TaskItem( t ) )
				];
				if( items.Count > 0 ) {
					targetFolder.TaskItems.AddRange( items, cancellationToken );
				}

				break;
			}

			case FolderType.Contact: {
				List<ContactItem> items = [
					..folder.Folder.ContactItems.Select( c => new ContactItem( c ) )
				];
				if( items.Count > 0 ) {
					targetFolder.ContactItems.AddRange( items, cancellationToken );
				}

				break;
			}

			case FolderType.Note: {
				List<NoteItem> items = [
					..folder.Folder.NoteItems.Select( n => new NoteItem( n, null, null, false ) )
				];
				if( items.Count > 0 ) {
					targetFolder.NoteItems.AddRange( items, cancellationToken );
				}

				break;
			}
			}
		}

		foreach( IImportFolder subfolder in folder.GetSubfolders() ) {
			// The cast holds because GetSubfolders yields only DataFileImportFolder instances.
			ImportFolder( (DataFileImportFolder)subfolder, rootTarget, folderPathList, progress, cancellationToken );
			if( cancellationToken.IsCancellationRequested ) {
				throw new OperationCanceledException();
			}
		}
	}

	private DataFileAccount? CreateDataFileAccount() {
		try {
			// The account is named after the file without its extension, so "archive.dat" gives
			// "archive".
			DataFileAccountConfiguration config = new( this.dataFilePath, System.IO.Path.GetFileNameWithoutExtension( this.dataFilePath ), 0 );
			using DataStore dataStore = new( this.dataFilePath );
			return (DataFileAccount)config.CreateAccount( dataStore, dataStore, null, this.interactionController );
		}
		catch {
			return null;
		}
	}
}
