/*
 * Mail handler for messages returning from snooze: it matches mails that were snoozed before but
 * no longer are.
 */
using System;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.UI.Notifications
{
	using Reminders;
	using Settings;

	internal class UnsnoozedMailNotificationHandler : MailNotificationHandler
	{
		public UnsnoozedMailNotificationHandler(GUITrayIcon guiTrayIcon)
		: base(guiTrayIcon, true)
		{
		}

		public override bool IsForcedPopup
		{
			get { return false; }
		}

		public override string SettingsName
		{
			get { return GetType().Name; }
		}

		public override string DisplayName
		{
			get { return Resources.UI.Notifications.UnsnoozedMail; }
		}

		public override bool IsCompatibleObject(Notification n)
		{
		    // Example: with ShowAfterDate at 12:00:00 and UtcNow at 12:00:25 the mail matches; at
		    // 12:00:31 the 30-second window has passed and it does not.
		    return n.Item is MailItem m &&
		           !m.IsSnoozed &&
		           m.EverSnoozed &&
		           (m.ShowAfterDate.AddSeconds(30) >= DateTime.UtcNow);
        }
    }
}
