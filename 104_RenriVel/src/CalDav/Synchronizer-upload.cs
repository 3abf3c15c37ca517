/*
 * Holds what a generic upload command needs to send items of one storage type to a folder. The
 * constructor stores the item synchronizer, the folder info and the item collection by reference,
 * without copying the collection.
 */
using System.Collections.Generic;
using RenriVel.Commands;
using RenriVel.CalDav.ProtocolCommands;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;

namespace RenriVel.CalDav
{
	partial class Synchronizer
	{
		partial class UploadCommand<TStorageItem> : Command
			where TStorageItem : class, ISynchronizableRepositoryItem, IRepositoryItemWithFolder, IRepositoryItemWithAccount
		{
			public UploadCommand(ItemSynchronizer<TStorageItem> synchronizer, FolderInfo folderInfo, ICollection<TStorageItem> items)
			{
				this.synchronizer = synchronizer;
				this.folderInfo = folderInfo;
				this.itemsToUpload = items;
			}

			private ItemSynchronizer<TStorageItem> synchronizer;
			private FolderInfo folderInfo;
			private ICollection<TStorageItem> itemsToUpload;
			private WorkerStatus status;
		}
	}
}
