using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.ErrorReporter;
using RenriVel.Filters.DeliveryNotification;
using RenriVel.Filters.Sieve;
using RenriVel.Filters.UserRules;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.IceWarp;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.MSGraph;
using RenriVel.Security.CertificateStorage;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Filters
{
	/// <summary>
	/// Applies the user rules to received, sent and archived mail and decides which
	/// received messages are notified.
	/// Periodically processes the Inbox folder of every account according to the
	/// periodic rules in <see cref="P:RenriVel.Filters.MailFilterManager.UserRules" />. The rules are not triggered by incoming
	/// mail in that case &#8212; they are re-evaluated against the messages of the
	/// Inbox.
	/// </summary>
	public class MailFilterManager : IDisposable
	{
		/// <summary>
		/// Its three message events are subscribed in the constructor and unsubscribed in Dispose,
		/// and it resolves Inbox folders for periodic processing.
		/// </summary>
		private readonly AccountManager accountManager;

		/// <summary>
		/// May be null, in which case IsCertificateStorageServiceMail treats no mail as
		/// verification mail.
		/// </summary>
		private readonly IEnumerable<ICertificateStorageService>? certificateStorageServices;

		private readonly Settings.Settings settings;

		/// <summary>
		/// Called once for each error returned by any of the rule manager's Process calls, for all
		/// four kinds of processing.
		/// </summary>
		private readonly Action<RuleExecutionException> ruleErrorCallback;

		/// <summary>
		/// Plays the sound files named by PlaySoundAction results of periodic, archive and sent
		/// processing.
		/// </summary>
		private readonly IInteractionController interactionController;

		/// <summary>
		/// Delay before the first periodic tick after construction.
		/// </summary>
		private static readonly TimeSpan PeriodicProcessingStartDelay = TimeSpan.FromSeconds(20);

		/// <summary>
		/// Period between later ticks; a tick that finds the previous one still running is dropped.
		/// </summary>
		private static readonly TimeSpan PeriodicProcessingInterval = TimeSpan.FromMinutes(10);

		/// <summary>
		/// Null after Dispose, so a later Dispose skips the timer through the null-conditional
		/// call.
		/// </summary>
		private System.Threading.Timer? periodicProcessingTimer;

		/// <summary>
		/// 0 when idle and 1 while a tick runs; it is changed only through Interlocked calls in
		/// PeriodicProcessingTick.
		/// </summary>
		private int periodicProcessingInProgress;

		/// <summary>
		/// Supplies the periodic scope, evaluates the rules for each kind of mail, and is disposed
		/// together with this instance.
		/// </summary>
		public UserRules.RuleManager UserRules { get; }

		/// <summary>
		/// Global flag controlling the optional message-classification filtering
		/// system. When <see langword="false" />, the notification blacklist filter is
		/// skipped, independently of the individual <c>ShowMailClassificationTabs</c>
		/// setting.
		/// </summary>
		public bool MailClassificationFeatureEnabled { get; set; } = true;

		/// <summary>
		/// Raised at most once per received batch, and only when at least one item was left to
		/// notify.
		/// </summary>
		public event EventHandler<Accounts.ItemWithAccountEventArgs<MailItemWithNotificationData>>? FilteredReceivedMessages;

		/// <summary>
		/// Raised when message filters designated a folder to expand in the folders
		/// manager (via the <see cref="T:RenriVel.Filters.Sieve.ExpandFolderAction" />). The event argument is the
		/// destination mail folder.
		/// </summary>
		public event EventHandler<Folder>? FilteredDestinationFolders;

		/// <summary>
		/// Creates a <c>MailFilterManager</c> for <paramref name="accountManager" />
		/// and subscribes to its received, sent and archived messages.
		/// </summary>
		/// <param name="accountManager">The <see cref="T:RenriVel.Accounts.AccountManager" /> the rules operate on.</param>
		/// <param name="userRulesManager">The user rule manager to use. It is disposed by
		/// <see cref="M:RenriVel.Filters.MailFilterManager.Dispose" />.</param>
		/// <param name="certificateStorageServices">The server-side private key
		/// (certificate storage) services, or <see langword="null" />. Notification mail
		/// of such a service's verification mails is never shown in the notification window.</param>
		/// <param name="settings">The client settings.</param>
		/// <param name="ruleErrorCallback">Callback invoked for every
		/// <see cref="T:RenriVel.Filters.UserRules.RuleExecutionException" /> captured while applying user rules.</param>
		/// <param name="interactionController">Used to play the sounds requested by the rules.</param>
		public MailFilterManager(AccountManager accountManager, UserRules.RuleManager userRulesManager, IEnumerable<ICertificateStorageService>? certificateStorageServices, Settings.Settings settings, Action<RuleExecutionException> ruleErrorCallback, IInteractionController interactionController)
		{
			this.accountManager = accountManager;
			this.certificateStorageServices = certificateStorageServices;
			this.settings = settings;
			this.ruleErrorCallback = ruleErrorCallback;
			this.interactionController = interactionController;
			UserRules = userRulesManager;
			// These handlers are removed again in Dispose, in the same order.
			accountManager.ReceivedMessages += AccountManager_ReceivedMessages;
			accountManager.SentMessages += AccountManager_SentMessages;
			accountManager.ArchivedMessages += AccountManager_ArchivedMessages;
			// The timer starts here, so the first tick comes twenty seconds after construction
			// even if no message event ever arrives.
			periodicProcessingTimer = new System.Threading.Timer(PeriodicProcessingTick, null, PeriodicProcessingStartDelay, PeriodicProcessingInterval);
		}

		public void Dispose()
		{
			// Disposing a System.Threading.Timer this way does not wait for a tick that is already
			// running.
			periodicProcessingTimer?.Dispose();
			periodicProcessingTimer = null;
			accountManager.ReceivedMessages -= AccountManager_ReceivedMessages;
			accountManager.SentMessages -= AccountManager_SentMessages;
			accountManager.ArchivedMessages -= AccountManager_ArchivedMessages;
			UserRules.Dispose();
		}

		// Periodic rule processing; a tick is skipped while the previous one is still running.
		private void PeriodicProcessingTick(object? state)
		{
			// CompareExchange sets the flag to 1 only when it is 0. A non-zero result means a pass
			// over a large inbox has outlasted the ten-minute interval, so this tick is dropped
			// rather than queued.
			if (Interlocked.CompareExchange(ref periodicProcessingInProgress, 1, 0) != 0)
			{
				return;
			}

			// Exceptions are logged and not rethrown, because an unhandled exception on a timer
			// thread would end the process.
			try
			{
				ProcessInboxesPeriodically();
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(TraceSwitches.FiltersTrace.TraceError, $"Periodic rule processing failed: {ex}");
			}
			finally
			{
				// The flag is reset in finally so that a failing pass does not block every later
				// tick.
				Interlocked.Exchange(ref periodicProcessingInProgress, 0);
			}
		}

		private void ProcessInboxesPeriodically()
		{
			// The rule manager reports a scope and, for a per-account scope, fills the account id
			// list; the None scope stops the pass here.
			PeriodicProcessingScope scope = UserRules.GetPeriodicProcessingScope(out IReadOnlyCollection<string> scopeAccountIds);
			if (scope == PeriodicProcessingScope.None)
			{
				return;
			}

			bool trace = TraceSwitches.FiltersTrace.TraceInfo;
			// For AllAccounts the global Inbox is processed once instead of each account's Inbox;
			// if no global Inbox exists, nothing is processed.
			if (scope == PeriodicProcessingScope.AllAccounts)
			{
				if (!accountManager.GlobalFolders.TryGetSpecialGlobalFolder(SpecialFolderType.Inbox, out Folder? globalInboxFolder))
				{
					return;
				}
				if (trace)
				{
					Trace.WriteLine("Periodic filter - processing all inboxes");
				}
				ProcessInboxFolder(globalInboxFolder!);
				return;
			}

			// Ids whose account cannot be resolved, or whose account has no Inbox, are skipped
			// without a trace.
			foreach (string accountId in scopeAccountIds)
			{
				Folder? inboxFolder = AccountUtils.GetAccountWithFolderById(accountManager, accountId)?.GetSpecialFolder(SpecialFolderType.Inbox);
				if (inboxFolder != null)
				{
					if (trace)
					{
						Trace.WriteLine("Periodic filter - processing inbox of account " + accountId);
					}
					ProcessInboxFolder(inboxFolder);
				}
			}
		}

		/// <summary>
		/// Evaluates the periodic user rules against all messages of
		/// <paramref name="inboxFolder" />, sorted by received date.
		/// </summary>
		private void ProcessInboxFolder(Folder inboxFolder)
		{
			// The view is built for background use, with a discarding dispatcher and no
			// cancellation, and is disposed once all messages are visited.
			using (ICollectionView<MailItem> view = inboxFolder.CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.Default, MailSort.ReceivedDate))
			{
				foreach (MailItem mailItem in view)
				{
					// The message's own folder and account are used, not inboxFolder, so each
					// message of the global Inbox is attributed to the account that holds it.
					Folder folder = mailItem.Folder;
					MailFilterEventArgs filterArgs = new MailFilterEventArgs(folder.Account!, folder, mailItem);
					IReadOnlyList<RuleExecutionException>? errors = UserRules.ProcessPeriodicMail(this, filterArgs);
					if (errors != null)
					{
						foreach (RuleExecutionException error in errors)
						{
							ruleErrorCallback(error);
						}
					}

					// A DeletePermanent result removes the message from its folder's item
					// collection.
					if (filterArgs.Action == MailAction.DeletePermanent)
					{
						folder.MailItems.Remove(mailItem);
					}

					// Only PlaySoundAction results are acted on here, and a sound plays only when
					// its file exists.
					foreach (ISieveAction sieveAction in filterArgs.ActionsToProcess)
					{
						if (sieveAction is PlaySoundAction playSoundAction && File.Exists(playSoundAction.Filename))
						{
							interactionController.PlaySoundFile(playSoundAction.Filename);
						}
					}
				}
			}
		}

		/// <summary>
		/// Fired when messages have been archived. Applies the archive user rules.
		/// </summary>
		/// <param name="sender" />
		/// <param name="e">Event arguments.</param>
		private void AccountManager_ArchivedMessages(object? sender, Accounts.ItemWithAccountEventArgs<MailItem> e)
		{
			bool trace = TraceSwitches.FiltersTrace.TraceInfo;
			// Each archived item is filtered on its own, with the item's current folder and the
			// event's account.
			foreach (MailItem item in e.Items)
			{
				if (trace)
				{
					Trace.WriteLine("Archive filter - Account: " + e.Account.Configuration.AccountName + " Message: " + item.Envelope.Subject);
				}
				MailFilterEventArgs filterArgs = new MailFilterEventArgs(e.Account, item.Folder, item);
				IReadOnlyList<RuleExecutionException>? errors = UserRules.ProcessArchivedMail(this, filterArgs);
				if (errors != null)
				{
					foreach (RuleExecutionException error in errors)
					{
						ruleErrorCallback(error);
					}
				}

				// Only DeletePermanent is applied here; any other rule action is left unapplied by
				// this handler.
				if (filterArgs.Action == MailAction.DeletePermanent)
				{
					item.Folder.MailItems.Remove(item);
				}

				foreach (ISieveAction sieveAction in filterArgs.ActionsToProcess)
				{
					if (sieveAction is PlaySoundAction playSoundAction && File.Exists(playSoundAction.Filename))
					{
						interactionController.PlaySoundFile(playSoundAction.Filename);
					}
				}
				if (trace)
				{
					Trace.WriteLine($"Archive filter - Action: {filterArgs.Action}");
				}
			}
		}

		/// <summary>
		/// Runs the delivery-notification filter and, unless the message was received
		/// before the account was created, the user rules. Afterwards decides whether
		/// the notification mail is shown or skipped.
		/// </summary>
		/// <param name="filterArgs" />
		private void OnReceivedMessage(MailFilterEventArgs filterArgs)
		{
			bool trace = TraceSwitches.FiltersTrace.TraceInfo;
			if (trace)
			{
				Trace.WriteLine($"Incoming filter - Account: {filterArgs.Account?.Configuration?.AccountName} Message: {(filterArgs.TargetMail as MailItem)?.ReceivedDate} {filterArgs.TargetMail?.Envelope.Subject}");
			}

			// The delivery-notification filter runs first, and it runs for every message,
			// including those that predate the account.
			Filter.ProcessReceivedMail(this, filterArgs);

			// Without an account or configuration the creation time is MinValue, so no message
			// counts as older than the account.
			DateTime accountCreationTime = filterArgs.Account?.Configuration?.CreationTime ?? DateTime.MinValue;
			// Returns true when the notification mail should not be shown. It checks, in order:
			// received before the account was created, certificate service verification mail,
			// classification blacklist, and Gmail label allow list.
			bool FilterOut(MailItem nMail)
			{
				// Cached so that the conversation is looked up at most once for each FilterOut
				// call.
				IConversationRepositoryItem? conversation = null;
				MailClassification GetClassification()
				{
					// When conversations are shown everywhere, the conversation's classification
					// wins. The message's own classification is used if there is no repository, no
					// conversation, or the conversation has no classification.
					if (settings.ConversationsModeOptions == ConversationsModeOptions.Everywhere && nMail.DataObject.ConversationId != null)
					{
						if (conversation == null)
						{
							conversation = nMail.Folder.ItemRepositories.MailRepository?.FindConversation(nMail.DataObject.ConversationId);
						}
						return conversation?.Classification ?? nMail.Classification;
					}

					return nMail.Classification;
				}

				if (nMail.ReceivedDate < accountCreationTime)
				{
					if (trace)
					{
						Trace.WriteLine($"Incoming filter - filtered OUT notification mail: {nMail.Envelope.Subject} {nMail.ReceivedDate} from folder: {nMail.Folder.DisplayName} because ReceivedDate ({nMail.ReceivedDate}) < accountCreationTime ({accountCreationTime})");
					}
					return true;
				}

				if (IsCertificateStorageServiceMail(nMail))
				{
					if (trace)
					{
						Trace.WriteLine($"Incoming filter - filtered OUT notification mail: {nMail.Envelope.Subject} {nMail.ReceivedDate} from folder: {nMail.Folder.DisplayName} because it is certificate storage service mail");
					}
					return true;
				}

				// Blacklists apply only when the classification tabs setting and the global
				// feature flag are both on.
				if (settings.ShowMailClassificationTabs && MailClassificationFeatureEnabled)
				{
					bool useDefaultBlacklist = true;
					if (nMail.Account?.Configuration is IAccountConfigurationWithMailNotificationSettings accountNotifySettings)
					{
						ImmutableHashSet<MailClassification>? accountBlacklist = accountNotifySettings.NotificationsClassificationBlacklist;
						// A non-null account blacklist replaces the default one even when it is
						// empty. An empty account set blocks nothing and the default is never
						// checked; only a null set falls back to the default.
						if (accountBlacklist != null)
						{
							if (accountBlacklist.Count > 0)
							{
								MailClassification classification = GetClassification();
								if (accountBlacklist.Contains(classification))
								{
									if (trace)
									{
										Trace.WriteLine($"Incoming filter - filtered OUT notification mail: {nMail.Envelope.Subject} {nMail.ReceivedDate} from folder: {nMail.Folder.DisplayName} because it has classification {classification} forbidden by account blacklist");
									}
									return true;
								}
							}
							useDefaultBlacklist = false;
						}
					}

					if (useDefaultBlacklist)
					{
						// A null or empty default blacklist blocks nothing.
						ImmutableHashSet<MailClassification>? defaultBlacklist = RenriVel.UI.Mail.BaseCommonOperations.GetDefaultMailNotificationClassificationBlacklist(settings);
						if (defaultBlacklist != null && defaultBlacklist.Count > 0)
						{
							MailClassification classification = GetClassification();
							if (defaultBlacklist.Contains(classification))
							{
								if (trace)
								{
									Trace.WriteLine($"Incoming filter - filtered OUT notification mail: {nMail.Envelope.Subject} {nMail.ReceivedDate} from folder: {nMail.Folder.DisplayName} because it has classification {classification} forbidden by default blacklist");
								}
								return true;
							}
						}
					}
				}

				// For a Google IMAP account with a non-empty allow list, mail carrying none of
				// those labels is skipped. For example, allowed {"Important"} and labels
				// {"Promotions"} give no overlap, so the notification is skipped.
				if (nMail.Account is ImapAccount imapAccount)
				{
					string[]? allowedLabels = imapAccount.IMAPConfiguration?.ShowNotificationsForLabels;
					if (allowedLabels != null && allowedLabels.Length > 0 && AccountUtils.IsGoogle(nMail.Account) && !nMail.CategoryNames.Overlaps(allowedLabels))
					{
						if (trace)
						{
							Trace.WriteLine($"Incoming filter - filtered OUT notification mail: {nMail.Envelope.Subject} {nMail.ReceivedDate} from folder: {nMail.Folder.DisplayName} because it does not have any allowed gmail label");
						}
						return true;
					}
				}

				return false;
			}

			// The user rules are skipped only for a MailItem target received before the account
			// was created; a target that is not a MailItem always gets the rules.
			if (!(filterArgs.TargetMail is MailItem notifiedItem && notifiedItem.ReceivedDate < accountCreationTime))
			{
				if (trace)
				{
					Trace.WriteLine("Incoming filter - Start processing rules");
				}
				IReadOnlyList<RuleExecutionException>? errors = UserRules.ProcessReceivedMail(this, filterArgs);
				if (errors != null)
				{
					foreach (RuleExecutionException error in errors)
					{
						ruleErrorCallback(error);
					}
				}
			}
			else if (trace)
			{
				Trace.WriteLine($"Incoming filter - skipped rules, was mailitem {notifiedItem != null}, received date {notifiedItem?.ReceivedDate}, accountCreationTime {accountCreationTime}");
			}

			// Read after the rules have run, so FilterOut checks whatever the filters left in
			// NotificationMail.
			MailItem? notificationMail = filterArgs.NotificationMail;

			if (notificationMail != null)
			{
				if (FilterOut(notificationMail))
				{
					// Skipping is recorded as an action, which lets
					// AccountManager_ReceivedMessages see it in ActionsToProcess and leave the
					// item out of the notification event.
					filterArgs.ActionsToProcess.Add(new SkipNotificationAction());
				}
				else if (trace)
				{
					Trace.WriteLine($"Incoming filter - included notification mail: {notificationMail.Envelope.Subject} {(filterArgs.TargetMail as MailItem)?.ReceivedDate} from folder: {notificationMail.Folder.DisplayName}");
				}
			}
			else if (trace)
			{
				Trace.WriteLine("Incoming filter - included notification without NotificationMail MailItem");
			}

			if (trace)
			{
				Trace.WriteLine($"Incoming filter - Action: {filterArgs.Action}");
			}
		}

		/// <summary>
		/// A mail matches only when some service is waiting for verification and recognizes it as a
		/// verification or delete-verification mail.
		/// </summary>
		private bool IsCertificateStorageServiceMail(MailItem nMail)
		{
			if (certificateStorageServices == null)
			{
				return false;
			}

			// Verification mails of a server-side private key storage service that is
			// waiting for them are never shown as notifications.
			return certificateStorageServices.Any(c => c.IsWaitingForVerificationMail && (c.IsVerificationMail(nMail) || c.IsDeleteVerificationMail(nMail)));
		}

		/// <summary>
		/// Runs only the sent-mail rules; there is no delivery-notification filter and no
		/// notification decision for outgoing mail.
		/// </summary>
		private void OnSendMessage(MailFilterEventArgs filterArgs)
		{
			bool trace = TraceSwitches.FiltersTrace.TraceInfo;
			if (trace)
			{
				Trace.WriteLine($"Outgoing filter - Account: {filterArgs.Account?.Configuration?.AccountName} Message: {filterArgs.TargetMail?.Envelope.OriginationDate} {filterArgs.TargetMail?.Envelope.Subject}");
			}
			IReadOnlyList<RuleExecutionException>? errors = UserRules.ProcessSentMail(this, filterArgs);
			if (errors != null)
			{
				foreach (RuleExecutionException error in errors)
				{
					ruleErrorCallback(error);
				}
			}

			if (trace)
			{
				Trace.WriteLine($"Outgoing filter - Action: {filterArgs.Action}");
			}
		}

		/// <summary>
		/// Fired when some messages are sent. Applies the outgoing user rules and decides
		/// whether the local copy in the Sent folder is kept.
		/// </summary>
		/// <param name="sender" />
		/// <param name="e">Event arguments.</param>
		private void AccountManager_SentMessages(object? sender, Accounts.ItemWithAccountEventArgs<MailItemActionPair> e)
		{
			// Only an account implementing IBindableAccount whose BindingAccount is a MailAccount
			// yields mailAccount. Otherwise copyToSent stays true and no provider special case
			// applies.
			MailAccount? mailAccount = e.Account as IBindableAccount is IBindableAccount bindableAccount ? bindableAccount.BindingAccount as MailAccount : null;
			bool copyToSent = mailAccount?.MailConfiguration.SaveToSent ?? true;
			// Google accounts: ordinary sent mail is not kept as a local copy in the Sent folder.
			bool copyToSentConditionally = false;
			bool serverSupportsTags = false;
			string? associatedCategoryName = null;
			// The Sent folder of the event's account becomes the filter folder for every item; it
			// is null if the account has no folders.
			Folder? targetFolder = (e.Account as IAccountWithFolder)?.GetSpecialFolder(SpecialFolderType.Sent);
			SynchronizableMailAccount? receiveAccount = null;
			bool notifyScheduled = false;
			// Skipped entirely when mailAccount is null, so the provider cases below are not
			// applied.
			if (mailAccount != null)
			{
				bool isExchange = (mailAccount.Accounts.OfType<ExchangeAccount>().FirstOrDefault() != null);
				bool isMs = (mailAccount.Accounts.OfType<MSGraphAccount>().FirstOrDefault() != null);
				// Special case - Windows Live Hotmail, Exchange and Microsoft Graph
				if (mailAccount.MailConfiguration.ProviderName == "Windows Live Hotmail" || isExchange || isMs) // Bug #351340
				{
					// In this branch copyToSent is false, so below every SaveOnly result becomes
					// DeletePermanent.
					receiveAccount = mailAccount.Accounts.OfType<SynchronizableMailAccount>().FirstOrDefault();
					copyToSent = false;

					// For non-Exchange accounts, reply notification settings are stored for every
					// item before the rules run. notifyScheduled then stops the per-item store
					// further down.
					if (!isExchange)
					{
						foreach (MailItemActionPair itemAction in e.Items)
						{
							receiveAccount?.StoreMessageIdReplyNotificationSettings(itemAction.Item, null);
						}
						notifyScheduled = true;
					}

					// This task is not awaited and neither is the synchronization it starts. After
					// five seconds it synchronizes the Sent folder of the first synchronizable
					// account, and does nothing if there is none.
					_ = Task.Run(async () =>
					{
						await Task.Delay(5000).ConfigureAwait(false);
						receiveAccount?.GetSpecialFolder(SpecialFolderType.Sent)?.SynchronizeAsync(true, false);
					});
				}
				else if (mailAccount.Accounts.OfType<ImapAccount>().FirstOrDefault() is ImapAccount imapTransport && copyToSent)
				{
					serverSupportsTags = imapTransport.IMAPConfiguration.ServerSupportsTags;
					if (AccountUtils.IsGoogle(imapTransport))
					{
						copyToSentConditionally = true;
						associatedCategoryName = imapTransport.GetSpecialFolder(SpecialFolderType.Sent)?.AssociatedCategoryName;
					}
				}
			}
			foreach (MailItemActionPair itemAction in e.Items)
			{
				MailFilterEventArgs filterArgs = new MailFilterEventArgs(e.Account, targetFolder, itemAction.Item);
				OnSendMessage(filterArgs);

				// Only a SaveOnly result can be turned into a deletion. For example, a Google IMAP
				// account with an unflagged item that has no notes, notifications or extra tags
				// gives DeletePermanent. Any other rule action passes through unchanged.
				if (filterArgs.Action == MailAction.SaveOnly && (!copyToSent || (copyToSentConditionally && IsOrdinarySentItem())))
				{
					// The sent copy is not kept locally.
					itemAction.Action = MailAction.DeletePermanent;
				}
				else
				{
					itemAction.Action = filterArgs.Action;
				}

				// Settings are stored here only for items that are kept, and only when they were
				// not already stored for the whole batch.
				if (itemAction.Action != MailAction.DeletePermanent && !notifyScheduled)
				{
					receiveAccount?.StoreMessageIdReplyNotificationSettings(itemAction.Item, null);
				}

				foreach (ISieveAction sieveAction in filterArgs.ActionsToProcess)
				{
					// Each PlaySoundAction plays its file name as given.
					if (sieveAction is PlaySoundAction playSoundAction)
					{
						interactionController.PlaySoundFile(playSoundAction.Filename);
					}
				}

				// Local to the loop so that it reads the current item and the folder tag computed
				// before the loop.
				bool IsOrdinarySentItem()
				{
					MailItem mail = itemAction.Item;
					// Flagged mail, mail with notifications or notes and mail with other
					// tags than the Sent folder's own one keeps its local copy.
					if (mail.Flagged || mail.HasAnyNotification || mail.HasNotes)
					{
						return false;
					}
					// With tags supported and an associated tag "Sent": {Sent} is ordinary; {Sent,
					// Work} is kept because the count is over 1; {Work} is kept because it lacks
					// "Sent". Any tags with no associated name are kept as well.
					if (serverSupportsTags && mail.CategoryNames.Count > 0 && (mail.CategoryNames.Count > 1 || associatedCategoryName == null || !mail.CategoryNames.Contains(associatedCategoryName)))
					{
						return false;
					}

					return true;
				}
			}
		}

		/// <summary>
		/// Fired when new mail has been received. Applies user filters, processes sieve delivery notifications and filters received notifications.
		/// </summary>
		/// <param name="sender" />
		/// <param name="e">Event arguments.</param>
		private void AccountManager_ReceivedMessages(object? sender, Accounts.ItemWithAccountEventArgs<MailItem> e)
		{
			// Notifiable items of the whole batch are collected here, so the batch raises a single
			// event.
			List<MailItemWithNotificationData> itemsToNotify = new List<MailItemWithNotificationData>();
			Folder? inboxFolder = null;
			if (e.Account is IAccountWithFolder accountWithFolder)
			{
				inboxFolder = accountWithFolder.GetSpecialFolder(SpecialFolderType.Inbox);
			}

			foreach (MailItem mailItem in e.Items)
			{
				string? prefixToSubject = null;
				string? postfixToSubject = null;
				string? soundFileToPlay = null;
				// NotificationMail starts as the received item, and both OnReceivedMessage and the
				// subject change below can change it.
				MailFilterEventArgs filterArgs = new MailFilterEventArgs(e.Account, inboxFolder, mailItem)
				{
					NotificationMail = mailItem
				};
				OnReceivedMessage(filterArgs);

				// The item is removed from the account's Inbox when one is known, otherwise from
				// its own folder.
				if (filterArgs.Action == MailAction.DeletePermanent)
				{
					(inboxFolder ?? mailItem.Folder).MailItems.Remove(mailItem);
				}

				bool skipNotification = false;
				// Actions are read in order, so for a repeated prefix, postfix or sound, the last
				// one wins. A sound is kept only if its file exists.
				foreach (ISieveAction sieveAction in filterArgs.ActionsToProcess)
				{
					if (sieveAction is SkipNotificationAction)
					{
						skipNotification = true;
					}
					else if (sieveAction is ExpandFolderAction && filterArgs.Folder != null && filterArgs.Folder != inboxFolder)
					{
						FilteredDestinationFolders?.Invoke(this, filterArgs.Folder);
					}
					else if (sieveAction is PlaySoundAction playSoundAction && File.Exists(playSoundAction.Filename))
					{
						soundFileToPlay = playSoundAction.Filename;
					}
					else if (sieveAction is ChangeSubjectAction changeSubjectAction)
					{
						if (changeSubjectAction.Change == SubjectChangeType.Prefix)
						{
							prefixToSubject = changeSubjectAction.Text;
						}
						else if (changeSubjectAction.Change == SubjectChangeType.Postfix)
						{
							postfixToSubject = changeSubjectAction.Text;
						}
					}
				}

				// A subject change replaces the item in its folder with a copy carrying the new
				// subject; a null part concatenates as empty. For example, prefix "[X] " with
				// subject "Hi" gives "[X] Hi", and the notification then uses the new item.
				if (prefixToSubject != null || postfixToSubject != null)
				{
					string newSubject = prefixToSubject + mailItem.Subject + postfixToSubject;
					MailItem newItem = mailItem.CreateNewWithSubject(newSubject);
					mailItem.Folder.MailItems.Add(newItem);
					mailItem.Folder.MailItems.Remove(mailItem);
					filterArgs.NotificationMail = newItem;
				}

				if (!skipNotification)
				{
					MailItem? notificationMail = filterArgs.NotificationMail;
					// An item is notified only if NotificationMail is no longer the original item,
					// as after a subject change, or if the action is SaveOnly. An unchanged item
					// with any other action is not notified.
					if (notificationMail != null && (!Object.Equals(notificationMail, mailItem) || filterArgs.Action == MailAction.SaveOnly))
					{
						itemsToNotify.Add(new MailItemWithNotificationData(notificationMail, soundFileToPlay, null));
					}
				}
			}

			// No event is raised when every item was skipped or left out.
			if (itemsToNotify.Count > 0)
			{
				FilteredReceivedMessages?.Invoke(this, new Accounts.ItemWithAccountEventArgs<MailItemWithNotificationData>(e.Account, itemsToNotify));
			}
		}
	}
}
