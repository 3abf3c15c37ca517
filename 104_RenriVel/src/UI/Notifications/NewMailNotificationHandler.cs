using RenriVel.Accounts;
using RenriVel.Filters;

namespace RenriVel.UI.Notifications
{
	/// <summary>
	/// Mail handler for newly received messages: each message the mail filters let through to be
	/// notified (MailFilterManager.FilteredReceivedMessages) becomes a <see cref="MailNotification"/>
	/// with the account's notification actions and the sound a rule chose.
	/// </summary>
	internal class NewMailNotificationHandler : MailNotificationHandler
	{
		public NewMailNotificationHandler(GUITrayIcon guiTrayIcon)
			: base(guiTrayIcon, true)
		{
			// Subscribed for the handler's lifetime; Uninitialize detaches it.
			Program.MailFilterManager.FilteredReceivedMessages += ReceivedMessages;
		}

		public override string DisplayName => Resources.UI.Notifications.IncomingMail;

		public override bool IsCompatibleObject(Notification n)
		{
			return n is MailNotification;
		}

		public override void Uninitialize()
		{
			Program.MailFilterManager.FilteredReceivedMessages -= ReceivedMessages;
		}

		private void ReceivedMessages(object sender, ItemWithAccountEventArgs<MailItemWithNotificationData> e)
		{
			// The messages come from the receiving sub-account (IMAP, POP3); they are announced under the
			// mail account that binds it, whose notification settings and actions apply (the mail handlers take mail accounts).
			var account = e.Account.GetBindingAccount<RenriVel.Accounts.Mail.MailAccount>() ?? e.Account;
			var actions = Notifier.Instance.MailNotificationHandler.LoadActions(account);
			foreach (var item in e.Items)
			{
				Notifier.Instance.AddNotification(new MailNotification(item.MailItem, account, item.SoundFileName, actions));
			}
		}
	}
}
