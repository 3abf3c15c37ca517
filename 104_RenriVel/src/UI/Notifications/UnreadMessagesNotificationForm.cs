/*
 * A notification form whose AddActions does nothing and whose SetVisibleCore override never calls
 * the base.
 */
using System.Windows.Forms;
using RenriVel.UI.Mail;
using RenriVel.UI.Forms.NotificationForms;

namespace RenriVel.UI.Notifications
{
	public class UnreadMessagesNotificationForm : FormGenericNotification
	{
		public void AddActions(Notification n)
		{
		}

		protected override void SetVisibleCore(bool value)
		{
		}
	}
}
