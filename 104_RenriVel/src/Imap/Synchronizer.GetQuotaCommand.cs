/*
 * Asks the IMAP server for quota usage and turns the replies into QuotaInformation records. While
 * the command runs it registers itself in the synchronizer's shared getQuotaCommand slot, where
 * QuotaNotification can be called for each quota response. Each notification adds one record, and
 * QuotaInformation returns a snapshot of the records collected so far. The command does nothing
 * when the folder is still pending creation, is marked deleted, or when the server lacks the QUOTA
 * capability.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Email.Providers.Protocols;
using RenriVel.Email.Services;
using RenriVel.Imap.Base;
using RenriVel.Messages;
using RenriVel.Protocols;
using RenriVel.Quota;
using RenriVel.Resources.Protocols.Imap;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Imap
{
	internal partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IItemSynchronizer<IMailRepositoryItem>,
		IQuotaSynchronizer, IAccessControlSynchronizer
	{
		private class GetQuotaCommand : ImapCommand
		{
			private List<QuotaInformation> quotaInformationList = new List<QuotaInformation>();

			public GetQuotaCommand(Synchronizer synchronizer, FolderInfo folderInfo)
				: base(synchronizer, folderInfo)
			{
			}

			public override void ExecuteInternal(WorkerStatus status)
			{
				if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0 ||
					(FolderInfo.Folder.dataObject.Flags & FolderFlags.Deleted) != 0)
				{
					return;
				}

				using (ConnectionContext context = new ConnectionContext(Account))
				{
					if (context.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.Quota))
					{
						try
						{
							// The slot is published before the command is sent, so responses that
							// arrive during RunCommand can be routed to this instance.
							Interlocked.Exchange(ref Synchronizer.getQuotaCommand, this);

							Command quotaCommand;

							if (FolderInfo.Folder.Equals(Account.AccountFolder))
							{
								// The account root folder uses GETQUOTA on the empty root name.
								// Other folders use GETQUOTAROOT on their select path, which makes
								// the server report the roots that apply to that mailbox.
								quotaCommand = new Command("GETQUOTA", new FolderNameParameter(""));
							}
							else
							{
								quotaCommand = new Command("GETQUOTAROOT", new FolderNameParameter(
									GetSelectPath(Account, FolderInfo.Folder)));
							}

							context.Connection.RunCommand(quotaCommand);
						}
						finally
						{
							// CompareExchange clears the slot only if it still holds this
							// instance, so it never removes a newer quota command that replaced
							// it.
							Interlocked.CompareExchange(ref Synchronizer.getQuotaCommand, null, this);
						}
					}
				}
			}

			/// <summary>
			/// Also releases the shared slot when the command is aborted, so later notifications
			/// are not delivered to an abandoned instance.
			/// </summary>
			public override void AbortExecution(bool inProgress)
			{
				Interlocked.CompareExchange(ref Synchronizer.getQuotaCommand, null, this);
				base.AbortExecution(inProgress);
			}

			public void QuotaNotification(QuotaNotification notification)
			{
				List<ResourceQuota> resourceQuotaList = new List<ResourceQuota>();

				foreach (QuotaNotification.Quota quota in notification.Quotas)
				{
					if (quota.Name == "STORAGE")
					{
						// IMAP STORAGE figures are counted in units of 1024 octets, so they are
						// converted to bytes. Usage 500 and limit 2048 become 512000 and 2097152.
						// Resource names other than STORAGE and MESSAGE are ignored.
						resourceQuotaList.Add(new StorageQuota((ulong)(quota.Usage * 1024), (ulong)(quota.Limit * 1024)));
					}
					else if (quota.Name == "MESSAGE")
					{
						resourceQuotaList.Add(new ItemQuota(quota.Usage, quota.Limit));
					}
				}

				QuotaInformation quotaInformation = new QuotaInformation(notification.QuotaRoot, resourceQuotaList.ToArray());
				quotaInformationList.Add(quotaInformation);
			}

			public QuotaInformation[] QuotaInformation
			{
				get
				{
					return quotaInformationList.ToArray();
				}
			}
		}
	}
}
