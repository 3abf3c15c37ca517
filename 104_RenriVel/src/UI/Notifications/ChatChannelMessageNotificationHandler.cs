/*
 * Decides which incoming group chat messages raise a notification, with popup, sound and tray icon
 * all off by default. A message qualifies only when its channel's primary contact is a multichat,
 * room or team channel set to notify on all messages, and, if it belongs to a thread, that thread
 * is also set to all.
 */
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.IM;

namespace RenriVel.UI.Notifications
{
    /// <summary>
    /// Adds simple notification when user receives new group chat message
    /// </summary>
    public class ChatChannelMessageNotificationHandler : ChatMessageNotificationHandler, IAllowNotifyIcon
    {
        public override bool DefaultShowPopup
        {
            get { return false; }
        }

        public override bool DefaultPlaySound
        {
            get { return false; }
        }

        public override bool DefaultShowNotifyIcon
        {
            get { return false; }
        }

        public override string DefaultSoundPath
        {
            get
            {
                return "ring.wav";
            }
        }

        public override string DisplayName
        {
            get
            {
                return RenriVel.Resources.UI.Notifications.ChatChannelMessage;
            }
        }

        protected override bool IsCompatibleMessage(IIMMessage message, IIMAccount account)
        {
            var im = message.Channel?.PrimaryIM;
            // A missing channel or primary contact fails the check; && binds tighter than ||, so
            // this reads as null or none of the three types.
            if (im == null || 
                im.ContactType != RenriVel.Contact.IMContactType.Multichat && 
                im.ContactType != RenriVel.Contact.IMContactType.Room && 
                im.ContactType != RenriVel.Contact.IMContactType.TeamChannel)
            {
                return false;
            }

            // Messages without a thread skip the thread check.
            var subscribedToThread = true;
            if (!string.IsNullOrEmpty(message.Thread))
            {
                // Looks the thread up by its id in the account's first chat home set.
                var thread = ((IAccountWithFolder)account).GetHomeSet(RenriVel.Storage.Application.FolderType.Chat).First().ChatMessageItems.FindItemByUniqueId(message.Thread, false);
                // An unfound thread or missing thread info compares unequal, so it suppresses the
                // notification.
                subscribedToThread = thread?.ThreadInfo?.Subscription == RenriVel.Contact.ChatNotificationsType.All;
            }

            return im?.Subscription == RenriVel.Contact.ChatNotificationsType.All && subscribedToThread;
        }
    }
}
