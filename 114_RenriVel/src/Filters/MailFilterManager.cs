/*
 * Hooks into the account manager's received and sent message events and runs each message through
 * the built-in delivery filter and the user rules, which all mutate one shared MailFilterEventArgs
 * per message. For incoming mail it applies the resulting action and decides which mail should
 * raise a notification. It raises FilteredReceivedMessages once per batch and
 * FilteredDestinationFolders for each folder a rule asked to expand. For outgoing mail it first
 * works out, per account type, whether a sent copy already exists, so a rule's Move can become
 * Remove. The first constructed manager becomes the static Instance, and Dispose unsubscribes both
 * handlers and disposes the rule manager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Filters.DeliveryNotification;
using RenriVel.Filters.UserRules;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Imap;
using RenriVel.Security.CertificateStorage;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Utils.Tracing;

namespace RenriVel.Filters
{
    public class MailFilterManager : IDisposable
    {
        private readonly AccountManager accountManager;
        private readonly IEnumerable<ICertificateStorageService> certificateStorageServices;
        private readonly Settings.Settings settings;

        /// <summary>
        /// Set only by the first manager constructed; later instances leave it unchanged.
        /// </summary>
        [NotNull]
        public static MailFilterManager Instance { get; private set; }

        public RuleManager UserRules { get; }

        public MailFilterManager(AccountManager accountManager, RuleManager userRulesManager, 
            IEnumerable<ICertificateStorageService> certificateStorageServices, Settings.Settings settings)
        {
            this.accountManager = accountManager;
            this.certificateStorageServices = certificateStorageServices;
            this.settings = settings;

            UserRules = userRulesManager;

            // These subscriptions are removed in Dispose; until then the account manager's events
            // keep this manager reachable.
            accountManager.ReceivedMessages += AccountManager_ReceivedMessages;
            accountManager.SentMessages += AccountManager_SentMessages;

            if (Instance == null)
                Instance = this;
        }

        public void Dispose()
        {
            accountManager.ReceivedMessages -= AccountManager_ReceivedMessages;
            accountManager.SentMessages -= AccountManager_SentMessages;

            UserRules.Dispose();
        }

        public event EventHandler<ItemWithAccountEventArgs<MailItem>> FilteredReceivedMessages;
        public event EventHandler<Folder> FilteredDestinationFolders;

        /// <summary>
        /// The built-in filter runs before the user rules, so the rules see any changes it made to
        /// Action, Folder or NotificationMail.
        /// </summary>
        private void OnReceivedMessage(MailFilterEventArgs filterArgs)
        {
            bool traceActive = FiltersTrace.TraceInfo;

            if (traceActive)
                System.Diagnostics.Trace.WriteLine($"Incoming filter - Account: {filterArgs.Account?.Configuration?.AccountName} Message: {(filterArgs.TargetMail as MailItem)?.ReceivedDate} {filterArgs.TargetMail?.Envelope.Subject}");

            Filter.ProcessReceivedMail(this, filterArgs);

            // With no account or configuration the minimum date is used, so no message counts as
            // too old. Example: a message received a day before the account's creation time skips
            // the user rules.
            var minCreationTime = filterArgs.Account?.Configuration?.CreationTime ?? DateTime.MinValue;
            // The age check applies only when TargetMail is a MailItem; other IMail types always
            // go through the user rules.
            if (!(filterArgs.TargetMail is MailItem { } targetMailItem && targetMailItem.ReceivedDate < minCreationTime))
                UserRules.ProcessReceivedMail(this, filterArgs);

            // filter out mail received before [MailAccount].CreationTime
            if (filterArgs.NotificationMail is { } notificationMailItem && (notificationMailItem.ReceivedDate < minCreationTime || IsCertificateStorageServiceMail(notificationMailItem)))
            {
                // Notification is cleared both for mail older than the account and for
                // verification mail that a certificate storage service is waiting for.
                filterArgs.Notify = false;
                if (traceActive)
                    System.Diagnostics.Trace.WriteLine($"Incoming filter - filtered OUT notification mail: {notificationMailItem.Envelope.Subject} {notificationMailItem.ReceivedDate} from folder: {notificationMailItem.Folder?.DisplayName}");
            }
            else
            {
                if (traceActive && filterArgs.NotificationMail != null)
                    System.Diagnostics.Trace.WriteLine($"Incoming filter - included notification mail: {filterArgs.NotificationMail?.Envelope.Subject} {(filterArgs.TargetMail as MailItem)?.ReceivedDate} from folder: {filterArgs.NotificationMail?.Folder?.DisplayName}");
            }

            if (traceActive)
                System.Diagnostics.Trace.WriteLine($"Incoming filter - Action: {filterArgs.Action} Notify: {filterArgs.Notify}");
        }

        /// <summary>
        /// Returns true only when some service is waiting for verification mail and recognises this
        /// message as a verification or delete-verification mail; a null service list returns
        /// false.
        /// </summary>
        private bool IsCertificateStorageServiceMail(MailItem nMail)
        {
            if (certificateStorageServices == null)
                return false;

            return certificateStorageServices.Any(c => 
                c.IsWaitingForVerificationMail && 
                (c.IsVerificationMail(nMail) || c.IsDeleteVerificationMail(nMail)));
        }

        /// <summary>
        /// Outgoing mail goes through the user rules only; the built-in filter is not applied here.
        /// </summary>
        private void OnSendMessage(MailFilterEventArgs filterArgs)
        {
            bool traceActive = FiltersTrace.TraceInfo;

            if (traceActive)
                System.Diagnostics.Trace.WriteLine($"Outgoing filter - Account: {filterArgs.Account?.Configuration?.AccountName} Message: {filterArgs.TargetMail?.Envelope.OriginationDate} {filterArgs.TargetMail?.Envelope.Subject}");

            UserRules.ProcessSentMail(this, filterArgs);

            if (traceActive)
                System.Diagnostics.Trace.WriteLine($"Outgoing filter - Action: {filterArgs.Action} Notify: {filterArgs.Notify}");
        }

        private void AccountManager_SentMessages(object sender, ItemWithAccountEventArgs<MailItemActionPair> e)
        {
            var mailAccount = (e.Account as IBindableAccount)?.BindingAccount as MailAccount;
            // When the account is not a bindable MailAccount the sent copy is assumed to be saved.
            var copyToSent = mailAccount?.MailConfiguration.SaveToSent ?? true;
            var copyToSentConditionally = false;
            var serverSupportsTags = false;
            string associatedCategoryName = null;
            var sentFolder = (e.Account as IAccountWithFolder)?.GetSpecialFolder(SpecialFolderType.Sent, false);

            SynchronizableMailAccount? receiveAccount = null;
            if (mailAccount != null)
            {
                // For this provider the local sent copy is turned off. The first synchronizable
                // sub-account's Sent folder is resynchronised after a 5 second delay in a task
                // that is not awaited, so the handler returns at once.
                if (mailAccount.MailConfiguration.ProviderName == "Windows Live Hotmail")
                {
                    receiveAccount = mailAccount.Accounts.OfType<SynchronizableMailAccount>().FirstOrDefault();
                    copyToSent = false;

                    _ = Task.Run(async () => {
                        // delay synchronization to let the Hotmail server fill the item Id.
                        await Task.Delay(5000).ConfigureAwait(false);
                        // copy of sent item to sent folder
                        receiveAccount?.GetSpecialFolder(SpecialFolderType.Sent, false)?.Synchronize(true, false);
                    });
                }
                else if (mailAccount.Accounts.OfType<ImapAccount>().FirstOrDefault() is { } fImapAccount)
                {
                    // Only with copying enabled does the IMAP branch record tag support and, for
                    // Gmail-type servers, the Sent folder's associated category, which
                    // WasSentMessageAlreadyCopied reads later.
                    if (copyToSent)
                    {
                        serverSupportsTags = fImapAccount.IMAPConfiguration.ServerSupportsTags;
                        if (fImapAccount.IMAPConfiguration.ServerType.IsGmail())
                        {
                            copyToSentConditionally = true;
                            if (fImapAccount.GetSpecialFolder(SpecialFolderType.Sent, false) is { } imapSentFolder)
                                associatedCategoryName = imapSentFolder.AssociatedCategoryName;
                        }
                    }
                }
            }

            foreach (var messageAction in e.Items)
            {
                var filterArgs = new MailFilterEventArgs(e.Account, sentFolder, messageAction.Item);
                OnSendMessage(filterArgs);
                // A rule's Move becomes Remove when the sent copy is judged to exist already; any
                // other action is kept as the rule returned it. Example: with copying disabled and
                // the rule returning Move, the item gets Remove.
                messageAction.Action = (filterArgs.Action == MailAction.Move && WasSentMessageAlreadyCopied(messageAction) ? MailAction.Remove : filterArgs.Action);
                // receiveAccount is set only in the Hotmail provider branch, so other accounts
                // skip this call.
                receiveAccount?.StoreMessageIdReplyNotificationSettings(messageAction.Item);
            }

            // Copying disabled counts as already copied. For Gmail-type IMAP servers a message
            // counts as copied unless it is flagged, has a notification, or has categories other
            // than the Sent folder's. Example: tags supported and categories {Sent} matching the
            // associated name, ignoring case, gives true; {Sent, Work} gives false. Every other
            // case returns false.
            bool WasSentMessageAlreadyCopied(MailItemActionPair messageAction)
            {
                if (!copyToSent)
                    return true;

                if (copyToSentConditionally)
                {
                    var item = messageAction.Item;

                    if (item.Flagged || item.HasAnyNotification)
                        return false;

                    // Without server tag support the categories are not checked at all.
                    if (serverSupportsTags && item.CategoryNames.Count > 0)
                    {
                        if (item.CategoryNames.Count > 1)
                            return false;

                        if (associatedCategoryName?.Equals(item.CategoryNames.First(), StringComparison.OrdinalIgnoreCase) != true)
                            return false;
                    }

                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// All items in a batch share the account's inbox as the starting folder; it is null when
        /// the account has no folders.
        /// </summary>
        private void AccountManager_ReceivedMessages(object sender, ItemWithAccountEventArgs<MailItem> e)
        {
            var filteredMessages = new List<MailItem>();
            Folder? inboxFolder = null;

            if (e.Account is IAccountWithFolder accountWithFolder)
                inboxFolder = accountWithFolder.GetSpecialFolder(SpecialFolderType.Inbox, false);

            foreach (var message in e.Items)
            {
                // The incoming message starts as its own notification mail; filters may replace
                // it, for example with a moved copy, or clear it.
                var filterArgs = new MailFilterEventArgs(e.Account, inboxFolder, message)
                {
                    NotificationMail = message
                };
                OnReceivedMessage(filterArgs);

                // Removal falls back to the message's own folder when no inbox was found, and the
                // null-forgiving operator expects that folder to be set.
                if (filterArgs.Action == MailAction.Remove)
                    (inboxFolder ?? message.Folder!).MailItems.Remove(message);

                if (filterArgs.Notify)
                {
                    // A notification mail is reported only if it differs from the original message
                    // or the action is Move, so an unchanged original under Remove is not
                    // reported.
                    if (filterArgs.NotificationMail is { } nMail)
                        if (!nMail.Equals(message) || filterArgs.Action == MailAction.Move)
                            filteredMessages.Add(nMail);
                }

                // Reference comparison: only a destination folder object other than the inbox
                // instance is reported.
                if (filterArgs.ExpandFolder && !(filterArgs.Folder is null) && !ReferenceEquals(filterArgs.Folder, inboxFolder))
                    FilteredDestinationFolders?.Invoke(this, filterArgs.Folder);
            }

            // Listeners get one event for the whole batch, and none when no message qualified.
            if (filteredMessages.Count > 0)
                FilteredReceivedMessages?.Invoke(this, new ItemWithAccountEventArgs<MailItem>(e.Account, filteredMessages));
        }
    }
}
