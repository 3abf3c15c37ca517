/*
 * Represents an offline address book account inside the common synchronizable-account framework.
 * The constructor creates one folder synchronizer and one contact synchronizer, and the framework
 * gets them back on request. Only contact folders get an item synchronizer. The account exposes no
 * special folders, treats every folder as normal and reports no attachment support. Going online
 * runs the folder synchronizer's pre step, then the contact synchronizer, then the folder post
 * step, and finally requests a high-priority sync. A sync refreshes the account folder's
 * subfolders and, only if that succeeds, asks each subfolder to synchronize itself.
 */
using System.Collections;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.OfflineAddressBook {
	public sealed class OabAccount: Protocols.Common.SynchronizableAccount {
		private readonly OabFolderSynchronizer folderSynchronizer;
		private OabContactSynchronizer contactSynchronizer;

		public OabAccount(DataStore dataStore, IBindingAccount bindingAccount, OabAccountConfiguration configuration, IInteractionController controller)
			: base(dataStore, bindingAccount, configuration, controller) {

			folderSynchronizer = new OabFolderSynchronizer(this);
			contactSynchronizer = new OabContactSynchronizer(this);
		}
		//Constructor OabAccount

		public override IFolderSynchronizer GetFolderSynchronizer(Folder folder) {
			// The same instance is returned whatever folder is passed.
			return folderSynchronizer;
		}
		//Function GetFolderSynchronizer

		public override IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType) {
			if (resourceType == FolderType.Contacts) {
				// The as cast yields null when T does not fit the contact synchronizer, so callers
				// can get null even for contact folders.
				return contactSynchronizer as IItemSynchronizer<T>;
			} else {
				return null;
			}
		}
		//Function GetItemSynchronizer

		public override IEnumerable<Folder> GetHomeSet(FolderType folderType) {
			// Yields nothing when the account folder is not set, otherwise exactly that one
			// folder, whatever folderType is asked for.
			if (AccountFolder != null) {
				yield return AccountFolder;
			}
		}
		//Function GetHomeSet

		public override Folder GetSpecialFolder(SpecialFolderType type, bool create) {
			return null;
		}
		//Function GetSpecialFolder

		public override string GetSpecialFolderPath(SpecialFolderType type) {
			return null;
		}
		//Function GetSpecialFolderPath

		public override SpecialFolderType GetSpecialFolderType(Folder folder) {
			//OAB follows all the folders as normal folders
			return SpecialFolderType.Normal;
		}
		//Function GetSpecialFolderType

		public override bool SupportsAttachments(ItemType itemType) {
			return false;
		}
		//Function SupportsAttachments

		public OabAccountConfiguration OabConfiguration {
			get {
				return (OabAccountConfiguration)Configuration;
			}
		}
		//Property OabConfiguration

		protected override void GoOnlineInt() {
			folderSynchronizer.GoOnlinePre();
			contactSynchronizer.GoOnline();
			folderSynchronizer.GoOnlinePost();

			Synchronize(SynchronizationPriority.High);
		}
		//Function GoOnline

		protected override void GoOfflineInt(OfflineReason reason) {
			// Going offline reverses the online order: contacts first, then folders.
			contactSynchronizer.GoOffline();
			folderSynchronizer.GoOffline();

		}
		//Function GoOffline

		public override AccountType AccountType {
			get {
				return AccountType.OabAddressBook;
			}
		}
		//Function AccountType

		public override void Synchronize(SynchronizationPriority priority) {
			//try synchronizing
			RunIfOnline(delegate {
				folderSynchronizer.SynchronizeSubfolders(AccountFolder, priority, e => {
					// Subfolders are synchronized only after the subfolder refresh succeeded, so
					// the loop walks the refreshed list.
					if (e.CompletionStatus == CompletionStatus.Success) {
						foreach (Folder folder in AccountFolder.Subfolders) {
							folder.Synchronize(priority);
						}
					}
				});
			}, null);
		}
		//Function Synchronize
	}
	//Class OabAccount
}
//Namespace RenriVel.Protocols.OfflineAddressBook
