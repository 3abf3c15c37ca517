/*
 * Builds a dialog in code: a wrapping label, a date picker and a time picker side by side, and an
 * OK/Cancel row. The constructor takes the title and label text from the mode, lays out the
 * controls, then presets both pickers through SelectedDate. The two pickers split the value: the
 * day comes only from pickerDate, and the hour and minute come only from pickerTime. OK and Cancel
 * close the dialog through their DialogResult alone, with no check.
 */
using System;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Forms;

/// <summary>
/// Asks for one date and time (snooze until, send at, remind at, due at...). The mode gives the
/// title and the label; <see cref="SelectedDate"/> holds the chosen local time, without seconds.
/// </summary>
public class formDateTimeSelect : BorderlessBaseForm
{
	public enum DateTimeSelectFormMode
	{
		Snooze,
		ChatSnooze,
		DelayedSend,
		Reminder,
		/// <summary>
		/// TaskDue has no arm of its own in the constructor's switch, so it gets the default Due
		/// text for both title and label.
		/// </summary>
		TaskDue,
		WatchForReply,
		CloudAttachmentExpiration,
	}

	private readonly DateTimePickerEx pickerDate;
	private readonly DateTimePickerEx pickerTime;

	public formDateTimeSelect(DateTimeSelectFormMode mode)
	{
		(string title, string label) = mode switch
		{
			DateTimeSelectFormMode.Snooze => (Resources.UI.Forms.formDateTimeSelectSnoozeTitle, Resources.UI.Forms.formDateTimeSelectSnoozeLabelText),
			DateTimeSelectFormMode.ChatSnooze => (Resources.UI.Forms.formDateTimeSelectChatSnoozeTitle, Resources.UI.Forms.formDateTimeSelectChatSnoozeLabelText),
			DateTimeSelectFormMode.DelayedSend => (Resources.UI.Forms.formDateTimeSelectDelayedSendTitle, Resources.UI.Forms.formDateTimeSelectDelayedSendLabelText),
			DateTimeSelectFormMode.Reminder => (Resources.UI.Forms.formDateTimeSelectCustomReminderTitle, Resources.UI.Forms.formDateTimeSelectCustomReminderLabelText),
			DateTimeSelectFormMode.WatchForReply => (Resources.UI.Forms.formDateTimeSelectWatchForReplyNotifyWhenNotRepliedTitle, Resources.UI.Forms.formDateTimeSelectWatchForReplyNotifyWhenNotRepliedLabelText),
			DateTimeSelectFormMode.CloudAttachmentExpiration => (Resources.UI.Forms.formDateTimeSelectCloudAttachmentExpirationTitle, Resources.UI.Forms.formDateTimeSelectCloudAttachmentExpirationLabelText),
			_ => (Resources.UI_base.Due, Resources.UI_base.Due),
		};

		Text = title;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;

		pickerDate = new DateTimePickerEx { Format = DateTimePickerFormat.Long, Anchor = AnchorStyles.Left | AnchorStyles.Right };
		pickerTime = new DateTimePickerEx { Format = DateTimePickerFormat.Time, ShowUpDown = true, Anchor = AnchorStyles.Left | AnchorStyles.Right };
		var buttonOk = new ControlButton { Text = Resources.UI.Controls_base.Ok, DialogResult = DialogResult.OK, AutoSize = true };
		var buttonCancel = new ControlButton { Text = Resources.UI.Controls_base.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };

		var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
		// With right-to-left flow, Cancel is added first and so sits rightmost, with OK to its
		// left.
		buttons.Controls.Add(buttonCancel);
		buttons.Controls.Add(buttonOk);

		var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
		// A maximum width of 360 with height 0 lets long label text wrap instead of widening the
		// auto-sized dialog.
		table.Controls.Add(new Label { Text = label, AutoSize = true, MaximumSize = new System.Drawing.Size(360, 0) }, 0, 0);
		// This fetches the label just placed at cell (0,0) so that it spans both columns above the
		// pickers.
		table.SetColumnSpan(table.GetControlFromPosition(0, 0), 2);
		table.Controls.Add(pickerDate, 0, 1);
		table.Controls.Add(pickerTime, 1, 1);
		table.Controls.Add(buttons, 0, 2);
		table.SetColumnSpan(buttons, 2);
		Controls.Add(table);

		AcceptButton = buttonOk;
		CancelButton = buttonCancel;

		// Without a preset time the next full hour is offered.
		var now = DateTime.Now;
		// At 14:37 this gives 15:00. At 23:20 it rolls over to 00:00 on the next day.
		SelectedDate = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0).AddHours(1);
	}

	/// <summary>The chosen local date and time; the seconds are always zero.</summary>
	public DateTime SelectedDate
	{
		// If pickerDate shows 5 March and pickerTime shows 09:45:30 on any day, the result is 5
		// March 09:45:00.
		get => pickerDate.Value.Date + new TimeSpan(pickerTime.Value.Hour, pickerTime.Value.Minute, 0);
		set
		{
			pickerDate.Value = value.Date;
			// The time picker gets the same day with the seconds dropped, so 09:45:30 becomes
			// 09:45:00.
			pickerTime.Value = value.Date + new TimeSpan(value.Hour, value.Minute, 0);
		}
	}
}
