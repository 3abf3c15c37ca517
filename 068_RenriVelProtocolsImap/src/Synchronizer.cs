/*
 * Keeps local IMAP account state and the server in step by turning pending local changes into
 * queued server commands. Each folder has a FolderInfo, fetched through GetFolderInfo, that holds
 * one slot per kind of pending command; every queued command clears its own slot on completion
 * with a compare-exchange, so a newer command in the slot is never wiped. GoOnline replays offline
 * work in a fixed order while holding onlineLock, and GoOffline deactivates watched folders and
 * drops the cached folder infos. Create and Remove first abort conflicting commands in a retry
 * loop, then change the local folder and queue a server command only when online.
 */
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Imap.Parser;
using RenriVel.Imap.Parser.Commands.Extensions.Context;
using RenriVel.Imap.Parser.Commands.Extensions.Filter;
using RenriVel.Mail;
using RenriVel.Net.Security;
using RenriVel.Security;
using RenriVel.Services.SASLprep;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Folders;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Threading;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace RenriVel.Protocols.Imap
{
	// ----------------------------------------------------------------------
	/// <summary>
	/// Provides an implementation for an IMAP synchronizer.
	/// </summary>
	// ----------------------------------------------------------------------
	internal partial class Synchronizer: IFolderSynchronizer, IMailItemSynchronizer,
		IQuotaSynchronizer, IAccessControlSynchronizer, ISharingSynchronizer
	{
		#region Fields
		// ......................................................................
		/// <summary>
		/// The account.
		/// </summary>
		private ImapAccount account;

		private GetQuotaCommand getQuotaCommand;
		private GetAclCommand getAclCommand;
		private AuthorizeUrlCommand authorizeUrlCommand;

		private DeleteFolderCommand deleteFolderCommand;
		
		/// <summary>
		/// Kept sorted and free of duplicates by the BinarySearch insertion in
		/// SynchronizeSubfolders, and locked on the list itself wherever it is read or changed.
		/// </summary>
		private List<Folder> foldersToResynchronize = new List<Folder>();

		/// <summary>
		/// Locked on itself; GoOnline and GoOffline copy it to an array before iterating, so the
		/// activate and deactivate calls run over a stable snapshot.
		/// </summary>
		private List<Folder> watchedFolders = new List<Folder>();

		/// <summary>
		/// Weakly keyed, per-folder state; GoOffline clears it, so lookups after going offline no
		/// longer find the earlier entries.
		/// </summary>
		private WeakDictionary<Folder, FolderInfo> folderInfos =
			new WeakDictionary<Folder, FolderInfo>();

		internal int failedIdleConnections;

		/// <summary>
		/// True only while GoOnline replays pending work; SynchronizeSubfolders reports Cancelled
		/// instead of queuing anything while it is set.
		/// </summary>
		private bool goingOnline1;
		private bool online;
		private object onlineLock;

		#endregion	// Fields

		// ----------------------------------------------------------------------
		#region Constructor
		// ----------------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <b>Synchronizer</b> class.
		/// </summary>
		// ......................................................................
		public Synchronizer(ImapAccount account)
		{
			this.account = account;

			// A new synchronizer starts offline, so the Resynchronize methods return at once until
			// GoOnline runs.
			this.online = false;
			this.onlineLock = new object();

		}

		#endregion	// Constructor

		// ----------------------------------------------------------------------
		#region Private Methods
		// ----------------------------------------------------------------------
		/// <summary>
		/// Synchronization delete action.
		/// </summary>
		// ......................................................................
		private void DeleteNonuploadedItems()
		{
			// Items matched here are removed from the local repository directly; no server command
			// is queued for them.
			QueryDefinition query = new QueryDefinition(
				new NonUploadedAndMarkedForDeleteQuery() );

			IEnumerable<IMailRepositoryItem> items =
				account.ItemRepositories.MailRepository.Find( query );

			account.ItemRepositories.MailRepository.Remove( items );
		}

		// ......................................................................
		/// <summary>
		/// Synchronization create action.
		/// </summary>
		// ......................................................................
		private void ResynchronizeCreateAndRename(
			Folder folder )
		{
			// Handles the folder before its subfolders, so a parent's create or rename command is
			// queued ahead of those for its children.
			FolderInfo info = this.GetFolderInfo( folder );

			if( ( info.Actions & SynchronizeActions.CreateFolder ) != 0 )
			{
				lock( info.commandsLock )
				{
					CreateFolderCommand command =
						new CreateFolderCommand( this, info );

					info.createFolderCommand = command;
					// The handler clears the slot only if it still holds this command, so a
					// command stored later by another call is left in place.
					command.Completed +=
						( s, e ) =>
						{
							Interlocked.CompareExchange(
								ref info.createFolderCommand,
								null,
								command );
						};

					account.Queue.AddCommand( info.createFolderCommand );
				}
			}

			// A stored "oldName" property alone marks the folder as renamed locally and triggers a
			// rename command.
			if( folder.dataObject.Properties.ContainsKey( "oldName" ) )
			{
				lock( info.commandsLock )
				{
					RenameFolderCommand command =
						new RenameFolderCommand( this, info );

					info.renameFolderCommand = command;
					command.Completed +=
						( s, e ) =>
						{
							Interlocked.CompareExchange(
								ref info.renameFolderCommand,
								null,
								command );
						};

					account.Queue.AddCommand( info.renameFolderCommand );
				}
			}

			foreach( Folder subfolder in folder.Subfolders )
			{
				this.ResynchronizeCreateAndRename( subfolder );
			}

		}

		// ......................................................................
		/// <summary>
		/// Synchronization add action.
		/// </summary>
		// ......................................................................
		private void ResynchronizeAppendAndCopy(
			Folder folder )
		{
			// Non-physical folders queue nothing themselves, but their subfolders are still
			// visited by the loop below.
			if( folder.IsPhysical )
			{
				QueryDefinition query;
				FolderInfo info = this.GetFolderInfo( folder );

				lock( info.commandsLock )
				{
					// Items in this folder whose sync folder id is not 0 and that are not marked
					// for delete go to one CopyCommand.
					query = new QueryDefinition(
						BooleanQuery.MatchAll(
							new FolderIdQuery(
								info.Folder.dataObject.Oid ),
							new NotQuery(
								new SyncFolderIdQuery( 0 ) ),
							new NotQuery(
								new ItemFlagsQuery(
									ItemFlags.ForDelete ) ) ) );

					List<IMailRepositoryItem> itemList =
						new List<IMailRepositoryItem>(
							info.ItemRepository.Find( query ) );

					// Empty result lists queue nothing, so a folder with no pending items adds no
					// commands.
					if( itemList.Count > 0 )
					{
						Command command =
							new CopyCommand( this, info, itemList );
						this.account.Queue.AddCommand( command );
					}

					// Items with sync folder id 0 and no unique id, again excluding ones marked
					// for delete, go to one AppendCommand.
					query = new QueryDefinition(
						BooleanQuery.MatchAll(
							new FolderIdQuery(
								info.Folder.dataObject.Oid ),
							new SyncFolderIdQuery( 0 ),
							new EmptyUniqueIdQuery(),
							new NotQuery(
								new ItemFlagsQuery(
									ItemFlags.ForDelete ) ) ) );

					itemList = new List<IMailRepositoryItem>(
						info.ItemRepository.Find( query ) );

					if( itemList.Count > 0 )
					{
						Command command =
							new AppendCommand( this, info, itemList );
						this.account.Queue.AddCommand( command );
					}
				}
			}

			foreach( Folder subfolder in folder.Subfolders )
			{
				this.ResynchronizeAppendAndCopy( subfolder );
			}

		}

		private void ResynchronizeFlags()
		{
			// select all items which have an unsynchronized flags value.
			QueryDefinition query = new QueryDefinition(
				new SyncFlagsQuery( ulong.MaxValue ) );

			List<IMailRepositoryItem> items = account.ItemRepositories.MailRepository.Find(
				query ).ToList();

			if( items.Count > 0 )
			{
				// One command per folder: for example five items spread over folder ids 3 and 7
				// yield two SynchronizeFlagsCommands. Groups whose folder is not found in the
				// cache are skipped.
				foreach( IGrouping<ulong, IMailRepositoryItem> subitems in items.GroupBy( i => i.FolderId ) )
				{
					var folder = account.FolderCache.GetFolder( subitems.Key );

					if( folder != null )
					{
						FolderInfo info = this.GetFolderInfo( folder );

						Command command = new SynchronizeFlagsCommand( this, info, subitems );
						account.Queue.AddCommand( command );
					}
				}
			}
		}

		/// <summary>
		/// Synchronization delete action.
		/// </summary>
		private void ResynchronizeDelete()
		{
			// Sorting paths in descending order puts a child before its parent, e.g. "/A/B" before
			// "/A", so subfolder deletes are queued first.
			IEnumerable<IFolder> folders = account.ItemRepositories.FolderRepository.Find( new QueryDefinition( new FolderFlagsQuery( FolderFlags.Deleted ), null, new OrderModifier( new SortField( "path", SortField.SortOrder.Descending ) ) ) ).ToList();

			foreach( IFolder dataObject in folders )
			{
				FolderInfo info = GetFolderInfo( account.FolderCache.GetFolder( dataObject ) );

				lock( info.commandsLock )
				{
					DeleteFolderCommand command = new DeleteFolderCommand( this, info );

					// The slot is set before the Completed handler is attached and the command
					// queued, so Create can find and abort it.
					info.deleteFolderCommand = command;

					command.Completed +=
						( s, e ) =>
						{
							System.Threading.Interlocked.CompareExchange( ref info.deleteFolderCommand, null, command );
						};

					account.Queue.AddCommand( command );
				}
			}
		}

		/// <summary>
		/// Items with a pending prefetch request get a header-only prefetch, one command per
		/// folder, grouped the same way as in ResynchronizeFlags.
		/// </summary>
		private void ResynchronizeDownload()
		{
			// select all items which have a pending prefetch request.
			QueryDefinition query = new QueryDefinition(
				new ItemFlagsQuery( ItemFlags.PrefetchRequested ) );

			List<IMailRepositoryItem> items = account.ItemRepositories.MailRepository.Find(
				query ).ToList();

			if( items.Count > 0 )
			{
				foreach( IGrouping<ulong, IMailRepositoryItem> subitems in items.GroupBy( i => i.FolderId ) )
				{
					var folder = account.FolderCache.GetFolder( subitems.Key );

					if( folder != null )
					{
						FolderInfo info = this.GetFolderInfo( folder );

						PrefetchCommand command = new PrefetchCommand( this, info, subitems, PrefetchType.HeaderOnly, true );
						account.Queue.AddCommand( command );
					}
				}
			}
		}
		#endregion	// Private Methods

		// ----------------------------------------------------------------------
		#region Public Methods
		// ----------------------------------------------------------------------
		// ......................................................................
		public void ResynchronizeFolderLists()
		{
			// Holding onlineLock keeps GoOffline from switching state while folder-list commands
			// are being queued.
			lock( this.onlineLock )
			{
				if (!this.online)
				{
					return;
				}

				lock( foldersToResynchronize )
				{
					foreach( var i in foldersToResynchronize )
					{
						SynchronizeFoldersCommand command;
						FolderInfo info = GetFolderInfo( i );

						// Folders that already have a folder-list command are skipped; the
						// compare-exchange below installs the new command only if the slot is
						// still empty, so two concurrent callers never queue two commands for one
						// folder.
						if( info.synchronizeFoldersCommand == null )
						{
							command =
								new SynchronizeFoldersCommand( this, info );

							command.Completed +=
								( s, e ) =>
								{
									Interlocked.CompareExchange(
										ref info.synchronizeFoldersCommand,
										null,
										command );
								};

							if( Interlocked.CompareExchange(
								ref info.synchronizeFoldersCommand,
								command,
								null ) == null )
							{
								account.Queue.AddCommand( command, OperationPriority.High );
							}
						}
					}
				}
			}
		}
		// ......................................................................
		public void ResynchronizeActiveFolders()
		{
			// Runs a low-priority synchronize for each watched folder in its own offline mode;
			// nothing happens while offline.
			lock( this.onlineLock )
			{
				if( !this.online )
				{
					return;
				}

				lock( this.watchedFolders )
				{
					foreach( var folder in this.watchedFolders )
					{
						this.Synchronize( folder, SynchronizationPriority.Low,
							folder.OfflineSynchronizationMode, true, null );
					}
				}
			}
		}

		// ......................................................................
		public void ResynchronizeOfflineFolders()
		{
			lock( this.onlineLock )
			{
				if( !this.online )
				{
					return;
				}

				// Visits non-deleted folders with deeper paths first and acts only on folders that
				// are their own offline synchronization root.
				foreach( IFolder dataObject in this.account.ItemRepositories.FolderRepository.Find( new QueryDefinition( new NotQuery( new FolderFlagsQuery( FolderFlags.Deleted ) ), null, new OrderModifier( new SortField( "path", SortField.SortOrder.Descending ) ) ) ) )
				{
					Folder folder = this.account.FolderCache.GetFolder( dataObject );

					if( ( folder != null ) &&
						( folder.OfflineSynchronizationRoot == folder ) )
					{
						// Only mail folders whose mode is not None get their items synchronized
						// here.
						if( ( folder.OfflineSynchronizationMode != OfflineSynchronizationMode.None ) &&
							( ( folder.Type & FolderType.Mail ) != 0 ) )
							this.Synchronize( folder, SynchronizationPriority.Low,
								folder.OfflineSynchronizationMode, false, null );

						// Highest priority makes SynchronizeSubfolders re-list folders even when
						// they were already synchronized.
						if( folder.OfflineSynchronizationScope ==
							OfflineSynchronizationScope.SynchronizeSubfolders )
							this.SynchronizeSubfolders( folder,
								SynchronizationPriority.Highest, null );
					}
				}
			}
		}

		// ......................................................................
		public void GoOnline()
		{
			lock( this.onlineLock )
			{
				// online is set first because ResynchronizeFolderLists returns early while it is
				// false; goingOnline1 makes SynchronizeSubfolders calls made during the replay
				// return Cancelled.
				online = true;
				goingOnline1 = true;

				// The order matters: items removed here are gone before the append and copy
				// queries run, and create and rename commands are queued before the appends and
				// copies that target those folders.
				this.DeleteNonuploadedItems();

				this.ResynchronizeCreateAndRename( this.account.AccountFolder );
				this.ResynchronizeAppendAndCopy( this.account.AccountFolder );
				this.ResynchronizeFlags();
				this.ResynchronizeDelete();
				this.ResynchronizeFolderLists();
				this.ResynchronizeDownload();

				// After the replay, each watched folder is activated again and synchronized using
				// the mode of its offline synchronization root.
				goingOnline1 = false;

				Folder[] activeFolders;
				lock( this.watchedFolders )
				{
					activeFolders =
						new List<Folder>( this.watchedFolders ).ToArray();
				}

				foreach( var folder in activeFolders )
				{
					var info = GetFolderInfo( folder );
					ActivateInternal( info );

					this.Synchronize( folder, SynchronizationPriority.Low,
						folder.OfflineSynchronizationRoot.OfflineSynchronizationMode,
						false, null );
				}
			}
		}
		// ......................................................................
		public void GoOffline()
		{
			// Watched folders are deactivated before online is cleared and the folder infos are
			// dropped, so deactivation still finds their current FolderInfo.
			lock (this.onlineLock)
			{
				Folder[] activeFolders;
				lock (this.watchedFolders)
				{
					activeFolders =
						new List<Folder>(this.watchedFolders).ToArray();
				}

				foreach (var folder in activeFolders)
				{
					var info = GetFolderInfo(folder);
					DeactivateInternal(info);
				}

				this.online = false;
				this.folderInfos.Clear();
			}
		}

		public void SynchronizeSubfolders( Folder folder,
			SynchronizationPriority priority,
			Action<CompletionEventArgs> completed )
		{
			// While GoOnline replays work, the callback gets Cancelled at once and the folder is
			// not recorded for later.
			if( goingOnline1 )
			{
				if( completed != null )
				{
					completed( new CompletionEventArgs( CompletionStatus.Cancelled ) );
				}
				return;
			}

			lock( this.foldersToResynchronize )
			{
				// BinarySearch returns the bitwise complement of the insertion point when the
				// folder is absent; for example -3 means insert at index 2. A folder already in
				// the list is not added twice.
				int index = this.foldersToResynchronize.BinarySearch( folder );

				if( index < 0 )
				{
					this.foldersToResynchronize.Insert( ~index, folder );
				}
			}

			// When offline, the folder stays recorded for ResynchronizeFolderLists, and the
			// completed callback is not invoked.
			using( OnlineLock @lock = new OnlineLock( this ) )
			{
				if( @lock.IsOnline )
				{
					FolderInfo info = GetFolderInfo( folder );

					if( info.synchronizeFoldersCommand == null )
					{
						// A new command is queued only if folders were never synchronized for this
						// folder or the caller asks for Highest priority.
						if( !info.foldersSynchronized ||
							priority == SynchronizationPriority.Highest )
						{
							var command =
								new SynchronizeFoldersCommand( this, info );

							command.Completed +=
								( s, e ) =>
								{
									Interlocked.CompareExchange(
										ref info.synchronizeFoldersCommand,
										null,
										command );
								};
							
							if( completed != null )
							{
								command.Completed +=
									( sender, e ) => completed( e );
							}

							SynchronizeFoldersCommand old;
							// If another thread installed a command first, this one is dropped and
							// the callback is attached to the command that won the
							// compare-exchange.
							if( ( old = Interlocked.CompareExchange(
								ref info.synchronizeFoldersCommand,
								command,
								null  ) ) == null )
							{
								account.Queue.AddCommand( command, OperationPriority.High );
							}
							else if( completed != null )
							{
								old.Completed +=
									( sender, e ) => completed( e );
							}

							return;
						}
					}

					// No new command was needed, so the callback reports Success right away.
					if( completed != null )
					{
						completed( new CompletionEventArgs( CompletionStatus.Success ) );
					}
				}
			}
		}

		// ......................................................................
		public Folder Create( Folder folder )
		{
			FolderInfo info = this.GetFolderInfo( folder );

			FolderInfo parentInfo = this.GetFolderInfo( folder.ParentFolder );
			// The parent must grant 'k', the IMAP ACL right to create mailboxes, before any local
			// change is made.
			parentInfo.VerifyAccessRights( 'k' );

			// Generic servers are refused with an OperationException before the folder is touched.
			if( this.account.IMAPConfiguration.ServerType == ImapServerType.Generic )
			{
				throw new OperationException(
					Resources.Synchronizer.UnableToCreateFolderOffline );
			}
			else if (this.account.IMAPConfiguration.ServerType == ImapServerType.Gimap)
			{
				// GMail creates a label to expose a folder via IMAP.
				// Gmail labels are case insensitive, e.g. 'labelX' and 'labelx' are considered to be the same remote label.
				string category = folder.dataObject.Path.Substring(1);
				// The label name is the path without its first character, e.g. "/Work" becomes
				// "Work"; any casing of "INBOX" maps to the system label "\\Inbox".
				folder.AssociatedCategoryName = string.Equals(category, "INBOX", StringComparison.OrdinalIgnoreCase) ? "\\Inbox" : category;
			}

			while( true )
			{
				// A pending delete is aborted first; the check below repeats the loop until that
				// command has cleared its slot.
				this.AbortCommand( ref info.deleteFolderCommand, true );

				using( OnlineLock online = new OnlineLock( this ) )
				{
					lock( info.commandsLock )
					{
						// Compare-exchanging null with null is an atomic read of the slot and does
						// not change it.
						if( Interlocked.CompareExchange(
							ref info.deleteFolderCommand,
							null,
							null ) != null )
						{
							continue;
						}

						lock( info.folderLock )
						{
							// A ghost folder is materialized through its parent, and that result
							// is returned instead of the passed folder.
							if( folder.IsGhost )
							{
								Folder existing =
									folder.ParentFolder.CreateFolder(
										folder );

								this.account.CheckSpecialFolder( existing );

								return existing;
							}
							else if( ( folder.Flags & FolderFlags.Deleted ) != 0 )
							{
								folder.Flags &= ~FolderFlags.Deleted;

								this.account.CheckSpecialFolder( folder );

								return folder;
							}
							else
							{
								// The INBOX directly under the account folder is never marked for
								// creation; any other folder is marked and counted as having its
								// folder list synchronized.
								if( !string.Equals( folder.Name, "INBOX",
									StringComparison.OrdinalIgnoreCase ) ||
									!folder.ParentFolder.Equals(
									this.account.AccountFolder ) )
								{
									info.Actions |=
										SynchronizeActions.CreateFolder;
									info.foldersSynchronized = true;
								}
							}

							folder.Flags |= FolderFlags.DataChanged;
						}

						// When offline, only the CreateFolder action is recorded, and
						// ResynchronizeCreateAndRename queues the command on the next GoOnline.
						if( online.IsOnline )
						{
							CreateFolderCommand command =
								new CreateFolderCommand( this, info );

							info.createFolderCommand = command;
							command.Completed +=
								( s, e ) =>
								{
									Interlocked.CompareExchange(
										ref info.createFolderCommand,
										null,
										command );
								};

							account.Queue.AddCommand( command );
						}

						break;
					}
				}
			}


			account.CheckSpecialFolder( folder );

			return folder;
		}

		// ......................................................................
		private void RemoveInternal( Folder folder )
		{
			FolderInfo info = this.GetFolderInfo( folder );
			// The folder must grant 'x', the IMAP ACL right to delete mailboxes.
			info.VerifyAccessRights( 'x' );

			while( true )
			{
				// All four command slots are aborted, and the loop repeats until every slot has
				// been cleared by its command's Completed handler.
				this.AbortCommand( ref info.synchronizeFoldersCommand, true );
				this.AbortCommand( ref info.synchronizeCommand, true );
				this.AbortCommand( ref info.createFolderCommand, true );
				this.AbortCommand( ref info.renameFolderCommand, true );

				using( OnlineLock online = new OnlineLock( this ) )
				{
					lock( info.commandsLock )
					{
						if( Interlocked.CompareExchange(
							ref info.synchronizeFoldersCommand,
							null,
							null ) != null ||
							Interlocked.CompareExchange(
							ref info.synchronizeCommand,
							null,
							null ) != null ||
							Interlocked.CompareExchange(
							ref info.createFolderCommand,
							null,
							null ) != null ||
							Interlocked.CompareExchange(
							ref info.renameFolderCommand,
							null,
							null ) != null )
						{
							continue;
						}

						bool openForDelete = false;
						lock( info.folderLock )
						{
							// A folder that was only created locally is removed from the
							// repository outright when it has no items; otherwise it is marked
							// Deleted so a delete command handles it.
							if( ( info.Actions & SynchronizeActions.CreateFolder ) != 0 )
							{
								if( info.ItemRepository.GetCount( folder.Query ) > 0 )
								{
									folder.Flags |= FolderFlags.Deleted;
									openForDelete = true;
								}
								else
								{
									this.account.ItemRepositories.FolderRepository.Remove(
										new IFolder[] { folder.dataObject } );
								}

								info.Actions &= ~SynchronizeActions.CreateFolder;
								lock( this.foldersToResynchronize ) this.foldersToResynchronize.Remove( folder );
							}
							else
							{
								// The INBOX directly under the account folder cannot be removed
								// and throws before any flag is changed.
								if( string.Equals( folder.Name, "INBOX",
									StringComparison.OrdinalIgnoreCase ) &&
									folder.ParentFolder.Equals(
									this.account.AccountFolder ) )
								{
									throw new OperationException(
										this.account, Resources.Synchronizer.CannotDeleteINBOXFolder );
								}

								folder.Flags |= FolderFlags.Deleted;
								openForDelete = true;
							}
						}

						// When offline the Deleted flag alone remains, and ResynchronizeDelete
						// queues the command on the next GoOnline.
						if( openForDelete && online.IsOnline )
						{
							DeleteFolderCommand command =
								new DeleteFolderCommand( this, info );

							info.deleteFolderCommand = command;
							command.Completed +=
								( s, e ) =>
								{
									Interlocked.CompareExchange(
										ref info.deleteFolderCommand,
										null,
										command );
								};

							account.Queue.AddCommand( command );
						}

						// The folder leaves both tracking lists, so later folder-list and
						// active-folder passes skip it.
						lock( this.foldersToResynchronize ) this.foldersToResynchronize.Remove( folder );
						lock( this.watchedFolders ) this.watchedFolders.Remove( folder );

						break;
					}
				}
			}
		}

		// ......................................................................
		public RemoveResult Remove( Folder folder )
		{
			// If there's an IMAP category we need to remove it.
			if (folder.AssociatedCategoryName != null)
			{
				this.RemoveCategory(folder.AssociatedCategoryName);
			}


			this.RemoveFolderFromDb( folder.dataObject,
				AccountUtils.RemoveFolderFlags.NotifyApplication |
				AccountUtils.RemoveFolderFlags.PreferOverwriteAddin );
			this.RemoveInternal( folder );

			// Remote is returned whether the delete was queued now or left for the next GoOnline.
			return RemoveResult.Remote;
		}
		#endregion	// Public Methods
	}
}
