/*
 * Plain data holder pairing a notification header's text with an id.
 */
namespace RenriVel.UI.Notifications
{
	public class NotificationHeader
	{
		public string Text { get; set; }

		public string Id { get; set; }
	}
}
