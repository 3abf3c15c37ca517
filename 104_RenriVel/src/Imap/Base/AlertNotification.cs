/*
 * Wraps an IMAP ALERT notification together with the message text it carries.
 */
namespace RenriVel.Imap.Base
{
	public sealed class AlertNotification : Notification
	{
		private readonly string message;


		public AlertNotification(string message) : base("ALERT")
		{
			this.message = message;
		}

		public string Message
		{
			get { return message; }
		}
	}
}
