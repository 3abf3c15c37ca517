/*
 * Plain data holder for a notification button: label, tooltip, image or image key, action and data
 * strings, and two flags.
 */
using System.Drawing;

namespace RenriVel.UI.Notifications
{
	public class NotificationButton
	{
		public string Text { get; set; }

		public string ToolTip { get; set; }

		public Image Image { get; set; }

		public string ImageKey { get; set; }

		public string Action { get; set; }

		public string Data { get; set; }

		public bool IsReplyButton { get; set; }

		public bool TextBoxRelated { get; set; }
	}
}
