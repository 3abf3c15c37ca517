/*
 * Keeps Android notifications in step with the mail accounts: each mail account gets a channel
 * group with new-mail, sent-mail and watch-for-reply channels, which are created, renamed or
 * deleted as accounts and their names change. Received messages from the filter manager become
 * per-message notifications stacked under an inbox-style group summary whose content lives in the
 * summary's own extras, and items that are read, removed or moved to spam or trash have theirs
 * cancelled. Sent messages are deduplicated and counted into a system notification in the
 * background or a snackbar in the foreground. Taps and buttons come back as intents that
 * OnNewIntent decodes and passes to the mail notifications handler. Work that reads and rewrites
 * active notifications runs on background tasks serialized by one async lock and tracked so
 * WhenAllPendingTasks can wait for them.
 */
using Acr.UserDialogs;
using AndroidX.Core.App;
using Google.Android.Material.Snackbar;
using Microsoft.Maui.ApplicationModel;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.HtmlConversion;
using RenriVel.Filters;
using RenriVel.Mail;
using RenriVel.Mobile.UI.Notifications;
using RenriVel.Mobile.UI.Pages;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Imap;
using RenriVel.Push.Api.Contracts;
using RenriVel.Reminders;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Utils.Text;
using RenriVel.Utils.Threading;
using Microsoft.Maui.Controls;
using System.Timers;
using RenriVel.Mobile.UI;

namespace RenriVel.Mobile.Droid.Notifications
{
    /// <summary>
    /// One instance serves every mail account of the account manager passed to its constructor. It
    /// owns the notification channel groups of those accounts and the merge state for sent-mail
    /// notices. Events from the account manager, the filter manager, the per-account item
    /// collections and the configuration objects all feed into it, and Android intents from
    /// notification buttons come back through OnNewIntent.
    /// </summary>
    class MailNotificationsManager
    {
        /// <summary>
        /// Automation ids of the configured notification action items, in the loader's order. Each
        /// id is looked up in GetAction when a new-mail notification is built, and ids GetAction
        /// does not know yield no button. The array is replaced as a whole on reload rather than
        /// edited, so a builder that has already read it keeps a consistent list.
        /// </summary>
        private string[] actions;
        public string[] Actions => actions;
        private readonly AccountRepositoryHelper repositoryEventHelper;
        private readonly Android.App.NotificationManager notificationManager;
        /// <summary>
        /// Holds the removal continuations created by AddPendingTask, not the tasks passed to it,
        /// and also serves as the lock object for itself; readers take a snapshot through
        /// GetPendingTasks.
        /// </summary>
        private List<Task> pendingTasks = new List<Task>();
        /// <summary>
        /// Handle of the sent-count snackbar that is currently shown. A non-null value is one of
        /// the conditions CreateSentMailsToast needs before it updates that snackbar in place; the
        /// timer handler disposes it and sets it back to null.
        /// </summary>
        private IDisposable messageSentSnackbarDisposable;

        /// <summary>
        /// Waits in rounds: each round awaits a snapshot of the pending list, and the loop ends
        /// only when a snapshot comes back null, that is when the list is empty. Rounds are needed
        /// because pending work can add new work, as the sent-mail tasks do when they reschedule
        /// each other. Every read of this property starts a new Task.Run.
        /// </summary>
        public Task WhenAllPendingTasks => Task.Run(async () =>
        {
            while (true)
            {
                var pt = GetPendingTasks();
                if (pt == null) break;
                await Task.WhenAll(pt).ConfigureAwait(false);
            }
        });

        /// <summary>
        /// Serializes the tasks that read the active notifications and then post or cancel some of
        /// them, so two tasks do not both read the same group summary and overwrite each other's
        /// update. New-mail tasks take it asynchronously; the removal and sent-mail tasks take it
        /// blocking inside Task.Run.
        /// </summary>
        private AsyncLock notificationLock = new AsyncLock();
        private readonly ActionBarLoader loader = new ActionBarLoader("mobile_mail_notification_actions");
        /// <summary>
        /// One-shot timer (AutoReset false) that hides the sent snackbar 2.5 seconds after it was
        /// last shown or updated; CreateSentMailsToast turns it off and on again to restart the
        /// countdown.
        /// </summary>
        private readonly System.Timers.Timer messageSentSnackbarTimer = new System.Timers.Timer(TimeSpan.FromSeconds(2.5)) { AutoReset = false };
        /// <summary>
        /// Guards the snackbar handle and the timer between the thread that shows the snackbar and
        /// the thread-pool thread on which System.Timers raises Elapsed.
        /// </summary>
        private readonly object messageSentSnackbarLock = new object();

        /// <summary>
        /// Keeps recently sent messages ids to skip messages that gets send twice.
        /// </summary>
        private readonly HashSet<string> recentSentMessageIds = new HashSet<string>();
        /// <summary>
        /// UTC time of the previous OnMailsSent call. A gap of more than 20 seconds since then
        /// clears recentSentMessageIds, so the dedup window slides forward with each call.
        /// </summary>
        private DateTime lastSendTime = DateTime.MinValue;

        /// <summary>
        /// Loads the action list first. Then, where notification channels are supported, it
        /// reconciles the existing channel groups with the current mail accounts. Only after that
        /// does it subscribe to account, filter and sent events, so no event handler runs against
        /// channels that are not set up yet.
        /// </summary>
        public MailNotificationsManager(AccountManager accountManager, Android.App.NotificationManager notificationManager)
        {
            var logger = NotificationsLogger.GetLogger();
            this.notificationManager = notificationManager;

            var actionItems = MailNotificationsHandler.GetNotificationActionItems();
            loader.Load(actionItems, true);
            actions = actionItems.Select(i => i.AutomationId).ToArray();
            loader.Reloaded += ActionsLoader_Reloaded;

            messageSentSnackbarTimer.Elapsed += MessageSentSnackbarTimer_Elapsed;

            if (NotificationsManager.NotificationChannelsSupported())
            {
                logger?.Invoke(nameof(MailNotificationsManager) + ": notification channels are supported.");

                // Groups without an id are dropped before indexing. ToDictionary throws if two
                // groups report the same id.
                var existingChannelGroups = notificationManager.NotificationChannelGroups?.ToList() ?? new List<Android.App.NotificationChannelGroup>();
                var existingGroupsById = existingChannelGroups.Where(g => g.Id != null).ToDictionary(g => g.Id);
                var usedGroupsIds = new HashSet<string>();

                foreach (var account in accountManager.Accounts)
                {
                    if (account is MailAccount mailAccount)
                    {
                        var mailConfig = mailAccount.MailConfiguration;
                        var email = mailConfig.EmailAddress.Address ?? string.Empty;
                        // The group id is built from the account's ConfigurationUID, so the same
                        // account maps to the same group on every start and its channels can be
                        // found again.
                        var groupId = GetGroupId(mailConfig);

                        // For a known group only the name is refreshed and missing channels are
                        // added. Channels that already exist are left as they are, which keeps
                        // whatever the user changed on them. An unknown group gets the full set
                        // through AddAccount.
                        if (existingGroupsById.TryGetValue(groupId, out var channelGroup))
                        {
                            // UpdateAccount creates a group with the same id, which renames it
                            // without touching its channels.
                            if (channelGroup.Name != mailConfig.AccountName) UpdateAccount(mailConfig);

                            // Each of the three per-account channels is checked by id inside the
                            // group. CreateNotificationChannel does not return null here because
                            // this code runs only when channels are supported.
                            var channelId = GetNewMailChannelId(mailConfig);
                            var channel = channelGroup.Channels?.FirstOrDefault(ch => ch.Id == channelId);
                            if (channel == null)
                            {
                                channel = CreateNotificationChannel(channelId, groupId, Resources.Notifications.Mail, email);
                                logger?.Invoke($"{nameof(MailNotificationsManager)}: Creating missing new mail channel for {email} {mailConfig.AccountName}, with id {channel.Id}.");
                                notificationManager.CreateNotificationChannel(channel);
                            }

                            channelId = GetSentMailChannelId(mailConfig);
                            channel = channelGroup.Channels?.FirstOrDefault(ch => ch.Id == channelId);
                            if (channel == null)
                            {
                                channel = CreateNotificationChannel(channelId, groupId, Resources.Notifications.Sent, email);
                                logger?.Invoke($"{nameof(MailNotificationsManager)}: Creating missing sent mail channel for {email} {mailConfig.AccountName}, with id {channel.Id}.");
                                notificationManager.CreateNotificationChannel(channel);
                            }

                            channelId = GetWatchForReplyMailChannelId(mailConfig);
                            channel = channelGroup.Channels?.FirstOrDefault(ch => ch.Id == channelId);
                            if (channel == null)
                            {
                                channel = CreateNotificationChannel(channelId, groupId, Resources.Notifications.WatchForReply, email);
                                logger?.Invoke($"{nameof(MailNotificationsManager)}: Creating missing watch-for-reply mail channel for {email} {mailConfig.AccountName}, with id {channel.Id}.");
                                notificationManager.CreateNotificationChannel(channel);
                            }
                        }
                        else
                        {
                            AddAccount(mailConfig);
                        }

                        // Attached inside the channel branch only, so on platforms without
                        // channels renames are not tracked. The handler rebuilds the group when
                        // the account name or address changes.
                        mailConfig.PropertyChanged += AccountConfiguration_PropertyChanged;
                        // Every group kept for a live mail account is recorded here so the loop
                        // below can delete the rest.
                        usedGroupsIds.Add(groupId);
                    }
                }

                // Deletes every existing group whose id does not match a current mail account,
                // whatever created it. Deleting a group also deletes the channels inside it, so
                // the notifications of removed accounts go away with it.
                foreach (var (id, _) in existingGroupsById)
                {
                    if (!usedGroupsIds.Contains(id))
                    {
                        notificationManager.DeleteNotificationChannelGroup(id);
                    }
                }
            }

            // Later additions, removals and replacements of accounts are handled by
            // Accounts_CollectionChanged, which creates or deletes groups the same way.
            accountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;

            App.MailFilterManager.FilteredReceivedMessages += MailFilterManager_FilteredReceivedMessages;
            App.AccountManager.SentMessages += AccountManager_SentMessages;
            // The helper is given two callbacks per account. The first activates the all-items
            // folder's mail collection and attaches the refresh and remove handlers; the second
            // reverses both. Each acts only on a non-null folder whose type has the Normal flag,
            // and Activate is paired with Deactivate so the collection is live only while it is
            // watched.
            repositoryEventHelper = new AccountRepositoryHelper(App.AccountManager, (account, allItemsFolder) =>
            {
                if (allItemsFolder != null && allItemsFolder.Type.HasFlag(FolderType.Normal))
                {
                    allItemsFolder.MailItems.Activate();
                    allItemsFolder.MailItems.RefreshItems += MailItems_RefreshItems;
                    allItemsFolder.MailItems.RemoveItems += MailItems_RemoveItems;
                }
            }, (account, allItemsFolder) =>
            {
                if (allItemsFolder != null && allItemsFolder.Type.HasFlag(FolderType.Normal))
                {
                    allItemsFolder.MailItems.Deactivate();
                    allItemsFolder.MailItems.RefreshItems -= MailItems_RefreshItems;
                    allItemsFolder.MailItems.RemoveItems -= MailItems_RemoveItems;
                }
            });
        }

