using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.UI;
using RenriVel.UI.Controls.Calendar;
using RenriVel.Mail;
using RenriVel.UI.DataObjects;


namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Month picker that lays out as many months as fit in a grid, marks today and the main
	/// calendar's shown days, and drives that calendar on click, wheel, arrows and drag-drop.
	/// </summary>
	public class ControlDateSelector : UserControl
	{
		/// <summary>
		/// Delegate callback for when a new date is selected.
		/// </summary>
		/// <param name="newdate">Selected date.</param>
		public delegate void CallbackDateChanged(DateTime newdate);

		/// <summary>
		/// Occurs when date is selected.
		/// </summary>
		public event CallbackDateChanged DateChanged;

		/// <summary>
		/// Occurs when a date in the client area is clicked.
		/// </summary>
		public event EventHandler ClickedClientArea;

		/// <summary>
		/// Pixel metrics. calculateDimensions fills the day sizes and week-number width, OnLayout
		/// fills the month heights, and OnSizeChanged reads all of them to size the grid.
		/// </summary>
		int dayWidth;
		int dayHeight;
		int monthWidth;
		int monthHeaderHeight;
		int monthheight;
		int weekNumberWidth;

		Font fontMonth,fontDays,fontDaysToday,fontDaysCaption,fontWeekNumbers;
		Pen penLine;

		int leftPadding;

		/// <summary>
		/// Grid size from OnSizeChanged, each at least 1. Their product is VisibleMonths.
		/// </summary>
		int countHorizontal;
		int countVertical;
		/// <summary>
		/// Leftover wheel delta smaller than one 120-unit notch, kept between wheel events.
		/// </summary>
		private int ScrollDelta = 0;

		int fontDaysCaptionHeight;
		/// <summary>
		/// Set while a click in this control changes the calendar's date, so the resulting
		/// SelectedDateChanged does not scroll the months.
		/// </summary>
		bool changingDateExplicitly;

		private IContainer components;
		private ControlToolStripButton controlButtonLeft;
		private ControlToolStripButton controlButtonRight;

		controlCalendar calendar;
		/// <summary>
		/// Assigning subscribes to both calendar events and syncs at once. Assigning twice
		/// subscribes twice.
		/// </summary>
		public controlCalendar Calendar
		{
			set
			{
				this.calendar = value;
				this.calendar.SelectedDateChanged += calendar_SelectedDateChanged;
				this.calendar.ShowWorkDaysChanged += calendar_SelectedDateChanged;
				// Initial sync so the months and selection match the calendar straight away.
				this.calendar_SelectedDateChanged(null, null);
			}
		}

		private DateTime startMonthDate;
		private DateTime selectedStartDate;
		private DateTime selectedEndDate;


		void calendar_SelectedDateChanged(object sender, EventArgs e)
		{
			// Asynchronousaly started and not initialized calendar...
			if (calendar.VisiblePartStart == DateTime.MinValue)
				return;

			if (!(changingDateExplicitly))
			{
				// Scrolls only when the calendar's range is not already fully inside the shown
				// months. Otherwise the user's scroll position is kept.
				if (VisibleStartDate > calendar.VisiblePartStart || VisibleEndDate < calendar.VisiblePartEnd)
				{
					// Defaults to the start month if no month wins the overlap count below.
					DateTime bestMonth = new DateTime(calendar.VisiblePartStart.Year, calendar.VisiblePartStart.Month, 1);
					int bestDaysCount = 0;

					// Picks the month with the most days inside the calendar's visible range. The
					// year < 9998 bound stops AddMonths from running past DateTime.MaxValue.
					for (DateTime date = new DateTime(
						calendar.VisiblePartStart.Year, calendar.VisiblePartStart.Month, 1); date <= calendar.VisiblePartEnd && date.Year < 9998;
						date = date.AddMonths(1))
					{
						var monthEnd = date.AddMonths(1).AddDays(-1);
						// Overlap is the clipped end minus the clipped start, in whole days. A
						// month with only one visible day counts 0 and never beats the default.
						var daysCount = (int) ((monthEnd < calendar.VisiblePartEnd ? monthEnd : calendar.VisiblePartEnd) -
						              (date < calendar.VisiblePartStart
						               	? calendar.VisiblePartStart
						               	: date)).TotalDays;

						if (daysCount > bestDaysCount)
						{
							bestDaysCount = daysCount;
							bestMonth = date;
						}
					}
					// Centres the best month in the grid. With 3 months the offset is -1, so it
					// sits in the middle. With 4 months, -3/2 truncates to -1, so it lands second.
					this.startMonthDate = DateTimeUtils.AddMonthsSafe(bestMonth, -1*(VisibleMonths - 1)/2);
				}
			}

			SetSelectedStartAndEnd(calendar.VisiblePartStart, calendar.VisiblePartEnd);
		}

		/// <summary>
		/// Exact visible start date (might be before the StartMonthDate because of the calendars
		/// visible date range).
		/// </summary>
		public DateTime VisibleStartDate
		{
			get { return this.startMonthDate; }
		}

		/// <summary>
		/// Exact visible end date (might be before the StartMonthDate because of the calendars
		/// visible date range).
		/// </summary>
		public DateTime VisibleEndDate
		{
			get
			{
				try
				{
					// Exclusive end: the first day after the last shown month. Falls back to
					// MaxValue when the addition would overflow.
					return this.startMonthDate.AddMonths(VisibleMonths);
				}
				catch (ArgumentOutOfRangeException)
				{
					return DateTime.MaxValue;
				}
			}
		}

		/// <summary>
		/// Gets or sets the start date of first visible month.
		/// </summary>
		/// <value>The start month date.</value>
		public DateTime StartMonthDate
		{
			get { return startMonthDate; }
			set
			{
				// Snaps to day 1 of the month while keeping the time of day. Refresh repaints at
				// once.
				startMonthDate = value - new TimeSpan(value.Day - 1, 0, 0, 0);
				Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the selected start date.
		/// </summary>
		/// <value>The selected start date.</value>
		public DateTime SelectedStartDate
		{
			get { return selectedStartDate; }
			set
			{
				// Time of day is dropped so the day-by-day comparisons in drawOneMonth match whole
				// dates.
				selectedStartDate = value.Date;

				// For drawing selection
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the selected end date.
		/// </summary>
		/// <value>The selected end date.</value>
		public DateTime SelectedEndDate
		{
			get { return selectedEndDate; }
			set
			{
				selectedEndDate = value.Date;

				// For drawing selection
				Invalidate();
			}
		}

		/// <summary>
		/// Gets the visible month count.
		/// </summary>
		/// <value>The visible months.</value>
		protected int VisibleMonths
		{
			// Both factors are at least 1 after the first size change, so this is at least 1 from
			// then on.
			get { return countHorizontal*countVertical; }
		}

		private int HORIZONTALSPACING
		{
			get { return ScaleUtils.Scale(this, 20); }
		}

		private int VERTICALSPACING
		{
			get { return ScaleUtils.Scale(this, 10); }
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ControlDateSelector()
		{
			//
			// VS.NET Generated
			//
			InitializeComponent();

			SetStyle(ControlStyles.Selectable, true);
			DoubleBuffered = true;

			// Starts on day 1 of the current month, with the current time of day.
			startMonthDate = DateTime.Now - new TimeSpan(DateTime.Now.Day - 1, 0, 0, 0);

			setFonts();

			penLine = new Pen(Color.FromArgb(171, 168, 162));

			// Placeholder selection, replaced once Calendar is assigned.
			SelectedStartDate = new DateTime(2007, 3, 19);
			SelectedEndDate = new DateTime(2007, 3, 25);

			if (!UIUtils.DesignMode)
			{
				controlButtonRight.ImageList = MultiResImageResources.Next;
				controlButtonLeft.ImageList = MultiResImageResources.Previous;
			}

			// Needs the fonts from setFonts, so it must run after it.
			calculateDimensions();
		}

		/// <summary>
		/// Scales the control.
		/// </summary>
		/// <param name="factor">The factor.</param>
		/// <param name="specified">The specified.</param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);

			// Fonts are rebuilt before the dimensions, because calculateDimensions measures with
			// fontDays and fontWeekNumbers.
			setFonts();
			calculateDimensions();
		}

		/// <summary>
		/// Sets the fonts.
		/// </summary>
		void setFonts()
		{
			fontMonth = ScaleUtils.ScaleFont(this, FontCache.CreateFont(Font.FontFamily, 9, FontStyle.Regular));
			fontDays = ScaleUtils.ScaleFont(this, FontCache.CreateFont(Font.FontFamily, 8, FontStyle.Regular));
			fontDaysCaption = ScaleUtils.ScaleFont(this, FontCache.TryCreateSemiboldFont(Font.FontFamily.Name, 8));
			fontDaysToday = ScaleUtils.ScaleFont(this, FontCache.CreateFont(Font.FontFamily, 8, FontStyle.Bold));
			fontWeekNumbers = ScaleUtils.ScaleFont(this, FontCache.CreateFont(Font.FontFamily, 7, FontStyle.Regular));
			fontDaysCaptionHeight = fontDaysCaption.Height;
		}

		/// <summary>
		/// OnPaint
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			for (int vertical = 0; vertical < countVertical; vertical++)
				for (int horizontal = 0; horizontal < countHorizontal; horizontal++)
				{
					DateTime monthStartDate;

					try
					{
						// Month index runs row by row. A month past DateTime.MaxValue ends that
						// row without drawing.
						monthStartDate = startMonthDate.AddMonths(vertical * countHorizontal + horizontal);
					}
					catch (ArgumentOutOfRangeException)
					{
						break;
					}

					drawOneMonth(e.Graphics, horizontal, vertical, monthStartDate);
				}
		}
		/// <summary>
		/// Draws one month.
		/// </summary>
		private void drawOneMonth(Graphics g, int xPos, int yPos, DateTime monthstart)
		{
			// Week numbers widen each month block. The same setting is read in layout and
			// hit-testing, so all three must agree.
			bool showWeekNumbers = RenriVel.Program.Settings.GetValue<bool>("ShowWeekNumbers", false);
			// Each block is monthWidth plus spacing plus the optional week-number column.
			int x = leftPadding + xPos * (monthWidth + HORIZONTALSPACING + (showWeekNumbers ? weekNumberWidth : 0));
			int y = Padding.Top + yPos * (monthheight + VERTICALSPACING);

			if (null == calendar)
				return;

			string monthName = DateTimeUtils.ToSafeString(monthstart, "MMMM");
			// Capitalizes the first letter, since some cultures give month names in lower case.
			monthName = monthName.Substring(0, 1).ToUpper() + monthName.Substring(1);
			monthName = monthName + " " + monthstart.Year;

			TextRendererEx.DrawText(
				g,
				monthName,
				fontMonth,
				new Rectangle(
					x + controlButtonLeft.Width,
					y,
					monthWidth - (controlButtonLeft.Width + controlButtonRight.Width) + (showWeekNumbers ? weekNumberWidth : 0),
					controlButtonLeft.Height),
				ThemeManager.Instance.ActiveTheme.DateSelectorForeground,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

			// get first day of month
			DateTime currday = monthstart;
			DayOfWeek firstDayOfWeek = calendar.WeekFirstDayOfWeek;

			// Steps back to the start of the week containing day 1, so the grid's first row may
			// begin in the previous month.
			while (currday.DayOfWeek != firstDayOfWeek)
				currday = currday.AddDays(-1);

			if (showWeekNumbers)
			{
				// Day cells start to the right of the week-number column.
				x += weekNumberWidth;
			}

			// Rows actually used by this month, which can be fewer than the 6 rows of space
			// reserved in OnLayout.
			int monthRowCount = Utils.GetMonthRowCount(monthstart, calendar.WeekFirstDayOfWeek);

			int monthbottom = y + monthHeaderHeight;
			g.DrawLine(penLine, x, monthbottom, x + monthWidth - 1, monthbottom);

			if (showWeekNumbers)
			{
				// draw week numbers

				g.DrawLine(penLine, x - 1, monthbottom, x - 1, monthbottom + dayHeight * monthRowCount);

				Color textColor = ThemeManager.Instance.ActiveTheme.DateSelectorForeground;

				for (int i = 0; i < monthRowCount; i++)
				{
					// Each row's number comes from its first day, seven days apart.
					int weekNumber = Utils.GetWeekNumber(currday.AddDays(i * 7), calendar.WeekFirstDayOfWeek);
					Rectangle numberRect =
						new Rectangle(x - dayWidth - 2, y + monthHeaderHeight + i * dayHeight + 1, dayWidth, dayHeight);

					TextRendererEx.DrawText(g, weekNumber.ToString(), fontWeekNumbers, numberRect, textColor,
					                        TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
				}
			}

			DateTime today = DateTime.Now.Date;

			#region "Draw day header"
			// ShortestDayNames is indexed Sunday = 0, which matches the DayOfWeek cast below,
			// whatever the first day of the week is.
			string[] dayHeaderNames = DateTimeUtils.CurrentDateTimeFormat.ShortestDayNames;

			for (int day = 0; day < 7; day++)
			{
				// get day of the week, counting from first day of the week
				int dayOfWeek = (int) currday.AddDays(day).DayOfWeek;

				TextRendererEx.DrawText(g, dayHeaderNames[dayOfWeek], fontDaysCaption,
				                  new Rectangle(x + day*dayWidth,
				                                y + controlButtonLeft.Height + 5,
				                                dayWidth, fontDaysCaptionHeight),
				                              	ThemeManager.Instance.ActiveTheme.DateSelectorForeground,
				                  TextFormatFlags.HorizontalCenter | TextFormatFlags.Top |
				                  TextFormatFlags.NoPadding);
			}
			#endregion

			#region "Draw week selection"
			// draw selections
			Brush selectionFocusedStartBrush = null;
			Brush selectionFocusedEndBrush = null;

			// A solid brush is built only when a theme's start and end colours are equal. A null
			// brush below means a gradient is drawn for each run instead.
			if (ThemeManager.Instance.ActiveTheme.DateSelectorSelectionBackgroundStart ==
			    ThemeManager.Instance.ActiveTheme.DateSelectorSelectionBackgroundEnd)
			{
				selectionFocusedStartBrush = new SolidBrush(
					ThemeManager.Instance.ActiveTheme.DateSelectorSelectionBackgroundStart);
			}

			if (ThemeManager.Instance.ActiveTheme.DateSelectorSelectionInactiveBackgroundStart ==
			    ThemeManager.Instance.ActiveTheme.DateSelectorSelectionInactiveBackgroundEnd)
			{
				selectionFocusedEndBrush =
					new SolidBrush(ThemeManager.Instance.ActiveTheme.DateSelectorSelectionInactiveBackgroundStart);
			}

			Pen penSelectionBorder = new Pen(Focused
			                              	? ThemeManager.Instance.ActiveTheme.DateSelectorSelectionBorder
			                              	: ThemeManager.Instance.ActiveTheme.DateSelectorSelectionInactiveBorder);

			// Selections are drawn before the day numbers, so the numbers appear on top.
			for (int week = 0; week < monthRowCount; week++)
			{
				// Draw selection markers
				int startpoint = -1;
				int endpoint = -1;

				for (int i = 0; i < 7; i++)
				{
					DateTime dateAux;

					try
					{
						dateAux = currday.AddDays(week*7 + i);
					}
					catch (ArgumentOutOfRangeException)
					{
						break;
					}

					bool isSelected = false;

					// In month view the selection is the stored start-end range. In other views it
					// is the calendar's set of visible days, which can have gaps.
					if (calendar.ActualViewType == controlCalendar.ViewType.Month)
					{
						// Selected marks
						if (dateAux >= selectedStartDate && dateAux <= selectedEndDate)
							isSelected = true;
					}
					else
					{
						if (calendar.VisibleDays.Contains(dateAux))
							isSelected = true;
					}

					if (isSelected)
					{
						if (-1 == startpoint)
							startpoint = i;

						endpoint = i;
					}

					// Closes a run of selected days at the first unselected day or at the week's
					// end, so one rectangle covers each contiguous run within a row.
					if (!isSelected || i == 6)
					{
						// End of WEEK
						if (startpoint >= 0)
						{
							Rectangle rectSelection = new Rectangle(
								x + startpoint*dayWidth,
								y + monthHeaderHeight + week*dayHeight,
								dayWidth*(endpoint - startpoint + 1), dayHeight);

							Brush selectionStartBrush = Focused
							                            	? selectionFocusedStartBrush
							                            	: selectionFocusedEndBrush;

							if (null != selectionStartBrush)
							{
								// Uniform selection, no gradient
								if (ThemeManager.Instance.ActiveTheme.UseRoundedCornersForDateSelector)
								{
									new ExtendedGraphics(g).FillRoundRectangle(
										selectionStartBrush, rectSelection.X, rectSelection.Y, rectSelection.Width,
										rectSelection.Height, 2);
								}
								else
								{
									g.FillRectangle(selectionStartBrush, rectSelection);
								}
							}
							else
							{
								using (Brush selectionBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
									rectSelection,
									Focused
										? ThemeManager.Instance.ActiveTheme.DateSelectorSelectionBackgroundStart
										: ThemeManager.Instance.ActiveTheme.DateSelectorSelectionInactiveBackgroundStart,
									Focused
										? ThemeManager.Instance.ActiveTheme.DateSelectorSelectionBackgroundEnd
										: ThemeManager.Instance.ActiveTheme.DateSelectorSelectionInactiveBackgroundEnd,
									System.Drawing.Drawing2D.LinearGradientMode.Vertical))
								{
									if (ThemeManager.Instance.ActiveTheme.UseRoundedCornersForDateSelector)
									{
										new ExtendedGraphics(g).FillRoundRectangle(
											selectionBrush, rectSelection.X, rectSelection.Y, rectSelection.Width,
											rectSelection.Height, 2);
									}
									else
									{
										g.FillRectangle(selectionBrush, rectSelection);
									}
								}
							}

							if (ThemeManager.Instance.ActiveTheme.UseRoundedCornersForDateSelector)
							{
								new ExtendedGraphics(g).DrawRoundRectangle(
									penSelectionBorder, rectSelection.X, rectSelection.Y, rectSelection.Width,
									rectSelection.Height, 2);
							}
							else
							{
								g.DrawRectangle(
									penSelectionBorder,
									rectSelection);
							}
							// Reset so a later run in the same row starts a new rectangle.
							startpoint = endpoint = -1;
						}
					}
				}

				// draw dates
				for (int i = 0; i < 7; i++)
				{
					DateTime currentDate;

					try
					{
						currentDate = currday.AddDays(week*7 + i);
					}
					catch (ArgumentOutOfRangeException)
					{
						break;
					}

					// Draw the rectangle of todays date
					Rectangle rect = new Rectangle(x + i * dayWidth, y + monthHeaderHeight + week * dayHeight, dayWidth, dayHeight);
					// Today gets a border, drawn one pixel shorter so it stays within the cell.
					if (currentDate == today)
					{
						using (Pen pen = new Pen(ThemeManager.Instance.ActiveTheme.DateSelectorSelectionBorder))
						{
							if (ThemeManager.Instance.ActiveTheme.UseRoundedCornersForDateSelector)
							{
								ExtendedGraphics gx = new ExtendedGraphics(g);
								gx.DrawRoundRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height - 1, 2);
							}
							else
							{
								g.DrawRectangle(pen, new Rectangle(rect.X, rect.Y, rect.Width, rect.Height - 1));
							}
						}
					}

					Color foreground;
					// Days of the previous and next months that fill the first and last rows are
					// greyed.
					if (currentDate.Month == monthstart.Month)
						foreground = ThemeManager.Instance.ActiveTheme.DateSelectorForeground;
					else
						foreground = ThemeManager.Instance.ActiveTheme.DateSelectorInactiveForeground;

					Font fontDraw = currentDate == today ? fontDaysToday : fontDays;

					TextRendererEx.DrawText(g, currentDate.Day.ToString(), fontDraw, rect, foreground, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
				}
			}
			#endregion

			if (null != selectionFocusedStartBrush)
				selectionFocusedStartBrush.Dispose();

			if (null != selectionFocusedEndBrush)
				selectionFocusedEndBrush.Dispose();

			penSelectionBorder.Dispose();
		}

		/// <summary>
		/// Recalculates the right arrow location.
		/// </summary>
		public void RecalculateRightArrowLocation()
		{
			bool show_week_numbers = RenriVel.Program.Settings.GetValue<bool>("ShowWeekNumbers", false);
			// Right-aligns the right arrow with the last month column, so it must run after
			// countHorizontal and leftPadding are set.
			controlButtonRight.Location = new Point(leftPadding + countHorizontal * (monthWidth + HORIZONTALSPACING) - HORIZONTALSPACING - controlButtonRight.Width - 1 + (show_week_numbers ? countHorizontal * this.weekNumberWidth : 0), Padding.Top);
		}

		/// <summary>
		/// OnSizeChanged
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

		    if (UIUtils.DesignMode)
		        return;

			bool show_week_numbers = RenriVel.Program.Settings.GetValue<bool>("ShowWeekNumbers", false);
			// Spacing is added to the width because the last column has no trailing gap. For
			// example, width 350, padding 0, month 154, spacing 20: (350+20)/174 = 2 columns.
			countHorizontal = Math.Max((ClientSize.Width + HORIZONTALSPACING - Padding.Horizontal) / (monthWidth + HORIZONTALSPACING + (show_week_numbers ? weekNumberWidth : 0)), 1);
			// Only the top padding is subtracted, the same as in
			// GetPreferredSizeForMultipleCalendars.
			countVertical = Math.Max((ClientSize.Height + VERTICALSPACING - Padding.Top) / (monthheight + VERTICALSPACING), 1);

			// Splits the leftover width evenly, so the grid is centred. Never negative.
			leftPadding = Math.Max((ClientSize.Width - (countHorizontal*(monthWidth + HORIZONTALSPACING + (show_week_numbers ? weekNumberWidth : 0)) - HORIZONTALSPACING + Padding.Horizontal) )/2, 0) + Padding.Left;

			controlButtonLeft.Location = new Point(leftPadding + 1,Padding.Top);
			RecalculateRightArrowLocation();

			Invalidate();
		}

		/// <summary>
		/// Handles the MouseDown event of the ControlDateSelector control.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// handle clicks on date numbers
			DateTime datetimeclicked;

			if (null != calendar && e.Button == MouseButtons.Left &&
				getDateByClick(e.X, e.Y, out datetimeclicked))
			{
				// An exact match, so Ctrl+Shift falls through to a plain click. In month view,
				// Ctrl-click opens day view on that date. Otherwise it toggles the date in the
				// shown set.
				if (ModifierKeys == Keys.Control)
				{
					if (calendar.ActualViewType == controlCalendar.ViewType.Month)
					{
						calendar.BeginUpdate();
						calendar.SelectedDate = datetimeclicked;
						calendar.ActualViewType = controlCalendar.ViewType.Day;
						calendar.EndUpdate();
					}
					else if (calendar.ActualViewType != controlCalendar.ViewType.Month)
					{
						calendar.ToggleVisibleDay(datetimeclicked);
						Invalidate();
					}
				}
				else if (ModifierKeys == Keys.Shift)
				{
					// Shift-click grows the visible span from its nearer end out to the clicked
					// date.
					if (calendar.ActualViewType != controlCalendar.ViewType.Month)
					{
						// Get range and set new range
						DateTime startDate = DateTime.MaxValue;
						DateTime endDate = DateTime.MinValue;

						foreach (DateTime date in calendar.VisibleDays)
						{
							if (date < startDate)
								startDate = date;
							if (date > endDate)
								endDate = date;
						}

						if (datetimeclicked < startDate)
							calendar.SetVisibleDaysRange(datetimeclicked, endDate);
						else
							calendar.SetVisibleDaysRange(startDate, datetimeclicked);

						Invalidate();
					}
				}
				else
				{
					// Guards the calendar's SelectedDateChanged handler from re-centring the
					// months during this assignment.
					this.changingDateExplicitly = true;

					calendar.SelectedDate = datetimeclicked;
					this.changingDateExplicitly = false;

					if (DateChanged != null)
						DateChanged(datetimeclicked);
				}

				if (ClickedClientArea != null)
					ClickedClientArea(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires the Paint event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			Invalidate();
			base.OnGotFocus(e);
		}

		/// <summary>
		/// Fires the Paint event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			Invalidate();
			base.OnLostFocus(e);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.UserControl.Layout"></see> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.LayoutEventArgs"></see> that contains the event data.</param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);

			monthHeaderHeight = controlButtonLeft.Height + fontDaysCaptionHeight + ScaleUtils.Scale(this, 10);
			// Six rows are always reserved, so every month block has the same height however many
			// rows it uses.
			monthheight = 6 * dayHeight + monthHeaderHeight;
		}

		/// <summary>
		/// Retrieves the size of a rectangular area into which a control can be fitted.
		/// </summary>
		/// <param name="proposedSize">The custom-sized area for a control.</param>
		/// <returns>
		/// An ordered pair of type <see cref="T:System.Drawing.Size"></see> representing the width and height of a rectangle.
		/// </returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// Height of exactly one month row.
			int vertItemSize = monthheight + VERTICALSPACING;

			return new Size(proposedSize.Width, vertItemSize + Padding.Vertical);
		}

		/// <summary>
		/// Retrieves the size of a rectangular area into which a control can be fitted. If the
		/// desired area is available the control will use a smaller height than otherwise.
		/// 
		/// This is used when multiple date selectors are stored on a container and we would like
		/// the date selectors to mimic 'shrinking' in the height-axis only (like in Outlook 2007).
		/// </summary>
		/// <param name="proposedSize">The custom-sized area for a control.</param>
		/// <returns>
		/// An ordered pair of type <see cref="T:System.Drawing.Size"></see> representing the width and height of a rectangle.
		/// </returns>
		public Size GetPreferredSizeForMultipleCalendars(Size proposedSize)
		{
			int vertItemSize = monthheight + VERTICALSPACING;
			// Number of whole month rows that fit, at least 1.
			int vertCount = (proposedSize.Height - Padding.Top)/vertItemSize;

			return new Size(proposedSize.Width, Math.Max(1, vertCount) * vertItemSize + Padding.Vertical);
		}

		/// <summary>
		/// Calculates the dimensions.
		/// </summary>
		void calculateDimensions()
		{
			using (Graphics g = CreateGraphics())
			{
				// Cells are at least as big as a two-digit day number drawn in the current font.
				Size textsize = TextRenderer.MeasureText(g, "22", fontDays);
				dayWidth = Math.Max(ScaleUtils.Scale(this, 22), textsize.Width);
				dayHeight = Math.Max(ScaleUtils.Scale(this, 16), textsize.Height);

				textsize = TextRenderer.MeasureText(g, "22", fontWeekNumbers);
				// Unlike the day sizes, this 16-pixel minimum is not scaled.
				weekNumberWidth = Math.Max(16, textsize.Width);
			}

			monthWidth = 7 * dayWidth;
		}

		/// <summary>
		/// Calculated the date that was clicked on.
		/// </summary>
		/// <param name="x">x-coordinate of the mouse.</param>
		/// <param name="y">y-coordinate of the mouse.</param>
		/// <param name="datetimeclicked">date that was clicked.</param>
		/// <returns>True if cliked date can be parsed. False otherwise.</returns>
		private bool getDateByClick(int x, int y, out DateTime datetimeclicked)
		{
			// Hit test: maps a client point to a date. It returns false in gaps, headers, unused
			// rows, the week-number column, or on date overflow.
			datetimeclicked = DateTime.MinValue;

			int horizBlock, vertBlock;

			int leftSizeOfMonth = RenriVel.Program.Settings.GetValue<bool>("ShowWeekNumbers", false) ? weekNumberWidth : 0;
			int monthBlockWidth = monthWidth + HORIZONTALSPACING + leftSizeOfMonth;

			// is in bounds of months?
			if (x < leftPadding + leftSizeOfMonth)
				return false;

			x -= leftPadding + leftSizeOfMonth;

			// Which month column the point falls in. The remainder is the x offset inside that
			// block, and anything from monthWidth on is the gap.
			horizBlock = x / monthBlockWidth;
			int remainingWidth = x - horizBlock*monthBlockWidth;

			if (remainingWidth >= monthWidth)
				return false; // clicked in horizontal margin area

			if (horizBlock >= countHorizontal)
				return false;

			if (y < Padding.Top)
				return false;

			y -= Padding.Top;

			vertBlock = y / (monthheight + VERTICALSPACING);
			int remainingHeight = y - vertBlock*(monthheight + VERTICALSPACING);

			if (remainingHeight >= monthheight)
				return false;

			if (vertBlock >= countVertical)
				return false;

			// get in month coordinates
			remainingHeight -= monthHeaderHeight;

			if (remainingHeight < 0)
				return false;  // in month header area

			// calculate day number and date
			int monthnumber = vertBlock*(countHorizontal) + horizBlock;
			// Row times 7 plus column, counted from the grid's first cell. For example, row 2,
			// column 3 gives 17.
			int daynumber = (remainingHeight/dayHeight)*7 + (remainingWidth/dayWidth);

			// calculate exact date
			try
			{
				// calculate number of rows in current month row

				DayOfWeek firstDayOfWeek = calendar.WeekFirstDayOfWeek;
				DateTime monthstart = startMonthDate.AddMonths(monthnumber);
				int monthRowCount = Utils.GetMonthRowCount(monthstart, calendar.WeekFirstDayOfWeek);

				// Rejects the empty rows below a month that uses fewer than six rows.
				if (remainingHeight >= monthRowCount *dayHeight)
					return false;

				DateTime currday = monthstart;
				while (currday.DayOfWeek != firstDayOfWeek)
					currday = currday.AddDays(-1);
				datetimeclicked = currday.AddDays(daynumber);
			}
			catch (ArgumentOutOfRangeException)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Left button click.
		/// </summary>
		private void controlButtonLeft_Click(object sender, EventArgs e)
		{
			try
			{
				StartMonthDate = StartMonthDate.AddMonths(-1);
			}
			catch (ArgumentOutOfRangeException)
			{
			}
		}

		/// <summary>
		/// Right button clicked.
		/// </summary>
		private void controlButtonRight_Click(object sender, EventArgs e)
		{
			try
			{
				StartMonthDate = StartMonthDate.AddMonths(1);
			}
			catch (ArgumentOutOfRangeException)
			{
			}
		}

		/// <summary>
		/// Sets start and end of selected dates
		/// </summary>
		/// <param name="start">selection start</param>
		/// <param name="end">selection end</param>
		public void SetSelectedStartAndEnd(DateTime start, DateTime end)
		{
			this.selectedStartDate = start;
			this.selectedEndDate = end;

			// For drawing selection
			Invalidate();
		}

		/// <summary>
		/// Handles the mouse wheel to scroll calendars range.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			ScrollDelta += e.Delta;
			// Accumulates partial notches, and a notch up moves to earlier months. The remainder
			// keeps its sign, so small deltas in opposite directions cancel out.
			int delta = -ScrollDelta/120;
			ScrollDelta = ScrollDelta%120;


			try
			{
				StartMonthDate = StartMonthDate.AddMonths(delta);
			}
			catch (ArgumentOutOfRangeException)
			{
			}
		}

		/// <summary>
		/// Handles the DragEnter event of the ControlDateSelector control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
		private void ControlDateSelector_DragEnter(object sender, DragEventArgs e)
		{
			if (ScheduleDataObject.IsScheduleDataObject(e.Data))
			{
				// KeyState bit 8 is the Ctrl key. Ctrl-drag copies and a plain drag moves.
				e.Effect = ((e.KeyState & 8) != 0) ? DragDropEffects.Copy : DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Handles the DragDrop event of the ControlDateSelector control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
		private void ControlDateSelector_DragDrop(object sender, DragEventArgs e)
		{
			DateTime datetimeclicked;
			Point p = PointToClient(new Point(e.X, e.Y));

			if (getDateByClick(p.X, p.Y, out datetimeclicked))
			{
				// clicked on a valid date
				try
				{
					BaseDataObject dataObject = e.Data as BaseDataObject;

					if (null != dataObject && ScheduleDataObject.IsScheduleDataObject(dataObject))
					{
						// we contain schedule objects, handle this
						DateTime firstStart = DateTime.MinValue;
						foreach (IScheduleObject scheduleObject in ScheduleDataObject.GetScheduleObjects(dataObject))
						{
							if (firstStart == DateTime.MinValue)
								firstStart = scheduleObject.StartLocal;

							// Each item keeps its offset in days from the first item, so a group
							// keeps its relative spacing on the drop date.
							TimeSpan ts = new DateTime(scheduleObject.StartLocal.Year, scheduleObject.StartLocal.Month, scheduleObject.StartLocal.Day) - new DateTime(firstStart.Year, firstStart.Month, firstStart.Day);
							// Duration is kept, so the end time moves together with the start.
							TimeSpan timeOffset = scheduleObject.EndLocal - scheduleObject.StartLocal;

							DateTime newstart = datetimeclicked + ts;

							// Only the date changes. The hour, minute and second of the start time
							// are kept.
							scheduleObject.StartLocal = new DateTime(newstart.Year, newstart.Month, newstart.Day,
																	scheduleObject.StartLocal.Hour,
																	scheduleObject.StartLocal.Minute,
																	scheduleObject.StartLocal.Second,
																	DateTimeKind.Local);
							scheduleObject.EndLocal = scheduleObject.StartLocal + timeOffset;
						}

					}
				}
				catch
				{
				}
			}
		}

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

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlDateSelector));
			this.controlButtonRight = new ControlToolStripButton();
			this.controlButtonLeft = new ControlToolStripButton();
			this.SuspendLayout();
			//
			// controlButtonRight
			//
			resources.ApplyResources(this.controlButtonRight, "controlButtonRight");
			this.controlButtonRight.Name = "controlButtonRight";
			this.controlButtonRight.Style = ButtonDisplayStyle.Image;
			this.controlButtonRight.Click += new EventHandler(this.controlButtonRight_Click);
			//
			// controlButtonLeft
			//
			resources.ApplyResources(this.controlButtonLeft, "controlButtonLeft");
			this.controlButtonLeft.Name = "controlButtonLeft";
			this.controlButtonLeft.Style = ButtonDisplayStyle.Image;
			this.controlButtonLeft.Click += new EventHandler(this.controlButtonLeft_Click);
			//
			// ControlDateSelector
			//
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.controlButtonRight);
			this.Controls.Add(this.controlButtonLeft);
			this.Name = "ControlDateSelector";
			this.DragDrop += new DragEventHandler(this.ControlDateSelector_DragDrop);
			this.DragEnter += new DragEventHandler(this.ControlDateSelector_DragEnter);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
