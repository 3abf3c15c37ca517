using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.UI.Mail
{
	/// <summary>
	/// Watches the Outbox folders of the accounts that send mail. When mail is queued or leaves an
	/// Outbox it asks the owner to refresh its counts and whether the Outbox must be shown: with
	/// false when mail was queued (show it if it is not forced yet), with true when mail left (it
	/// may be hidden again), with null when the accounts changed (always look again).
	/// </summary>
	public sealed class OutboxFolderRefreshHelper : IDisposable
	{
		private readonly AccountManager accountManager;
		private readonly Action refreshCounts;
		private readonly Action<bool?> refreshOutbox;
		private readonly Action waitForUnprocessedCounts;
		private readonly Dictionary<IAccountWithFolder, Folder> outboxes = new Dictionary<IAccountWithFolder, Folder>();

		public OutboxFolderRefreshHelper(AccountManager accountManager, Action refreshCounts, Action<bool?> refreshOutbox, Action waitForUnprocessedCounts)
		{
			this.accountManager = accountManager;
			this.refreshCounts = refreshCounts;
			this.refreshOutbox = refreshOutbox;
			this.waitForUnprocessedCounts = waitForUnprocessedCounts;
			accountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;
			AttachAll();
		}

		/// <summary>
		/// The accounts that send mail and so have an Outbox.
		/// </summary>
		public IEnumerable<IAccountWithFolder> Accounts
		{
			get
			{
				lock (outboxes)
					return outboxes.Keys.ToList();
			}
		}

		private void AttachAll()
		{
			foreach (IAccount account in accountManager.Accounts)
			{
				if (account is IAccountWithFolder folderAccount && account is ISendAccount<MailItem>)
					Attach(folderAccount);
			}
		}

		private void Attach(IAccountWithFolder account)
		{
			var outbox = account.GetSpecialFolder(SpecialFolderType.Outbox, false);
			lock (outboxes)
			{
				if (outboxes.ContainsKey(account))
					return;
				outboxes[account] = outbox;
			}
			if (outbox != null)
			{
				outbox.MailItems.NewItems += Outbox_NewItems;
				outbox.MailItems.RemoveItems += Outbox_RemoveItems;
			}
		}

		private void DetachAll()
		{
			List<Folder> folders;
			lock (outboxes)
			{
				folders = outboxes.Values.Where(f => f != null).ToList();
				outboxes.Clear();
			}
			foreach (var outbox in folders)
			{
				outbox.MailItems.NewItems -= Outbox_NewItems;
				outbox.MailItems.RemoveItems -= Outbox_RemoveItems;
			}
		}

		private void Outbox_NewItems(object sender, ItemEventArgs<MailItem> e)
		{
			refreshCounts();
			refreshOutbox(false);
		}

		private void Outbox_RemoveItems(object sender, ItemEventArgs<MailItem> e)
		{
			refreshCounts();
			refreshOutbox(true);
		}

		private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
		{
			DetachAll();
			AttachAll();
			refreshCounts();
			refreshOutbox(null);
		}

		public void Dispose()
		{
			accountManager.Accounts.CollectionChanged -= Accounts_CollectionChanged;
			DetachAll();
			// Counts asked for before the Outbox was let go are finished before the owner goes on.
			waitForUnprocessedCounts();
		}
	}
}