        /// <summary>
        /// Tracks a running task until it finishes. A task that is already complete is not tracked.
        /// Otherwise a continuation is added that removes itself from the list, and that
        /// continuation is what gets stored, so WhenAllPendingTasks also waits for the removal
        /// step. The continuation reads _task under the same lock that is held here, so it cannot
        /// look at _task before it has been assigned and added.
        /// </summary>
        private void AddPendingTask(Task task)
        {
            Task _task;
            lock (pendingTasks)
            {
                // ReSharper disable once AccessToModifiedClosure
                if (task.IsCompleted) return;
                _task = null;
                _task = task.ContinueWith(_ =>
                {
                    lock (pendingTasks)
                    {
                        // ReSharper disable once AccessToModifiedClosure
                        if (_task != null) pendingTasks.Remove(_task);
                    }
                });
                pendingTasks.Add(_task);
                // Covers a continuation that is already complete at this point, so it is not left
                // in the list.
                if (_task.IsCompleted) pendingTasks.Remove(_task);
            }
        }

        /// <summary>
        /// Posts the new-mail notification again for an item that came back from snooze, when its
        /// account is bound to a MailAccount. Unlike the filter event handler it does not check
        /// App.InBackground, and no contact is passed to the person lookup.
        /// </summary>
        public void UnsnoozedMail(MailItem mailItem, IAccount account)
        {
            if (mailItem.Account is IBindableAccount ba &&
                ba.BindingAccount is MailAccount mailAccount)
            {
                OnNewMailReceived(mailAccount, mailItem, null);
            }
        }

        /// <summary>
        /// Template intent for a collection widget. It targets MainActivity with the show_mail
        /// action, and each row supplies the message-specific extras through the fill-in intent
        /// below, which Android merges into this template when a row is tapped.
        /// </summary>
        public static Android.Content.Intent CreateWidgetShowMailItemActionTemplateIntent()
        {
            return new Android.Content.Intent(Android.App.Application.Context, typeof(MainActivity)).PutExtra("action", "show_mail");
        }

        /// <summary>
        /// Uses the same extra keys that GetNewMailExtra reads, so a widget row and a notification
        /// tap are decoded the same way.
        /// </summary>
        public static Android.Content.Intent CreateWidgetShowMailItemActionFillInIntent(string messageId, string conversationId, ulong oid, string accountId)
        {
            return new Android.Content.Intent()
                .PutExtra("message-id", messageId)
                .PutExtraULong("message-oid", oid)
                .PutExtra("conversation-id", conversationId)
                .PutExtra("account-id", accountId);
        }

        /// <summary>
        /// Returns null when the message has no Message-ID, no conversation id or no account id, so
        /// callers must check for null. Otherwise it derives the IMAP or EWS unique id and
        /// delegates to the overload below.
        /// </summary>
        static Android.Content.Intent CreateMailItemActionIntent(MailItem mailItem, string action, bool fromPush, bool showApp = false)
        {
            var messageId = mailItem.Envelope.MessageId.Id;
            if (messageId == null) return null;
            if (mailItem.DataObject.ConversationId == null) return null;
            if (mailItem.AccountId == null) return null;
            var uniqueId = GetUniqueId(mailItem);
            return CreateMailItemActionIntent(
                messageId,
                mailItem.DataObject.ConversationId!.ToString(),
                mailItem.DataObject.Oid,
                uniqueId,
                mailItem.AccountId,
                action,
                fromPush,
                showApp
            );
        }

        /// <summary>
        /// With showApp the intent starts MainActivity; without it the intent goes to
        /// NotificationsService, so the action can run without opening the app. Action, account id
        /// and the pushed flag are set every time. The identifiers are added only when they carry a
        /// value, and OnNewIntent checks that at least one of them is present.
        /// </summary>
        private static Android.Content.Intent CreateMailItemActionIntent(string messageId, string conversationId, ulong oid, IUniqueId uniqueId, string accountId, string action, bool fromPush, bool showApp = false)
        {
            var intent = new Android.Content.Intent(Android.App.Application.Context, showApp ? typeof(MainActivity) : typeof(NotificationsService))
                .PutExtra("action", action)
                .PutExtra("account-id", accountId)
                .PutExtra("pushed", fromPush);
            if (!string.IsNullOrWhiteSpace(messageId)) intent = intent.PutExtra("message-id", messageId);
            if (!string.IsNullOrWhiteSpace(conversationId)) intent = intent.PutExtra("conversation-id", conversationId);
            if (oid > 0) intent = intent.PutExtraULong("message-oid", oid);
            // An IMAP id is written only when both UID and UIDVALIDITY are positive, since in IMAP
            // a UID identifies a message only together with its UIDVALIDITY.
            if (uniqueId is ImapUniqueId imapUniqueId && imapUniqueId is { Uid: > 0, UidValidity: > 0 })
            {
                intent = intent.PutExtraUInt("message-uid", imapUniqueId.Uid);
                intent = intent.PutExtraUInt("message-uid-validity", imapUniqueId.UidValidity);
            }
            if (uniqueId is EwsUniqueId ewsUniqueId)
            {
                intent = intent.PutExtra("message-item-id", ewsUniqueId.ItemId);
            }
            return intent;
        }

        /// <summary>
        /// Tag is used to keep unique when posting the same notification.
        /// This allows us to replace a notification that was created from a local copy of the message,
        /// with a notification created from a push notification that is later received from another device.
        /// If we do not set tag (with should be unique), the two notifications would be considered
        /// as one.
        /// </summary>
        internal static string GetTag(string channelId, MailItem mi)
            => GetTag(channelId, mi.Envelope.MessageId, mi.DataObject.Oid);

        /// <summary>
        /// Uses the Message-ID text of the MessageId object; the string overload below decides the
        /// format.
        /// </summary>
        internal static string GetTag(string channelId, MessageId messageId, ulong oid)
            => GetTag(channelId, messageId.Id, oid);

        /// <summary>
        /// Builds the notification tag from the channel id plus the best available identifier. For
        /// channel mail_A and Message-ID &lt;m1@h&gt; the tag is mail_A_&lt;m1@h&gt;; with a blank
        /// Message-ID and OID 42 it is mail_A_oid_42. When both are missing it falls back to the
        /// Message-ID text if that is not null, or else to a new GUID, and a GUID tag cannot be
        /// rebuilt later to cancel the notification.
        /// </summary>
        internal static string GetTag(string channelId, string messageId, ulong oid)
        {
            if (!string.IsNullOrWhiteSpace(messageId))
                return channelId + "_" + messageId;
            if (oid > 0)
                return $"{channelId}_oid_{oid}";
            return channelId + "_" + (messageId ?? Guid.NewGuid().ToString());
        }

        internal static string GetGroupId(MailAccount config)
            => GetGroupId(config.MailConfiguration);

        internal static string GetGroupId(MailAccountConfiguration config)
            => GetGroupId(config.ConfigurationUID);

        /// <summary>
        /// Group ids are mail_group_ followed by the ConfigurationUID. Changing this format would
        /// leave the existing groups unmatched, and the constructor would then delete them and
        /// create new ones.
        /// </summary>
        internal static string GetGroupId(string id)
            => "mail_group_" + id;

        /// <summary>
        /// Decodes the extras written by CreateMailItemActionIntent or by the widget fill-in
        /// intent. Missing string extras come back as null, which OnNewIntent checks for.
        /// </summary>
        public static (string messageId, string conversationId, ulong oid, IUniqueId uniqueId, string accountId) GetNewMailExtra(Android.Content.Intent intent)
        {
            return
            (
                intent.GetStringExtra("message-id"),
                intent.GetStringExtra("conversation-id"),
                intent.GetULongExtra("message-oid"),
                intent.GetUniqueIdExtra(),
                intent.GetStringExtra("account-id")
            );
        }

        public static string GetShowMailAccountIdExtra(Android.Content.Intent intent)
        {
            return intent.GetStringExtra("account-id");
        }

        /// <summary>
        /// Stores the summary's content as parallel lists in its extras, so
        /// UpdateNewMailGroupNotification can rebuild the summary later without the child
        /// notifications. Index i in every list refers to the same message, newest first, and
        /// message-count is the number of messages listed.
        /// </summary>
        static NotificationCompat.Builder SetGroupNotificationExtras(NotificationCompat.Builder builder, int count, IList<string> names, IList<string> subjects, IList<string> messageIds, long[] messageOids, IList<string> uniqueIds)
        {
            builder.Extras.PutInt("message-count", count);
            builder.Extras.PutStringArrayList("names", names);
            builder.Extras.PutStringArrayList("subjects", subjects);
            builder.Extras.PutStringArrayList("message-ids", messageIds);
            builder.Extras.PutLongArray("message-oids", messageOids);
            builder.Extras.PutStringArrayList("uniqueIds", uniqueIds);
            return builder;
        }

        /// <summary>
        /// Common base for every notification posted here: grouped under the account's group id,
        /// private on the lock screen, alerting only once when re-posted, and cleared on tap.
        /// Callers add content, style and extras.
        /// </summary>
        static NotificationCompat.Builder CreateNotificationBuilder(string groupId, string channelId)
        {
            var builder = new NotificationCompat.Builder(Android.App.Application.Context, channelId)
                .SetSmallIcon(Resource.Drawable.ic_notification)
                .SetGroup(groupId)
                .SetVisibility((int)Android.App.NotificationVisibility.Private)
                .SetOnlyAlertOnce(true)
                .SetAutoCancel(true);

            // The accent color is set only when resources are available; otherwise it stays at the
            // default.
            if (Android.App.Application.Context.Resources != null)
            {
                builder.SetColor(Android.App.Application.Context.Resources.GetColor(Resource.Color.primary, null));
            }

            return builder;
        }

