/*
 * Account for read-only web calendar feeds, each shown as a subfolder of the account folder. It
 * owns one folder synchronizer shared by every folder and one calendar synchronizer used for event
 * items. Going online starts the calendar synchronizer and runs a background sync, which asks for
 * subfolders and then synchronizes every existing subfolder.
 */
using System;
using System.Collections.Generic;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application;
using RenriVel.Protocols.Common;
using RenriVel.Accounts;
using RenriVel.VObject;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Protocols.WebCal
{
	public sealed class WebCalAccount : SynchronizableAccount
	{
		private readonly WebCalFolderSynchronizer folderSynchronizer;
		private WebCalCalendarSynchronizer calendarSynchronizer;
		public WebCalAccount( DataStore dataStore, IBindingAccount bindingAccount, WebCalAccountConfiguration configuration, IInteractionController controller )
			: base(dataStore, bindingAccount, configuration, controller)
		{
			this.folderSynchronizer = new WebCalFolderSynchronizer( this );
			this.calendarSynchronizer = new WebCalCalendarSynchronizer(this);
		}

		public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
		{
			return folderSynchronizer;
		}

		/// <summary>
		/// Only event folders get an item synchronizer; the as cast also yields null when T does
		/// not match the calendar synchronizer's item type.
		/// </summary>
		public override IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType)
		{
			if (resourceType == FolderType.Event)
				return calendarSynchronizer as IItemSynchronizer<T>;
			return null;
		}

		/// <summary>
		/// Lazy iterator: yields the account folder alone, or nothing while it is null.
		/// </summary>
		public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
		{
			if (AccountFolder != null)
				yield return AccountFolder;
		}

		public override Folder GetSpecialFolder(SpecialFolderType type, bool create)
		{
			return null;
		}

		public override String GetSpecialFolderPath(SpecialFolderType type)
		{
			return null;
		}

		public override SpecialFolderType GetSpecialFolderType(Folder folder)
		{
			// Every folder is reported as the default calendar, whatever its contents.
			return SpecialFolderType.DefaultCalendar;
		}

		public WebCalAccountConfiguration WebCalConfiguration
		{
			get { return (WebCalAccountConfiguration)this.Configuration; }
		}

		public bool SupportsAttachments( ItemType itemType )
		{
			return false;
		}

		protected override void GoOnlineInt()
		{
			calendarSynchronizer.GoOnline();
			Synchronize(SynchronizationPriority.Background);
		}
		protected override void GoOfflineInt(OfflineReason reason)
		{
			calendarSynchronizer.GoOffline();
		}

		public override AccountType AccountType
		{
			get { return AccountType.Calendar; }
		}

		/// <summary>
		/// WebCalFolderSynchronizer.SynchronizeSubfolders reports success at once without
		/// contacting a server, so the callback runs right away and each subfolder is then
		/// synchronized; forcing is passed on only for the two forced priorities.
		/// </summary>
		public override void Synchronize(SynchronizationPriority priority)
		{
			RunIfOnline(delegate
			{
				folderSynchronizer.SynchronizeSubfolders(AccountFolder, priority, e =>
				{
					if (e.CompletionStatus == Commands.CompletionStatus.RanToCompletion)
					{
						foreach (Folder folder in AccountFolder.Subfolders)
						{
							folder.Synchronize(priority == SynchronizationPriority.BackgroundForced || priority == SynchronizationPriority.ForegroundForced, false);
						}
					}
				});
			}, null);
		}

	}
}
