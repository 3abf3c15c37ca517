/*
 * A navigation bar for a calendar control: previous and next buttons step the calendar by a day, a
 * week or a whole month depending on its view, and a label shows what the calendar currently
 * displays. The calendar is attached through the write-only Calendar property. Its
 * SelectedDateChanged event, culture changes and the month steps all end in refreshDateRange,
 * which rewrites the label. During a month step the changingDate flag holds back refreshes until
 * the month view has been realigned, and one refresh then runs. Keys pressed on the bar or its
 * buttons are passed on to the calendar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Utils;
using RenriVel.Common.UI;
using RenriVel.UI.Controls.Calendar;

namespace RenriVel.UI.Controls
{
	public class controlNavigation : UserControl
	{
		/// <summary>
		/// True only while a month step runs, so SelectedDateChanged raised mid-step does not
		/// relabel from a half-updated view.
		/// </summary>
		private bool changingDate;
		private controlCalendar calendar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private Common.UI.Controls.ControlToolStrip.ControlToolStripButton buttonPrevious;
		private Common.UI.Controls.ControlToolStrip.ControlToolStripButton buttonNext;
		private System.Windows.Forms.Label labelRange;

		public controlCalendar Calendar
		{
			set
			{
				calendar = value;
				calendar.SelectedDateChanged += calendar_SelectedDateChanged;

				// Labels the newly attached calendar at once instead of waiting for its first date
				// change.
				refreshDateRange();
			}
		}

		private void calendar_SelectedDateChanged(object sender, EventArgs e)
		{
			refreshDateRange();
		}

		/// <summary>
		/// Takes the month of the day 14 days after the visible start and checks that the visible
		/// part covers it from the 1st to the last day. For example, a visible start of 27 Jan 2025
		/// gives 10 Feb, so the test is start &lt;= 1 Feb and end &gt;= 28 Feb. A range error from
		/// date arithmetic yields false.
		/// </summary>
		bool IsWholeMonth()
		{
			DateTime middleOfTheCalendarVisibleDate = calendar.VisiblePartStart.AddDays(14);
			DateTime calendarMonth = new DateTime(middleOfTheCalendarVisibleDate.Year, middleOfTheCalendarVisibleDate.Month, 1);
            
			try
			{
				if (calendar.VisiblePartStart <= calendarMonth && calendar.VisiblePartEnd >= calendarMonth.AddMonths(1).AddDays(-1))
				{
					return true;
				}
			}
			catch (ArgumentOutOfRangeException)
			{
                                
            }

			return false;
		}

		private void refreshDateRange()
		{
			if (calendar != null && changingDate == false)
			{
				// A fully shown month is labelled as year and month in the "Y" pattern. Any other
				// span shows its start and end.
				if (calendar.ActualViewType == controlCalendar.ViewType.Month && IsWholeMonth())
				{
					labelRange.Text = calendar.VisiblePartStart.AddDays(14).ToSafeString("Y");
				}
				else
				{
					labelRange.Text = new DateTimeRange(calendar.VisiblePartStart, calendar.VisiblePartEnd).ToString();
				}

				Refresh();
			}
		}

		public controlNavigation()
		{
			InitializeComponent();

			SetStyle(ControlStyles.ResizeRedraw, true);

			// Removed again in Dispose so the shared instance no longer holds this control.
			CultureChanger.Instance.CultureChanged += cultureChanger_CultureChanged;

			if (!UIUtils.DesignMode)
			{
				buttonPrevious.ImageList = MultiResImageResources.Previous;
				buttonNext.ImageList = MultiResImageResources.Next;

				setFont();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CultureChanger.Instance.CultureChanged -= cultureChanger_CultureChanged;
			}

			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void cultureChanger_CultureChanged(object sender, EventArgs e)
		{
			refreshDateRange();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			int horizontalMargin = ScaleUtils.Scale(this, 5);

            // Centres both buttons vertically and uses the same offset as the left margin of the
            // previous button. The next line overwrites buttonNext.Left.
            buttonNext.Left = buttonPrevious.Top = buttonPrevious.Left = buttonNext.Top = (Height - buttonPrevious.Height) / 2;

            buttonNext.Left = buttonPrevious.Right + horizontalMargin;

			labelRange.Left = buttonNext.Right + horizontalMargin;
			labelRange.Top = (Height - labelRange.Height) / 2;

			// Stretches the label to the right edge, less 20 unscaled pixels.
			labelRange.Size = new Size(Size.Width - labelRange.Location.X - 20, labelRange.Size.Height);

			base.OnLayout(e);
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
                        changingDate = true;

                        // Seven days past the visible start lies inside the shown month, even when
                        // the grid begins with days of the prior month.
                        DateTime currentMonth = calendar.VisiblePartStart.AddDays(7);

                        // The last day plus one is the next month's 1st. For example, a start of
                        // 27 Jan gives 3 Feb, then 28 Feb, then 1 Mar.
                        DateTime nextMonth = new DateTime(currentMonth.Year, currentMonth.Month, DateTime.DaysInMonth(currentMonth.Year, currentMonth.Month)).AddDays(1);

                        calendar.SelectedDate = nextMonth;

                        calendar.MonthView.UpdateMonthStartDateAsFullMonth(true, true);
                        
						changingDate = false;

						// Runs once, after the flag is cleared, against the realigned view.
						refreshDateRange();
						break;	
				}
			}
		}

		private void buttonPrevious_Click(object sender, System.EventArgs e)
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
                        changingDate = true;

                        DateTime currentMonth = calendar.VisiblePartStart.AddDays(7);

                        // One day before this month's 1st lands in the prior month, and the next
                        // line snaps it to its 1st. For example, 3 Feb gives 31 Jan, which becomes
                        // 1 Jan.
                        DateTime previousMonth = new DateTime(currentMonth.Year, currentMonth.Month, 1).AddDays(-1);

                        currentMonth = new DateTime(previousMonth.Year, previousMonth.Month, 1);

                        calendar.SelectedDate = currentMonth;

						calendar.MonthView.UpdateMonthStartDateAsFullMonth(true, false);
						
						changingDate = false;

						refreshDateRange();
						break;
				}
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Dialog keys go to the calendar rather than moving focus, so a calendar must be
			// attached before any key arrives.
			return calendar.ProcessDialogKeyExternal(keyData);
		}

		private void controlNavigation_KeyDown(object sender, KeyEventArgs e)
		{
			calendar.ProcessKeyDown(sender, e);
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);

			// Rebuilds the label font after scaling so it keeps a 14-point size matched to the new
			// scale.
			setFont();
		}

		void setFont()
		{
			labelRange.Font = ScaleUtils.ScaleFont(this, FontCache.CreateFont(Font.FontFamily.Name, 14));
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlNavigation));
            this.labelRange = new System.Windows.Forms.Label();
            this.buttonNext = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.buttonPrevious = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.SuspendLayout();
            //
            // labelRange
            //
            this.labelRange.AutoEllipsis = true;
            resources.ApplyResources(this.labelRange, "labelRange");
            this.labelRange.Name = "labelRange";
            this.labelRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // buttonNext
            //
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            this.buttonNext.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlNavigation_KeyDown);
            //
            // buttonPrevious
            //
            resources.ApplyResources(this.buttonPrevious, "buttonPrevious");
            this.buttonPrevious.Image = null;
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
            this.buttonPrevious.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlNavigation_KeyDown);
            //
            // controlNavigation
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelRange);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonPrevious);
            this.DoubleBuffered = true;
            this.Name = "controlNavigation";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlNavigation_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