        /// <summary>
        /// Returns null where channels are not supported. Android keeps a channel's importance,
        /// sound and vibration once the channel exists, so these settings only reach channels
        /// created from now on.
        /// </summary>
        public static Android.App.NotificationChannel CreateNotificationChannel(string channelId, string groupId, string channelName, string email)
        {
            if (!NotificationsManager.NotificationChannelsSupported()) return null;

            var audioAttrBuilder = new Android.Media.AudioAttributes.Builder();
            audioAttrBuilder.SetContentType(Android.Media.AudioContentType.Sonification);
            audioAttrBuilder.SetUsage(Android.Media.AudioUsageKind.Notification);
            var audioAttr = audioAttrBuilder.Build();

            // A failure to look up the default notification sound is ignored, and the channel is
            // then created without an explicit sound.
            Android.Net.Uri ringtone = null;
            try
            {
                ringtone = Android.Media.RingtoneManager.GetActualDefaultRingtoneUri(Android.App.Application.Context, Android.Media.RingtoneType.Notification);
            }
            catch
            {
            }

            // The description is set to the account's email address, which Android shows with the
            // channel in the system settings.
            var channel = new Android.App.NotificationChannel(channelId, channelName, Android.App.NotificationImportance.High)
            {
                Group = groupId,
                Description = email
            };
            channel.EnableVibration(true);
            if (ringtone != null) channel.SetSound(ringtone, audioAttr);
            channel.LockscreenVisibility = Android.App.NotificationVisibility.Private;
            return channel;
        }

        /// <summary>
        /// Rebuilds the action id list when the stored action configuration changes. Notifications
        /// that are already posted keep their old buttons.
        /// </summary>
        private void ActionsLoader_Reloaded(object sender, EventArgs e)
        {
            var actionItems = MailNotificationsHandler.GetNotificationActionItems();
            loader.Load(actionItems, true);
            actions = actionItems.Select(i => i.AutomationId).ToArray();
        }

        /// <summary>
        /// Posts new-mail notifications only while the app is in the background. An item qualifies
        /// if it sits in the Inbox, or, for a Google account, in the Archive folder while carrying
        /// the \Inbox category. Items in other folders get no notification.
        /// </summary>
        private void MailFilterManager_FilteredReceivedMessages(object sender, ItemWithAccountEventArgs<MailItemWithNotificationData> e)
        {
            if (!App.InBackground) return;

            if (e.Account.GetRootAccount() is MailAccount account)
            {
                if (OperatingSystem.IsIOS() && account.BindingConfiguration.NewMailNotification == NewMailNotification.NonInteractive) return;

                foreach (var mi in e.Items.Select(i => i.MailItem))
                {
                    if (mi.Folder.SpecialType == SpecialFolderType.Inbox ||
                        (mi.Folder.SpecialType == SpecialFolderType.Archive && mi.CategoryNames.Contains(@"\Inbox") && mi.Folder.Account.IsGoogle()))
                    {
                        OnNewMailReceived(account, mi);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the user turned sent notifications off; otherwise the sent items are
        /// counted and deduplicated in OnMailsSent.
        /// </summary>
        private void AccountManager_SentMessages(object sender, ItemWithAccountEventArgs<MailItemActionPair> e)
        {
            if (!App.Settings.ShowSentNotification) return;

            if (e.Account.GetRootAccount() is MailAccount account)
            {
                OnMailsSent(account, e.Items.Select(p => p.Item).ToList());
            }
        }

        /// <summary>
        /// Items removed from the watched collection lose their notification.
        /// </summary>
        private void MailItems_RemoveItems(object sender, ItemEventArgs<MailItem> e)
        {
            RemoveNewMailNotifications(e.Items);
        }

        /// <summary>
        /// A single refresh can name several properties. For flags, items now marked seen and ghost
        /// items lose their notification; for folder, items now in a spam or trash folder do. The
        /// Where queries are lazy and are evaluated later inside RemoveNewMailNotifications.
        /// </summary>
        private void MailItems_RefreshItems(object sender, ItemPropertyChangedEventArgs<MailItem> e)
        {
            foreach (var name in e.PropertyNames)
            {
                if (name == "flags")
                {
                    RemoveNewMailNotifications(e.Items.Where(mi => mi.Flags.HasFlag(MessageFlags.Seen) || mi.IsGhost));
                }
                else if (name == "folder")
                {
                    RemoveNewMailNotifications(e.Items.Where(mi =>
                    {
                        var folder = mi.Folder;
                        return folder != null && folder.IsSpamOrTrashFolder();
                    }));
                }
            }
        }

        /// <summary>
        /// Handles an intent from a notification tap, a button or a widget row. It returns true
        /// once the action has been handed to the mail notifications handler, and false when the
        /// account cannot be found, required data is missing or the action matches none of the
        /// cases below. Before the handler runs, the message's notification is cancelled for every
        /// action except show_mail and show_mail_account.
        /// </summary>
        public bool OnNewIntent(Android.Content.Intent intent, bool isInteractive)
        {
            var logger = NotificationsLogger.GetLogger();

            var action = intent.GetStringExtra("action");
            var pushed = intent.GetBooleanExtra("pushed", false);

            var (messageId, conversationId, oid, uniqueId, accountId) = GetNewMailExtra(intent);
            // Builds a logger that prefixes every message with all decoded extras, or null when
            // logging is off, so each log call below does nothing without a logger.
            var log = logger != null ? s => logger($"{nameof(MailNotificationsManager)}.{nameof(OnNewIntent)}(action: {action}, oid: {oid}, {uniqueId?.ToLogString()}, message-id: {messageId}, conversationId: {conversationId}, accountId: {accountId}, isInteractive: {isInteractive}, pushed: {pushed}): {s}") : (Action<string>)null;

            log?.Invoke("START");

            try
            {
                // An empty account id skips the lookup; the id must resolve to an account whose
                // root is a MailAccount.
                var account = string.IsNullOrEmpty(accountId) ? null : App.AccountManager.GetAccountById(accountId)?.GetRootAccount() as MailAccount;
                if (account == null)
                {
                    log?.Invoke("ERROR: NO binding MailAccount found (" + accountId + ")");
                    return false;
                }

                log?.Invoke("Account " + account.Configuration.AccountName);

                // A pushed intent without a conversation id refers to a message that is not
                // downloaded yet, so it is located through the em-account and em-message-path
                // extras rather than by OID or unique id. Pushed intents that do carry a
                // conversation id take the local branch.
                if (pushed && string.IsNullOrEmpty(conversationId))
                {
                    // new mail, not yet downloaded, show the new mail from the push notification

                    log?.Invoke("Going into push-branch");
                    var email = intent.GetStringExtra("em-account");
                    var messagePath = new MessagePath(intent.GetStringExtra("em-message-path") ?? string.Empty);
                    if (string.IsNullOrEmpty(email))
                    {
                        log?.Invoke("ERROR: email was null or empty");
                        return false;
                    }
                    if (!messagePath.Any())
                    {
                        log?.Invoke("ERROR: messagePath was empty");
                        return false;
                    }
                    // The tag is computed the same way CreateNewMailNotification computed it when
                    // posting, from the same channel, Message-ID and OID, so Cancel removes that
                    // notification under id 1002.
                    var tag = GetTag(GetNewMailChannelId(account), messageId, oid);
                    switch (action)
                    {
                        case "show_mail":
                            // The returned task is not awaited; true is returned as soon as
                            // handling starts. The pushed branch has no forward, archive, spam or
                            // mark-read cases, so those actions end in the final return false.
                            App.MailNotificationsHandler.HandleNotificationActionPushedAsync(accountId, messagePath, action, isInteractive, logger);
                            return true;
                        case "reply_mail":
                            notificationManager.Cancel(tag, 1002);
                            App.MailNotificationsHandler.HandleReplyActionPushed(accountId, messagePath, isInteractive, logger);
                            return true;
                        case "delete_mail":
                            notificationManager.Cancel(tag, 1002);
                            App.MailNotificationsHandler.HandleDeleteActionPushed(accountId, messagePath, isInteractive, logger);
                            return true;
                        case "flag_mail":
                            notificationManager.Cancel(tag, 1002);
                            App.MailNotificationsHandler.HandleFlagActionPushed(accountId, messagePath, isInteractive, logger);
                            return true;
                        default:
                            break;
                    }
                }
                else
                {
                    // existing mail, not pushed

                    log?.Invoke("Going into downloaded-message-branch");
                    if (string.IsNullOrEmpty(accountId))
                    {
                        log?.Invoke("ERROR: accountId was null or empty");
                        return false;
                    }

                    // show_mail_account needs only the account. Every other action needs at least
                    // one of Message-ID, unique id or a positive OID to find the message.
                    if (action != "show_mail_account" && string.IsNullOrWhiteSpace(messageId) && uniqueId == null && oid <= 0)
                    {
                        log?.Invoke("ERROR: no message-id, OID or unique-id");
                        return false;
                    }

                    var tag = GetTag(GetNewMailChannelId(account), messageId, oid);
                    switch (action)
                    {
                        case "show_mail":
                            App.MailNotificationsHandler.HandleNotificationAction(oid, uniqueId, messageId, conversationId, accountId, logger);
                            return true;
                        case "reply_mail":
                            notificationManager.Cancel(tag, 1002);
                            App.MailNotificationsHandler.HandleReplyAction(oid, uniqueId, messageId, accountId, logger);
                            return true;
                        case "forward_mail":
                            notificationManager.Cancel(tag, 1002);
                            App.MailNotificationsHandler.HandleForwardAction(oid, uniqueId, messageId, accountId, logger);
                            return true;
                        case "delete_mail":
                            notificationManager.Cancel(tag, 1002);
                            App.MailNotificationsHandler.HandleDeleteAction(oid, uniqueId, messageId, accountId, logger);
                            return true;
                        case "archive_mail":
                            notificationManager.Cancel(tag, 1002);
                            App.MailNotificationsHandler.HandleArchiveAction(oid, uniqueId, messageId, accountId, logger);
                            return true;
                        case "move_mail_to_spam":
                            notificationManager.Cancel(tag, 1002);
                            App.MailNotificationsHandler.HandleMoveToSpamAction(oid, uniqueId, messageId, accountId, logger);
                            return true;
                        case "flag_mail":
                            notificationManager.Cancel(tag, 1002);
                            App.MailNotificationsHandler.HandleFlagAction(oid, uniqueId, messageId, accountId, logger);
                            return true;
                        case "mark_mail_read":
                            notificationManager.Cancel(tag, 1002);
                            App.MailNotificationsHandler.HandleMarkAsReadAction(oid, uniqueId, messageId, accountId, logger);
                            return true;
                        // Sent by a group summary tap or by a notification built without
                        // identifiers. It opens the account, and no single notification is
                        // cancelled.
                        case "show_mail_account":
                            App.MailNotificationsHandler.HandleShowMailAccountAction(accountId, logger);
                            return true;
                        default:
                            break;
                    }
                }
            }
            finally
            {
                log?.Invoke("END");
            }

            // Reached only when the action matched no case in its branch.
            return false;
        }

        /// <summary>
        /// Maps an action id to a notification button whose PendingIntent carries the message
        /// identifiers. Reply and forward open MainActivity; the other actions open the app only
        /// for pushed messages and otherwise go to NotificationsService. Unknown ids return null,
        /// and callers skip those.
        /// </summary>
        static NotificationCompat.Action GetAction(ulong oid, string messageId, string conversationId, IUniqueId uniqueId, string accountId, string action, bool fromPush, Action<Android.Content.Intent> intentHandler = null)
        {
            // Every intent passes through intentHandler before it is wrapped, so the caller can
            // add further extras.
            Android.Content.Intent GetIntent(string a, bool showApp = false)
            {
                var intent = CreateMailItemActionIntent(messageId, conversationId, oid, uniqueId, accountId, a, fromPush, showApp);
                intentHandler?.Invoke(intent);
                return intent;
            }

            return action switch
            {
                "reply_mail" => new NotificationCompat.Action(Resource.Drawable.ic_reply_24_white, Resources.Notifications.ActionButtonReply, GetIntent("reply_mail", true).ToPendingIntent()),
                "forward_mail" => new NotificationCompat.Action(Resource.Drawable.ic_forward_24_white, Resources.Notifications.ActionButtonForward, GetIntent("forward_mail", true).ToPendingIntent()),
                "delete_mail" => new NotificationCompat.Action(Resource.Drawable.ic_delete_24_white, Resources.Notifications.ActionButtonDelete, GetIntent("delete_mail", fromPush).ToPendingIntent()),
                "archive_mail" => new NotificationCompat.Action(Resource.Drawable.ic_archive_24_white, Resources.Notifications.ActionButtonArchive, GetIntent("archive_mail", fromPush).ToPendingIntent()),
                "flag_mail" => new NotificationCompat.Action(Resource.Drawable.ic_flag_24_white, Resources.Notifications.ActionButtonFlag, GetIntent("flag_mail", fromPush).ToPendingIntent()),
                "mark_mail_read" => new NotificationCompat.Action(Resource.Drawable.ic_open_in_mail_24_white, Resources.Notifications.ActionButtonRead, GetIntent("mark_mail_read", fromPush).ToPendingIntent()),
                "move_mail_to_spam" => new NotificationCompat.Action(Resource.Drawable.ic_error_24_white, Resources.Notifications.ActionButtonSpam, GetIntent("move_mail_to_spam", fromPush).ToPendingIntent()),
                "dismiss_mail" => new NotificationCompat.Action(0, Resources.Notifications.ActionButtonDismiss, GetIntent("dismiss_mail", fromPush).ToPendingIntent()),
                _ => null,
            };
        }

        /// <summary>
        /// A change of name or address rebuilds the account's group. RemoveAccount deletes the
        /// group with its channels and detaches this handler, and AddAccount then creates the group
        /// and channels again. The user's settings on the old channels do not carry over.
        /// </summary>
        private void AccountConfiguration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is not MailAccountConfiguration config) return;

            if (e.PropertyName == nameof(config.AccountName) || e.PropertyName == nameof(config.EmailAddress))
            {
                if (NotificationsManager.NotificationChannelsSupported())
                {
                    RemoveAccount(config);
                    AddAccount(config);
                }
            }
        }

        /// <summary>
        /// Add, Remove and Replace are handled per MailAccount, and other account types are
        /// ignored. Reset throws NotImplementedException.
        /// </summary>
        private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
            {
                foreach (var account in e.NewItems.OfType<MailAccount>())
                {
                    AddAccount(account.MailConfiguration);
                    // The handler is attached to Configuration and checks at run time that the
                    // sender is a MailAccountConfiguration.
                    account.Configuration.PropertyChanged += AccountConfiguration_PropertyChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
            {
                foreach (var account in e.OldItems.OfType<MailAccount>())
                {
                    RemoveAccount(account.MailConfiguration);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace && e.OldItems != null && e.NewItems != null)
            {
                foreach (var account in e.OldItems.OfType<MailAccount>())
                {
                    RemoveAccount(account.MailConfiguration);
                }
                foreach (var account in e.NewItems.OfType<MailAccount>())
                {
                    AddAccount(account.MailConfiguration);
                    account.Configuration.PropertyChanged += AccountConfiguration_PropertyChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                throw new NotImplementedException(nameof(MailNotificationsManager) + " does not support Reset action yet!");
            }
        }

        /// <summary>
        /// Creates the group named after the account and its three channels: new mail, sent mail
        /// and watch-for-reply, each described by the account's address. An existing group with the
        /// same id is deleted first, which removes its channels too, so the channels come back with
        /// the settings from CreateNotificationChannel.
        /// </summary>
        private void AddAccount(MailAccountConfiguration mailConfig)
        {
            if (!NotificationsManager.NotificationChannelsSupported()) return;

            var logger = NotificationsLogger.GetLogger();
            var groupId = GetGroupId(mailConfig);
            var channelGroup = new Android.App.NotificationChannelGroup(groupId, mailConfig.AccountName);
            var email = mailConfig.EmailAddress.Address ?? string.Empty;
            logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(AddAccount)}: Creating channel group for {email} {mailConfig.AccountName}, with id {channelGroup.Id}.");
            if (notificationManager.NotificationChannelGroups?.Any(g => g.Id == groupId) == true)
            {
                notificationManager.DeleteNotificationChannelGroup(groupId);
            }
            notificationManager.CreateNotificationChannelGroup(channelGroup);

            // Channel for new mail.
            var channel = CreateNotificationChannel(GetNewMailChannelId(mailConfig), groupId, Resources.Notifications.Mail, email);
            logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(AddAccount)}: Creating new mail channel for {email} {mailConfig.AccountName}, with id {channel.Id}.");
            notificationManager.CreateNotificationChannel(channel);

            // Channel for sent mail.
            channel = CreateNotificationChannel(GetSentMailChannelId(mailConfig), groupId, Resources.Notifications.Sent, email);
            logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(AddAccount)}: Creating sent mail channel for {email} {mailConfig.AccountName}, with id {channel.Id}.");
            notificationManager.CreateNotificationChannel(channel);

            channel = CreateNotificationChannel(GetWatchForReplyMailChannelId(mailConfig), groupId, Resources.Notifications.WatchForReply, email);
            logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(AddAccount)}: Creating watch-for-reply mail channel for {email} {mailConfig.AccountName}, with id {channel.Id}.");
            notificationManager.CreateNotificationChannel(channel);
        }

        /// <summary>
        /// Detaches the property handler and deletes the group with its channels. Where channels
        /// are not supported it returns at once, and the handler stays attached.
        /// </summary>
        private void RemoveAccount(MailAccountConfiguration config)
        {
            if (!NotificationsManager.NotificationChannelsSupported()) return;

            config.PropertyChanged -= AccountConfiguration_PropertyChanged;

            if (NotificationsManager.NotificationChannelsSupported())
            {
                notificationManager.DeleteNotificationChannelGroup(GetGroupId(config));
            }
        }

        /// <summary>
        /// Creating a group whose id already exists only updates its name, so the existing channels
        /// and their user settings are kept.
        /// </summary>
        private void UpdateAccount(MailAccountConfiguration mailConfig)
        {
            if (!NotificationsManager.NotificationChannelsSupported()) return;

            var logger = NotificationsLogger.GetLogger();
            var email = mailConfig.EmailAddress.Address ?? string.Empty;
            var groupId = GetGroupId(mailConfig);
            logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(UpdateAccount)}: Creating channel group for {email} {mailConfig.AccountName}, with id {groupId}.");
            var channelGroup = new Android.App.NotificationChannelGroup(groupId, mailConfig.AccountName);
            notificationManager.CreateNotificationChannelGroup(channelGroup);
        }

