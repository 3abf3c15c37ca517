using System;
using System.Linq;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Controls.MainViewControls;
using SnoozeOptions = RenriVel.Reminders.Common.SnoozeOptions;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// The Actions menu entries of the main window that act on the mail view: read toggle, message
	/// format and the snooze times.
	/// </summary>
	public partial class formMain
	{
		private void menuItem_Actions_ToggleRead_Click(object sender, EventArgs e)
		{
			// Any unread message in the selection makes the toggle mark all as read; a selection
			// that is all read is marked unread.
			if (activeViewControl is ControlMainViewMail mailView)
			{
				bool anyUnread = mailView.SelectedMessagesLimited.Any(message => !message.Flags.HasFlag(RenriVel.Storage.MailFlags.HasBeenRead));
				activeViewControl.PerformCommand(anyUnread ? FormMainCommand.MarkAsRead : FormMainCommand.MarkAsUnread);
			}
		}

		private void menuItem_Actions_Format_DropDownOpening(object sender, EventArgs e)
		{
			if (activeViewControl is ControlMainViewMail mailView)
			{
				ControlMessageDetail.MessageFormatType preferredMessageFormat = mailView.MessageDetail.GetPreferredMessageFormat();
				menuItem_Actions_Format_Html.Checked = preferredMessageFormat == ControlMessageDetail.MessageFormatType.HTML;
				menuItem_Actions_Format_PlainText.Checked = preferredMessageFormat == ControlMessageDetail.MessageFormatType.PlainText;
			}
		}

		private void menuItem_Format_HTML_Click(object sender, EventArgs e)
		{
			activeViewControl?.PerformCommand(FormMainCommand.SetFormat, ControlMessageDetail.MessageFormatType.HTML);
		}

		private void menuItem_Format_PlainText_Click(object sender, EventArgs e)
		{
			activeViewControl?.PerformCommand(FormMainCommand.SetFormat, ControlMessageDetail.MessageFormatType.PlainText);
		}

		/// <summary>
		/// Fills the Actions > Snooze entries with their times, as the toolbar button's drop-down does;
		/// the times go into the Tags that the snooze option handler passes on.
		/// </summary>
		private void menuItem_Actions_Snooze_DropDownOpening(object sender, EventArgs e)
		{
			// The toolbar drop-down's Tag tells whether the selection is snoozed; the entries then
			// start with the snoozed prefix and Unsnooze is offered.
			bool snoozed = stripButton_Snooze.DropDown.Tag is true;
			string prefix = snoozed ? Resources.UI.Forms.SnoozeUntilToolbarPrefixForSnoozedItems + " " : string.Empty;

			DateTime? laterToday = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.LaterToday);
			menuItem_Actions_Snooze_LaterToday.Visible = laterToday != null;
			if (laterToday != null)
			{
				menuItem_Actions_Snooze_LaterToday.Text = $"{prefix}{Reminders.Common.GetSnoozeText(SnoozeOptions.LaterToday)} ({laterToday.Value.ToDayAndTimeFormatString()})";
				menuItem_Actions_Snooze_LaterToday.Tag = laterToday.Value;
			}

			DateTime tomorrow = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.Tomorrow) ?? default;
			menuItem_Actions_Snooze_Tomorrow.Text = $"{prefix}{Reminders.Common.GetSnoozeText(SnoozeOptions.Tomorrow)} ({tomorrow.ToDayAndTimeFormatString()})";
			menuItem_Actions_Snooze_Tomorrow.Tag = tomorrow;

			DateTime? laterThisWeek = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.LaterThisWeek);
			menuItem_Actions_Snooze_LaterThisWeek.Visible = laterThisWeek != null;
			if (laterThisWeek != null)
			{
				menuItem_Actions_Snooze_LaterThisWeek.Text = $"{prefix}{Reminders.Common.GetSnoozeText(SnoozeOptions.LaterThisWeek)} ({laterThisWeek.Value.ToDayAndTimeFormatString()})";
				menuItem_Actions_Snooze_LaterThisWeek.Tag = laterThisWeek.Value;
			}

			DateTime? thisWeekend = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.ThisWeekend);
			menuItem_Actions_Snooze_ThisWeekend.Visible = thisWeekend != null;
			if (thisWeekend != null)
			{
				menuItem_Actions_Snooze_ThisWeekend.Text = $"{prefix}{Reminders.Common.GetSnoozeText(SnoozeOptions.ThisWeekend)} ({thisWeekend.Value.ToDayAndTimeFormatString()})";
				menuItem_Actions_Snooze_ThisWeekend.Tag = thisWeekend.Value;
			}

			DateTime nextWeek = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.NextWeek) ?? default;
			menuItem_Actions_Snooze_NextWeek.Text = $"{prefix}{Reminders.Common.GetSnoozeText(SnoozeOptions.NextWeek)} ({nextWeek.ToDayAndTimeFormatString()})";
			menuItem_Actions_Snooze_NextWeek.Tag = nextWeek;

			menuItem_Actions_Snooze_PickDateAndTime.Text = $"{prefix}{Resources.UI.Reminders.SnoozeButtonPickDateAndTime}";
			menuItem_Actions_Snooze_Separator2.Visible = menuItem_Actions_Snooze_Unsnooze.Visible = snoozed;
		}
	}
}
