using System;
using System.Threading;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Protocols.Exchange
{
	/// <summary>
	/// Watches the inbox of an Exchange account while it is online: the inbox is synchronized again at
	/// a fixed interval, so new mail shows up without a full receive pass.
	/// </summary>
	internal class ExchangeInboxWatcher
	{
		private static readonly TimeSpan CheckInterval = TimeSpan.FromMinutes(1);

		private readonly ExchangeAccount account;
		private System.Threading.Timer timer;

		public ExchangeInboxWatcher(ExchangeAccount account)
		{
			this.account = account;
		}

		public void GoOnline()
		{
			lock (this)
			{
				timer?.Dispose();
				timer = new System.Threading.Timer(_ => CheckInbox(), null, CheckInterval, CheckInterval);
			}
		}

		public void GoOffline()
		{
			lock (this)
			{
				timer?.Dispose();
				timer = null;
			}
		}

		private void CheckInbox()
		{
			if (!account.IsOnline)
			{
				return;
			}

			Folder inbox = account.GetSpecialFolder(SpecialFolderType.Inbox, false);
			inbox?.Synchronize();
		}
	}
}