        /// <summary>
        /// Converts a MailItem to its equivalent IUniqueId, or null if no such relation exists.
        /// </summary>
        /// <param name="mailItem">The MailItem that we will convert.</param>
        /// <returns>An IUniqueId instance or null</returns>
        internal static IUniqueId GetUniqueId(MailItem mailItem)
        {
            // Items without an account id get no unique id.
            if (mailItem.AccountId == null) return null;

            // An IMAP id needs the item's UID and the UIDVALIDITY stored as uidValidity in the
            // properties of the account's Inbox folder, or of its Archive folder for Google
            // accounts, not of the item's own folder. The validity must be positive and fit in a
            // uint before the narrowing cast.
            if (mailItem.Account is ImapAccount ia &&
                mailItem.TryGetUid(out var uid) &&
                ia.GetSpecialFolder(ia.IsGoogle() ? SpecialFolderType.Archive : SpecialFolderType.Inbox) is { } folder &&
                folder.dataObject.Properties.TryGetValue<long>("uidValidity", out var uidValidity) &&
                uidValidity > 0 && uidValidity <= uint.MaxValue)
            {
                return new ImapUniqueId { Uid = uid, UidValidity = (uint)uidValidity };
            }

            // For Exchange accounts the data object's UniqueId string is the EWS item id; any
            // other case yields null.
            if (mailItem.Account is ExchangeAccount &&
                mailItem.DataObject.UniqueId is string itemId)
                return new EwsUniqueId { ItemId = itemId };

            return null;
        }

        /// <summary>
        /// Flattens a unique id into the string stored in the group summary extras. An IMAP id with
        /// UID 17 and validity 300 gives 17_300, and an EWS id gives its string form. Null and
        /// other types give an empty string, which the summary code treats as no id.
        /// </summary>
        internal static string ToString(IUniqueId uniqueId)
        {
            if (uniqueId is ImapUniqueId imapUniqueId) return imapUniqueId.Uid + "_" + imapUniqueId.UidValidity;
            if (uniqueId is EwsUniqueId ewsUniqueId) return (string)ewsUniqueId;
            return string.Empty;
        }

        internal static string GetNewMailChannelId(MailAccount mailAccount)
            => GetNewMailChannelId(mailAccount.MailConfiguration);

        internal static string GetNewMailChannelId(MailAccountConfiguration config)
            => GetNewMailChannelId(config.ConfigurationUID);

        /// <summary>
        /// New-mail channels use mail_ plus the ConfigurationUID. The same id is the channel part
        /// of new-mail tags and the tag of the group summary.
        /// </summary>
        internal static string GetNewMailChannelId(string id)
            => "mail_" + id;

