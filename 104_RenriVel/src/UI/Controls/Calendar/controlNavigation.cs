/*
 * Provides the header strip for a controlCalendar: previous and next buttons, a date-range caption
 * painted directly in OnPaint, and a "today" link. Assigning Calendar hooks calendar events to
 * refreshDateRange, which rebuilds labelRangeText for the current view and repaints. The buttons
 * step the calendar by a day, a week or a whole month, and most keys are passed on to the
 * calendar. Culture and theme handlers are attached to singletons in the constructor and detached
 * in Dispose. The changingDate flag holds off caption rebuilds during the two-step month change so
 * the caption is rebuilt once afterwards.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlLinkLabel;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Calendar
{
    public class controlNavigation : UserControl
    {
        /// <summary>
        /// This flag is true only inside the month branches of the next and previous handlers.
        /// </summary>
        private bool changingDate;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public controlCalendar Calendar
        {
            // SettingsApplied shares the SelectedDateChanged handler, so applying settings also
            // rebuilds the caption. The caption is built immediately for the new calendar.
            set
            {
                this.calendar = value;
                calendar.SelectedDateChanged += this.calendar_SelectedDateChanged;
                calendar.ShowUpcomingDaysChanged += calendar_ShowUpcomingDaysChanged;
                calendar.SettingsApplied += calendar_SelectedDateChanged;

                refreshDateRange();
            }
        }

        private void calendar_SelectedDateChanged(object sender, EventArgs e)
        {
            // Changes made while the calendar paints to a printer leave the caption alone.
            if (calendar != null && calendar.IsPaintingToPrinter == false)
            {
                refreshDateRange();
            }
        }

        private bool IsWholeMonth()
        {
            // A month grid can begin in the previous month, so the visible start plus 14 days is
            // taken to fall inside the displayed month. For example, a grid starting on the last
            // Monday of the prior month reaches the displayed month after 14 days.
            DateTime visibleMonth = calendar.VisiblePartStart.AddDays(14);
            visibleMonth = new DateTime(visibleMonth.Year, visibleMonth.Month, 1);

            try
            {
                // This is true when the visible range covers that month from its first day to its
                // last.
                if (calendar.VisiblePartStart <= visibleMonth)
                {
                    if (calendar.VisiblePartEnd >= visibleMonth.AddMonths(1).AddDays(-1))
                    {
                        return true;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {

            }

            return false;
        }

        private void refreshDateRange()
        {
            // Button visibility is updated even when there is no calendar or a month change is in
            // progress.
            this.buttonsVisibilityCheck();

            if (calendar != null && this.changingDate == false)
            {
                // There are three caption forms: the year-month pattern "Y" when a whole month is
                // shown, the range formatted with ToString(null, null, true) for a partial month
                // view, and the default range text for other views.
                if (calendar.ActualViewType == controlCalendar.ViewType.Month && IsWholeMonth())
                {
                    labelRangeText = Utils.DateTimeUtils.ToSafeString(calendar.VisiblePartStart.AddDays(14), "Y");
                }
                else if (calendar.ActualViewType == controlCalendar.ViewType.Month)
                {
                    labelRangeText = (new Utils.DateTimeRange(calendar.VisiblePartStart, calendar.VisiblePartEnd))
                        .ToString(null, null, true);
                }
                else
                {
                    labelRangeText = new Utils.DateTimeRange(calendar.VisiblePartStart, calendar.VisiblePartEnd)
                        .ToString();
                }

                // The week number is added only in week view, with upcoming days off, week numbers
                // shown, and a visible range within one week.
                if (calendar.ActualViewType == controlCalendar.ViewType.Week
                    && !calendar.ShowUpcomingDays
                    && calendar.ShowWeekNumbers
                    && TryGetVisibleWeekNumber(calendar, out int weekNumber))
                {
                    this.labelRangeText = string.Format(Resources.UI.Controls_base.DateRangeWithWeekNumber, this.labelRangeText, weekNumber);
                }

                // The caption is not a child control, so a synchronous repaint is needed to show
                // the new text.
                this.Refresh();
            }
        }

        private static bool TryGetVisibleWeekNumber(controlCalendar calendar, out int weekNumber)
        {
            weekNumber = 0;

            // MinValue means the calendar has no visible range yet.
            if (calendar.VisiblePartStart == DateTime.MinValue)
            {
                return false;
            }

            DateTime weekStart = Utils.CalendarUtils.GetWeekStart(calendar.VisiblePartStart, calendar.WeekFirstDayOfWeek);
            // If the range reaches the first day of the following week, it spans more than one
            // week and no single number applies.
            if (calendar.VisiblePartEnd >= weekStart.AddDays(7))
            {
                return false;
            }

            weekNumber = calendar.GetWeekNumber(weekStart);
            return true;
        }

        private string labelRangeText = string.Empty;
        private Font labelRangeTextFont;
        private controlCalendar calendar;

        public controlNavigation()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.ResizeRedraw, true);

            // This is a placeholder; outside design mode setFont replaces it with the scaled 14 pt
            // caption font.
            labelRangeTextFont = this.Font;

            // Both singletons keep these handlers until Dispose removes them.
            if (UIUtils.DesignMode == false)
            {
                Utils.CultureChanger.Instance.CultureChanged += cultureChanger_CultureChanged;

                buttonPrevious.ImageList = MultiResImageResources.PreviousBlack;
                buttonNext.ImageList = MultiResImageResources.NextBlack;

                ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;

                setFont();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Utils.CultureChanger.Instance.CultureChanged -= cultureChanger_CultureChanged;
                ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void cultureChanger_CultureChanged(object sender, EventArgs e)
        {
            refreshDateRange();
            this.refreshTodayLink();
            this.Refresh();
        }

        private void ThemeManager_ThemeChanged(object sender, EventArgs e)
        {
            this.setTheme();
        }

        private void refreshTodayLink()
        {
            // The old links are cleared so the single link is rebuilt to match the length of the
            // newly localized text.
            this.controlLinkLabel1.Links.Clear();

            this.setControlLinkLabel();
        }

        private void calendar_ShowUpcomingDaysChanged(object sender, EventArgs e)
        {
            refreshDateRange();
        }

        private void buttonsVisibilityCheck()
        {
            if (calendar != null)
            {
                bool update = false;
                // Both buttons are hidden while the calendar shows upcoming days. The control is
                // invalidated only when a visibility actually changes.
                if (buttonNext.Visible != !calendar.ShowUpcomingDays)
                {
                    buttonNext.Visible = !calendar.ShowUpcomingDays;

                    update = true;
                }
                if (buttonPrevious.Visible != !calendar.ShowUpcomingDays)
                {
                    buttonPrevious.Visible = !calendar.ShowUpcomingDays;
                    update = true;
                }

                if (update)
                {
                    Invalidate();
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            int borderOffset = ScaleUtils.Scale(this, 5);
            int separatorOffset = ScaleUtils.Scale(this, 25);

            // The vertical centering margin is also used as the left inset. The next button sits a
            // scaled 5 px to the right, and the link is right-aligned with a scaled 25 px margin
            // and centered vertically.
            buttonPrevious.Left = buttonPrevious.Top = (Height - buttonPrevious.Height) / 2;

            buttonNext.Top = buttonPrevious.Top;

            buttonNext.Left = buttonPrevious.Right + borderOffset;

            Size controlSize = controlLinkLabel1.GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
            controlLinkLabel1.Location = new Point(Size.Width - controlSize.Width - separatorOffset, Size.Height / 2 - controlSize.Height / 2);

            base.OnLayout(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            int borderOffset = ScaleUtils.Scale(this, 5);
            int seperatorOffset = ScaleUtils.Scale(this, 20);
            int separatorOffset = ScaleUtils.Scale(this, 25);

            // The caption starts just right of the next button and fills the full height. Its
            // width is reduced by the button positions, the link width and two scaled offsets, and
            // the text is cut with an ellipsis when it does not fit.
            TextRendererEx.DrawText(
                 e.Graphics,
                 this.labelRangeText,
                 this.labelRangeTextFont,
                 new Rectangle(
                     buttonNext.Right + borderOffset,
                     0,
                     Size.Width - buttonPrevious.Bounds.X - borderOffset - buttonNext.Bounds.X - borderOffset - controlLinkLabel1.Bounds.Width - separatorOffset - seperatorOffset,
                     Size.Height),
                 this.ForeColor,
                 TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        protected override void OnLoad(EventArgs e)
        {
            this.buttonsVisibilityCheck();

            base.OnLoad(e);

            if (UIUtils.DesignMode == false)
            {
                setFont();
                setControlLinkLabel();
                setTheme();
            }
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            if (calendar != null)
            {
                switch (calendar.ActualViewType)
                {
                    case controlCalendar.ViewType.Day:
                        calendar.IncreaseSelectedDateBy(new TimeSpan(1, 0, 0, 0));
                        break;
                    case controlCalendar.ViewType.Week:
                        calendar.IncreaseSelectedDateBy(new TimeSpan(7, 0, 0, 0));
                        break;
                    case controlCalendar.ViewType.Month:
                        // Setting SelectedDate raises SelectedDateChanged; the flag makes that
                        // refresh a no-op until the month start is fixed below.
                        changingDate = true;

                        // Gets the current month
                        DateTime currentMonthDate = calendar.VisiblePartStart.AddDays(7);
                        // Calculate the last day of the current month
                        DateTime currentMonthLastDay = new DateTime(currentMonthDate.Year, currentMonthDate.Month, DateTime.DaysInMonth(currentMonthDate.Year, currentMonthDate.Month));
                        // Add one day, which would make it to be in the next month, in the first day
                        DateTime dayInNextMonth = currentMonthLastDay.AddDays(1);

                        // The first day of the next month is selected, and the view is then
                        // realigned to show that whole month. For a 30-day month, day 30 plus one
                        // day is day 1 of the next month.
                        calendar.SelectedDate = dayInNextMonth;

                        calendar.MonthView.UpdateMonthStartDateAsFullMonth(true, true);

                        changingDate = false;

                        refreshDateRange();
                        break;
                }
            }
        }

        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            if (calendar != null)
            {
                switch (calendar.ActualViewType)
                {
                    case controlCalendar.ViewType.Day:
                        calendar.DecreaseSelectedDateBy(new TimeSpan(1, 0, 0, 0));
                        break;
                    case controlCalendar.ViewType.Week:
                        calendar.DecreaseSelectedDateBy(new TimeSpan(7, 0, 0, 0));
                        break;
                    case controlCalendar.ViewType.Month:
                        // Adding 7 days to the visible start places the date in the displayed
                        // month even when the grid starts in the previous month. The first of that
                        // month minus one day then lands in the prior month, whose day 1 is
                        // selected.
                        changingDate = true;

                        DateTime currentMonthDate = calendar.VisiblePartStart.AddDays(7);
                        DateTime firstMonthDay = new DateTime(currentMonthDate.Year, currentMonthDate.Month, 1);
                        // We need to decrease by 1 day to get the last day of the previous month
                        DateTime firstMonthDayPreviousMonth = firstMonthDay.AddDays(-1);

                        // We need to get the first day of the previous month there
                        calendar.SelectedDate = new DateTime(firstMonthDayPreviousMonth.Year, firstMonthDayPreviousMonth.Month, 1);
                        calendar.MonthView.UpdateMonthStartDateAsFullMonth(true, true);

                        // The flag is cleared before refreshDateRange runs; otherwise that call
                        // would return without rebuilding the caption.
                        changingDate = false;

                        refreshDateRange();
                        break;
                }
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            KeyEventArgs ea = new KeyEventArgs(keyData);

            // Tab and Shift+Tab keep normal focus movement, and every other dialog key is handed
            // to the calendar.
            if (ea.KeyCode == Keys.Tab &&
                 (ea.Modifiers == Keys.None || ea.Modifiers == Keys.Shift))
            {
                return base.ProcessDialogKey(keyData);
            }
            else
            {
                return calendar.ProcessDialogKeyExternal(keyData);
            }
        }

        private void controlNavigation_KeyDown(object sender, KeyEventArgs e)
        {
            // This handler is wired to the control and to both buttons, so key presses on any of
            // them reach the calendar.
            calendar.ProcessKeyDown(sender, e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            setFont();
        }

        /// <summary>
        /// The caption uses 14 pt and the link uses semibold 10 pt, both from the current font
        /// family and scaled for this control. The method runs from the constructor, OnLoad and
        /// OnFontChanged.
        /// </summary>
        private void setFont()
        {
            if (UIUtils.DesignMode)
            {
                return;
            }

            labelRangeTextFont = ScaleUtils.ScaleFont(this, FontCache.CreateFont(this.Font.FontFamily.Name, 14));
            controlLinkLabel1.Font = ScaleUtils.ScaleFont(this, FontCache.TryCreateSemiboldFont(this.Font.Name, 10));
        }

        private void setControlLinkLabel()
        {
            this.controlLinkLabel1.Text = Resources.UI.Controls_base.TodayCalendarLink;
            // The link spans the whole text, so any part of the label is clickable.
            this.controlLinkLabel1.Links.Add(new Link(0, this.controlLinkLabel1.Text.Length ));
        }

        private void controlLinkLabel1_LinkClicked(object sender, ControlLinkClickedEventArgs e)
        {
            if (this.calendar != null)
            {
                this.calendar.GoToToday();
            }
        }

        private void setTheme()
        {
            // Colors come from the theme active for this control. The method runs on load and on
            // every theme change.
            IColorTheme activeTheme = ThemeManager.Instance.GetActiveTheme(this);

            this.controlLinkLabel1.LinkColor = activeTheme.CalendarColors.TodayLinkColor;

            this.BackColor = activeTheme.CalendarColors.MainNavigationBackground;
            this.ForeColor = activeTheme.CalendarColors.MainNavigationForeground;
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		private ControlToolStripButton buttonNext;
		private ControlToolStripButton buttonPrevious;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlNavigation));
            this.buttonNext = new ControlToolStripButton();
            this.buttonPrevious = new ControlToolStripButton();
            this.controlLinkLabel1 = new ControlLinkLabel();
            this.SuspendLayout();
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.CanUseNativeControl = false;
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Style = ButtonDisplayStyle.Image;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            this.buttonNext.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlNavigation_KeyDown);
            // 
            // buttonPrevious
            // 
            resources.ApplyResources(this.buttonPrevious, "buttonPrevious");
            this.buttonPrevious.CanUseNativeControl = false;
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.Style = ButtonDisplayStyle.Image;
            this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
            this.buttonPrevious.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlNavigation_KeyDown);
            // 
            // controlLinkLabel1
            // 
            resources.ApplyResources(this.controlLinkLabel1, "controlLinkLabel1");
            this.controlLinkLabel1.LinkSelectionBehavior = LinkSelectionBehavior.ClickWithLeftLink;
            this.controlLinkLabel1.Name = "controlLinkLabel1";
            this.controlLinkLabel1.LinkClicked += this.controlLinkLabel1_LinkClicked;
            // 
            // controlNavigation
            // 
            this.Controls.Add(this.controlLinkLabel1);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonPrevious);
            this.DoubleBuffered = true;
            this.Name = "controlNavigation";
            resources.ApplyResources(this, "$this");
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlNavigation_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ControlLinkLabel controlLinkLabel1;
        #endregion
    }
}
