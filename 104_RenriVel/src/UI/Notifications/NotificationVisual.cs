using System.Collections.Generic;
using System.Drawing;

namespace RenriVel.UI.Notifications
{
	/// <summary>The kind of system toast, which decides how long it stays and how it is grouped.</summary>
	public enum NotificationScenario
	{
		Default,
		Reminder,
		GroupedReminder,
		ReminderSystemActivated
	}

	/// <summary>
	/// One system toast of a notification: caption, texts, logo, buttons and the item ids its
	/// actions refer to.
	/// </summary>
	public class NotificationVisual
	{
		public string Caption { get; set; }

		public string Text { get; set; }

		public string AdditionalText { get; set; }

		public string AttributionText { get; set; }

		public Image Logo { get; set; }

		/// <summary>The item the toast's actions act on (e.g. after a restart).</summary>
		public string ItemId { get; set; }

		public string AdditionalItemId { get; set; }

		public NotificationScenario Scenario { get; set; }

		public List<NotificationButton> Buttons { get; } = new List<NotificationButton>();

		/// <summary>A toast showing the application's logo.</summary>
		public static NotificationVisual WithAppLogo()
		{
			return new NotificationVisual { Logo = RenriVel.BrandingUtils.ApplicationIcon?.ToBitmap() };
		}

		/// <summary>A toast with the logo and Yes and No buttons (actions "yes" and "no").</summary>
		public static NotificationVisual WithYesNo(string caption, string text)
		{
			var visual = WithAppLogo();
			visual.Caption = caption;
			visual.Text = text;
			visual.Buttons.Add(new NotificationButton { Text = RenriVel.Resources.UI.Notifications.Yes, Action = "yes" });
			visual.Buttons.Add(new NotificationButton { Text = RenriVel.Resources.UI.Notifications.No, Action = "no" });
			return visual;
		}
	}
}