        /// <summary>
        /// Creates a new mail notification. The notification will contain a picture that represents the sender of the mail,
        /// and a preview over the mail body, along with buttons to handle the mail.
        /// </summary>
        public static async void CreateNewMailNotification(
            Android.App.NotificationManager notificationManager, MailAddress from,
            string accountId, string messageId, string conversationId, ulong oid, IUniqueId uniqueId, string subject,
            string preview, bool fromPush,
            string[] actions, Func<Task<AndroidX.Core.App.Person>> getPerson,
            Action<Android.Content.Intent> intentHandler = null)
        {
            // Posts one new-mail notification and, when others for the same account are showing, a
            // group summary. The method is async void: callers get control back at the first await
            // that has not finished and cannot await or catch the rest, so failures inside the try
            // are reported and logged instead. The steps are: resolve the account, drop
            // duplicates, resolve the sender's Person, build the summary, then post the message
            // and the summary in that order.
            var logger = NotificationsLogger.GetLogger();

            var account = App.AccountManager.GetAccountById(accountId);
            if (account == null)
            {
                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}(accountId: {accountId}, {string.Join(", ", Info())}) No account found");
                return;
            }

            // Channel and group ids are derived from a MailAccount, so the root account must be
            // one.
            var rootAccount = account.GetRootAccount();
            if (rootAccount is not MailAccount mailAccount)
            {
                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}(account: {account.Configuration.AccountName}, {string.Join(", ", Info())}) No binding MailAccount found");
                return;
            }

            logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}(mail-account: {mailAccount.Configuration.AccountName}, {string.Join(", ", Info())}) START");

            var accountName = mailAccount.Configuration.AccountName;

            try
            {
                var email = from.Address;
                var name = from.Name;
                // A sender without a display name is shown by address.
                if (string.IsNullOrWhiteSpace(name)) name = from.Address;
                var channelId = GetNewMailChannelId(mailAccount);
                var groupId = GetGroupId(mailAccount.MailConfiguration);
                // Uses the same tag formula as the cancelling code, so RemoveNewMailNotifications
                // and OnNewIntent can find this notification later.
                var tag = GetTag(channelId, messageId, oid);

                // Stays null when no summary is needed, and then only the message notification is
                // posted.
                Android.App.Notification groupNotification = null;

                // Snapshot of the posted notifications, taken once. A replaced entry is removed
                // from this list so the code below does not count it.
                var notifications = notificationManager.GetActiveNotifications()?.ToList();

                AndroidX.Core.App.Person person;
                string escapedName;

                // Duplicate detection and summaries need some identifier; without one the
                // notification is posted on its own.
                if (oid > 0 || !string.IsNullOrWhiteSpace(messageId) || uniqueId != null)
                {
                    // Treats another notification as the same message when any one of OID, unique
                    // id or Message-ID matches its extras. Blank or zero values never match.
                    bool Matches(Android.App.Notification n)
                    {
                        if (oid > 0 &&
                            n.Extras?.GetULong("message-oid") is { } got &&
                            oid == got)
                            return true;

                        if (uniqueId != null &&
                            uniqueId.Equals(n.Extras?.GetUniqueId()))
                            return true;

                        if (!string.IsNullOrWhiteSpace(messageId) &&
                            n.Extras?.GetString("message-id") is { } got2 &&
                            messageId == got2)
                            return true;

                        return false;
                    }

                    // Searches the message notifications (id 1002) of this account's group by tag
                    // first and then by the stored identifiers, so a copy of the message posted
                    // under a different tag is still found.
                    var notification = notifications?.Where(sbn => sbn.Notification != null && sbn.Notification.Group == groupId && sbn.Id == 1002 && (sbn.Tag == tag || Matches(sbn.Notification))).FirstOrDefault();
                    if (notification != null)
                    {
                        // There are three outcomes. A pushed notice does not replace an existing
                        // one. A local notice is skipped when a local one already exists. A local
                        // notice replaces a pushed one, which is cancelled and dropped from the
                        // snapshot.
                        if (fromPush)
                        {
                            // Do not replace a notification that was created from the device,
                            // with a notification that came from a push notification.
                            logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}() existing non-push notification ({notification.ToLogString()}) found, END");
                            return;
                        }
                        else
                        {
                            if (notification.Notification.Extras?.GetBoolean("pushed", false) != true)
                            {
                                // Newly created notification already exists as a not-pushed notification.

                                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}() WARNING: existing duplicate non-push notification ({notification.ToLogString()}) found, END");
                                return;
                            }

                            logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}() existing push notification ({notification.ToLogString()}) found and will be replaced");
                            notifications.Remove(notification);
                            notificationManager.Cancel(notification.Tag, notification.Id);
                        }
                    }

                    // Reuses the Person from another notification for the same address when one
                    // exists, so getPerson runs only when none is found.
                    if (!Utils.TryGetPersonFromExistingNotifications(notifications, email, out person))
                    {
                        person = await getPerson();
                    }

                    // With ShowNameFromContact the contact's name replaces the header name when
                    // the Person has one. escapedName is fixed here for the new message's title.
                    if (App.Settings.ShowNameFromContact)
                        name = person.Name ?? name;
                    escapedName = name.HtmlEscape();

                    // Other message notifications of the group, newest first. The new message's
                    // own tag is excluded, so a re-post of the same message does not count itself.
                    var notificationsWithData = notifications?.Where(sbn => sbn.Notification != null && sbn.Notification.Group == groupId && sbn.Id == 1002 && sbn.Tag != tag)
                        .Select(sbn => sbn.Notification)
                        .OrderByDescending(n => n.When).ToList();
                    // With other messages showing, the summary is built fresh from their extras
                    // rather than from an old summary. Example: with 6 others, the style has the
                    // new line, 4 older lines and an and-2-more line, and the title counts 7 new
                    // emails.
                    if (notificationsWithData != null && notificationsWithData.Count > 0)
                    {
                        logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}() existing group of notifications ({notificationsWithData.Count}) found and will be updated");

                        var escapedSubject = subject.HtmlEscape();

                        var builder = CreateNotificationBuilder(groupId, channelId);

                        var style = new NotificationCompat.InboxStyle();
                        style.AddLine(AndroidX.Core.Text.HtmlCompat.FromHtml("<b>" + escapedName + "</b> " + escapedSubject, AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy));
                        builder.AddPerson(person);

                        // Parallel lists for the summary extras. The new message goes in at index
                        // 0, so the lists run newest first, matching the order of
                        // notificationsWithData.
                        var names = new List<string>(notificationsWithData.Count + 1);
                        var subjects = new List<string>(notificationsWithData.Count + 1);
                        var messageIds = new List<string>(notificationsWithData.Count + 1);
                        var messageOids = new List<long>(notificationsWithData.Count + 1);
                        var uidss = new List<string>(notificationsWithData.Count + 1);

                        names.Insert(0, person.Name ?? string.Empty);
                        subjects.Insert(0, subject);
                        messageIds.Insert(0, messageId ?? string.Empty);
                        messageOids.Insert(0, (long)oid);
                        uidss.Insert(0, ToString(uniqueId));

                        for (int i = 0; i < notificationsWithData.Count; i++)
                        {
                            var n = notificationsWithData[i];
                            // name is reused for the older message; escapedName already holds the
                            // new sender, so the new message's title is not affected.
                            name = n.Extras?.GetString("name") ?? string.Empty;
                            var notifiedSubject = n.Extras?.GetString("subject") ?? string.Empty;
                            var notifiedMessageId = n.Extras?.GetString("message-id") ?? string.Empty;
                            var notifiedMessageOid = n.Extras?.GetLong("message-oid") ?? 0L;
                            var uniqueIds = ToString(n.Extras?.GetUniqueId());

                            // Only the first four older messages get a line, counted by position,
                            // so a skipped entry with a blank name or subject still uses up one of
                            // the four.
                            if (i < 4 && !string.IsNullOrWhiteSpace(name) && !string.IsNullOrWhiteSpace(notifiedSubject))
                            {
                                style.AddLine(AndroidX.Core.Text.HtmlCompat.FromHtml("<b>" + name.HtmlEscape() + "</b> " + notifiedSubject.HtmlEscape(), AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy));
                            }

                            names.Add(name);
                            subjects.Add(notifiedSubject);
                            messageIds.Add(notifiedMessageId);
                            messageOids.Add(notifiedMessageOid);
                            uidss.Add(uniqueIds);

                            // Collects the people of every child so the summary carries all of
                            // them.
                            builder.AddPersons(n.GetPersons());
                        }

                        // Older messages past the fourth are summed into one line; the new
                        // message's line is not counted here.
                        if (notificationsWithData.Count > 4)
                        {
                            style.AddLine(AndroidX.Core.Text.HtmlCompat.FromHtml(string.Format(Resources.Notifications.AndNMoreHtml, notificationsWithData.Count - 4), AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy));
                        }

                        style.SetBigContentTitle(string.Format(Resources.Notifications.YouHaveNewEmails, notificationsWithData.Count + 1));
                        style.SetSummaryText(accountName);

                        // The lists stored here are what UpdateNewMailGroupNotification reads the
                        // next time the summary is changed.
                        builder = SetGroupNotificationExtras(builder, notificationsWithData.Count + 1, names, subjects, messageIds, messageOids.ToArray(), uidss);

                        // Tapping the summary opens the account rather than one message.
                        var showAccountIntent = new Android.Content.Intent(Android.App.Application.Context, typeof(MainActivity))
                            .PutExtra("action", "show_mail_account")
                            .PutExtra("account-id", accountId);

                        groupNotification = builder
                            .SetContentIntent(showAccountIntent.ToPendingIntent())
                            .SetGroupSummary(true)
                            .SetStyle(style)
                            .SetContentTitle(string.Format(Resources.Notifications.YouHaveNewEmails, notificationsWithData.Count + 1))
                            .Build();
                    }
                    else
                    {
                        // With no other child showing, an existing summary (id 1003) is updated
                        // from its own stored lists by adding this message.
                        // UpdateNewMailGroupNotification returns the old summary unchanged if the
                        // message is already listed, and null if the lists disagree in length, in
                        // which case no summary is posted.
                        var notificationGroup = notifications?.Where(sbn => sbn.Notification != null && sbn.Notification.Group == groupId && sbn.Id == 1003).FirstOrDefault();
                        if (notificationGroup != null)
                        {
                            var group = notificationGroup.Notification;
                            if (group != null)
                            {
                                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}() existing group of notification found and will be updated");

                                var unId = (messageId, oid, uniqueId, subject);
                                groupNotification = UpdateNewMailGroupNotification(group, mailAccount.MailConfiguration, person, unId, null);
                            }
                        }
                    }
                }
                else
                {
                    // Without identifiers only the Person and the header name are resolved, and no
                    // summary is built.
                    if (!Utils.TryGetPersonFromExistingNotifications(notifications, email, out person))
                    {
                        person = await getPerson();
                    }

                    if (App.Settings.ShowNameFromContact)
                        name = person.Name ?? name;
                    escapedName = name.HtmlEscape();
                }

                // These extras are what later calls read back: name and subject for summary lines,
                // email to reuse the Person, and message-id, message-oid, unique id and pushed to
                // find duplicates.
                var messageBuilder = CreateNotificationBuilder(groupId, channelId);
                messageBuilder.Extras.PutString("name", person.Name);
                messageBuilder.Extras.PutString("subject", subject);
                messageBuilder.Extras.PutString("email", email);

                if (!string.IsNullOrWhiteSpace(messageId)) messageBuilder.Extras.PutString("message-id", messageId);
                if (oid > 0) messageBuilder.Extras.PutULong("message-oid", oid);
                // PutUniqueId is called even when the unique id is null; the OID and Message-ID
                // are written only when they carry a value.
                messageBuilder.Extras.PutUniqueId(uniqueId);
                messageBuilder.Extras.PutBoolean("pushed", fromPush);

                // Any identifier, including a conversation id, enables the tap-to-open intent and
                // the configured action buttons.
                if (oid > 0 || !string.IsNullOrWhiteSpace(messageId) || uniqueId != null || !string.IsNullOrWhiteSpace(conversationId))
                {
                    var showMailIntent = CreateMailItemActionIntent(messageId, conversationId, oid, uniqueId, accountId, "show_mail", fromPush, true);
                    intentHandler?.Invoke(showMailIntent);
                    messageBuilder.SetContentIntent(showMailIntent.ToPendingIntent());

                    // Buttons follow the configured action order, and unknown ids are skipped.
                    foreach (var action in actions)
                    {
                        var notificationAction = GetAction(oid, messageId, conversationId, uniqueId, accountId, action, fromPush, intentHandler);
                        if (notificationAction != null)
                            messageBuilder.AddAction(notificationAction);
                    }
                }
                else
                {
                    // Without identifiers the tap opens the account and the notification has no
                    // buttons.
                    logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}() no valid OID, UID, Message-Id or ConversationID => no actions will be available");

                    var showAccountIntent = new Android.Content.Intent(Android.App.Application.Context, typeof(MainActivity))
                        .PutExtra("action", "show_mail_account")
                        .PutExtra("account-id", accountId);

                    messageBuilder.SetContentIntent(showAccountIntent.ToPendingIntent());
                }

                var messageStyle = new NotificationCompat.BigTextStyle();
                messageStyle.SetBigContentTitle(AndroidX.Core.Text.HtmlCompat.FromHtml("<b>" + escapedName + "</b>", AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy));
                if (!string.IsNullOrWhiteSpace(preview))
                {
                    // Previews of 256 characters or more are cut to 255, trailing spaces and then
                    // dots are trimmed, and an ellipsis is added. A cut ending in "end. " becomes
                    // "end" followed by the ellipsis.
                    if (preview.Length >= 256) preview = preview.Substring(0, 255).TrimEnd(' ').TrimEnd('.') + '…';
                    messageStyle.BigText(AndroidX.Core.Text.HtmlCompat.FromHtml("<b>" + subject.HtmlEscape() + "</b><br>" + preview.HtmlEscape(), AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy));
                }
                else
                {
                    // Without a preview the expanded view shows the plain subject.
                    messageStyle.BigText(subject);
                }

                var mailNotification = messageBuilder
                    .AddPerson(person)
                    .SetLargeIcon(person.Icon?.ToIcon(Microsoft.Maui.ApplicationModel.Platform.AppContext))
                    .SetContentTitle(AndroidX.Core.Text.HtmlCompat.FromHtml("<b>" + escapedName + "</b>", AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy))
                    .SetContentText(subject)
                    .SetSubText(accountName)
                    .SetStyle(messageStyle)
                    .Build();

                // The message is posted under its tag with id 1002; the summary uses the channel
                // id as tag with id 1003, which is the pair RemoveNewMailNotifications cancels.
                notificationManager.Notify(tag, 1002, mailNotification);
                if (groupNotification != null) notificationManager.Notify(channelId, 1003, groupNotification);

                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}(account: {accountName}, {string.Join(", ", Info())}) END");
            }
            catch (Exception x)
            {
                // Any failure while building or posting is reported with no account attached and
                // logged; nothing is rethrown.
                OperationsPage.ReportException((IAccount)null, x);
                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}(account: {accountName}, {string.Join(", ", Info())}) failed with error: {x}");
            }

            // Describes the message for log lines; it is enumerated lazily by each string.Join.
            IEnumerable<string> Info()
            {
                yield return "from: " + from.ToDisplayString();
                if (!string.IsNullOrWhiteSpace(messageId)) yield return "message-id: " + messageId;
                if (oid > 0) yield return $"OID: {oid}";
                if (!string.IsNullOrWhiteSpace(conversationId)) yield return "conversationId: " + conversationId;
                if (uniqueId is ImapUniqueId imapUniqueId) yield return $"UID: {imapUniqueId.Uid}";
                if (uniqueId is ImapUniqueId imapUniqueId2) yield return $"UIDVALIDITY: {imapUniqueId2.UidValidity}";
                if (uniqueId is EwsUniqueId ewsUniqueId) yield return $"ItemId: " + ewsUniqueId.ItemId;
                yield return "subject: \"" + subject + "\"";
                yield return $"fromPush: {fromPush}";
            }
        }

        /// <summary>
        /// Adds one message to, or removes one from, a summary using the parallel lists in its
        /// extras. It returns the rebuilt summary, the old one unchanged for a duplicate add, or
        /// null when the lists are inconsistent or end up empty; RemoveNewMailNotifications cancels
        /// the summary on null. If both toAdd and toRemove are given, only toAdd is applied.
        /// </summary>
        private static Android.App.Notification UpdateNewMailGroupNotification(
            Android.App.Notification oldGroupNotification,
            MailAccountConfiguration mailAccountConfig,
            AndroidX.Core.App.Person person,
            (string MessageId, ulong MessageOid, IUniqueId UniqueId, string Subject)? toAdd,
            (string MessageId, ulong MessageOid, IUniqueId UniqueId)? toRemove)
        {
            // At least one change is required, and adding needs a Person for the name; otherwise
            // InvalidOperationException is thrown.
            if ((!toAdd.HasValue && !toRemove.HasValue) || (person == null && toAdd.HasValue))
                throw new InvalidOperationException();

            // Missing lists start empty. The OID array may differ in length from the others, which
            // the removal step allows for.
            var names = oldGroupNotification.Extras?.GetStringArrayList("names") ?? new List<string>();
            var subjects = oldGroupNotification.Extras?.GetStringArrayList("subjects") ?? new List<string>();
            var messageIds = oldGroupNotification.Extras?.GetStringArrayList("message-ids") ?? new List<string>();
            var messageOids = oldGroupNotification.Extras?.GetLongArray("message-oids") ?? Array.Empty<long>();
            var uniqueIds = oldGroupNotification.Extras?.GetStringArrayList("uniqueIds") ?? new List<string>();
            // Only names, subjects and message ids are checked for equal length. A mismatch
            // returns null instead of rebuilding a summary with misaligned lines.
            if (names.Count != subjects.Count || subjects.Count != messageIds.Count)
                return null;

            if (toAdd.HasValue)
            {
                var (messageId, messageOid, uniqueId, subject) = toAdd.Value;
                var u = ToString(uniqueId);
                var oidL = (long)messageOid;

                // Prevent inserting duplcates.
                if (!string.IsNullOrWhiteSpace(messageId) && messageIds.Contains(messageId))
                    return oldGroupNotification;
                // OIDs are compared as long, the type they are stored as; 0 means no OID and is
                // not checked.
                if (messageOid > 0 && messageOids.AsSpan().Contains(oidL))
                    return oldGroupNotification;
                if (!string.IsNullOrEmpty(u) && uniqueIds.Contains(u))
                    return oldGroupNotification;

                // Prepending keeps every list newest first and the indexes aligned.
                names.Insert(0, person.Name ?? string.Empty);
                subjects.Insert(0, subject);
                messageIds.Insert(0, messageId ?? string.Empty);
                // Prepends the OID into a new array one element longer: adding 3 to [5, 9] gives
                // [3, 5, 9].
                var tmp = new long[1 + messageOids.Length];
                int j = 0;
                tmp[j] = oidL;
                j++;
                new ReadOnlySpan<long>(messageOids).CopyTo(tmp.AsSpan().Slice(j, messageOids.Length));
                j += messageOids.Length;
                messageOids = tmp;
                uniqueIds.Insert(0, u);
            }
            else
            {
                var (messageId, messageOid, uniqueId) = toRemove.Value;
                var u = ToString(uniqueId);
                // The message is located by OID first, then by Message-ID, then by unique id
                // string, and the first hit gives the index removed from every list. If nothing
                // matches, the lists stay as they are and the summary is rebuilt unchanged.
                int i = -1;
                if (messageOid > 0)
                {
                    var oidL = (long)messageOid;
                    i = messageOids.AsSpan().IndexOf(oidL);
                }
                if (i < 0 && messageId != null) i = messageIds.IndexOf(messageId);
                if (i < 0 && !string.IsNullOrEmpty(u)) i = uniqueIds.IndexOf(u);
                if (i >= 0)
                {
                    names.RemoveAt(i);
                    subjects.RemoveAt(i);
                    messageIds.RemoveAt(i);
                    // The OID is removed only when the array is long enough to hold that index.
                    if (i < messageOids.Length) messageOids = messageOids.Where((_, k) => k != i).ToArray();
                    uniqueIds.RemoveAt(i);
                }
            }

            // Rebuilds the summary from the updated lists with the same four-line limit as
            // CreateNewMailNotification: 6 entries give 4 lines and an and-2-more line, titled
            // with 6 new emails. Entries without a name show the subject alone.
            if (names.Count > 0)
            {
                // People are carried over from the old summary.
                var builder = CreateNotificationBuilder(GetGroupId(mailAccountConfig), GetNewMailChannelId(mailAccountConfig)).AddPersons(oldGroupNotification.GetPersons());
                var style = new NotificationCompat.InboxStyle()
                    .SetBigContentTitle(string.Format(Resources.Notifications.YouHaveNewEmails, names.Count))
                    .SetSummaryText(mailAccountConfig.AccountName);
                for (int i = 0; i < names.Count; i++)
                {
                    if (i < 4)
                    {
                        if (!string.IsNullOrWhiteSpace(names[i]))
                        {
                            style.AddLine(AndroidX.Core.Text.HtmlCompat.FromHtml("<b>" + names[i].HtmlEscape() + "</b> " + subjects[i].HtmlEscape(), AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy));
                        }
                        else
                        {
                            style.AddLine(AndroidX.Core.Text.HtmlCompat.FromHtml(subjects[i].HtmlEscape(), AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy));
                        }
                    }
                }
                if (names.Count > 4)
                {
                    style.AddLine(AndroidX.Core.Text.HtmlCompat.FromHtml(string.Format(Resources.Notifications.AndNMoreHtml, names.Count - 4), AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy));
                }
                // Extras are written back so the next update starts from this state.
                SetGroupNotificationExtras(builder, names.Count, names, subjects, messageIds, messageOids, uniqueIds);
                return builder
                    .SetContentIntent(oldGroupNotification.ContentIntent)
                    .SetGroupSummary(true)
                    .SetStyle(style)
                    .SetContentTitle(string.Format(Resources.Notifications.YouHaveNewEmails, names.Count))
                    .Build();
            }
            // An empty list means no message is left, so no summary is returned.
            return null;
        }

        /// <summary>
        /// Cancels new-mail notifications for the given items on a tracked background task under
        /// notificationLock. mails may be a lazy query: it is evaluated once for Any here and again
        /// inside the task, where it sees the item state at that later time.
        /// </summary>
        private void RemoveNewMailNotifications(IEnumerable<MailItem> mails)
        {
            if (!mails.Any()) return;

            AddPendingTask(Task.Run(() =>
            {
                using (notificationLock.Lock())
                {
                    // One snapshot serves the whole loop; it is taken before any cancel below.
                    var notifications = notificationManager.GetActiveNotifications();

                    foreach (var mi in mails)
                    {
                        if (mi.Account?.GetRootAccount() is MailAccount mailAccount)
                        {
                            var mailChannelId = GetNewMailChannelId(mailAccount);
                            var groupId = GetGroupId(mailAccount);

                            var tag = GetTag(mailChannelId, mi);
                            // Cancels the message notification by recomputing the tag it was
                            // posted with.
                            notificationManager.Cancel(tag, 1002);

                            // From Android N the system bundles grouped notifications itself, and
                            // the summary is cancelled only when the snapshot holds no message
                            // notification of the group. On older versions the summary's inbox
                            // lines are rebuilt without this message.
                            if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.N)
                            {
                                var notificationsByTag = notifications?.Where(sbn => sbn.Notification != null && sbn.Notification.Group == groupId && sbn.Id == 1002).Select(sbn => sbn.Notification).ToList();
                                if (notificationsByTag == null || notificationsByTag.Count == 0)
                                {
                                    notificationManager.Cancel(mailChannelId, 1003);
                                }
                            }
                            else
                            {
                                var notificationInboxStyle = notifications?.Where(sbn => sbn.Notification != null && sbn.Notification.Group == groupId && sbn.Id == 1003).Select(sbn => sbn.Notification).FirstOrDefault();
                                if (notificationInboxStyle != null)
                                {
                                    // Identifies the message by Message-ID, OID and unique id. A
                                    // null result cancels the summary; otherwise it is re-posted
                                    // under the same tag and id.
                                    var notificationGroup = UpdateNewMailGroupNotification(notificationInboxStyle, mailAccount.MailConfiguration,
                                        person: null,
                                        toAdd: null,
                                        toRemove: ((string)mi.Envelope.MessageId, mi.DataObject.Oid, GetUniqueId(mi)));
                                    if (notificationGroup != null)
                                    {
                                        notificationManager.Notify(mailChannelId, 1003, notificationGroup);
                                    }
                                    else
                                    {
                                        notificationManager.Cancel(mailChannelId, 1003);
                                    }
                                }
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Posts a new-mail notification for an item on a tracked background task while holding
        /// notificationLock. Items without an account id are skipped. The Person lookup callback
        /// may start a later follow-up that calls this method again for the same item.
        /// </summary>
        private void OnNewMailReceived(MailAccount mailAccount, MailItem mailItem, IContact contact = null)
        {
            AddPendingTask(Task.Run(async () =>
            {
                // The lock covers the call to CreateNewMailNotification up to that method's first
                // pending await, since it is async void and returns at that point.
                using (await notificationLock.LockAsync())
                {
                    var email = mailItem.Envelope.From.Address;
                    TaskCompletionSource tcs = null;
                    if (mailItem.AccountId != null)
                    {
                        CreateNewMailNotification(
                            notificationManager,
                            mailItem.Envelope.From,
                            mailItem.AccountId,
                            (string)mailItem.Envelope.MessageId, mailItem.DataObject.ConversationId?.ToString(), mailItem.DataObject.Oid, GetUniqueId(mailItem), mailItem.Envelope.Subject,
                            mailItem.Preview,
                            fromPush: false,
                            actions,
                            () =>
                            {
                                var name = mailItem.Envelope.From.Name;
                                if (string.IsNullOrWhiteSpace(name)) name = email;
                                // Utils.GetPerson receives a callback that is given a task. When
                                // the callback is invoked, tcs is created so the follow-up below
                                // has something to wait on.
                                return Utils.GetPerson(email, contact, name, at =>
                                {
                                    tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
                                    // When the task completes with a non-null result, the
                                    // follow-up waits for tcs and then runs OnNewMailReceived
                                    // again for the same item and contact, queued as a new pending
                                    // task behind the lock.
                                    at.ContinueWith(async t =>
                                    {
                                        if (t.IsCompletedSuccessfully && t.Result != null)
                                        {
                                            await tcs.Task;
                                            OnNewMailReceived(mailAccount, mailItem, contact);
                                        }
                                        else if (t.IsFaulted)
                                        {
                                            // Reading Exception marks a faulted task as observed,
                                            // so it is not reported as an unobserved task
                                            // exception.
                                            _ = t.Exception;
                                        }
                                    });
                                });
                            });
                        // Releases the follow-up only after CreateNewMailNotification has
                        // returned; tcs is null when the callback was not invoked.
                        tcs?.TrySetResult();
                    }
                }
            }));
        }

        internal static string GetSentMailChannelId(MailAccountConfiguration config)
            => GetSentMailChannelId(config.ConfigurationUID);

        /// <summary>
        /// Sent-mail channels use sent_mail_ plus the ConfigurationUID.
        /// </summary>
        internal static string GetSentMailChannelId(string id)
            => "sent_mail_" + id;

        /// <summary>
        /// Posts or merges the sent-mail notification of an account. An existing one (id 1005) in
        /// the account's group contributes its stored count, so 2 already shown plus 3 new gives 5.
        /// The old notification is cancelled and a new one is posted with the sum.
        /// </summary>
        public void CreateSentMailsNotification(MailAccountConfiguration config, int count)
        {
            var logger = NotificationsLogger.GetLogger();

            // Counts below 1 are logged and ignored.
            if (count < 1)
            {
                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}(mail-account: {config.AccountName}, count: {count}) ERROR: invalid count of mails");
                return;
            }

            logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}(mail-account: {config.AccountName}, count: {count}) START");

            try
            {
                var channelId = GetSentMailChannelId(config);
                var groupId = GetGroupId(config);

                var notifications = notificationManager.GetActiveNotifications()?.ToList();
                if (notifications != null && notifications.Count > 0)
                {
                    logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}() {notifications.Count} existing notifications found");

                    var notification = notifications.FirstOrDefault(sbn => sbn.Notification != null && sbn.Notification.Group == groupId && sbn.Id == 1005);
                    if (notification != null)
                    {
                        // The running total travels in the count extra of the posted notification,
                        // not in a field of this class.
                        var previousCount = notification.Notification.Extras?.GetInt("count", 0) ?? 0;
                        count += previousCount;
                        logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}() existing notification with count {previousCount} will be updated, new count is {count}");
                        notifications.Remove(notification);
                        notificationManager.Cancel(notification.Tag, notification.Id);
                    }
                }

                var builder = CreateNotificationBuilder(groupId, channelId);
                builder.Extras.PutInt("count", count);
                builder.SetAutoCancel(true);
                // Android removes the notification by itself 5000 ms after posting.
                builder.SetTimeoutAfter(5000);

                var style = new NotificationCompat.BigTextStyle();
                style.SetBigContentTitle(AndroidX.Core.Text.HtmlCompat.FromHtml("<b>" + config.AccountName.HtmlEscape() + "</b>", AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy));
                style.BigText(AndroidX.Core.Text.HtmlCompat.FromHtml(GetSentMailNotificationMessage(count, true), AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy));

                builder
                    .SetContentTitle(config.AccountName)
                    .SetContentText(AndroidX.Core.Text.HtmlCompat.FromHtml(GetSentMailNotificationMessage(count, false), AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy))
                    .SetStyle(style);

                var sentNotification = builder.Build();
                // Tagged with the channel id under id 1005, giving one sent notification per
                // account.
                notificationManager.Notify(channelId, 1005, sentNotification);

                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}() END");
            }
            catch (Exception x)
            {
                OperationsPage.ReportException((IAccount)null, x);
                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateSentMailsNotification)}(account: {config.AccountName}, count: {count}) failed with error: {x}");
            }
        }

        /// <summary>
        /// Runs under notificationLock and checks App.InBackground again when the task runs. If the
        /// app came to the foreground in the meantime, the count goes to the snackbar instead; the
        /// count is passed on, so no send is lost in the switch.
        /// </summary>
        private void ScheduleCreateSentMailsNotificationTask(MailAccount mailAccount, int count)
        {
            AddPendingTask(Task.Run(() =>
            {
                var logger = NotificationsLogger.GetLogger();

                using (notificationLock.Lock())
                {
                    if (App.InBackground)
                    {
                        CreateSentMailsNotification(mailAccount.MailConfiguration, count);
                    }
                    else
                    {
                        logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(ScheduleCreateSentMailsNotificationTask)}(account: {mailAccount.Configuration.AccountName}, count: {count}) app is no longer in backgroun");
                        ScheduleCreateSentMailsPopUpTask(mailAccount, count);
                    }
                }
            }));
        }

        /// <summary>
        /// Runs on the main thread, where Android views such as the snackbar must be touched. If
        /// the app went to the background before it ran, the count goes back to the notification
        /// path. Each switch adds a new pending task.
        /// </summary>
        private void ScheduleCreateSentMailsPopUpTask(MailAccount mailAccount, int count)
        {
            AddPendingTask(MainThread.InvokeOnMainThreadAsync(() =>
            {
                var logger = NotificationsLogger.GetLogger();

                if (!App.InBackground)
                {
                    CreateSentMailsToast(count);
                }
                else
                {
                    logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(ScheduleCreateSentMailsNotificationTask)}(account: {mailAccount.Configuration.AccountName}, count: {count}) app is now in backgroun");
                    ScheduleCreateSentMailsNotificationTask(mailAccount, count);
                }
            }));
        }

        /// <summary>
        /// Carries the count shown, so a later send can add to it. Duration is TimeSpan.MaxValue,
        /// which leaves the hiding to messageSentSnackbarTimer.
        /// </summary>
        private class SentToastConfig : ToastConfig
        {
            public SentToastConfig(string message, int count) : base(message)
            {
                Duration = TimeSpan.MaxValue;
                Count = count;
            }
            public int Count { get; set; }
        }

        /// <summary>
        /// Shows a snackbar with the sent count, or adds to the one still showing. The timer is
        /// stopped first so it cannot hide the snackbar during the update, and it is started again
        /// at the end, which restarts the 2.5-second countdown. Example: with 1 shown and 2 more
        /// sent, the text reads 3 messages have been sent.
        /// </summary>
        public void CreateSentMailsToast(int count)
        {
            var logger = NotificationsLogger.GetLogger();

            lock (messageSentSnackbarLock)
            {
                messageSentSnackbarTimer.Enabled = false;
                // UserDialogs.Instance must be a CustomUserDialogsImpl, or the cast throws; its
                // current snackbar fields are read directly.
                var userDialogs = (CustomUserDialogsImpl)UserDialogs.Instance;
                // Updates in place only when the snackbar showing is a sent toast and this class
                // still holds its handle; any other snackbar leads to a new one.
                if (userDialogs.currentSnackbarConfig is SentToastConfig sentToastConfig &&
                    userDialogs.currentSnackbar is Snackbar snackbar &&
                    messageSentSnackbarDisposable != null)
                {
                    count += sentToastConfig.Count;
                    logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateSentMailsToast)}(count: {count}) existing snackbar with count {sentToastConfig.Count} will be updated, new count is {count}");

                    // The text view is looked up inside the Snackbar; if it is missing, only the
                    // stored count grows.
                    var textView = snackbar.View.FindViewById<Android.Widget.TextView>(Resource.Id.snackbar_text);
                    if (textView != null)
                        textView.Text = GetSentMailNotificationMessage(count);

                    sentToastConfig.Count = count;
                }
                else
                {
                    logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateSentMailsToast)}(count: {count}) new snackbar will be shown");

                    var config = new SentToastConfig(GetSentMailNotificationMessage(count), count);
                    messageSentSnackbarDisposable = userDialogs.Toast(config);
                }
                messageSentSnackbarTimer.Enabled = true;
            }
        }

        private void MessageSentSnackbarTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (messageSentSnackbarLock)
            {
                // Disposing the handle hides the snackbar; clearing it makes the next send show a
                // new one.
                messageSentSnackbarDisposable?.Dispose();
                messageSentSnackbarDisposable = null;

                var logger = NotificationsLogger.GetLogger();
                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(MessageSentSnackbarTimer_Elapsed)}() snackbar will hide");
            }
        }


        /// <summary>
        /// Counts the sent items not seen within the current dedup window and shows that count.
        /// Example: A sent at 0 s gives 1; A and B at 10 s give 1; A at 35 s gives 1 again, because
        /// 25 s have passed and the set was cleared. A zero count shows nothing.
        /// </summary>
        private void OnMailsSent(MailAccount mailAccount, IReadOnlyList<MailItem> items)
        {
            var logger = NotificationsLogger.GetLogger();

            var count = 0;
            lock (recentSentMessageIds)
            {
                var now = DateTime.UtcNow;
                if ((now - lastSendTime).TotalSeconds > 20)
                {
                    // Forget ids from previous send.
                    recentSentMessageIds.Clear();
                }

                lastSendTime = now;

                foreach (var mi in items)
                {
                    var messageId = mi.Envelope.MessageId.ToString();
                    // HashSet.Add returns false for an id already in the window, so that item is
                    // not counted.
                    if (recentSentMessageIds.Add(messageId))
                    {
                        count++;

                        logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(OnMailsSent)}(account: {mailAccount.Configuration.AccountName}) message-id: {messageId}, count: {count}");
                    }
                }

                // Returning here also releases the lock.
                if (count == 0) return;
            }

            // In the background the count goes to a system notification, in the foreground to a
            // snackbar; both tasks check this again when they run.
            if (App.InBackground)
            {
                ScheduleCreateSentMailsNotificationTask(mailAccount, count);
            }
            else
            {
                ScheduleCreateSentMailsPopUpTask(mailAccount, count);
            }
        }

        /// <summary>
        /// Exactly 1 gives the singular text; any other count, including 0, gives the count
        /// followed by the plural text. With html the resource text is escaped and the count is
        /// bold, for use in HtmlCompat.FromHtml.
        /// </summary>
        private static string GetSentMailNotificationMessage(int count, bool html = false)
        {
            if (count == 1)
            {
                if (html)
                    return Resources.Notifications.MessageHasBeenSent.HtmlEscape();
                else
                    return Resources.Notifications.MessageHasBeenSent;
            }
            else
            {
                if (html)
                    return $"<b>{count}</b> {Resources.Notifications.MessagesHaveBeenSent.HtmlEscape()}";
                else
                    return $"{count} {Resources.Notifications.MessagesHaveBeenSent}";
            }
        }

        internal static string GetWatchForReplyMailChannelId(MailAccountConfiguration config)
            => GetWatchForReplyMailChannelId(config.ConfigurationUID);

        /// <summary>
        /// Watch-for-reply channels use watch_for_reply_ plus the ConfigurationUID.
        /// </summary>
        internal static string GetWatchForReplyMailChannelId(string id)
            => "watch_for_reply_" + id;

        /// <summary>
        /// Posts the reminder for a message being watched for a reply under id 1004, with the
        /// message's tag in the watch-for-reply channel, and replaces any reminder already posted
        /// for it. It is async void, so callers cannot await it.
        /// </summary>
        public async void CreateWatchForReplyNotification(ReminderItem item, MailItem mailItem, IAccount account = null)
        {
            var logger = NotificationsLogger.GetLogger();

            // Without a root MailAccount there is no channel to post to. The log names the passed
            // account, which may be null.
            if (mailItem.Account?.GetRootAccount() is not MailAccount mailAccount)
            {
                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateWatchForReplyNotification)}(account: {account?.Configuration.AccountName ?? "null"}) ERROR: no root MailAccount found");
                return;
            }

            var groupId = GetGroupId(mailAccount);
            var channelId = GetWatchForReplyMailChannelId(mailAccount.MailConfiguration);
            var tag = GetTag(channelId, mailItem);

            string messageId = mailItem.Envelope.MessageId.Id;
            string conversationId = mailItem.DataObject.ConversationId?.ToString();
            ulong oid = mailItem.DataObject.Oid;
            var uniqueId = GetUniqueId(mailItem);

            logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateWatchForReplyNotification)}(account: {mailAccount.Configuration.AccountName}, oid: {oid}, message-id: {messageId}, {uniqueId?.ToLogString()}) START");

            var notifications = notificationManager.GetActiveNotifications()?.ToList();

            if (notifications != null && notifications.Count > 0)
            {
                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateWatchForReplyNotification)}() {notifications.Count} existing notifications found");

                // An existing reminder with the same tag is cancelled first and dropped from the
                // snapshot, so it is not among the notifications searched for a Person.
                var notification = notifications.Where(sbn => sbn.Notification != null && sbn.Notification.Group == groupId && sbn.Id == 1004 && sbn.Tag == tag).FirstOrDefault();
                if (notification != null)
                {
                    logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateNewMailNotification)}() existing notification ({notification.ToLogString()}) will be replaced");
                    notifications.Remove(notification);
                    notificationManager.Cancel(notification.Tag, notification.Id);
                }
            }

            var email = mailItem.Envelope.From.Address;
            var name = mailItem.Envelope.From.Name;
            if (string.IsNullOrWhiteSpace(name)) name = email;

            // Reuses a Person from another notification with the same address; otherwise the
            // Person is resolved with no contact and no callback.
            if (!Utils.TryGetPersonFromExistingNotifications(notifications, email, out var person))
            {
                person = await Utils.GetPerson(email, null, name, null);
            }

            var builder = CreateNotificationBuilder(groupId, channelId);

            builder.Extras.PutString("email", email);
            builder.Extras.PutString("name", person.Name);
            builder.Extras.PutString("subject", mailItem.Envelope.Subject);

            // Add unfollow action in actions.
            if (oid > 0 && !string.IsNullOrWhiteSpace(messageId) && conversationId != null)
            {
                // The dismiss button needs OID, Message-ID and conversation id together, and the
                // identifiers are stored in the extras only in this case.
                builder.Extras.PutString("message-id", messageId);
                builder.Extras.PutULong("message-oid", oid);
                builder.Extras.PutUniqueId(uniqueId);
                // Without an account id the extras are still stored, but no dismiss button is
                // added.
                if (mailItem.AccountId != null)
                    builder.AddAction(GetAction(oid, messageId, conversationId, uniqueId, mailItem.AccountId, "dismiss_mail", false));
            }
            else
            {
                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateWatchForReplyNotification)}(account: {account?.Configuration.AccountName ?? "null"}) WARNING: no OID, Message-Id or conversationId, dismiss actions will not be addded");
            }

            // Tapping opens the message in the app. CreateMailItemActionIntent returns null if an
            // identifier is missing, and the notification then has no tap action.
            var showMailIntent = CreateMailItemActionIntent(mailItem, "show_mail", false, true);
            if (showMailIntent != null)
                builder.SetContentIntent(showMailIntent.ToPendingIntent());
            else
                logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateWatchForReplyNotification)}(account: {account?.Configuration.AccountName ?? "null"}) WARNING: failed to create show_mail intent");

            // The sort key is the received date in the sortable s format, so text order matches
            // time order within the group. Title and detail come from the reminder, not from the
            // message.
            var replyNotification = builder
                .SetSortKey(mailItem.ReceivedDate.ToString("s"))
                .AddPerson(person)
                .SetLargeIcon(person.Icon?.ToIcon(Microsoft.Maui.ApplicationModel.Platform.AppContext))
                .SetContentTitle(AndroidX.Core.Text.HtmlCompat.FromHtml("<b>" + item.Title + "</b>", AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy))
                .SetContentText(item.ReminderDetail)
                .Build();

            notificationManager.Notify(tag, 1004, replyNotification);

            logger?.Invoke($"{nameof(MailNotificationsManager)}.{nameof(CreateWatchForReplyNotification)}(account: {mailAccount.Configuration.AccountName}) END");
        }

        /// <summary>
        /// Returns a copy of the pending list, or null when it is empty, which ends the loop in
        /// WhenAllPendingTasks.
        /// </summary>
        private Task[] GetPendingTasks()
        {
            lock (pendingTasks)
            {
                if (pendingTasks.Count == 0)
                    return null;
                else
                    return pendingTasks.ToArray();
            }
        }
    }
}
