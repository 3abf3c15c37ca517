/*
 * Decides whether an IM chat message raises a notification, with popup, sound ("ring.wav") and
 * notify icon all on by default. IsCompatibleMessage rejects the message at the first failed test:
 * no channel, outgoing without a mention, a mail, category or TeamsDefault primary contact, or no
 * text and no attachments. After that, the channel and any thread must both be subscribed to all
 * notifications.
 */
using RenriVel.IM;
using RenriVel.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Attachments;
using RenriVel.Storage.Application;
using RenriVel.Accounts;
using System.Linq;
using System;

namespace RenriVel.UI.Notifications;

public class IMMessageNotificationHandler
    : ChatMessageNotificationHandler
{
    public override bool DefaultShowPopup => true;
    public override bool DefaultPlaySound => true;
    public override bool DefaultShowNotifyIcon => true;

    public override string DefaultSoundPath => "ring.wav";

    public override string DisplayName =>
        global::RenriVel.Resources.UI.Notifications.IMMessage;

    protected override bool IsCompatibleMessage(
        IIMMessage message,
        IIMAccount account)
    {
        // An outgoing message passes this test only when it also carries the mention-me flag.
        if (message.Channel == null ||
            (message.Flags.HasFlag(IMFlags.Outgoing) &&
            !message.Flags.HasFlag(IMFlags.HasMentionMe)))
        {
            return false;
        }

        var smart_contact_is_bad = message.Channel.PrimaryIM is
            { ContactType:
                IMContactType.Mail or
                IMContactType.Category or
                IMContactType.TeamsDefault };

        if (smart_contact_is_bad)
        {
            return false;
        }

        // A message counts as empty only when it has neither text nor any attachment.
        if (message.Message.IsNullOrEmpty() &&
            message.Attachments.Count == 0)
        {
            return false;
        }

        // Messages outside a thread skip the thread check and depend only on the channel
        // subscription.
        var thread_subscribed = true;

        if (!string.IsNullOrEmpty(message.Thread))
        {
            // Only the first chat home set is searched for the item whose unique id matches the
            // thread.
            var tread = account.GetHomeSet(
                    FolderType.Chat)
                .First()
                .ChatMessageItems
                .FindItemByUniqueId(message.Thread);

            // A missing thread item or missing thread info compares as null rather than All, so
            // the message is suppressed.
            thread_subscribed =
                tread?.ThreadInfo?.Subscription ==
                ChatNotificationsType.All;
        }

        // A null PrimaryIM fails this pattern, so a channel without a primary contact never
        // notifies.
        return message.Channel.PrimaryIM is
            {
                Subscription: ChatNotificationsType.All,
            } &&
            thread_subscribed;
    }
}
