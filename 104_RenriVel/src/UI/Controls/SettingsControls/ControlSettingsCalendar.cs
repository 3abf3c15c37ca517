/*
 * Binds the calendar page of the settings dialog to Program.Settings. The constructor fills the
 * fixed combo lists, LoadSettings copies stored values into the controls, CheckSettings rejects an
 * invalid work week, and SaveSettingsInternal writes the controls back and reloads reminder
 * calendar settings. Most combos are translated through index switches or the helper converters,
 * so the order of items added in setComboBoxItems must match those mappings.
 * setCalendarLabelColumnsWidth re-measures the label columns on load, on DPI change and on Reload.
 * The meeting-length button works on calendar folders directly rather than on Program.Settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.Forms;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using static RenriVel.UI.Forms.formEvent;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.SettingsControls
{
	public partial class ControlSettingsCalendar : ControlSettingsBase
	{
		/// <summary>
		/// Granularity values in combo order: combo index i stands for calendarGranularityValues[i]
		/// minutes, both when filling items and when loading or saving.
		/// </summary>
		private static int[] calendarGranularityValues = controlCalendar.CalendarGranularityValues;

		public const string DefaultMeetingTypeSettingsKey = "DefaultMeetingType";

		public ControlSettingsCalendar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			if (!UIUtils.DesignMode)
			{
				setComboBoxItems();

				// Only the time of day matters; the date just carries the clock value through
				// ToShortTimeString.
				var startTime = new DateTime(2000, 1, 1);

				// Index i means i * 30 minutes after midnight, e.g. index 17 is 8:30 and index 47
				// is 23:30. LoadSettings, SaveSettingsInternal and CheckSettings all depend on
				// this half-hour index scale.
				for (int i = 0; i < 48; i++) // 30 minutes * 48 = 1440 = number of minutes in 24 hours
				{
					combo_Calendar_WorkDayStart.Items.Add(Utils.DateTimeUtils.ToShortTimeString(startTime));
					combo_Calendar_WorkDayEnd.Items.Add(Utils.DateTimeUtils.ToShortTimeString(startTime));
					startTime = startTime.AddMinutes(30);
				}
			}
		}

		public override void LoadSettings()
		{
			// Array.IndexOf returns -1 when the stored value is not in the list, which leaves the
			// combo with no selection.
			combo_Calendar_Granularity.SelectedIndex = Array.IndexOf(calendarGranularityValues, Program.Settings.CalendarGranularity);
			combo_Calendar_ShowRange.SelectedIndex = convertCalendarRangeToIndex(Program.Settings.CalendarShowRange);

			// The branding feature flag picks which of the two names is passed to
			// GetCalendarSourceOfColor; the result is then mapped to an index by
			// convertCalendarSourceOfColorToIndex.
			string sourceOfColorSetting = "CalendarThenCategory";
			if ((BrandingUtils.Features & ApplicationFeatures.UsePrimarilyColorOfCalendar) == 0)
				sourceOfColorSetting = "CategoryThenCalendar";

			combo_Calendar_SourceOfColor.SelectedIndex = convertCalendarSourceOfColorToIndex(Program.Settings.GetCalendarSourceOfColor(sourceOfColorSetting));

			// The stored text uses the same invariant "H:mm" format that SaveSettingsInternal
			// writes. Unparsable text falls back to 8:00.
			if (!DateTime.TryParseExact(Program.Settings.WorkDayStart, "H:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out var t1))
			{
				t1 = DateTime.MinValue.AddHours(8);
			}

			// Two slots per hour, with any non-zero minute rounded up to the half hour: 8:00 gives
			// 16, and both 8:15 and 8:30 give 17.
			combo_Calendar_WorkDayStart.SelectedIndex = t1.Hour * 2 + (t1.Minute > 0 ? 1 : 0);

			if (!DateTime.TryParseExact(Program.Settings.WorkDayEnd, "H:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out var t2))
			{
				// Fallback end time is 16:30, which gives index 16 * 2 + 1 = 33.
				t2 = DateTime.MinValue.AddHours(16);
				t2 = t2.AddMinutes(30);
			}

			combo_Calendar_WorkDayEnd.SelectedIndex = t2.Hour * 2 + (t2.Minute > 0 ? 1 : 0);
			check_Calendar_ShowWeekNumbers.Checked = Program.Settings.ShowWeekNumbers;
			check_Calendar_GoToToday.Checked = Program.Settings.GoToTodayWhenOpeningCalendar;

			// Set the week of days in the drop-down
			loadWeekDaysNames();
			// loadWeekDaysNames must run first, because it refills this combo's items and a
			// SelectedIndex set before that would be cleared. The stored value is the item index,
			// where 0 is the first name added (Monday).
			combo_Calendar_FirstDayOfWeek.SelectedIndex = Program.Settings.CalendarFirstDayOfWeek;

			combo_Calendar_FirstWeekOfYear.SelectedIndex = convertFirstWeekOfYearTypeToIndex(Program.Settings.CalendarFirstWeekOfYear);

			numeric_Calendar_BalloonsInterval.Value = Program.Settings.CalendarShowBalloonInterval;
			check_Calendar_ShowCalendarBalloons.Checked = Program.Settings.CalendarShowBalloons;

			check_Calendar_ShowGroups.Checked = Program.Settings.UseGroupsInCalendarView;
			check_Calendar_AlwaysShowAdvanced.Checked = Program.Settings.EventDetailShowInAdvancedMode;

			var meetingType = Program.Settings.DefaultMeetingType;

			// -1 is the stored marker for having no default type; it maps to index 0.
			OnlineMeetingMode? defaultMeetingType = meetingType == -1 ? null : (OnlineMeetingMode)meetingType;

			// Only null, StandardEvent and Online have combo entries. ReadOnly or any other stored
			// number throws here.
			comboBox_DefaultMeetingType.SelectedIndex = defaultMeetingType switch
			{
				null => 0,
				OnlineMeetingMode.StandardEvent => 1,
				OnlineMeetingMode.Online => 2,
				OnlineMeetingMode.ReadOnly => throw new ArgumentOutOfRangeException(),
				_ => throw new ArgumentOutOfRangeException()
			};

			// Index mapping used here and in SaveSettingsInternal: 0 AlwaysAsk, 1 NeverSend, 2
			// AlwaysSend. Unknown values fall back to 0.
			combo_Invitations_Behavior.SelectedIndex =
				Program.Settings.EventInvitationSendingOption switch
				{
					Settings.ScheduleItemInvitationOptions.AlwaysAsk => 0,
					Settings.ScheduleItemInvitationOptions.NeverSend => 1,
					Settings.ScheduleItemInvitationOptions.AlwaysSend => 2,
					_ => 0
				};

			// Unknown stored values fall back to index 0, AccountDefault.
			combo_Invitations_IMIP_Calendars.SelectedIndex = Program.Settings.CalendarsIMIPPreviewOption switch
			{
				Settings.CalendarsInIMIPPreview.AccountDefault => 0,
				Settings.CalendarsInIMIPPreview.AllInAccount => 1,
				Settings.CalendarsInIMIPPreview.SelectedInCalendarSection => 2,
				_ => 0
			};
		}

		public override void SaveSettingsInternal()
		{
			// Inverse of LoadSettings: the combo index selects the minute value from the same
			// array.
			Program.Settings.CalendarGranularity = calendarGranularityValues[combo_Calendar_Granularity.SelectedIndex];
			// Index back to clock text: index 17 becomes 510 minutes, written as "8:30", the
			// format LoadSettings parses.
			Program.Settings.WorkDayStart = DateTime.MinValue.AddMinutes(combo_Calendar_WorkDayStart.SelectedIndex * 30).ToString("H:mm", System.Globalization.CultureInfo.InvariantCulture);
			Program.Settings.WorkDayEnd = DateTime.MinValue.AddMinutes(combo_Calendar_WorkDayEnd.SelectedIndex * 30).ToString("H:mm", System.Globalization.CultureInfo.InvariantCulture);
			Program.Settings.ShowWeekNumbers = check_Calendar_ShowWeekNumbers.Checked;
			Program.Settings.GoToTodayWhenOpeningCalendar = check_Calendar_GoToToday.Checked;
			Program.Settings.CalendarShowRange = convertIndexToCalendarRange(combo_Calendar_ShowRange.SelectedIndex);
			Program.Settings.SetCalendarSourceOfColor(convertIndexToCalendarSourceOfColor(combo_Calendar_SourceOfColor.SelectedIndex));

			// Each work-day checkbox is saved under its own numbered setting. The numbers follow
			// the order set in loadWeekDaysNames, where Day1 is Monday and Day7 is Sunday.
			Program.Settings.CalendarWorkDay1 = check_Calendar_Day1.Checked;
			Program.Settings.CalendarWorkDay2 = check_Calendar_Day2.Checked;
			Program.Settings.CalendarWorkDay3 = check_Calendar_Day3.Checked;
			Program.Settings.CalendarWorkDay4 = check_Calendar_Day4.Checked;
			Program.Settings.CalendarWorkDay5 = check_Calendar_Day5.Checked;
			Program.Settings.CalendarWorkDay6 = check_Calendar_Day6.Checked;
			Program.Settings.CalendarWorkDay7 = check_Calendar_Day7.Checked;

			Program.Settings.CalendarFirstDayOfWeek = combo_Calendar_FirstDayOfWeek.SelectedIndex;
			Program.Settings.CalendarFirstWeekOfYear = convertIndexToFirstWeekOfYearType(combo_Calendar_FirstWeekOfYear.SelectedIndex);
			Program.Settings.CalendarShowBalloonInterval = (int)numeric_Calendar_BalloonsInterval.Value;
			Program.Settings.CalendarShowBalloons = check_Calendar_ShowCalendarBalloons.Checked;

			Program.Settings.UseGroupsInCalendarView = check_Calendar_ShowGroups.Checked;
			Program.Settings.EventDetailShowInAdvancedMode = check_Calendar_AlwaysShowAdvanced.Checked;

			// Inverse of the load mapping. Any index outside 0 to 2, including -1 for no
			// selection, throws.
			OnlineMeetingMode? defaultMeetingType = comboBox_DefaultMeetingType.SelectedIndex switch
			{
				0 => null,
				1 => OnlineMeetingMode.StandardEvent,
				2 => OnlineMeetingMode.Online,
				_ => throw new ArgumentOutOfRangeException()
			};

			// null is stored as -1 so the setting can stay a plain int.
			Program.Settings.DefaultMeetingType = defaultMeetingType == null ? -1 : (int)defaultMeetingType;

			Program.Settings.EventInvitationSendingOption =
				combo_Invitations_Behavior.SelectedIndex switch
				{
					0 => Settings.ScheduleItemInvitationOptions.AlwaysAsk,
					1 => Settings.ScheduleItemInvitationOptions.NeverSend,
					2 => Settings.ScheduleItemInvitationOptions.AlwaysSend,
					_ => throw new ArgumentOutOfRangeException()
				};

			Program.Settings.CalendarsIMIPPreviewOption = combo_Invitations_IMIP_Calendars.SelectedIndex switch
			{
				0 => Settings.CalendarsInIMIPPreview.AccountDefault,
				1 => Settings.CalendarsInIMIPPreview.AllInAccount,
				2 => Settings.CalendarsInIMIPPreview.SelectedInCalendarSection,
				_ => throw new ArgumentOutOfRangeException()
			};

			// Passes the just-written settings to Reminders.Common so it reloads its calendar
			// settings.
			Reminders.Common.ReloadCalendarSettings(Program.Settings);
		}

		public override bool CheckSettings()
		{
			// Before the page has loaded, its controls do not hold user values, so there is
			// nothing to check.
			if (!IsLoaded) return true;

			// Indexes are half-hour slots, so comparing them compares times: start 16 (8:00) with
			// end 16 or lower is rejected.
			if (combo_Calendar_WorkDayStart.SelectedIndex >= combo_Calendar_WorkDayEnd.SelectedIndex)
			{
				MessageBox.Show(this, Resources.UI.Forms.WorkDayEndMustBeGreater, Resources.UI.Forms.WorkDaySettingsError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// A difference of one slot is a 30-minute work day and is rejected, so the shortest
			// accepted day is one hour, e.g. 16 to 18.
			if ((combo_Calendar_WorkDayEnd.SelectedIndex - combo_Calendar_WorkDayStart.SelectedIndex) == 1)
			{
				MessageBox.Show(this, Resources.UI.Forms.WorkDayDurationMustBe, Resources.UI.Forms.WorkDaySettingsError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// At least one of the seven work-day boxes must be ticked.
			if (!check_Calendar_Day1.Checked && !check_Calendar_Day2.Checked &&
				!check_Calendar_Day3.Checked && !check_Calendar_Day4.Checked &&
				!check_Calendar_Day5.Checked && !check_Calendar_Day6.Checked &&
				!check_Calendar_Day7.Checked)
			{
				MessageBox.Show(this, Resources.UI.Forms.YouMustSelectAtLeastOne, Resources.UI.Forms.NoWorkDaySelected,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return base.CheckSettings();
		}

		public override void Reload()
		{
			// Rebuilds the combo texts from resources while keeping each selected index, then
			// re-measures because the new label texts may differ in width.
			setComboBoxItems();
			setCalendarLabelColumnsWidth();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Measuring needs the control created and its label texts applied, which is why it
			// runs after base.OnLoad.
			setCalendarLabelColumnsWidth();
		}

		protected override void OnDpiChangedAfterParent(EventArgs e)
		{
			base.OnDpiChangedAfterParent(e);

			// Preferred sizes change with DPI, so the shared column width is computed again.
			setCalendarLabelColumnsWidth();
		}

		/// <summary>
		/// Gives the label column of both tables the same fixed width so their combos start at the
		/// same x position.
		/// </summary>
		private void setCalendarLabelColumnsWidth()
		{
			var tableLayouts = new[] {
				tableLayout_Calendar_CalendarView,
				tableLayout_Calendar_WorkWeek
			};

			// An unbounded proposed size lets each label report its full single-line width.
			var infiniteSize = new System.Drawing.Size(int.MaxValue, int.MaxValue);
			var maxWidth = 0;

			foreach (var tableLayout in tableLayouts)
			{
				foreach (Control control in tableLayout.Controls)
				{
					// Only single-column controls in column 0 are measured. The two checkboxes
					// that span both columns are left out so they cannot widen the label column.
					if (tableLayout.GetColumn(control) == 0 && tableLayout.GetColumnSpan(control) == 1)
					{
						// Width includes horizontal margins: labels of 120 and 150 pixels with
						// 3-pixel margins on each side give 156.
						maxWidth = Math.Max(maxWidth, control.GetPreferredSize(infiniteSize).Width + control.Margin.Horizontal);
					}
				}
			}
			foreach (var tableLayout in tableLayouts)
			{
				// ColumnStyles[0] is switched to Absolute so the computed width is used as is
				// instead of auto or percent sizing.
				var columnStyle = tableLayout.ColumnStyles[0];
				columnStyle.SizeType = SizeType.Absolute;
				columnStyle.Width = maxWidth;
			}
		}

		/// <summary>
		/// Maps setting names to the controls that edit them. Meeting type, invitation, IMIP and
		/// advanced event-detail controls have no entry here.
		/// </summary>
		protected override Dictionary<string, Control[]> GetAllowedControls()
		{
			var allowedControls = new Dictionary<string, Control[]>();

			allowedControls.Add("UseGroupsInCalendarView", new Control[] { check_Calendar_ShowGroups });
			allowedControls.Add("CalendarShowBalloonInterval", new Control[] { numeric_Calendar_BalloonsInterval });
			allowedControls.Add("CalendarShowBalloons", new Control[] { check_Calendar_ShowCalendarBalloons });
			allowedControls.Add("CalendarGranularity", new Control[] { combo_Calendar_Granularity });
			allowedControls.Add("CalendarShowRange", new Control[] { combo_Calendar_ShowRange });
			allowedControls.Add("CalendarSourceOfColor", new Control[] { combo_Calendar_SourceOfColor });
			allowedControls.Add("ShowWeekNumbers", new Control[] { check_Calendar_ShowWeekNumbers });
			allowedControls.Add("GoToTodayWhenOpeningCalendar", new Control[] { check_Calendar_GoToToday });
			allowedControls.Add("CalendarFirstDayOfWeek", new Control[] { combo_Calendar_FirstDayOfWeek });
			allowedControls.Add("CalendarFirstWeekOfYear", new Control[] { combo_Calendar_FirstWeekOfYear });
			allowedControls.Add("CalendarWorkDay1", new Control[] { check_Calendar_Day1 });
			allowedControls.Add("CalendarWorkDay2", new Control[] { check_Calendar_Day2 });
			allowedControls.Add("CalendarWorkDay3", new Control[] { check_Calendar_Day3 });
			allowedControls.Add("CalendarWorkDay4", new Control[] { check_Calendar_Day4 });
			allowedControls.Add("CalendarWorkDay5", new Control[] { check_Calendar_Day5 });
			allowedControls.Add("CalendarWorkDay6", new Control[] { check_Calendar_Day6 });
			allowedControls.Add("CalendarWorkDay7", new Control[] { check_Calendar_Day7 });
			allowedControls.Add("WorkDayEnd", new Control[] { combo_Calendar_WorkDayEnd });
			allowedControls.Add("WorkDayStart", new Control[] { combo_Calendar_WorkDayStart });

			return allowedControls;
		}

		#region Helper methods
		private void setComboBoxItems()
		{
			// Each block saves the selection, clears, refills and restores it. On the first call
			// the index is -1, which is below the count, so the combo stays unselected.
			var index = combo_Calendar_Granularity.SelectedIndex;
			combo_Calendar_Granularity.Items.Clear();

			foreach (var min in calendarGranularityValues)
			{
				combo_Calendar_Granularity.Items.Add(string.Format(Resources.UI.Forms.GranularityMinutes, min));
			}

			if (index < combo_Calendar_Granularity.Items.Count)
			{
				combo_Calendar_Granularity.SelectedIndex = index;
			}

			index = combo_Calendar_ShowRange.SelectedIndex;
			combo_Calendar_ShowRange.Items.Clear();

			// Item order must match convertIndexToCalendarRange and convertCalendarRangeToIndex:
			// index 0 is the work-day range, then 1, 2, 4, 8, 10, 12, 15, 18 and 24 hours.
			combo_Calendar_ShowRange.Items.Add(Resources.UI.Forms.WorkDayHours);
			combo_Calendar_ShowRange.Items.Add(Resources.UI.Forms.Range1Hour);
			combo_Calendar_ShowRange.Items.Add(string.Format(Resources.UI.Forms.RangeHours, 2));
			combo_Calendar_ShowRange.Items.Add(string.Format(Resources.UI.Forms.RangeHours, 4));
			combo_Calendar_ShowRange.Items.Add(string.Format(Resources.UI.Forms.RangeHours, 8));
			combo_Calendar_ShowRange.Items.Add(string.Format(Resources.UI.Forms.RangeHours, 10));
			combo_Calendar_ShowRange.Items.Add(string.Format(Resources.UI.Forms.RangeHours, 12));
			combo_Calendar_ShowRange.Items.Add(string.Format(Resources.UI.Forms.RangeHours, 15));
			combo_Calendar_ShowRange.Items.Add(string.Format(Resources.UI.Forms.RangeHours, 18));
			combo_Calendar_ShowRange.Items.Add(string.Format(Resources.UI.Forms.RangeHours, 24));

			if (index < combo_Calendar_ShowRange.Items.Count)
			{
				combo_Calendar_ShowRange.SelectedIndex = index;
			}

			index = combo_Calendar_SourceOfColor.SelectedIndex;
			combo_Calendar_SourceOfColor.Items.Clear();

			// Order matches convertIndexToCalendarSourceOfColor: 0 CategoryThenCalendar, 1
			// CalendarThenCategory, 2 CalendarOnly.
			combo_Calendar_SourceOfColor.Items.Add(Resources.UI.Forms.CategoryThenCalendar);
			combo_Calendar_SourceOfColor.Items.Add(Resources.UI.Forms.CalendarThenCategory);
			combo_Calendar_SourceOfColor.Items.Add(Resources.UI.Forms.CalendarOnly);

			if (index < combo_Calendar_SourceOfColor.Items.Count)
			{
				combo_Calendar_SourceOfColor.SelectedIndex = index;
			}

			index = combo_Calendar_FirstWeekOfYear.SelectedIndex;
			combo_Calendar_FirstWeekOfYear.Items.Clear();

			// Order matches convertIndexToFirstWeekOfYearType: System, FirstDay, FirstFourDayWeek,
			// FirstFullWeek.
			combo_Calendar_FirstWeekOfYear.Items.Add(Resources.UI.Forms.DetectFromSystem);
			combo_Calendar_FirstWeekOfYear.Items.Add(Resources.UI.Forms.StartsOnJan1);
			combo_Calendar_FirstWeekOfYear.Items.Add(Resources.UI.Forms.First4DayWeek);
			combo_Calendar_FirstWeekOfYear.Items.Add(Resources.UI.Forms.FirstFullWeek);

			if (index < combo_Calendar_FirstWeekOfYear.Items.Count)
			{
				combo_Calendar_FirstWeekOfYear.SelectedIndex = index;
			}

			index = comboBox_DefaultMeetingType.SelectedIndex;
			comboBox_DefaultMeetingType.Items.Clear();

			// Order matches the switches in LoadSettings and SaveSettingsInternal: 0 no default, 1
			// StandardEvent, 2 Online.
			comboBox_DefaultMeetingType.Items.Add(Resources.UI.Forms.OnlineMeetingSettingsDefaultMeetingTypeAlwaysAsk);
			comboBox_DefaultMeetingType.Items.Add(Resources.UI.Forms.OnlineMeetingSettingsDefaultMeetingTypeStandardEvent);
			comboBox_DefaultMeetingType.Items.Add(Resources.UI.Forms.OnlineMeetingSettingsDefaultMeetingTypeOnlineMeeting);

			if (index < comboBox_DefaultMeetingType.Items.Count)
			{
				comboBox_DefaultMeetingType.SelectedIndex = index;
			}

			#region Invitations

			index = combo_Invitations_Behavior.SelectedIndex;
			combo_Invitations_Behavior.Items.Clear();

			combo_Invitations_Behavior.Items.Add(Resources.UI_base.AlwaysAsk);
			combo_Invitations_Behavior.Items.Add(Resources.UI_base.AlwaysSend);
			combo_Invitations_Behavior.Items.Add(Resources.UI_base.NeverSend);

			if (index < combo_Invitations_Behavior.Items.Count)
			{
				combo_Invitations_Behavior.SelectedIndex = index;
			}

			index = combo_Invitations_IMIP_Calendars.SelectedIndex;
			combo_Invitations_IMIP_Calendars.Items.Clear();

			// Order matches the IMIP switches: 0 AccountDefault, 1 AllInAccount, 2
			// SelectedInCalendarSection.
			combo_Invitations_IMIP_Calendars.Items.Add(Resources.UI_base.ComboInvitationsIMIPDefaultCalendar);
			combo_Invitations_IMIP_Calendars.Items.Add(Resources.UI_base.ComboInvitationsIMIPAllCalendars);
			combo_Invitations_IMIP_Calendars.Items.Add(Resources.UI_base.ComboInvitationsIMIPCurrentlySelected);

			if (index < combo_Invitations_IMIP_Calendars.Items.Count)
			{
				combo_Invitations_IMIP_Calendars.SelectedIndex = index;
			}

			#endregion
		}

		private void loadWeekDaysNames()
		{
			try
			{
				combo_Calendar_FirstDayOfWeek.Items.Clear();
				// ShortestDayNames is indexed from Sunday at 0, like DayOfWeek.
				var weekdays = Utils.DateTimeUtils.CurrentDateTimeFormat.ShortestDayNames;
				// Subtracting today's DayOfWeek gives the most recent Sunday (today if it is
				// Sunday), so adding i days below yields Monday for i = 1 through Sunday for i =
				// 7.
				var referenceDateTime = DateTime.Now - new TimeSpan((int)DateTime.Now.DayOfWeek, 0, 0, 0);

				for (var i = 1; i <= 7; i++)
				{
					// Looks up the checkbox by its designer Name among flowLayout_Days' direct
					// children only, so Day1 to Day7 must stay directly in that panel.
					var checkbox = flowLayout_Days.Controls.Find("check_Calendar_Day" + i, false);
					var d = referenceDateTime + new TimeSpan(i, 0, 0, 0);

					// i = 7 maps to index 0, the Sunday name. Days 1 to 5, Monday to Friday, are
					// passed true as the work-day default and days 6 and 7 false.
					checkbox[0].Text = weekdays[(i == 7 ? 0 : i)];
					((ControlCheckBox)checkbox[0]).Checked = Program.Settings.GetCalendarWorkDay(i, i >= 1 && i <= 5);
					// The full day name in the current culture, added Monday first, so combo index
					// 0 is Monday.
					combo_Calendar_FirstDayOfWeek.Items.Add(d.ToString("dddd"));
				}
			}
			catch { }
		}

		/// <summary>
		/// Turns a range combo index into its stored string, e.g. index 3 becomes "4" (hours).
		/// Unknown indexes fall back to the work-day range.
		/// </summary>
		private string convertIndexToCalendarRange(int index)
		{
			switch (index)
			{
				case 0:
					return "Work Day Hours";
				case 1:
					return "1";
				case 2:
					return "2";
				case 3:
					return "4";
				case 4:
					return "8";
				case 5:
					return "10";
				case 6:
					return "12";
				case 7:
					return "15";
				case 8:
					return "18";
				case 9:
					return "24";
				default:
					return "Work Day Hours";
			}
		}

		/// <summary>
		/// Inverse of convertIndexToCalendarRange. An unrecognised or null string selects index 0.
		/// </summary>
		private int convertCalendarRangeToIndex(string str)
		{
			switch (str)
			{
				case "Work Day Hours":
					return 0;
				case "1":
					return 1;
				case "2":
					return 2;
				case "4":
					return 3;
				case "8":
					return 4;
				case "10":
					return 5;
				case "12":
					return 6;
				case "15":
					return 7;
				case "18":
					return 8;
				case "24":
					return 9;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Unknown names select index 0, CategoryThenCalendar.
		/// </summary>
		private int convertCalendarSourceOfColorToIndex(string str)
		{
			switch (str)
			{
				case "CategoryThenCalendar":
					return 0;
				case "CalendarThenCategory":
					return 1;
				case "CalendarOnly":
					return 2;
				default:
					return 0;
			}
		}

		private string convertIndexToCalendarSourceOfColor(int index)
		{
			switch (index)
			{
				case 0:
					return "CategoryThenCalendar";
				case 1:
					return "CalendarThenCategory";
				case 2:
					return "CalendarOnly";
				default:
					return "CategoryThenCalendar";
			}
		}

		/// <summary>
		/// Indexes 3 and above, and -1, all fall to the default and are stored as "FirstFullWeek".
		/// </summary>
		private string convertIndexToFirstWeekOfYearType(int index)
		{
			switch (index)
			{
				case 0:
					return "System";
				case 1:
					return "FirstDay";
				case 2:
					return "FirstFourDayWeek";
				default:
					return "FirstFullWeek";
			}
		}

		/// <summary>
		/// Unknown strings select index 0, which is the "System" entry.
		/// </summary>
		private int convertFirstWeekOfYearTypeToIndex(string str)
		{
			switch (str)
			{
				case "System":
					return 0;
				case "FirstDay":
					return 1;
				case "FirstFourDayWeek":
					return 2;
				case "FirstFullWeek":
					return 3;
				default:
					return 0;
			}
		}
		#endregion

		private void button_SetDefaultMeetingLength_Click(object sender, EventArgs e)
		{
			var allFolders = Program.AccountManager.AllFolders(FolderType.Event);

			// Distinct only affects the counting below. The updates later in this method iterate
			// allFolders itself.
			var calendarFolders = allFolders.Distinct();

			// Counts how many calendars use each default length, e.g. 30, 60 and 30 minutes give
			// {30 min: 2, 60 min: 1}.
			var frequentValues = new Dictionary<TimeSpan, int>();

			foreach (var calendarFolder in calendarFolders)
			{
				var defaultMeetingLength = calendarFolder.DefaultMeetingLength;

				if (!frequentValues.ContainsKey(defaultMeetingLength))
					frequentValues[defaultMeetingLength] = 1;
				else
					frequentValues[defaultMeetingLength]++;
			}

			// The most common length opens the dialog, or zero when there are no event folders.
			// OrderByDescending is stable, so on a tie the length seen first wins.
			var mostFrequentValue = frequentValues.Any()
				? frequentValues.OrderByDescending(x => x.Value).First().Key
				: TimeSpan.Zero;

			// Stays true if the dialog is cancelled, so the warning below only follows real failed
			// updates.
			var allSucceded = true;

			using var form = new FormSetTimespan(TimespanFormType.MeetingLength, mostFrequentValue);
			if (form.ShowDialog(this) == DialogResult.OK)
			{
				if (form.SetForAllFolders)
				{
					foreach (var folder in allFolders)
					{
						// Non-short-circuit &= still tries every folder after a failure, and any
						// single false turns the result false.
						allSucceded &= TryUpdateDefaultMeetingLength(folder, form.SelectedTimespan);
					}
				}
				else if (form.SelectedFolders != null)
				{
					foreach (var folder in form.SelectedFolders)
					{
						allSucceded &= TryUpdateDefaultMeetingLength(folder, form.SelectedTimespan);
					}
				}
			}

			if (!allSucceded)
			{
				MessageBox.Show(ParentForm, Resources.UI.Forms.WarningSomeFoldersReadOnly,
						Resources.UI.Forms.SomethingWasntSynchronized, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Reports false only for OperationException, which the caller treats as a read-only
		/// folder. Any other exception is not caught here.
		/// </summary>
		private static bool TryUpdateDefaultMeetingLength(Folder folder, TimeSpan value)
		{
			try
			{
				folder.DefaultMeetingLength = value;
			}
			catch (OperationException)
			{
				return false;
			}

			return true;
		}
	}
}
