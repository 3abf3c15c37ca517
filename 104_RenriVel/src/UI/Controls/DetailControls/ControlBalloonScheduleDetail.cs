using System;
using System.Text;
using RenriVel.Schedule;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;

namespace RenriVel.UI.Controls.DetailControls;

/// <summary>
/// The balloon of an event or task: its summary as the caption, then its time (an event's start and
/// end, a task's due date), its location and its notes as plain text.
/// </summary>
public class ControlBalloonScheduleDetail : ControlBalloonTextDetail
{
	public ControlBalloonScheduleDetail()
	{
		LimitLeftColumnWidth = false;
	}

	public override bool IsValueSupported(object value) => value is IScheduleObject;

	public override void SetValue(object? value)
	{
		if (Value == value)
		{
			return;
		}

		base.SetValue(value);

		if (value is not IScheduleObject item)
		{
			Caption = string.Empty;
			Text = string.Empty;
			return;
		}

		var text = new StringBuilder();
		if (item is EventItem ev)
		{
			text.AppendLine(DateTimeUtils.DateTimeToString(ev.StartLocal) + " - " + DateTimeUtils.DateTimeToString(ev.EndLocal));
		}
		else if (item is TaskItem task && task.EndLocal != DateTime.MinValue)
		{
			text.AppendLine(DateTimeUtils.DateTimeToString(task.EndLocal));
		}

		if (!string.IsNullOrWhiteSpace(item.Location))
		{
			text.AppendLine(item.Location);
		}

		if (!string.IsNullOrWhiteSpace(item.Description))
		{
			text.AppendLine();
			text.Append(item.Description);
		}

		Caption = item.Summary ?? string.Empty;
		Text = text.ToString().TrimEnd();
	}
}
