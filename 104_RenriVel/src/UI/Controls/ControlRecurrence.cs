using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Schedule.Recurrence;
using MessageBox = RenriVel.Common.UI.MessageBox;

#nullable enable

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// The recurrence editor of the recurrence combo box: how often the item occurs (every n days,
	/// weeks, months or years, or not at all) and when the series ends (never, after a number of
	/// occurrences, or at a date).
	/// </summary>
	public class ControlRecurrence : UserControl
	{
		private static readonly RecurrenceFrequency[] frequencies =
		{
			RecurrenceFrequency.NoRecurrence,
			RecurrenceFrequency.Daily,
			RecurrenceFrequency.Weekly,
			RecurrenceFrequency.Monthly,
			RecurrenceFrequency.Yearly
		};

		private readonly NumericUpDown numericInterval;
		private readonly ComboBox comboFrequency;
		private readonly ComboBox comboEnd;
		private readonly NumericUpDown numericCount;
		private readonly DateTimePicker dateUntil;
		private IRecurrenceRule? loadedRule;
		private bool loading;
		private bool readOnly;

		public ControlRecurrence()
		{
			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, ColumnCount = 3, RowCount = 2 };
			numericInterval = new NumericUpDown { Minimum = 1, Maximum = 999, Value = 1, Width = 60 };
			comboFrequency = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
			comboFrequency.Items.AddRange(new object[] { Resources.UI.Forms.NoRecurrence, Resources.UI.Forms.Days, Resources.UI.Forms.Weeks, Resources.UI.Forms.Months, Resources.UI.Forms.Years });
			comboFrequency.SelectedIndex = 0;
			comboEnd = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
			comboEnd.Items.AddRange(new object[] { Resources.UI.Forms.Never, Resources.UI.Forms.RecurrenceEndAfterOccurrences, Resources.UI.Forms.RecurrenceEndUntil });
			comboEnd.SelectedIndex = 0;
			numericCount = new NumericUpDown { Minimum = 1, Maximum = 999, Value = 10, Width = 60 };
			dateUntil = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };

			layout.Controls.Add(new Label { Text = Resources.UI.Forms.OccursEvery, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
			layout.Controls.Add(numericInterval, 1, 0);
			layout.Controls.Add(comboFrequency, 2, 0);
			layout.Controls.Add(new Label { Text = Resources.UI.Forms.End, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
			layout.Controls.Add(comboEnd, 1, 1);
			var endValuePanel = new FlowLayoutPanel { AutoSize = true, Margin = Padding.Empty };
			endValuePanel.Controls.Add(numericCount);
			endValuePanel.Controls.Add(dateUntil);
			layout.Controls.Add(endValuePanel, 2, 1);
			Controls.Add(layout);
			AutoSize = true;
			Padding = new Padding(8);

			numericInterval.ValueChanged += field_Changed;
			comboFrequency.SelectedIndexChanged += field_Changed;
			comboEnd.SelectedIndexChanged += field_Changed;
			numericCount.ValueChanged += field_Changed;
			dateUntil.ValueChanged += field_Changed;
			UpdateFieldStates();
		}

		/// <summary>Whether the fields can only be read.</summary>
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; UpdateFieldStates(); }
		}

		/// <summary>Whether a field was changed since the data was loaded.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Changed { get; set; }

		/// <summary>Start of the recurring item (wall-clock time of its start time zone).</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime Start { get; set; }

		/// <summary>End of the recurring item (wall-clock time of its end time zone).</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime End { get; set; }

		/// <summary>The account of the item; it tells which intervals can be stored.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAccount? Account { get; set; }

		/// <summary>Whether the recurrence is the one of a task.</summary>
		[DefaultValue(false)]
		public bool IsTask { get; set; }

		private RecurrenceFrequency SelectedFrequency => frequencies[Math.Max(0, comboFrequency.SelectedIndex)];

		/// <summary>
		/// A rule with the values the fields hold now, or null when they hold none that makes a rule.
		/// </summary>
		[Browsable(false)]
		public IRecurrenceRule? PreviewRule
		{
			get
			{
				// Built whole by the constructor: the rule has no item, and setting the frequency
				// of a rule works on its item.
				IRecurrenceRule? kept = loadedRule != null && loadedRule.Frequency == SelectedFrequency ? loadedRule : null;
				return new RecurrenceRuleComposer(SelectedFrequency, GetUntil(null), GetCount(), (int)numericInterval.Value,
					kept?.ByDay, kept?.ByMonthDay, kept?.ByMonth, kept?.BySetpos);
			}
		}

		/// <summary>
		/// Fills the fields from <paramref name="rule"/>; a null rule means no recurrence.
		/// </summary>
		public void LoadData(IRecurrenceRule? rule, TimeZoneInfo? startTimeZone)
		{
			loading = true;
			loadedRule = rule;
			int index = rule == null ? 0 : Array.IndexOf(frequencies, rule.Frequency);
			comboFrequency.SelectedIndex = Math.Max(0, index);
			numericInterval.Value = Math.Min(numericInterval.Maximum, Math.Max(1, rule?.Interval ?? 1));
			if (rule != null && rule.Count > 0)
			{
				comboEnd.SelectedIndex = 1;
				numericCount.Value = Math.Min(numericCount.Maximum, rule.Count);
			}
			else if (rule != null && rule.Until > DateTime.MinValue && rule.Until < DateTime.MaxValue)
			{
				comboEnd.SelectedIndex = 2;
				dateUntil.Value = startTimeZone != null ? TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(rule.Until, DateTimeKind.Utc), startTimeZone) : rule.Until;
			}
			else
			{
				comboEnd.SelectedIndex = 0;
			}
			loading = false;
			Changed = false;
			UpdateFieldStates();
		}

		/// <summary>
		/// Writes the fields into <paramref name="rule"/>. The day, month and position lists of the
		/// loaded rule are kept while its frequency is kept; a new frequency clears them.
		/// </summary>
		public void SaveRecurrenceRule(IRecurrenceRule? rule, TimeZoneInfo? startTimeZone)
		{
			if (rule == null)
			{
				return;
			}
			WriteFields(rule, startTimeZone);
			Changed = false;
		}

		/// <summary>
		/// Whether the fields hold a valid recurrence; with <paramref name="showErrors"/> the first
		/// fault is shown to the user.
		/// </summary>
		public bool CheckRecurrenceFields(bool showErrors)
		{
			string? error = null;
			if (SelectedFrequency == RecurrenceFrequency.NoRecurrence)
			{
				return true;
			}
			if (SelectedFrequency == RecurrenceFrequency.Yearly && numericInterval.Value != 1 && Account is ISchedulingAccount schedulingAccount && !schedulingAccount.SupportsYearlyInterval)
			{
				error = Resources.UI.Forms.InvalidNumberInYearInterval;
			}
			else if (comboEnd.SelectedIndex == 1 && numericCount.Value < 1)
			{
				error = Resources.UI.Forms.InvalidNumberOfOccurrences;
			}
			else if (comboEnd.SelectedIndex == 2 && Start != default && dateUntil.Value.Date < Start.ToLocalTime().Date)
			{
				error = Resources.UI.Forms.EventRecurrenceUntilBeforeStart;
			}

			if (error != null && showErrors)
			{
				MessageBox.Show(FindForm(), error, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return error == null;
		}

		private void WriteFields(IRecurrenceRule rule, TimeZoneInfo? startTimeZone)
		{
			RecurrenceFrequency frequency = SelectedFrequency;
			if (loadedRule == null || loadedRule.Frequency != frequency)
			{
				rule.ByDay = [];
				rule.ByMonthDay = [];
				rule.ByMonth = [];
				rule.BySetpos = [];
				rule.ByYearDay = [];
				rule.ByWeekNo = [];
			}
			else if (!ReferenceEquals(rule, loadedRule))
			{
				rule.ByDay = loadedRule.ByDay;
				rule.ByMonthDay = loadedRule.ByMonthDay;
				rule.ByMonth = loadedRule.ByMonth;
				rule.BySetpos = loadedRule.BySetpos;
				rule.ByYearDay = loadedRule.ByYearDay;
				rule.ByWeekNo = loadedRule.ByWeekNo;
			}
			// The series starts with the item: its first occurrence at the item's start, as long as the item.
			if (frequency != RecurrenceFrequency.NoRecurrence && Start != default)
			{
				rule.RecurrenceStart = Start;
				rule.RecurrenceDuration = End - Start;
			}
			rule.Interval = (int)numericInterval.Value;
			rule.Count = GetCount();
			rule.Until = GetUntil(startTimeZone);
			// The frequency goes last: a change of kind (single/recurring) updates the item from
			// the other values; an unchanged recurring rule gets its boundaries worked out again.
			bool kindKept = (rule.Frequency == RecurrenceFrequency.NoRecurrence) == (frequency == RecurrenceFrequency.NoRecurrence);
			rule.Frequency = frequency;
			if (kindKept && frequency != RecurrenceFrequency.NoRecurrence)
			{
				rule.CalculateRuleBoundaries();
			}
		}

		private int GetCount() => comboEnd.SelectedIndex == 1 ? (int)numericCount.Value : 0;

		private DateTime GetUntil(TimeZoneInfo? startTimeZone)
		{
			return comboEnd.SelectedIndex == 2
				? (startTimeZone != null ? TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(dateUntil.Value.Date, DateTimeKind.Unspecified), startTimeZone) : dateUntil.Value.Date)
				: DateTime.MinValue;
		}

		private void field_Changed(object? sender, EventArgs e)
		{
			UpdateFieldStates();
			if (!loading)
			{
				Changed = true;
			}
		}

		private void UpdateFieldStates()
		{
			bool recurring = SelectedFrequency != RecurrenceFrequency.NoRecurrence;
			comboFrequency.Enabled = !readOnly;
			numericInterval.Enabled = !readOnly && recurring;
			comboEnd.Enabled = !readOnly && recurring;
			numericCount.Visible = comboEnd.SelectedIndex == 1;
			numericCount.Enabled = !readOnly && recurring;
			dateUntil.Visible = comboEnd.SelectedIndex == 2;
			dateUntil.Enabled = !readOnly && recurring;
		}
	}
}
