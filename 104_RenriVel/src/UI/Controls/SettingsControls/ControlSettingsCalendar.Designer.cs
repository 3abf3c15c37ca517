namespace RenriVel.UI.Controls.SettingsControls
{
	partial class ControlSettingsCalendar
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsCalendar));
			tableLayout_Calendar = new Common.UI.Controls.TableLayoutPanelEx();
			group_Calendar_CalendarSettings = new Common.UI.Controls.SeparatorBox();
			tableLayout_Calendar_CalendarView = new Common.UI.Controls.TableLayoutPanelEx();
			check_Calendar_GoToToday = new Common.UI.Controls.ControlButtons.ControlCheckBox();
			check_Calendar_ShowWeekNumbers = new Common.UI.Controls.ControlButtons.ControlCheckBox();
			label_Calendar_Granularity = new Common.UI.Controls.LabelEx();
			combo_Calendar_Granularity = new Common.UI.Controls.ComboBoxWithDataGrid();
			label_Calendar_ShowRange = new Common.UI.Controls.LabelEx();
			combo_Calendar_ShowRange = new Common.UI.Controls.ComboBoxWithDataGrid();
			label_Calendar_SourceOfColor = new Common.UI.Controls.LabelEx();
			combo_Calendar_SourceOfColor = new Common.UI.Controls.ComboBoxWithDataGrid();
			label_Calendar_FirstDay = new Common.UI.Controls.LabelEx();
			combo_Calendar_FirstDayOfWeek = new Common.UI.Controls.ComboBoxWithDataGrid();
			label_Calendar_WeekNumberFormat = new Common.UI.Controls.LabelEx();
			combo_Calendar_FirstWeekOfYear = new Common.UI.Controls.ComboBoxWithDataGrid();
			group_Calendar_WorkWeek = new Common.UI.Controls.SeparatorBox();
			tableLayout_Calendar_WorkWeek = new Common.UI.Controls.TableLayoutPanelEx();
			label_Calendar_WorkDayStart = new Common.UI.Controls.LabelEx();
			combo_Calendar_WorkDayStart = new Common.UI.Controls.ComboBoxWithDataGrid();
			label_Calendar_WorkDayEnd = new Common.UI.Controls.LabelEx();
			combo_Calendar_WorkDayEnd = new Common.UI.Controls.ComboBoxWithDataGrid();
			flowLayout_Days = new Common.UI.Controls.FlowLayoutPanelEx();
			check_Calendar_Day1 = new Common.UI.Controls.ControlButtons.ControlCheckBox();
			check_Calendar_Day2 = new Common.UI.Controls.ControlButtons.ControlCheckBox();
			check_Calendar_Day3 = new Common.UI.Controls.ControlButtons.ControlCheckBox();
			check_Calendar_Day4 = new Common.UI.Controls.ControlButtons.ControlCheckBox();
			check_Calendar_Day5 = new Common.UI.Controls.ControlButtons.ControlCheckBox();
			check_Calendar_Day6 = new Common.UI.Controls.ControlButtons.ControlCheckBox();
			check_Calendar_Day7 = new Common.UI.Controls.ControlButtons.ControlCheckBox();
			group_Calendar_Balloons = new Common.UI.Controls.SeparatorBox();
			flowLayoutPanel_Calendar_ShowBalloons = new Common.UI.Controls.FlowLayoutPanelEx();
			check_Calendar_ShowCalendarBalloons = new Common.UI.Controls.ControlButtons.ControlCheckBox();
			numeric_Calendar_BalloonsInterval = new Common.UI.Controls.ControlNumericUpDown();
			label_Calendar_Milliseconds = new Common.UI.Controls.LabelEx();
			group_Calendar_Agenda = new Common.UI.Controls.SeparatorBox();
			flowLayoutPanel36 = new Common.UI.Controls.FlowLayoutPanelEx();
			check_Calendar_ShowGroups = new Common.UI.Controls.ControlButtons.ControlCheckBox();
			group_Calendar_EventDetail = new Common.UI.Controls.SeparatorBox();
			flowLayoutPanelEx1 = new Common.UI.Controls.FlowLayoutPanelEx();
			check_Calendar_AlwaysShowAdvanced = new Common.UI.Controls.ControlButtons.ControlCheckBox();
			group_Calendar_Invitations = new Common.UI.Controls.SeparatorBox();
			tableLayoutPanel_Invitations = new Common.UI.Controls.TableLayoutPanelEx();
			combo_Invitations_IMIP_Calendars = new Common.UI.Controls.ComboBoxWithDataGrid();
			label_Invitations_IMIP_Calendars = new Common.UI.Controls.LabelEx();
			label_Invitations_behavior = new Common.UI.Controls.LabelEx();
			combo_Invitations_Behavior = new Common.UI.Controls.ComboBoxWithDataGrid();
			group_Calendar_Defaults = new Common.UI.Controls.SeparatorBox();
			tableLayout_CalendarDefaults = new Common.UI.Controls.TableLayoutPanelEx();
			label_Calendar_DefaultMeetingDuration = new Common.UI.Controls.LabelEx();
			button_Calendar_SetMeetingLength = new Common.UI.Controls.ControlButton();
			label_DefaultMeetingType = new Common.UI.Controls.LabelEx();
			comboBox_DefaultMeetingType = new Common.UI.Controls.ComboBoxWithDataGrid();
			tableLayout_Calendar.SuspendLayout();
			group_Calendar_CalendarSettings.SuspendLayout();
			tableLayout_Calendar_CalendarView.SuspendLayout();
			group_Calendar_WorkWeek.SuspendLayout();
			tableLayout_Calendar_WorkWeek.SuspendLayout();
			flowLayout_Days.SuspendLayout();
			group_Calendar_Balloons.SuspendLayout();
			flowLayoutPanel_Calendar_ShowBalloons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(numeric_Calendar_BalloonsInterval)).BeginInit();
			group_Calendar_Agenda.SuspendLayout();
			flowLayoutPanel36.SuspendLayout();
			group_Calendar_EventDetail.SuspendLayout();
			flowLayoutPanelEx1.SuspendLayout();
			group_Calendar_Invitations.SuspendLayout();
			tableLayoutPanel_Invitations.SuspendLayout();
			group_Calendar_Defaults.SuspendLayout();
			tableLayout_CalendarDefaults.SuspendLayout();
			SuspendLayout();
			// 
			// tableLayout_Calendar
			// 
			resources.ApplyResources(tableLayout_Calendar, "tableLayout_Calendar");
			tableLayout_Calendar.Controls.Add(group_Calendar_CalendarSettings, 0, 0);
			tableLayout_Calendar.Controls.Add(group_Calendar_WorkWeek, 0, 1);
			tableLayout_Calendar.Controls.Add(group_Calendar_Balloons, 0, 2);
			tableLayout_Calendar.Controls.Add(group_Calendar_Agenda, 0, 3);
			tableLayout_Calendar.Controls.Add(group_Calendar_EventDetail, 0, 4);
			tableLayout_Calendar.Controls.Add(group_Calendar_Invitations, 0, 5);
			tableLayout_Calendar.Controls.Add(group_Calendar_Defaults, 0, 6);
			tableLayout_Calendar.Name = "tableLayout_Calendar";
			// 
			// group_Calendar_CalendarSettings
			// 
			resources.ApplyResources(group_Calendar_CalendarSettings, "group_Calendar_CalendarSettings");
			group_Calendar_CalendarSettings.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Single;
			group_Calendar_CalendarSettings.Controls.Add(tableLayout_Calendar_CalendarView);
			group_Calendar_CalendarSettings.Name = "group_Calendar_CalendarSettings";
			// 
			// tableLayout_Calendar_CalendarView
			// 
			resources.ApplyResources(tableLayout_Calendar_CalendarView, "tableLayout_Calendar_CalendarView");
			tableLayout_Calendar_CalendarView.Controls.Add(check_Calendar_GoToToday, 0, 0);
			tableLayout_Calendar_CalendarView.Controls.Add(check_Calendar_ShowWeekNumbers, 0, 1);
			tableLayout_Calendar_CalendarView.Controls.Add(label_Calendar_Granularity, 0, 2);
			tableLayout_Calendar_CalendarView.Controls.Add(combo_Calendar_Granularity, 1, 2);
			tableLayout_Calendar_CalendarView.Controls.Add(label_Calendar_ShowRange, 0, 3);
			tableLayout_Calendar_CalendarView.Controls.Add(combo_Calendar_ShowRange, 1, 3);
			tableLayout_Calendar_CalendarView.Controls.Add(label_Calendar_SourceOfColor, 0, 4);
			tableLayout_Calendar_CalendarView.Controls.Add(combo_Calendar_SourceOfColor, 1, 4);
			tableLayout_Calendar_CalendarView.Controls.Add(label_Calendar_FirstDay, 0, 5);
			tableLayout_Calendar_CalendarView.Controls.Add(combo_Calendar_FirstDayOfWeek, 1, 5);
			tableLayout_Calendar_CalendarView.Controls.Add(label_Calendar_WeekNumberFormat, 0, 6);
			tableLayout_Calendar_CalendarView.Controls.Add(combo_Calendar_FirstWeekOfYear, 1, 6);
			tableLayout_Calendar_CalendarView.Name = "tableLayout_Calendar_CalendarView";
			// 
			// check_Calendar_GoToToday
			// 
			tableLayout_Calendar_CalendarView.SetColumnSpan(check_Calendar_GoToToday, 2);
			resources.ApplyResources(check_Calendar_GoToToday, "check_Calendar_GoToToday");
			check_Calendar_GoToToday.Name = "check_Calendar_GoToToday";
			// 
			// check_Calendar_ShowWeekNumbers
			// 
			tableLayout_Calendar_CalendarView.SetColumnSpan(check_Calendar_ShowWeekNumbers, 2);
			resources.ApplyResources(check_Calendar_ShowWeekNumbers, "check_Calendar_ShowWeekNumbers");
			check_Calendar_ShowWeekNumbers.Name = "check_Calendar_ShowWeekNumbers";
			// 
			// label_Calendar_Granularity
			// 
			resources.ApplyResources(label_Calendar_Granularity, "label_Calendar_Granularity");
			label_Calendar_Granularity.Name = "label_Calendar_Granularity";
			// 
			// combo_Calendar_Granularity
			// 
			resources.ApplyResources(combo_Calendar_Granularity, "combo_Calendar_Granularity");
			combo_Calendar_Granularity.Name = "combo_Calendar_Granularity";
			combo_Calendar_Granularity.TextEllipsis = false;
			// 
			// label_Calendar_ShowRange
			// 
			resources.ApplyResources(label_Calendar_ShowRange, "label_Calendar_ShowRange");
			label_Calendar_ShowRange.Name = "label_Calendar_ShowRange";
			// 
			// combo_Calendar_ShowRange
			// 
			resources.ApplyResources(combo_Calendar_ShowRange, "combo_Calendar_ShowRange");
			combo_Calendar_ShowRange.Name = "combo_Calendar_ShowRange";
			combo_Calendar_ShowRange.TextEllipsis = false;
			// 
			// label_Calendar_SourceOfColor
			// 
			resources.ApplyResources(label_Calendar_SourceOfColor, "label_Calendar_SourceOfColor");
			label_Calendar_SourceOfColor.Name = "label_Calendar_SourceOfColor";
			// 
			// combo_Calendar_SourceOfColor
			// 
			resources.ApplyResources(combo_Calendar_SourceOfColor, "combo_Calendar_SourceOfColor");
			combo_Calendar_SourceOfColor.Name = "combo_Calendar_SourceOfColor";
			combo_Calendar_SourceOfColor.TextEllipsis = false;
			// 
			// label_Calendar_FirstDay
			// 
			resources.ApplyResources(label_Calendar_FirstDay, "label_Calendar_FirstDay");
			label_Calendar_FirstDay.Name = "label_Calendar_FirstDay";
			// 
			// combo_Calendar_FirstDayOfWeek
			// 
			resources.ApplyResources(combo_Calendar_FirstDayOfWeek, "combo_Calendar_FirstDayOfWeek");
			combo_Calendar_FirstDayOfWeek.Name = "combo_Calendar_FirstDayOfWeek";
			combo_Calendar_FirstDayOfWeek.TextEllipsis = false;
			// 
			// label_Calendar_WeekNumberFormat
			// 
			resources.ApplyResources(label_Calendar_WeekNumberFormat, "label_Calendar_WeekNumberFormat");
			label_Calendar_WeekNumberFormat.Name = "label_Calendar_WeekNumberFormat";
			// 
			// combo_Calendar_FirstWeekOfYear
			// 
			resources.ApplyResources(combo_Calendar_FirstWeekOfYear, "combo_Calendar_FirstWeekOfYear");
			combo_Calendar_FirstWeekOfYear.Name = "combo_Calendar_FirstWeekOfYear";
			combo_Calendar_FirstWeekOfYear.TextEllipsis = false;
			// 
			// group_Calendar_WorkWeek
			// 
			resources.ApplyResources(group_Calendar_WorkWeek, "group_Calendar_WorkWeek");
			group_Calendar_WorkWeek.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Single;
			group_Calendar_WorkWeek.Controls.Add(tableLayout_Calendar_WorkWeek);
			group_Calendar_WorkWeek.Controls.Add(flowLayout_Days);
			group_Calendar_WorkWeek.Name = "group_Calendar_WorkWeek";
			// 
			// tableLayout_Calendar_WorkWeek
			// 
			resources.ApplyResources(tableLayout_Calendar_WorkWeek, "tableLayout_Calendar_WorkWeek");
			tableLayout_Calendar_WorkWeek.Controls.Add(label_Calendar_WorkDayStart, 0, 0);
			tableLayout_Calendar_WorkWeek.Controls.Add(combo_Calendar_WorkDayStart, 1, 0);
			tableLayout_Calendar_WorkWeek.Controls.Add(label_Calendar_WorkDayEnd, 0, 1);
			tableLayout_Calendar_WorkWeek.Controls.Add(combo_Calendar_WorkDayEnd, 1, 1);
			tableLayout_Calendar_WorkWeek.Name = "tableLayout_Calendar_WorkWeek";
			// 
			// label_Calendar_WorkDayStart
			// 
			resources.ApplyResources(label_Calendar_WorkDayStart, "label_Calendar_WorkDayStart");
			label_Calendar_WorkDayStart.Name = "label_Calendar_WorkDayStart";
			// 
			// combo_Calendar_WorkDayStart
			// 
			resources.ApplyResources(combo_Calendar_WorkDayStart, "combo_Calendar_WorkDayStart");
			combo_Calendar_WorkDayStart.Name = "combo_Calendar_WorkDayStart";
			combo_Calendar_WorkDayStart.TextEllipsis = false;
			// 
			// label_Calendar_WorkDayEnd
			// 
			resources.ApplyResources(label_Calendar_WorkDayEnd, "label_Calendar_WorkDayEnd");
			label_Calendar_WorkDayEnd.Name = "label_Calendar_WorkDayEnd";
			// 
			// combo_Calendar_WorkDayEnd
			// 
			resources.ApplyResources(combo_Calendar_WorkDayEnd, "combo_Calendar_WorkDayEnd");
			combo_Calendar_WorkDayEnd.Name = "combo_Calendar_WorkDayEnd";
			combo_Calendar_WorkDayEnd.TextEllipsis = false;
			// 
			// flowLayout_Days
			// 
			resources.ApplyResources(flowLayout_Days, "flowLayout_Days");
			flowLayout_Days.Controls.Add(check_Calendar_Day1);
			flowLayout_Days.Controls.Add(check_Calendar_Day2);
			flowLayout_Days.Controls.Add(check_Calendar_Day3);
			flowLayout_Days.Controls.Add(check_Calendar_Day4);
			flowLayout_Days.Controls.Add(check_Calendar_Day5);
			flowLayout_Days.Controls.Add(check_Calendar_Day6);
			flowLayout_Days.Controls.Add(check_Calendar_Day7);
			flowLayout_Days.Name = "flowLayout_Days";
			// 
			// check_Calendar_Day1
			// 
			resources.ApplyResources(check_Calendar_Day1, "check_Calendar_Day1");
			check_Calendar_Day1.Name = "check_Calendar_Day1";
			// 
			// check_Calendar_Day2
			// 
			resources.ApplyResources(check_Calendar_Day2, "check_Calendar_Day2");
			check_Calendar_Day2.Name = "check_Calendar_Day2";
			// 
			// check_Calendar_Day3
			// 
			resources.ApplyResources(check_Calendar_Day3, "check_Calendar_Day3");
			check_Calendar_Day3.Name = "check_Calendar_Day3";
			// 
			// check_Calendar_Day4
			// 
			resources.ApplyResources(check_Calendar_Day4, "check_Calendar_Day4");
			check_Calendar_Day4.Name = "check_Calendar_Day4";
			// 
			// check_Calendar_Day5
			// 
			resources.ApplyResources(check_Calendar_Day5, "check_Calendar_Day5");
			check_Calendar_Day5.Name = "check_Calendar_Day5";
			// 
			// check_Calendar_Day6
			// 
			resources.ApplyResources(check_Calendar_Day6, "check_Calendar_Day6");
			check_Calendar_Day6.Name = "check_Calendar_Day6";
			// 
			// check_Calendar_Day7
			// 
			resources.ApplyResources(check_Calendar_Day7, "check_Calendar_Day7");
			check_Calendar_Day7.Name = "check_Calendar_Day7";
			// 
			// group_Calendar_Balloons
			// 
			resources.ApplyResources(group_Calendar_Balloons, "group_Calendar_Balloons");
			group_Calendar_Balloons.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Single;
			group_Calendar_Balloons.Controls.Add(flowLayoutPanel_Calendar_ShowBalloons);
			group_Calendar_Balloons.Name = "group_Calendar_Balloons";
			// 
			// flowLayoutPanel_Calendar_ShowBalloons
			// 
			resources.ApplyResources(flowLayoutPanel_Calendar_ShowBalloons, "flowLayoutPanel_Calendar_ShowBalloons");
			flowLayoutPanel_Calendar_ShowBalloons.Controls.Add(check_Calendar_ShowCalendarBalloons);
			flowLayoutPanel_Calendar_ShowBalloons.Controls.Add(numeric_Calendar_BalloonsInterval);
			flowLayoutPanel_Calendar_ShowBalloons.Controls.Add(label_Calendar_Milliseconds);
			flowLayoutPanel_Calendar_ShowBalloons.Name = "flowLayoutPanel_Calendar_ShowBalloons";
			// 
			// check_Calendar_ShowCalendarBalloons
			// 
			resources.ApplyResources(check_Calendar_ShowCalendarBalloons, "check_Calendar_ShowCalendarBalloons");
			check_Calendar_ShowCalendarBalloons.Name = "check_Calendar_ShowCalendarBalloons";
			// 
			// numeric_Calendar_BalloonsInterval
			// 
			resources.ApplyResources(numeric_Calendar_BalloonsInterval, "numeric_Calendar_BalloonsInterval");
			numeric_Calendar_BalloonsInterval.BackColor = System.Drawing.SystemColors.Control;
			numeric_Calendar_BalloonsInterval.Increment = new decimal(new int[] { 1, 0, 0, 0 });
			numeric_Calendar_BalloonsInterval.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
			numeric_Calendar_BalloonsInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			numeric_Calendar_BalloonsInterval.Name = "numeric_Calendar_BalloonsInterval";
			numeric_Calendar_BalloonsInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// label_Calendar_Milliseconds
			// 
			resources.ApplyResources(label_Calendar_Milliseconds, "label_Calendar_Milliseconds");
			label_Calendar_Milliseconds.Name = "label_Calendar_Milliseconds";
			// 
			// group_Calendar_Agenda
			// 
			resources.ApplyResources(group_Calendar_Agenda, "group_Calendar_Agenda");
			group_Calendar_Agenda.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Single;
			group_Calendar_Agenda.Controls.Add(flowLayoutPanel36);
			group_Calendar_Agenda.Name = "group_Calendar_Agenda";
			// 
			// flowLayoutPanel36
			// 
			resources.ApplyResources(flowLayoutPanel36, "flowLayoutPanel36");
			flowLayoutPanel36.Controls.Add(check_Calendar_ShowGroups);
			flowLayoutPanel36.Name = "flowLayoutPanel36";
			// 
			// check_Calendar_ShowGroups
			// 
			resources.ApplyResources(check_Calendar_ShowGroups, "check_Calendar_ShowGroups");
			check_Calendar_ShowGroups.Name = "check_Calendar_ShowGroups";
			// 
			// group_Calendar_EventDetail
			// 
			resources.ApplyResources(group_Calendar_EventDetail, "group_Calendar_EventDetail");
			group_Calendar_EventDetail.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Single;
			group_Calendar_EventDetail.Controls.Add(flowLayoutPanelEx1);
			group_Calendar_EventDetail.Name = "group_Calendar_EventDetail";
			// 
			// flowLayoutPanelEx1
			// 
			resources.ApplyResources(flowLayoutPanelEx1, "flowLayoutPanelEx1");
			flowLayoutPanelEx1.Controls.Add(check_Calendar_AlwaysShowAdvanced);
			flowLayoutPanelEx1.Name = "flowLayoutPanelEx1";
			// 
			// check_Calendar_AlwaysShowAdvanced
			// 
			resources.ApplyResources(check_Calendar_AlwaysShowAdvanced, "check_Calendar_AlwaysShowAdvanced");
			check_Calendar_AlwaysShowAdvanced.Name = "check_Calendar_AlwaysShowAdvanced";
			// 
			// group_Calendar_Invitations
			// 
			resources.ApplyResources(group_Calendar_Invitations, "group_Calendar_Invitations");
			group_Calendar_Invitations.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Single;
			group_Calendar_Invitations.Controls.Add(tableLayoutPanel_Invitations);
			group_Calendar_Invitations.Name = "group_Calendar_Invitations";
			// 
			// tableLayoutPanel_Invitations
			// 
			resources.ApplyResources(tableLayoutPanel_Invitations, "tableLayoutPanel_Invitations");
			tableLayoutPanel_Invitations.Controls.Add(label_Invitations_behavior, 0, 0);
			tableLayoutPanel_Invitations.Controls.Add(combo_Invitations_Behavior, 1, 0);
			tableLayoutPanel_Invitations.Controls.Add(label_Invitations_IMIP_Calendars, 0, 1);
			tableLayoutPanel_Invitations.Controls.Add(combo_Invitations_IMIP_Calendars, 1, 1);
			tableLayoutPanel_Invitations.Name = "tableLayoutPanel_Invitations";
			// 
			// combo_Invitations_IMIP_Calendars
			// 
			resources.ApplyResources(combo_Invitations_IMIP_Calendars, "combo_Invitations_IMIP_Calendars");
			combo_Invitations_IMIP_Calendars.Name = "combo_Invitations_IMIP_Calendars";
			combo_Invitations_IMIP_Calendars.TextEllipsis = false;
			// 
			// label_Invitations_IMIP_Calendars
			// 
			resources.ApplyResources(label_Invitations_IMIP_Calendars, "label_Invitations_IMIP_Calendars");
			label_Invitations_IMIP_Calendars.Name = "label_Invitations_IMIP_Calendars";
			// 
			// label_Invitations_behavior
			// 
			resources.ApplyResources(label_Invitations_behavior, "label_Invitations_behavior");
			label_Invitations_behavior.Name = "label_Invitations_behavior";
			// 
			// combo_Invitations_Behavior
			// 
			resources.ApplyResources(combo_Invitations_Behavior, "combo_Invitations_Behavior");
			combo_Invitations_Behavior.Name = "combo_Invitations_Behavior";
			combo_Invitations_Behavior.TextEllipsis = false;
			// 
			// group_Calendar_Defaults
			// 
			resources.ApplyResources(group_Calendar_Defaults, "group_Calendar_Defaults");
			group_Calendar_Defaults.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Single;
			group_Calendar_Defaults.Controls.Add(tableLayout_CalendarDefaults);
			group_Calendar_Defaults.Name = "group_Calendar_Defaults";
			// 
			// tableLayout_CalendarDefaults
			// 
			resources.ApplyResources(tableLayout_CalendarDefaults, "tableLayout_CalendarDefaults");
			tableLayout_CalendarDefaults.Controls.Add(label_Calendar_DefaultMeetingDuration, 0, 0);
			tableLayout_CalendarDefaults.Controls.Add(button_Calendar_SetMeetingLength, 2, 0);
			tableLayout_CalendarDefaults.Controls.Add(label_DefaultMeetingType, 0, 1);
			tableLayout_CalendarDefaults.Controls.Add(comboBox_DefaultMeetingType, 1, 1);
			tableLayout_CalendarDefaults.Name = "tableLayout_CalendarDefaults";
			// 
			// label_Calendar_DefaultMeetingDuration
			// 
			resources.ApplyResources(label_Calendar_DefaultMeetingDuration, "label_Calendar_DefaultMeetingDuration");
			label_Calendar_DefaultMeetingDuration.Name = "label_Calendar_DefaultMeetingDuration";
			// 
			// button_Calendar_SetMeetingLength
			// 
			resources.ApplyResources(button_Calendar_SetMeetingLength, "button_Calendar_SetMeetingLength");
			button_Calendar_SetMeetingLength.Name = "button_Calendar_SetMeetingLength";
			button_Calendar_SetMeetingLength.Click += button_SetDefaultMeetingLength_Click;
			// 
			// label_DefaultMeetingType
			// 
			resources.ApplyResources(label_DefaultMeetingType, "label_DefaultMeetingType");
			label_DefaultMeetingType.MacAlignment = Common.UI.Controls.LabelEx.MacTextAlignment.Right;
			label_DefaultMeetingType.Name = "label_DefaultMeetingType";
			// 
			// comboBox_DefaultMeetingType
			// 
			tableLayout_CalendarDefaults.SetColumnSpan(comboBox_DefaultMeetingType, 2);
			resources.ApplyResources(comboBox_DefaultMeetingType, "comboBox_DefaultMeetingType");
			comboBox_DefaultMeetingType.Name = "comboBox_DefaultMeetingType";
			comboBox_DefaultMeetingType.TextEllipsis = false;
			// 
			// ControlSettingsCalendar
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(tableLayout_Calendar);
			Name = "ControlSettingsCalendar";
			tableLayout_Calendar.ResumeLayout(false);
			tableLayout_Calendar.PerformLayout();
			group_Calendar_CalendarSettings.ResumeLayout(false);
			group_Calendar_CalendarSettings.PerformLayout();
			tableLayout_Calendar_CalendarView.ResumeLayout(false);
			tableLayout_Calendar_CalendarView.PerformLayout();
			group_Calendar_WorkWeek.ResumeLayout(false);
			group_Calendar_WorkWeek.PerformLayout();
			tableLayout_Calendar_WorkWeek.ResumeLayout(false);
			tableLayout_Calendar_WorkWeek.PerformLayout();
			flowLayout_Days.ResumeLayout(false);
			flowLayout_Days.PerformLayout();
			group_Calendar_Balloons.ResumeLayout(false);
			group_Calendar_Balloons.PerformLayout();
			flowLayoutPanel_Calendar_ShowBalloons.ResumeLayout(false);
			flowLayoutPanel_Calendar_ShowBalloons.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(numeric_Calendar_BalloonsInterval)).EndInit();
			group_Calendar_Agenda.ResumeLayout(false);
			group_Calendar_Agenda.PerformLayout();
			flowLayoutPanel36.ResumeLayout(false);
			flowLayoutPanel36.PerformLayout();
			group_Calendar_EventDetail.ResumeLayout(false);
			group_Calendar_EventDetail.PerformLayout();
			flowLayoutPanelEx1.ResumeLayout(false);
			flowLayoutPanelEx1.PerformLayout();
			group_Calendar_Invitations.ResumeLayout(false);
			group_Calendar_Invitations.PerformLayout();
			tableLayoutPanel_Invitations.ResumeLayout(false);
			tableLayoutPanel_Invitations.PerformLayout();
			group_Calendar_Defaults.ResumeLayout(false);
			group_Calendar_Defaults.PerformLayout();
			tableLayout_CalendarDefaults.ResumeLayout(false);
			tableLayout_CalendarDefaults.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
		private Common.UI.Controls.TableLayoutPanelEx tableLayout_Calendar;
		private Common.UI.Controls.SeparatorBox group_Calendar_Defaults;
		private Common.UI.Controls.TableLayoutPanelEx tableLayout_CalendarDefaults;
		private Common.UI.Controls.ControlButton button_Calendar_SetMeetingLength;
		private Common.UI.Controls.LabelEx label_Calendar_DefaultMeetingDuration;
		private Common.UI.Controls.SeparatorBox group_Calendar_Agenda;
		private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel36;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Calendar_ShowGroups;
		private Common.UI.Controls.SeparatorBox group_Calendar_Balloons;
		private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel_Calendar_ShowBalloons;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Calendar_ShowCalendarBalloons;
		private Common.UI.Controls.ControlNumericUpDown numeric_Calendar_BalloonsInterval;
		private Common.UI.Controls.LabelEx label_Calendar_Milliseconds;
		private Common.UI.Controls.SeparatorBox group_Calendar_WorkWeek;
		private Common.UI.Controls.TableLayoutPanelEx tableLayout_Calendar_WorkWeek;
		private Common.UI.Controls.LabelEx label_Calendar_FirstDay;
		private Common.UI.Controls.ComboBoxWithDataGrid combo_Calendar_FirstWeekOfYear;
		private Common.UI.Controls.LabelEx label_Calendar_WeekNumberFormat;
		private Common.UI.Controls.ComboBoxWithDataGrid combo_Calendar_FirstDayOfWeek;
		private Common.UI.Controls.LabelEx label_Calendar_WorkDayStart;
		private Common.UI.Controls.LabelEx label_Calendar_WorkDayEnd;
		private Common.UI.Controls.ComboBoxWithDataGrid combo_Calendar_WorkDayStart;
		private Common.UI.Controls.ComboBoxWithDataGrid combo_Calendar_WorkDayEnd;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Calendar_Day7;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Calendar_Day6;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Calendar_Day5;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Calendar_Day4;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Calendar_Day3;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Calendar_Day2;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Calendar_Day1;
		private Common.UI.Controls.SeparatorBox group_Calendar_CalendarSettings;
		private Common.UI.Controls.TableLayoutPanelEx tableLayout_Calendar_CalendarView;
		private Common.UI.Controls.LabelEx label_Calendar_SourceOfColor;
		private Common.UI.Controls.LabelEx label_Calendar_Granularity;
		private Common.UI.Controls.LabelEx label_Calendar_ShowRange;
		private Common.UI.Controls.ComboBoxWithDataGrid combo_Calendar_Granularity;
		private Common.UI.Controls.ComboBoxWithDataGrid combo_Calendar_ShowRange;
		private Common.UI.Controls.ComboBoxWithDataGrid combo_Calendar_SourceOfColor;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Calendar_ShowWeekNumbers;
		private Common.UI.Controls.FlowLayoutPanelEx flowLayout_Days;
		private Common.UI.Controls.SeparatorBox group_Calendar_EventDetail;
		private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanelEx1;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Calendar_AlwaysShowAdvanced;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Calendar_GoToToday;
		private Common.UI.Controls.LabelEx label_DefaultMeetingType;
		private Common.UI.Controls.ComboBoxWithDataGrid comboBox_DefaultMeetingType;

		#region Behavior

		private Common.UI.Controls.SeparatorBox group_Calendar_Invitations;
		private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel_Invitations;
		private Common.UI.Controls.LabelEx label_Invitations_behavior;
		private Common.UI.Controls.ComboBoxWithDataGrid combo_Invitations_Behavior;
		private Common.UI.Controls.ComboBoxWithDataGrid combo_Invitations_IMIP_Calendars;
		private Common.UI.Controls.LabelEx label_Invitations_IMIP_Calendars;
		#endregion
	}
}
