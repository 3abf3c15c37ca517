using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Task;

namespace RenriVel.UI.Forms;

/// <summary>
/// Asks for a default length or lead time (a meeting length, a reminder advance or a task reminder
/// advance) and for the folders it is set on: every calendar or task folder, or the ones ticked in
/// the list.
/// </summary>
public class FormSetTimespan : BorderlessBaseForm
{
	private static readonly int[] meetingLengthMinutes = { 15, 30, 45, 60, 90, 120, 180, 240 };
	private static readonly int[] reminderAdvanceMinutes = { 0, 5, 10, 15, 30, 60, 120, 240, 720, 1440, 2880, 10080 };

	private readonly ComboBox comboValue;
	private readonly RadioButton radioAllFolders;
	private readonly RadioButton radioSelectedFolders;
	private readonly CheckedListBox listFolders;
	private readonly List<Folder> folders;

	public FormSetTimespan(TimespanFormType type, TimeSpan preselected)
		: this(type)
	{
		var minutes = type == TimespanFormType.MeetingLength ? meetingLengthMinutes : reminderAdvanceMinutes;
		var values = minutes.Select(m => TimeSpan.FromMinutes(m)).ToList();
		// A value set elsewhere that is not among the offered ones is still shown and kept.
		if (!values.Contains(preselected))
		{
			values.Add(preselected);
			values.Sort();
		}
		foreach (var value in values)
			comboValue.Items.Add(new Choice<TimeSpan>(value, formatTimeSpan(value)));
		comboValue.SelectedIndex = values.IndexOf(preselected);
	}

	public FormSetTimespan(TimespanFormType type, TaskReminderAdvance preselected)
		: this(type)
	{
		var values = Enum.GetValues(typeof(TaskReminderAdvance)).Cast<TaskReminderAdvance>().ToList();
		foreach (var value in values)
			comboValue.Items.Add(new Choice<TaskReminderAdvance>(value, value.ToString()));
		comboValue.SelectedIndex = values.IndexOf(preselected);
	}

	private FormSetTimespan(TimespanFormType type)
	{
		Text = type switch
		{
			TimespanFormType.MeetingLength => "Default meeting length",
			TimespanFormType.ReminderAdvance => "Default reminder",
			_ => "Default task reminder",
		};
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterParent;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		AutoScaleMode = AutoScaleMode.Font;
		AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;

		var layout = new TableLayoutPanel { ColumnCount = 3, RowCount = 5, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
		layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
		layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
		layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

		comboValue = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300, Dock = DockStyle.Fill };
		layout.Controls.Add(comboValue, 0, 0);
		layout.SetColumnSpan(comboValue, 3);

		radioAllFolders = new RadioButton { Text = Resources.UI.Forms.AllFolders, AutoSize = true, Checked = true };
		layout.Controls.Add(radioAllFolders, 0, 1);
		layout.SetColumnSpan(radioAllFolders, 3);

		radioSelectedFolders = new RadioButton { Text = "Selected folders", AutoSize = true };
		layout.Controls.Add(radioSelectedFolders, 0, 2);
		layout.SetColumnSpan(radioSelectedFolders, 3);

		// The list holds the folders the setting applies to: calendars for the meeting length and
		// the reminder advance, task folders for the task reminder.
		folders = Program.AccountManager.AllFolders(type == TimespanFormType.TaskReminderAdvance ? FolderType.Task : FolderType.Event).Distinct().ToList();
		listFolders = new CheckedListBox { CheckOnClick = true, Height = 160, Dock = DockStyle.Fill, Enabled = false };
		foreach (var folder in folders)
			listFolders.Items.Add(folder.DisplayName);
		layout.Controls.Add(listFolders, 0, 3);
		layout.SetColumnSpan(listFolders, 3);
		radioSelectedFolders.CheckedChanged += (s, e) => listFolders.Enabled = radioSelectedFolders.Checked;

		var buttonOk = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, AutoSize = true, Margin = new Padding(3, 10, 3, 3) };
		var buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true, Margin = new Padding(3, 10, 3, 3) };
		layout.Controls.Add(buttonOk, 1, 4);
		layout.Controls.Add(buttonCancel, 2, 4);

		Controls.Add(layout);
		AcceptButton = buttonOk;
		CancelButton = buttonCancel;
	}

	/// <summary>Whether the value is set on every folder of the kind.</summary>
	public bool SetForAllFolders => radioAllFolders.Checked;

	/// <summary>The folders ticked in the list, or null when the value goes to every folder.</summary>
	public IReadOnlyList<Folder>? SelectedFolders =>
		SetForAllFolders ? null : listFolders.CheckedIndices.Cast<int>().Select(i => folders[i]).ToList();

	public TimeSpan SelectedTimespan => comboValue.SelectedItem is Choice<TimeSpan> choice ? choice.Value : TimeSpan.Zero;

	public TaskReminderAdvance SelectedTaskReminderAdvance =>
		comboValue.SelectedItem is Choice<TaskReminderAdvance> choice ? choice.Value : TaskReminderAdvance.None;

	/// <summary>"0 min", "45 min", "1 h 30 min", "2 d".</summary>
	private static string formatTimeSpan(TimeSpan value)
	{
		var parts = new List<string>();
		if (value.Days > 0)
			parts.Add($"{value.Days} d");
		if (value.Hours > 0)
			parts.Add($"{value.Hours} h");
		if (value.Minutes > 0 || parts.Count == 0)
			parts.Add($"{value.Minutes} min");
		return string.Join(" ", parts);
	}

	private sealed class Choice<T>
	{
		public Choice(T value, string text)
		{
			Value = value;
			Text = text;
		}

		public T Value { get; }

		public string Text { get; }

		public override string ToString() => Text;
	}
}
