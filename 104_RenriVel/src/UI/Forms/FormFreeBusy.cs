using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Freebusy;

namespace RenriVel.UI.Forms;

/// <summary>
/// The scheduling dialog of an event: its organizer and attendees in the free/busy attendee grid,
/// and the time the event is suggested for. The caller fills <see cref="FreeBusyControl"/>, shows
/// the dialog, and on OK reads the time, the organizer and the attendees back.
/// </summary>
public class FormFreeBusy : BorderlessBaseForm
{
	/// <summary>
	/// The attendee grid with the suggested start, end and all-day choice below it.
	/// </summary>
	public sealed class FreeBusyPanel : UserControl
	{
		private readonly ControlFreebusyDataGrid grid;
		private readonly DateTimePickerEx pickerStart;
		private readonly DateTimePickerEx pickerEnd;
		private readonly CheckBox checkAllDay;

		public FreeBusyPanel()
		{
			grid = new ControlFreebusyDataGrid { Dock = DockStyle.Fill };
			pickerStart = new DateTimePickerEx { Format = DateTimePickerFormat.Custom, CustomFormat = "g", Width = 170 };
			pickerEnd = new DateTimePickerEx { Format = DateTimePickerFormat.Custom, CustomFormat = "g", Width = 170 };
			checkAllDay = new CheckBox { Text = Resources.UI.Forms.AllDay, AutoSize = true };
			checkAllDay.CheckedChanged += (s, e) => pickerStart.CustomFormat = pickerEnd.CustomFormat = checkAllDay.Checked ? "d" : "g";

			var times = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(6) };
			times.Controls.Add(new Label { Text = Resources.UI_base.Start, AutoSize = true, Anchor = AnchorStyles.Left });
			times.Controls.Add(pickerStart);
			times.Controls.Add(new Label { Text = Resources.UI.Forms.End, AutoSize = true, Anchor = AnchorStyles.Left });
			times.Controls.Add(pickerEnd);
			times.Controls.Add(checkAllDay);

			Controls.Add(grid);
			Controls.Add(times);
		}

		/// <summary>The recurrence of the event the times are looked up for.</summary>
		public IRecurrenceRule RecurrenceRule { get; set; }

		/// <summary>The folder the event is saved into.</summary>
		public Folder SelectedFolder { get; set; }

		public bool IsAllDayEvent
		{
			get => checkAllDay.Checked;
			set => checkAllDay.Checked = value;
		}

		/// <summary>The local start and end chosen for the event.</summary>
		public TimeInterval SuggestedTime
		{
			get => new TimeInterval(pickerStart.Value, pickerEnd.Value < pickerStart.Value ? pickerStart.Value : pickerEnd.Value);
			set
			{
				pickerStart.Value = value.Start;
				pickerEnd.Value = value.End;
			}
		}

		/// <summary>An attendee may look but not change the attendees or the time.</summary>
		public bool AttendeeMode
		{
			get => grid.ReadOnly;
			set
			{
				grid.ReadOnly = value;
				pickerStart.Enabled = pickerEnd.Enabled = checkAllDay.Enabled = !value;
			}
		}

		/// <summary>Fills the grid with the organizer, then the attendees.</summary>
		public void LoadData(IEnumerable<Attendee> attendees, Attendee organizer, ScheduleUserRole role, ScheduleTransparency transparency, ISchedulingAccount account, string uid)
		{
			grid.LoadData(ControlFreebusyDataGrid.ScheduleObjectType.Event, role);
			if (organizer != null)
				grid.Organizer = organizer;
			foreach (Attendee attendee in attendees ?? Enumerable.Empty<Attendee>())
				grid.AddAttendee(attendee);
		}

		public Attendee GetOrganizer() => grid.Organizer;

		public List<Attendee> GetAttendees() => grid.Attendees.ToList();
	}

	public FormFreeBusy()
	{
		Text = "Scheduling";
		StartPosition = FormStartPosition.CenterParent;
		ShowInTaskbar = false;
		ClientSize = new System.Drawing.Size(640, 420);

		FreeBusyControl = new FreeBusyPanel { Dock = DockStyle.Fill };
		var buttonOk = new ControlButton { Text = Resources.UI.Controls_base.Ok, DialogResult = DialogResult.OK, AutoSize = true };
		var buttonCancel = new ControlButton { Text = Resources.UI.Controls_base.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
		var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom, Padding = new Padding(6) };
		buttons.Controls.Add(buttonCancel);
		buttons.Controls.Add(buttonOk);

		Controls.Add(FreeBusyControl);
		Controls.Add(buttons);
		AcceptButton = buttonOk;
		CancelButton = buttonCancel;
	}

	public FreeBusyPanel FreeBusyControl { get; }
}
