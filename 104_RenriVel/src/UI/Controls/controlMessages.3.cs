/*
 * Implements the message list's context-menu actions for snoozing and delayed sending, and tears
 * the control down when it is disposed. Opening the Snooze submenu computes each preset time,
 * hides presets that yield no time and stores the time in that item's Tag, so one shared click
 * handler can read it back and pass it to Snooze. The Send Later items change the send time of
 * each selected message that allows it. Dispose sets the abortItemCount flag and then waits for
 * itemCountCompletionEvent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Mail;
using RenriVel.Streams;
using RenriVel.Protocols.Imap;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.Reminders;

namespace RenriVel.UI.Controls
{
	using Common = RenriVel.Reminders.Common;

	public partial class controlMessages : controlMessagesNonGenericParent
	{
		#region UI logic

		#region Snooze

		private void menuItem_Context_Snooze_DropDownOpening(object sender, EventArgs e)
		{
			// LaterToday may come back null, and then the item is hidden rather than shown with an
			// empty time. The time is recomputed each time the submenu opens, so the labels stay
			// current.
			DateTime? laterToday = Common.GetSnoozeTimeFromOption(Common.SnoozeOptions.LaterToday);

			if (laterToday == null)
				menuItem_Context_Snooze_LaterToday.Visible = false;
			else
			{
				menuItem_Context_Snooze_LaterToday.Visible = true;
				menuItem_Context_Snooze_LaterToday.Text = Resources.UI.Forms.SnoozeButtonLaterToday + " (" + DateTimeUtils.ToDayAndTimeFormatString(laterToday.Value) + ')';
				// The boxed DateTime in Tag is what menuItem_Context_Snooze_Option_Click later
				// reads, so the label and the snooze time always match.
				menuItem_Context_Snooze_LaterToday.Tag = laterToday.Value;
			}

			// Tomorrow is never null
			var tomorrow = Common.GetSnoozeTimeFromOption(Common.SnoozeOptions.Tomorrow)!.Value;

			menuItem_Context_Snooze_Tomorrow.Text = Resources.UI.Forms.SnoozeButtonTomorrow + " (" + DateTimeUtils.ToDayAndTimeFormatString(tomorrow) + ')';
			menuItem_Context_Snooze_Tomorrow.Tag = tomorrow;

			DateTime? laterThisWeek = Common.GetSnoozeTimeFromOption(Common.SnoozeOptions.LaterThisWeek);

			if (laterThisWeek == null)
				menuItem_Context_Snooze_LaterThisWeek.Visible = false;
			else
			{
				menuItem_Context_Snooze_LaterThisWeek.Visible = true;
				menuItem_Context_Snooze_LaterThisWeek.Text = Resources.UI.Forms.SnoozeButtonLaterThisWeek + " (" + DateTimeUtils.ToDayAndTimeFormatString(laterThisWeek.Value) + ')';
				menuItem_Context_Snooze_LaterThisWeek.Tag = laterThisWeek.Value;
			}

			DateTime? thisWeekend = Common.GetSnoozeTimeFromOption(Common.SnoozeOptions.ThisWeekend);

			if (thisWeekend == null)
				menuItem_Context_Snooze_ThisWeekend.Visible = false;
			else
			{
				menuItem_Context_Snooze_ThisWeekend.Visible = true;
				menuItem_Context_Snooze_ThisWeekend.Text = Resources.UI.Forms.SnoozeButtonThisWeekend + " (" + DateTimeUtils.ToDayAndTimeFormatString(thisWeekend.Value) + ')';
				menuItem_Context_Snooze_ThisWeekend.Tag = thisWeekend.Value;
			}

			// NextWeek is never null
			var nextWeek = Common.GetSnoozeTimeFromOption(Common.SnoozeOptions.NextWeek)!.Value;

			menuItem_Context_Snooze_NextWeek.Text = Resources.UI.Forms.SnoozeButtonNextWeek + " (" + DateTimeUtils.ToDayAndTimeFormatString(nextWeek) + ')';
			menuItem_Context_Snooze_NextWeek.Tag = nextWeek;
		}

		private void menuItem_Context_Snooze_Option_Click(object sender, EventArgs e)
		{
			// Each preset item's Tag holds a DateTime set on opening. An item whose Tag is still
			// null casts to a null DateTime? and passes null to Snooze.
			var snoozeTime = (DateTime?)((ToolStripItem) sender).Tag;

			Snooze(snoozeTime);
		}

		private void menuItem_Context_Snooze_PickDateAndTime_Click(object sender, EventArgs e)
		{
			// The picker starts at the LaterToday time, or at Tomorrow when LaterToday is null,
			// which the null-forgiving access below relies on.
			DateTime? laterToday = Common.GetSnoozeTimeFromOption(Common.SnoozeOptions.LaterToday);

			if (laterToday == null)
				laterToday = Common.GetSnoozeTimeFromOption(Common.SnoozeOptions.Tomorrow);

			using (formDateTimeSelect formDateTimeSelect = new formDateTimeSelect(
				formDateTimeSelect.DateTimeSelectFormMode.Snooze))
			{
				formDateTimeSelect.SelectedDate = laterToday!.Value;

				if (formDateTimeSelect.ShowDialog(this) == DialogResult.OK)
					Snooze(formDateTimeSelect.SelectedDate);
			}
		}
		#endregion Snooze

		#region Send Later

		private void menuItem_Context_SendLater_SendNow_Click(object sender, EventArgs e)
		{
			// A null list means there is nothing to act on.
			List<MailItem>? selectedMessagesList = GetSelectedMessagesList(true);

			if (selectedMessagesList == null)
				return;

			foreach (MailItem mailItem in selectedMessagesList)
			{
				// Messages whose send time cannot be changed are skipped silently, while the rest
				// are still updated.
				if (!mailItem.CanChangeSendAfter)
					continue;

				CommonOperations.ChangeSendDateTime(mailItem, DateTime.UtcNow);
			}

			// With the send time now set to the current UTC time, SendAll lets those messages go
			// out at once instead of waiting for their old time.
			Program.AccountManager.SendAll();
		}

		private void menuItem_Context_SendLater_ChangeDateTime_Click(object sender, EventArgs e)
		{
			using (formDateTimeSelect formDateTimeSelect = new formDateTimeSelect(
				formDateTimeSelect.DateTimeSelectFormMode.DelayedSend))
			{
				if (formDateTimeSelect.ShowDialog(this) == DialogResult.OK)
				{
					// The picker's local time is converted to UTC to match the UTC values passed
					// to ChangeSendDateTime elsewhere.
					DateTime selectedDateTimeUtc = formDateTimeSelect.SelectedDate.ToUniversalTime();

					// The selection is read after the dialog closes, so it reflects what is
					// selected when the user confirms. No SendAll follows, because these messages
					// wait for the new time.
					List<MailItem>? selectedMessagesList = GetSelectedMessagesList(true);

					if (selectedMessagesList == null)
						return;

					foreach (MailItem mailItem in selectedMessagesList)
					{
						if (!mailItem.CanChangeSendAfter)
							continue;

						CommonOperations.ChangeSendDateTime(mailItem, selectedDateTimeUtc);
					}
				}
			}
		}
		#endregion Send Later
		#endregion UI logic

		#region IDisposable implementation
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.CleanUnreadFolder();

				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);

			// VolatileWrite makes the flag visible to the thread doing the item count, which
			// checks it to stop early.
			Thread.VolatileWrite(ref abortItemCount, 1);

			// Blocks the disposing thread until the item count work signals completion, so that
			// work does not keep running after the control is gone.
			this.itemCountCompletionEvent.WaitOne();
		}
		#endregion IDisposable implementation
	}
}
