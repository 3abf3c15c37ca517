/*
 * Decides whether the archive button is shown and enabled for a folder and its selected mail
 * items. Archivable folders show it and enable it for any selection. Gmail all/label folders,
 * special global folders and the search folder account's folders also show it, but enable it only
 * if the selection holds an archivable item.
 */
namespace RenriVel.UI.Mail
{
	using RenriVel.Accounts;
	using RenriVel.Storage.Application;
	using RenriVel.Storage.Application.Mail;
	using System.Collections.Generic;
	using System.Linq;

	public readonly struct ArchiveButtonState
	{
		internal ArchiveButtonState(bool visible, bool enabled)
		{
			Visible = visible;
			Enabled = enabled;
		}

		public bool Visible { get; }

		public bool Enabled { get; }
	}

	public static class ArchiveButtonStateProvider
	{
		public static ArchiveButtonState GetArchiveButtonState(
			AccountManager accountManager,
			Folder folder,
			IEnumerable<MailItem> mailItems)
		{
			var isArchivableFolder = folder.IsArchivableFolder();
			// Checked only for folders that are not archivable themselves, so the two flags never
			// both hold.
			var isSpecialGlobalFolder = !isArchivableFolder &&
			                            (folder.IsGmailAllOrLabelFolder() ||
										 IsSpecialGlobalFolder(accountManager, folder) ||
										 folder?.Account == accountManager.SearchFolderAccount);
			var isVisible = isArchivableFolder || isSpecialGlobalFolder;
			// In a special global folder, at least one selected item must be archivable; elsewhere
			// any selected item suffices.
			var hasSelection = isSpecialGlobalFolder
				? ContainsArchivableMailItem(mailItems)
				: mailItems.Any();
			return new ArchiveButtonState(
				isVisible,
				isVisible && hasSelection);
		}

		private static bool IsSpecialGlobalFolder(
			AccountManager accountManager,
			Folder folder)
		{
			// Walks up the FilterParent chain; the first special global folder found decides, and
			// one of type All does not count.
			while (folder != null)
			{
				if (accountManager.FilteredGlobalFolders.IsSpecialGlobalFolder(folder, out var folderType) ||
				    accountManager.GlobalFolders.IsSpecialGlobalFolder(folder, out folderType))
				{
					return folderType != SpecialFolderType.All;
				}

				folder = folder.FilterParent;
			}

			return false;
		}

		private static bool ContainsArchivableMailItem(
			IEnumerable<MailItem> mailItems)
		{
			var count = 0;
			foreach (var mailItem in mailItems)
			{
				if (IsArchivableMailItem(mailItem))
				{
					return true;
				}

				count++;
				// Stops after 1000 non-archivable items and reports true, which bounds the scan on
				// large selections.
				if (count >= 1000)
				{
					return true;
				}
			}

			return false;
		}

		private static bool IsArchivableMailItem(MailItem mailItem)
		{
			if (mailItem == null)
			{
				return false;
			}

			var folder = mailItem.Folder;
			// An item is archivable if its own folder is, or if its folder is a writable Gmail
			// all/label folder and the item carries the "\\Inbox" category.
			return folder.IsArchivableFolder() ||
			       (!folder.IsReadOnly && 
				    folder.IsGmailAllOrLabelFolder() &&
				    mailItem.CategoryNames.Contains("\\Inbox"));
		}
	}
}
