/*
 * Subscribes to the account manager's received and sent message events and runs each message
 * through the filters, turning the resulting action into a removal, a Sent-folder copy decision or
 * a notification. Received mail is first passed to the delivery/read notification filter, then to
 * user rules unless it predates the account's creation time, and the notifications that survive
 * are raised together in one FilteredReceivedMessages event. For sent mail, the account's provider
 * and IMAP settings set the copy-to-Sent policy once per batch, and that policy and the user rules
 * decide each item's action. The constructor attaches the handlers and Dispose detaches them and
 * disposes the rule manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Platform;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Imap;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Filters.DeliveryNotification;
using RenriVel.Filters.UserRules;
using RenriVel.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Storage;
using RenriVel.Utils.Tracing;
using FilterAccountManager = RenriVel.Accounts.AccountManager;

namespace RenriVel.Filters
{
	/// <summary>
	/// The mail filter manager.
	/// </summary>
	public class MailFilterManager : IDisposable
	{
		/// <summary>
		/// Kept so Dispose can detach the handlers from the same instance the constructor attached
		/// them to.
		/// </summary>
		private FilterAccountManager accountManager;

		/// <summary>
		/// The user rule manager.
		/// </summary>
		public RuleManager UserRules { get { return this.userRules; } }
		private RuleManager userRules = new RuleManager();

		/// <summary>
		/// Initializes a new instance of the MailFilterManager.
		/// </summary>
		/// <param name="accountManager">The account manager.</param>
		public MailFilterManager(FilterAccountManager accountManager)
		{
			this.accountManager = accountManager;
			accountManager.ReceivedMessages += AccountManager_ReceivedMessages;
			accountManager.SentMessages += AccountManager_SentMessages;
		}

		/// <summary>
		/// Performes object-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			accountManager.ReceivedMessages -= AccountManager_ReceivedMessages;
			accountManager.SentMessages -= AccountManager_SentMessages;
			userRules.Dispose();
		}

		/// <summary>
		/// Occurs when received messages have passed the filters and should be notified.
		/// </summary>
		public event EventHandler<ItemWithAccountEventArgs<MailItem>> FilteredReceivedMessages;

		/// <summary>
		/// Mutates filterArgs in place: the notification filter and user rules set Action and may
		/// replace NotificationMail, and this method may then clear Notify; the caller reads all
		/// three afterwards.
		/// </summary>
		private void OnReceivedMessage(MailFilterEventArgs filterArgs)
		{
			if (FiltersTrace.TraceInfo)
			{
				System.Diagnostics.Trace.WriteLine($"Incoming filter - Account: {filterArgs.Account?.Configuration?.AccountName} Message: {filterArgs.TargetMail?.Envelope.OriginationDate} {filterArgs.TargetMail?.Envelope.Subject}");
			}

			// Process delivery/read notification rules
			Filter.ProcessReceivedMail(this, filterArgs);
            
			// Ignore messages from previous account installation
			var creationTime = filterArgs.Account?.Configuration.CreationTime ?? DateTime.MinValue;
			// If Account is null, creationTime is DateTime.MinValue, so no mail counts as older
			// and user rules always run.
			if (!(filterArgs.TargetMail is MailItem targetClMail && targetClMail.Envelope.OriginationDate < creationTime))
			{
				// Process user filtering rules
				userRules.ProcessReceivedMail(this, filterArgs);
			}

			// Ignore notification message from previous account installation
			var notificationMail = filterArgs.NotificationMail;
			// Because && binds tighter than ||, the waiting-for-verification check only gates the
			// two verification-mail tests; an old notification mail is suppressed regardless.
			if (notificationMail != null && (notificationMail.Envelope.OriginationDate < creationTime || Program.CertificateStorageService.IsWaitingForVerificationMail
				&& (Program.CertificateStorageService.IsVerificationMail(notificationMail) || Program.CertificateStorageService.IsDeleteVerificationMail(notificationMail))))
			{
				filterArgs.Notify = false;
				if (FiltersTrace.TraceInfo)
				{
					System.Diagnostics.Trace.WriteLine($"Incoming filter - filtered OUT notification mail: {notificationMail.Envelope.Subject} {notificationMail.Envelope.OriginationDate} from folder: {notificationMail.Folder?.DisplayName}");
				}
			}
			else if(FiltersTrace.TraceInfo && filterArgs.NotificationMail != null)
			{
				System.Diagnostics.Trace.WriteLine($"Incoming filter - included notification mail: {filterArgs.NotificationMail?.Envelope.Subject} {filterArgs.NotificationMail?.Envelope.OriginationDate} from folder: {filterArgs.NotificationMail?.Folder?.DisplayName}");
			}

			if (FiltersTrace.TraceInfo)
			{
				System.Diagnostics.Trace.WriteLine($"Incoming filter - Action: {filterArgs.Action} Notify: {filterArgs.Notify}");
			}
		}

		private void OnSendMessage(MailFilterEventArgs filterArgs)
		{
			if (FiltersTrace.TraceInfo)
			{
				System.Diagnostics.Trace.WriteLine($"Outgoing filter - Account: {filterArgs.Account?.Configuration?.AccountName} Message: {filterArgs.TargetMail?.Envelope.OriginationDate} {filterArgs.TargetMail?.Envelope.Subject}");
			}

			// Process user filtering rules
			userRules.ProcessSentMail(this, filterArgs);

			if (FiltersTrace.TraceInfo)
			{
				System.Diagnostics.Trace.WriteLine($"Outgoing filter - Action: {filterArgs.Action} Notify: {filterArgs.Notify}");
			}
		}

		/// <summary>
		/// Policy flags are computed once per event, then each item is filtered and its action
		/// written back into the pair, which the caller reads after the event returns.
		/// </summary>
		private void AccountManager_SentMessages(object sender, ItemWithAccountEventArgs<MailItemActionPair> e)
		{
			// Defaults to true when the setting is absent; provider and IMAP parameters below may
			// override it.
			bool copyToSent = Program.Settings.GetValue("CopyToSentFolder", true);
			bool copyToSentConditionally = false;
			bool serverSupportsTags = false;
			string? associatedCategoryName = null;

			var specialFolder = (e.Account as IAccountWithFolder)?.GetSpecialFolder(SpecialFolderType.Sent);
			SynchronizableMailAccount? receiveAccount = null;
			if (e.Account is IBindableAccount bindableAccount && bindableAccount.BindingAccount is MailAccount mailAccount)
			{
				if (mailAccount.MailConfiguration.ProviderName == "Windows Live Hotmail")
				{
					receiveAccount = mailAccount.Accounts.OfType<SynchronizableMailAccount>().FirstOrDefault();
					copyToSent = false; // MS Hotmail always copies to sent
					// Not awaited: the Sent folder of the receiving account is resynchronized
					// about five seconds later in the background while this handler continues.
					Task.Run(async () =>
					{
						await Task.Delay(5000).ConfigureAwait(false);
						receiveAccount.GetSpecialFolder(SpecialFolderType.Sent).Synchronize(true);
					});
				}
				else
				{
					var source = mailAccount.Accounts.OfType<ImapAccount>().FirstOrDefault();
					if (source != null)
					{
						// CopyToSentFolder wins over DoNotCopyToSentFolder; when neither is set,
						// the global setting stays in force.
						if (source.AdvancedParameters.CopyToSentFolder)
						{
							copyToSent = true;
						}
						else if (source.AdvancedParameters.DoNotCopyToSentFolder)
						{
							copyToSent = false;
						}

						if (copyToSent)
						{
							serverSupportsTags = source.IMAPConfiguration.ServerSupportsTags;
							// Only Zimbra servers use the conditional path, with the Sent folder's
							// associated category used to recognise copies that carry nothing
							// extra.
							if (source.IMAPConfiguration.ServerType == ImapServerType.Zimbra)
							{
								copyToSentConditionally = true;
								associatedCategoryName = source.GetSpecialFolder(SpecialFolderType.Sent)?.AssociatedCategoryName;
							}
						}
					}
				}
			}

			foreach (var itemAction in e.Items)
			{
				var filterArgs = new MailFilterEventArgs(e.Account, specialFolder, itemAction.Item);
				OnSendMessage(filterArgs);
				// A Copy action becomes Delete when no copy should be kept; any other action
				// passes through unchanged.
				if (filterArgs.Action == MailAction.Copy && !KeepSentCopy(itemAction.Item))
				{
					itemAction.Action = MailAction.Delete;
				}
				else
				{
					itemAction.Action = filterArgs.Action;
				}
				receiveAccount?.StoreMessageIdReplyNotificationSettings(itemAction.Item);
			}

			// Example for a Zimbra server with tags and associated category "Sent": an unflagged
			// mail without notifications and categories ["sent"] matches ignoring case, so it
			// returns false and the item is deleted; ["Work"] or two categories return true.
			bool KeepSentCopy(MailItem mail)
			{
				if (!copyToSent)
				{
					return false;
				}
				if (!copyToSentConditionally)
				{
					return true;
				}
				if (mail.Flagged || mail.HasAnyNotification)
				{
					return true;
				}
				if (serverSupportsTags && mail.CategoryNames.Count > 0)
				{
					if (mail.CategoryNames.Count > 1)
					{
						return true;
					}
					if (associatedCategoryName?.Equals(mail.CategoryNames.First(), StringComparison.OrdinalIgnoreCase) != true)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Each mail starts as its own notification candidate; the filters may replace or drop it
		/// before the notifications are collected.
		/// </summary>
		private void AccountManager_ReceivedMessages(object sender, ItemWithAccountEventArgs<MailItem> e)
		{
			var notifyMails = new List<MailItem>();
			Folder? inboxFolder = null;
			if (e.Account is IAccountWithFolder)
			{
				inboxFolder = ((IAccountWithFolder)e.Account).GetSpecialFolder(SpecialFolderType.Inbox);
			}
			foreach (var mail in e.Items)
			{
				var filterArgs = new MailFilterEventArgs(e.Account, inboxFolder, mail);
				filterArgs.NotificationMail = mail;
				OnReceivedMessage(filterArgs);
				// Removal happens from the inbox when the account exposes one, otherwise from the
				// mail's own folder.
				if (filterArgs.Action == MailAction.Delete)
				{
					(inboxFolder ?? mail.Folder).MailItems.Remove(mail);
				}
				if (filterArgs.Notify)
				{
					var notifyMail = filterArgs.NotificationMail;
					// A notification is kept when the filters swapped in a different mail, or when
					// the original mail remains and the action is Copy; the original mail with any
					// other action is not reported.
					if (notifyMail != null && (!Equals(notifyMail, mail) || filterArgs.Action == MailAction.Copy))
					{
						notifyMails.Add(notifyMail);
					}
				}
			}
			// Raised once per batch, and only when at least one notification remains.
			if (notifyMails.Count > 0)
			{
				FilteredReceivedMessages?.Invoke(this, new ItemWithAccountEventArgs<MailItem>(e.Account, notifyMails));
			}
		}

	}
}
