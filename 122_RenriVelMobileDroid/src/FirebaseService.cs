/*
 * Receives Firebase Cloud Messaging pushes, turns those marked show_pushed_mail into new-mail
 * notifications, and gives the rest of the app the device token. OnNewToken and GetTokenAsync
 * share a static cached token. OnCreate sets a static logger that every other member calls through
 * a null check. For a mail push, OnMessageReceived first tries to download the message through its
 * account, with one 15-second cancellation covering the download, the body prefetch and the wait
 * on pending notification tasks. When that path yields no message, the push is raw or the account
 * can't be found, it builds the notification from the push fields. Failures get the push data
 * attached and are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Gms.Extensions;
using Android.Graphics;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using Firebase;
using Firebase.Messaging;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Mobile.Droid.Notifications;
using RenriVel.Mobile.Droid.Utils;
using RenriVel.Mobile.UI.Notifications;
using RenriVel.Push.Api.Contracts;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Synchronization;
using Sentry;
using NotificationUtils = RenriVel.Mobile.Droid.Notifications.Utils;

namespace RenriVel.Mobile.Droid;

[Service(Exported = true, Enabled = true)]
[IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
[IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
public class FirebaseService : FirebaseMessagingService
{
    // Cached registration token, shared by all instances and the static API; filled by OnNewToken
    // or lazily by GetTokenAsync.
    private static string token;
    // Set in OnCreate; until then every log call is skipped by the null-conditional invoke.
    private static Action<string> logger;

    public FirebaseService()
    {
        Console.WriteLine($"FirebaseService: Created");
    }

    public override void OnCreate()
    {
        base.OnCreate();

        logger = NotificationsLogger.GetLogger();
        logger?.Invoke($"FirebaseService.OnCreate()");
    }

    // Caches the new token and forwards it to the account push registrar when one exists; with no
    // registrar the token is only kept for a later GetTokenAsync.
    public override void OnNewToken(string newToken)
    {
        logger?.Invoke($"FirebaseService: token received.");
        token = newToken;

        App.AccountPushRegistrar?.PassFirebaseToken(token);
    }

    public override void OnMessageReceived(RemoteMessage message)
    {
        try
        {
            RemoteMessage.Notification notification = message.GetNotification();
            // The data map is copied only to log each key/value pair; an empty map is logged as
            // <unset>.
            var data = message.Data.ToDictionary(kv => kv.Key, kv => kv.Value);
            StringBuilder additionalData = new();
            if (data.Count > 0)
            {
                foreach (var (key, value) in data)
                    additionalData.AppendLine($"    {key} : {value}");
            }
            else
                additionalData.Append("<unset>");

            logger?.Invoke($"FirebaseService.OnMessageReceived: Notification received. Title '{notification?.Title ?? "<unset>"}', Body '{notification?.Body ?? "<unset>"}'. Data:{Environment.NewLine}{additionalData}");

            // Every push is logged, but only one whose action is exactly show_pushed_mail goes on;
            // a missing action reads as the empty string and returns here.
            if (message.Data.GetValueOrDefault("action", string.Empty) != "show_pushed_mail")
                return;

            NotificationManager notificationManager = Android.App.Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;
            if (notificationManager == null)
            {
                logger?.Invoke($"FirebaseService.OnMessageReceived: notificationManager was null");
                return;
            }

            // Missing sender, account or path fields default to empty strings, so a notification
            // can still be built from partial data.
            string from = message.Data.GetValueOrDefault("em-from", string.Empty);
            string email = message.Data.GetValueOrDefault("em-from-address", string.Empty);
            string accountId = message.Data.GetValueOrDefault("em-account-id", string.Empty);
            string accountName = message.Data.GetValueOrDefault("em-account", string.Empty);
            string messagePathValue = message.Data.GetValueOrDefault("em-message-path", string.Empty);
            MessagePath messagePath = new(messagePathValue ?? string.Empty);
            // Raw push is on only for the value true in any letter case, e.g. TRUE; a missing key
            // reads as empty and counts as false.
            bool isRawPush = string.Equals(message.Data.GetValueOrDefault("em-raw-push", string.Empty), "true", StringComparison.InvariantCultureIgnoreCase);
            // Starts as the id from the message path and is replaced by the envelope id once the
            // message is downloaded.
            string messageId = messagePath.MessageId;
            string conversationId = string.Empty;
            string body = string.Empty;

            // Raw pushes and unknown accounts skip all account work and fall through to the
            // notification built from push data.
            if (!isRawPush &&
                RenriVel.Mobile.Utils.Utils.TryGetAccount(accountId, out IAccountWithFolder account, out Folder searchFolder, out Folder folder))
            {
                logger?.Invoke($"FirebaseService.OnMessageReceived: account {account.Configuration.AccountName} found");
                // With the app visible no notification is posted; a folder sync is started instead
                // and the method returns.
                if (App.PlatformUtils.IsAppVisible)
                {
                    logger?.Invoke($"FirebaseService.OnMessageReceived: Discarding push notifications as the app is considered as foreground.");
                    folder.Synchronize(true, false);
                    return;
                }

                // The active account is overridden with the account's root, or with the current
                // active account when no root is returned, for the scope of this using block.
                using (App.AccountManager.OverrideActiveAccount(AccountUtils.GetRootAccount(account) ?? App.AccountManager.ActiveAccount, "FirebaseService OnMessageReceived"))
                {
                    // A true result takes the download path; otherwise only the local Spam check
                    // below runs before falling through to the push-data notification.
                    if (((AccountManager)App.AccountManager).SetAccountOnline(account))
                    {
                        using CancellationTokenSource cts = new CancellationTokenSource(1000 * 15);
                        // Declared outside the try so the cancellation handler can tell whether
                        // the download finished; the shared token allows 1000 * 15 = 15000 ms in
                        // total for all three waits.
                        MailItem messageItem = null;
                        try
                        {
                            // OnMessageReceived is synchronous, so the download runs on the thread
                            // pool and this thread blocks on its result; a null result leaves the
                            // try and falls through to the push-data notification.
                            messageItem = Task.Run(async () => await MailNotificationsHandler.GetMessageAsync(account, searchFolder, messagePath, logger, cts.Token).ConfigureAwait(false)).GetAwaiter().GetResult();
                            if (messageItem != null)
                            {
                                messageId = messageItem.Envelope.MessageId;
                                conversationId = messageItem.DataObject.ConversationId?.ToString();

                                // Inbox messages continue; for Google accounts a message continues
                                // only if it is in the All folder and carries the \Inbox label;
                                // any other folder returns with no notification.
                                if (messageItem.Folder.SpecialType == SpecialFolderType.Inbox)
                                {
                                    logger?.Invoke($"FirebaseService.OnMessageReceived: message synchronized. MessageId {messageId}, conversationId {conversationId}");
                                }
                                else if (AccountUtils.IsGoogle(messageItem.Folder.Account))
                                {
                                    if (messageItem.Folder.SpecialType == SpecialFolderType.All &&
                                        messageItem.CategoryNames.Contains("\\Inbox"))
                                        logger?.Invoke($"FirebaseService.OnMessageReceived: message synchronized. MessageId {messageId}, conversationId {conversationId}");
                                    else
                                    {
                                        logger?.Invoke($"FirebaseService.OnMessageReceived: message synchronized. MessageId {messageId}, conversationId {conversationId}, but it does not havbe Gmail \\Inbox label and will not be shown");
                                        return;
                                    }
                                }
                                else
                                {
                                    logger?.Invoke($"FirebaseService.OnMessageReceived: message synchronized. MessageId {messageId}, conversationId {conversationId}, but it is not in Inbox ({messageItem.Folder.DisplayPath} [{messageItem.Folder.SpecialType}]) and will not be shown");
                                    return;
                                }

                                // Try to prefetch the body as we will not be able to fetch it without the live account.
                                try
                                {
                                    logger?.Invoke($"FirebaseService.OnMessageReceived: prefetching message body. MessageId {messageId}, conversationId {conversationId}");
                                    // Uses the same token, so a prefetch that runs past the shared
                                    // limit is cancelled.
                                    messageItem.Folder.MailItems.PrefetchAsync(new[] { messageItem }, PrefetchType.Body, SynchronizationPriority.BelowNormal, cts.Token).GetAwaiter().GetResult();
                                    logger?.Invoke($"FirebaseService.OnMessageReceived: message body prefetched. MessageId {messageId}, conversationId {conversationId}");
                                }
                                catch (Exception e) when (e is not OperationCanceledException || !cts.IsCancellationRequested)
                                {
                                    // Reached for any prefetch failure except a cancellation
                                    // caused by the shared timeout, which escapes to the outer
                                    // handler; here the failure is only logged and the method
                                    // carries on.
                                    logger?.Invoke($"FirebaseService.OnMessageReceived: message body prefetch failed with exception {e.GetType().Name}: {e.Message}. MessageId {messageId}, conversationId {conversationId}");
                                }

                                // Wait for the notifications manager to finish processing the message
                                AndroidApp.NotificationsManager
                                    ?.mailNotificationsManager
                                    ?.WhenAllPendingTasks.WaitAsync(cts.Token).GetAwaiter().GetResult();

                                // Once the message was downloaded and passed the folder checks,
                                // this method posts no notification of its own and returns after
                                // the wait.
                                return;
                            }
                        }
                        catch (OperationCanceledException) when (cts.IsCancellationRequested)
                        {
                            // A timeout after the download had set messageItem returns with no
                            // notification; one during the download leaves it null and falls
                            // through to the push-data notification.
                            logger?.Invoke($"FirebaseService.OnMessageReceived: message download took too long - GetMessageAsync() operation cancelled.");
                            if (messageItem != null)
                                return;
                        }
                    }
                    else
                    {
                        // With the account not online, the message is looked up locally by
                        // Message-Id in the Spam folder; a count above zero suppresses the
                        // notification, while a missing Spam folder, blank id or unparsable id
                        // skips the check.
                        Folder spam = account.GetSpecialFolder(SpecialFolderType.Spam, false);
                        if (spam != null &&
                            !string.IsNullOrWhiteSpace(messageId) &&
                            MessageId.TryParse(messageId, out MessageId messageIdObj) &&
                            spam.MailItems.GetCount(new MessageIdQuery(messageIdObj)) > 0)
                        {
                            logger?.Invoke($"FirebaseService.OnMessageReceived: message (Message-Id = {messageId}) downloaded but was moved to Spam, skipping notification");
                            return;
                        }
                    }
                }
            }

            // Prefers the action ids held by the mail notifications manager; without one, falls
            // back to the AutomationId of each default action item.
            string[] actions = AndroidApp.NotificationsManager?.mailNotificationsManager?.Actions ??
                               MailNotificationsHandler.GetNotificationActionItems().Select(i => i.AutomationId).ToArray();

            logger?.Invoke("FirebaseService.OnMessageReceived: showing notification");
            {
                // The unique id is an IMAP UID only when both UID and UIDVALIDITY are above zero,
                // e.g. 42 and 7; with UID 42 but UIDVALIDITY 0 it tries a non-blank EWS item id,
                // and otherwise passes null.
                MailNotificationsManager.CreateNewMailNotification(
                    notificationManager,
                    MailAddress.CreateFromValid(from, email),
                    accountId,
                    messageId,
                    conversationId,
                    0,
                    messagePath.ImapUid is > 0 && messagePath.ImapUidValidity is > 0 ?
                        (IUniqueId)new ImapUniqueId { Uid = messagePath.ImapUid.Value, UidValidity = messagePath.ImapUidValidity.Value } :
                        messagePath.EwsItemId is not null && !string.IsNullOrWhiteSpace(messagePath.EwsItemId) ? new EwsUniqueId { ItemId = messagePath.EwsItemId } : null,
                    message.Data.GetValueOrDefault("em-subject", string.Empty),
                    body.IsNullOrEmpty() ? message.Data.GetValueOrDefault("em-body", string.Empty) : body,
                    true,
                    actions: actions,
                    personFactory: () =>
                        NotificationUtils.GetPerson(email, null, string.IsNullOrWhiteSpace(from) ? email : from, null),
                    addExtrasToIntent: intent =>
                    {
                        // Copies every push field except action into the notification intent,
                        // keeping any extra the intent already holds under the same key.
                        foreach (var (k, v) in message.Data)
                        {
                            if (k != "action" && !intent.HasExtra(k))
                                intent.PutExtra(k, v);
                        }
                    });
            }
        }
        catch (Exception e)
        {
            logger?.Invoke(e.ToString());

            // Each push field is attached to the exception's Data as message.Data.<key>, either
            // quoted or as null; when the data map is missing, whether message and its data were
            // null is recorded instead. Read-only Data is left untouched.
            if (!e.Data.IsReadOnly)
            {
                if (message?.Data != null)
                {
                    var data = message.Data.ToDictionary(kv => kv.Key, kv => kv.Value);
                    foreach (var (key, value) in data)
                        e.Data[$"message.Data.{key}"] = value != null ? $"\"{value}\"" : "null";
                }
                else
                {
                    e.Data["message"] = message == null ? "null" : "not null";
                    e.Data["message.Data"] = message?.Data == null ? "null" : "not null";
                }
            }

            // A bare throw keeps the original stack trace for whoever catches it next.
            throw;
        }
    }

    // Returns the cached token, or asks Firebase for it when nothing is cached and stores its
    // string form for later calls.
    public static async Task<string> GetTokenAsync()
    {
        ThrowIfMessagingInvalid();

        if (string.IsNullOrEmpty(token))
        {
            Java.Lang.Object tokenObject = await FirebaseMessaging.Instance.GetToken().AsAsync<Java.Lang.Object>();
            token = tokenObject.ToString();
        }

        return token;
    }

    // Asks Firebase to delete the current registration token after the same instance check that
    // GetTokenAsync makes.
    public static async Task UnregisterAsync()
    {
        ThrowIfMessagingInvalid();

        await FirebaseMessaging.Instance.DeleteToken().AsAsync();
    }

    public override void OnDestroy()
    {
        logger?.Invoke($"FirebaseService.OnDestroy()");
        base.OnDestroy();
    }

    // Guards both static entry points: an absent FirebaseMessaging instance becomes an
    // InvalidOperationException before any Firebase call is made.
    private static void ThrowIfMessagingInvalid()
    {
        if (FirebaseMessaging.Instance == null)
            throw new InvalidOperationException("Firebase service messaging instance not valid.");
    }
}
