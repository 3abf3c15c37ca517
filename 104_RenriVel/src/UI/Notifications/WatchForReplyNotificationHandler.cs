/*
 * Reminder handler that only accepts reminder items for replied or not-replied mail watches.
 */
using RenriVel.Reminders;

namespace RenriVel.UI.Notifications
{
	internal class WatchForReplyNotificationHandler : ScheduleObjectReminderNotificationHandler
	{
		public override string DisplayName
		{
			get { return Resources.UI.Notifications.WatchForReply; }
		}
		
		public override bool IsCompatibleObject(Notification n)
		{
			// Anything that fails the type check or the cast returns false.
			if(n.IsContentOfType(typeof(ReminderItem)))
			{
                var r = n.Item as ReminderItem;
                if (r != null)
				    return (r.ReminderType == ReminderType.MailNotReplied || r.ReminderType == ReminderType.MailReplied);
			}
			return false;
		}
	}
}
