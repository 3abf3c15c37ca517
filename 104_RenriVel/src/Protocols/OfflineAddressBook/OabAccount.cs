using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage;
using RenriVel.UI;
using IAccount = RenriVel.Accounts.IAccount;
using RenriVel.Commands;

namespace RenriVel.Protocols.OfflineAddressBook
{
	/// <summary>
	/// OAB (Offline Address Book) protocol object.
	/// </summary>
	class OabAccount : SynchronizableAccount, IReceiveAccount<MailItem>
	{
		readonly OabAccountConfiguration configuration;
		readonly OabFolderSynchronizer folderSynchronizer;
		OabContactSynchronizer contactSynchronizer;

		/// <summary>
		/// Constructs a new OAB instance.
		/// </summary>
		public OabAccount(OabAccountConfiguration configuration)
		{
			this.configuration = configuration;
			folderSynchronizer = new OabFolderSynchronizer(this);
		}
		/// <inheritdoc/>
		public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
		{
			// One folder synchronizer serves every folder of the account, whichever folder is
			// passed.
			return folderSynchronizer;
		}
		/// <inheritdoc/>
		public override IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType)
		{
			if (resourceType == FolderType.Contact)
			{
				// Only contact folders get an item synchronizer. The cast yields null when T does
				// not match the contact synchronizer's item type, and every other folder type also
				// gets null.
				return contactSynchronizer as IItemSynchronizer<T>;
			}

			return null;
		}
		/// <summary>
		/// Called, if one wants to query the home set of the account. In this case we return the account folder. 
		/// </summary>
		public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
		{
			// Before the account folder exists the home set is empty rather than holding a null
			// entry.
			if (AccountFolder != null)
			{
				yield return AccountFolder;
			}
		}
		/// <summary>
		/// The account has no special folders.
		/// </summary>
		public override Folder GetSpecialFolder(SpecialFolderType type, bool create)
		{
			return null;
		}
		/// <summary>
		/// The account has no special folders.
		/// </summary>
		public override string GetSpecialFolderPath(SpecialFolderType type)
		{
			return null;
		}
		/// <summary>
		/// The account has no special folders.
		/// </summary>
		public override SpecialFolderType GetSpecialFolderType(Folder folder)
		{
			return SpecialFolderType.Undefined;
		}
		/// <inheritdoc/>
		public override IAccountConfiguration Configuration
		{
			get { return configuration; }
		}
		/// <summary>
		/// Configuration
		/// </summary>
		public OabAccountConfiguration OabConfiguration
		{
			get { return configuration; }
		}
		/// <inheritdoc/>
		protected override void LoadInt()
		{
			// The contact synchronizer is created on load rather than in the constructor, so
			// before LoadInt runs GetItemSynchronizer returns null and GoOnlineInt and
			// GoOfflineInt would throw.
			contactSynchronizer = new OabContactSynchronizer(this);
		}
		/// <inheritdoc/>
		protected override void UnloadInt()
		{
		}
		/// <inheritdoc/>
		protected override void GoOnlineInt()
		{
			// The folder synchronizer's pre and post steps bracket the contact synchronizer going
			// online, so this order is kept. After all three, a background receive starts with no
			// item callback.
			folderSynchronizer.GoOnlinePre();
			contactSynchronizer.GoOnline();
			folderSynchronizer.GoOnlinePost();
			// The callback is never used by ReceiveAsync, so passing null here is harmless.
			ReceiveAsync(null);
		}
		/// <inheritdoc/>
		protected override void GoOfflineInt(OfflineReason reason)
		{
			// Going offline runs in the reverse order of going online: contacts first, then
			// folders.
			contactSynchronizer.GoOffline();
			folderSynchronizer.GoOffline();
		}
		/// <inheritdoc/>
		public override string ProtocolName
		{
			get { return "Offline Address Book"; }
		}
		/// <inheritdoc/>
		public override AccountType AccountType
		{
			get { return AccountType.Contact; }
		}
		/// <inheritdoc/>
		public override OptionsControl CreateOptionsControl()
		{
			return new OabOptionsControl(this);
		}
		/// <summary>
		/// Starts synchronizing the address book folders.
		/// </summary>
		public void Receive(EventHandler<ItemEventArgs<MailItem>> receivedItem)
		{
			ReceiveAsync(receivedItem);
		}
		/// <summary>
		/// Synchronizes the subfolders of the account folder and, on success, each of them.
		/// </summary>
		public void ReceiveAsync(EventHandler<ItemEventArgs<MailItem>> receivedItem)
		{
			RunIfOnline(() =>
			{
				// The subfolders are synchronized only after the subfolder list itself has been
				// fetched successfully. A failed or cancelled listing skips them.
				folderSynchronizer.SynchronizeSubfolders(AccountFolder, SynchronizationPriority.BackgroundForced, 
					(e) =>
						{
							if (e.CompletionStatus == CompletionStatus.Success)
							{
								foreach (Folder folder in AccountFolder.Subfolders)
								{
									folder.Synchronize(SynchronizationPriority.BackgroundForced);
								}
							}

						});
			}, null);
		}
	}
}
