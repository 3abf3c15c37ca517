/*
 * Draws a grid of small month calendars sized to fit the control, shades the days selected in an
 * assigned controlCalendar and bolds days that have events in the current folder's event view.
 * Clicks, Ctrl/Shift clicks, the arrow buttons, the mouse wheel, drag-drop and UI Automation
 * change either the shown months or the calendar's selection. Changing the start month or the
 * layout's month counts recomputes VisibleStartDate/VisibleEndDate and queues one coalesced
 * rebuild of the event view for that range. OnPaint then derives the set of event days from that
 * view on demand. AssignCalendar must run before anything is drawn or clickable, because drawing,
 * hit testing and the visible range all return early or stay empty while calendar is null.
 */
namespace RenriVel.UI.Controls.Calendar
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Globalization;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Windows.Automation.Provider;
	using System.Windows.Forms;
	using RenriVel.Common.UI;
	using RenriVel.Common.UI.Controls;
	using RenriVel.Common.UI.Controls.ControlToolStrip;
	using RenriVel.Common.UI.Controls.DateTimePicker.Automation;
	using RenriVel.Common.UI.Controls.MonthCalendar;
	using RenriVel.Common.UI.Themes;
	using RenriVel.Common.UI.Themes.MonthCalendarColors;
	using RenriVel.Storage.Application;
	using RenriVel.Storage.Application.Event;
	using RenriVel.Storage.Query;
	using RenriVel.Storage.Schedule.Query;
	using RenriVel.Storage.Views;
	using RenriVel.UI.DataObjects;
	using RenriVel.Utils;
	using static RenriVel.Common.UI.Marshalling;
	
	/// <summary>
	/// Small month calendar used to navigate and select dates of <see cref="controlCalendar"/>.
	/// </summary>
	public class ControlDateSelector : AutomationViewUserControl, IUIDispatcher
	{
		#region Events
		/// <summary>
		/// Raised when the date has been changed.
		/// </summary>
		public event EventHandler<DateTime> DateChanged;

		/// <summary>
		/// Raised from SetSelectedStartAndEnd only when the change did not come from this control's
		/// own click or automation selection.
		/// </summary>
		internal event EventHandler AutomationSelectionChanged;

		/// <summary>
		/// Raised through OnAutomationDateSelected after SelectDateFromAutomation has pushed the
		/// new day into the calendar.
		/// </summary>
		internal event EventHandler<DateTime> AutomationDateSelected;

		/// <summary>
		/// Raised when the client area has been clicked.
		/// </summary>
		public event EventHandler ClickedClientArea;
		#endregion
		
		#region Fields
		/// <summary>
		/// Cell and column sizes come from calculateDimensions; monthHeaderHeight and monthheight
		/// are set in OnLayout.
		/// </summary>
		int dayWidth;
		int dayHeight;
		int monthWidth;
		int monthHeaderHeight;
		/// <summary>
		/// Always six day rows plus the header, so every month slot has the same height even when a
		/// month needs only four or five rows.
		/// </summary>
		int monthheight;
		int weekNumberWidth;
		Font fontMonth;
		Font fontDays;
		Font fontDaysBold;
		Font fontDaysCaption;
		Font fontWeekNumbers;

		/// <summary>
		/// baseFolder is the provider now assigned; oldFolder is the one whose callbacks are
		/// attached, so UpdateFolderQuery knows what to detach.
		/// </summary>
		IViewProvider? baseFolder;
		IViewProvider? oldFolder;
		/// <summary>
		/// A null cachedDatesWithEvents means OnPaint must rebuild it from cachedEvents.
		/// </summary>
		ICollectionView<EventItem>? cachedEvents;
		HashSet<DateTime>? cachedDatesWithEvents;
		/// <summary>
		/// Snapshot of the provider's ViewVersionId taken when the view was built; a differing
		/// value triggers a rebuild.
		/// </summary>
		private object viewVersionId;

		/// <summary>
		/// startMonthDate is kept on the first of a month by the StartMonthDate setter.
		/// </summary>
		DateTime startMonthDate;
		DateTime selectedEndDate;
		DateTime selectedStartDate;
		
		ControlToolStripButton controlButtonLeft;
		ControlToolStripButton controlButtonRight;
		
		/// <summary>
		/// leftPadding centres the block of months horizontally. The two counts are months per row
		/// and per column, at least 1 once OnLayout has run.
		/// </summary>
		int leftPadding;
		int countHorizontal;
		int countVertical;

		/// <summary>
		/// Holds the wheel delta left over below one 120-unit notch between events.
		/// </summary>
		int scrollDelta;
		int fontDaysCaptionHeight;

		// http://support.microsoft.com/default.aspx?scid=KB;en-us;q831358
		// OnDayChanged is called before SelectedDate is updated.
		// ignore in that case
		bool changingDateExplicitly;
		/// <summary>
		/// Both flags together let several refresh requests collapse into one queued
		/// UpdateFolderQuery call.
		/// </summary>
		bool folderQueryPending;
		bool folderQueryFlushScheduled;
		#endregion

		#region Properties
		/// <summary>
		/// Indicates if week numbers must be displayed
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowWeekNumbers
		{
			// In design mode this always reports true; otherwise the value lives in
			// Program.Settings.
			get
			{
				if (UIUtils.DesignMode)
				{
					return true;
				}
				return Program.Settings.ShowWeekNumbers;
			}
			set
			{
				// Only stores the setting; callers must relayout and repaint themselves.
				Program.Settings.ShowWeekNumbers = value;
			}
		}

		/// <summary>
		/// The first visible date
		/// </summary>
		public DateTime VisibleStartDate { get; private set; }

		/// <summary>
		/// The last visible date
		/// </summary>
		public DateTime VisibleEndDate { get; private set; }
		
		/// <summary>
		/// Gets the current month end date.
		/// </summary>
		/// <value>The current month end date.</value>
		public DateTime CurrentMonthEndDate
		{
			// Returns the first day of the month after the last one shown. For example, start
			// month March with two months visible gives May 1. If that would pass the
			// representable range, it returns DateTime.MaxValue.
			get
			{
				try
				{
					return startMonthDate.AddMonths(VisibleMonths);
				}
				catch (ArgumentOutOfRangeException)
				{
					return DateTime.MaxValue;
				}
			}
		}

		/// <summary>
		/// The month currently shown
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime StartMonthDate
		{
			get
			{
				return startMonthDate; 
			}
			set
			{
				// Subtracting Day - 1 days moves the value to the first of its month and keeps the
				// time of day: the 17th at 14:30 becomes the 1st at 14:30.
				startMonthDate = value - new TimeSpan(value.Day - 1, 0, 0, 0); 

				// Recomputes the visible range, which queues an event-view refresh, before the
				// repaint.
				RefreshVisibleStartEnd();
				Invalidate();
			}
		}

		/// <summary>
		/// Gets the selected start date.
		/// </summary>
		/// <value>The selected start date.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime SelectedStartDate
		{
			get { return selectedStartDate; }
		}

		/// <summary>
		/// Gets the selected end date.
		/// </summary>
		/// <value>The selected end date.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime SelectedEndDate
		{
			get { return selectedEndDate; }
		}

		/// <summary>
		/// Number of months shown
		/// </summary>
		protected int VisibleMonths
		{
			get
			{
				// Zero until OnLayout has computed the counts.
				return countHorizontal * countVertical;
			}
		}

		Control ScaleReference
		{
			get
			{
				// Scaling is measured against the parent when there is one, so sizes follow the
				// container's DPI.
				return Parent ?? this;
			}
		}

		int HorizontalSpacing
		{
			get { return ScaleUtils.Scale(ScaleReference, 20); }
		}

		int VerticalSpacing
		{
			get { return ScaleUtils.Scale(ScaleReference, 10); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IViewProvider Folder
		{
			get { return baseFolder; }
			set
			{
				// Reassigning the same provider still rebuilds the view when its ViewVersionId
				// moved on. ViewProvider_ViewVersionIdChanged relies on this.
				if (baseFolder != value || (value != null && !Equals(value.ViewVersionId, viewVersionId)))
				{
					baseFolder = value;
					viewVersionId = value?.ViewVersionId;

					// Runs the query at once, unlike layout and month changes, which go through
					// ScheduleFolderQueryRefresh.
					UpdateFolderQuery();
				}
			}
		}
		#endregion

		#region Construction
		/// <summary>
		/// Create new instance of <see cref="ControlDateSelector"/>.
		/// </summary>
		public ControlDateSelector()
		{
			InitializeComponent();
			controlButtonLeft.ColorStyle = controlButtonRight.ColorStyle = Common.UI.Controls.ControlToolStrip.Colors.ColorStyle.ForeColor;

			// Selectable lets the control take focus; ResizeRedraw repaints on every size change
			// because the layout is centred.
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			// Opens on the current month.
			StartMonthDate = DateTime.Now.Date - new TimeSpan(DateTime.Now.Day - 1, 0, 0, 0);

			// Fonts must exist before calculateDimensions, which measures text with fontDays and
			// fontWeekNumbers.
			setFonts();

			if (!UIUtils.DesignMode)
			{
				controlButtonRight.ImageList = MultiResImageResources.Next;
				controlButtonLeft.ImageList = MultiResImageResources.Previous;
				controlButtonRight.ImageMiddleColor = controlButtonLeft.ImageMiddleColor = Color.FromArgb(105, 107, 108);
			}

			calculateDimensions();
		}

		/// <summary>
		/// Use UIA wrapper for the month view.
		/// </summary>
		protected override IRawElementProviderSimple GetUIAutomationProvider()
		{
			// Exposes the month grid to UI Automation through a provider and model built around
			// this control.
			return new MonthCalendarAutomationProvider(this, new ControlDateSelectorAutomationModel(this));
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Clearing Folder goes through UpdateFolderQuery, which detaches the provider's
				// callbacks and disposes the event view.
				Folder = null;
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private controlCalendar? calendar;
		
		/// <summary>
		/// Assign <see cref="controlCalendar"/> to work with.
		/// </summary>
		/// <param name="calendar">Instance of <see cref="controlCalendar"/>.</param>
		public void AssignCalendar(controlCalendar calendar)
		{
			// Both calendar events share one handler. The direct call copies the current
			// selection, and RefreshVisibleStartEnd fills the range it skipped while calendar was
			// null.
			this.calendar = calendar;
			this.calendar.SelectedDateChanged += calendar_SelectedDateChanged;
			this.calendar.ShowWorkDaysChanged += calendar_SelectedDateChanged;
			calendar_SelectedDateChanged(null, EventArgs.Empty);
			RefreshVisibleStartEnd();
		}
		
		/// <summary>
		/// Filled by ApplyTheme, or lazily by GetColorPalette on first paint if no theme was
		/// applied.
		/// </summary>
		MonthCalendarColorPalette colorPalette;
		bool colorPaletteInitialized;
		bool useRoundedCornersForDateSelector;

		internal void ApplyTheme(IColorTheme theme)
		{
			colorPalette = MonthCalendarColorPalette.CreateDateSelector(theme);
			colorPaletteInitialized = true;
			BackColor = colorPalette.Background;
			useRoundedCornersForDateSelector = theme.UseRoundedCornersForDateSelector;

			foreach (var button in new[] { controlButtonLeft, controlButtonRight} )
			{
				button.ApplyColors(theme.ToolStripColors);
				button.ImageInvertBehavior = ImageInvertBehavior.Always;
				// All button states get the same arrow colour, so hover or press does not recolour
				// the arrows.
				button.ForeColor = button.CheckedForeColor = button.DisabledForeColor = button.PressedForeColor = button.HoverForeColor = colorPalette.Arrow;
			}

			Invalidate();
		}

		internal void UpdateFolderQuery()
		{
			// Clearing the flag makes any already-queued ExecutePendingFolderQuery return without
			// querying again.
			folderQueryPending = false;

			// The range is only both MinValue before RefreshVisibleStartEnd has run, so the view
			// is then created with no interval.
			var interval = VisibleStartDate == DateTime.MinValue && VisibleEndDate == DateTime.MinValue
				? Array.Empty<RenriVel.Schedule.Recurrence.TimeInterval>()
				: [new RenriVel.Schedule.Recurrence.TimeInterval(VisibleStartDate, VisibleEndDate)];

			// Must run before cachedEvents is replaced, because DetachCallbacks also unsubscribes
			// from the old view.
			if (oldFolder != null)
			{
				DetachCallbacks(oldFolder);
			}

			cachedEvents?.Dispose();
			// Forces OnPaint to rebuild the event-day set from the new view.
			cachedDatesWithEvents = null;

			// Recorded even when null, so the next call detaches from whatever is attached now.
			oldFolder = baseFolder;

			if (baseFolder != null)
			{
				// This control is passed as the view's owner, and it implements IUIDispatcher.
				cachedEvents = baseFolder.CreateEventView(this, CancellationToken.None, interval, ScheduleSort.Start, ScheduleSort.Folder, ScheduleSort.End, ScheduleSort.Summary, ScheduleSort.Uid, ScheduleSort.RecurrenceId);
				AttachCallbacks(baseFolder);
				// The repaint is queued so it happens on the UI thread after this call returns.
				Marshalling.SafeBeginInvoke(this, () => Invalidate());
			}
		}

		private void AttachCallbacks(IViewProvider viewProvider)
		{
			viewProvider.ViewVersionIdChanged += ViewProvider_ViewVersionIdChanged;

			if (cachedEvents != null)
			{
				cachedEvents.CollectionChanged += cachedEvents_CollectionChanged;
			}
		}

		private void DetachCallbacks(IViewProvider viewProvider)
		{
			viewProvider.ViewVersionIdChanged -= ViewProvider_ViewVersionIdChanged;

			if (cachedEvents != null)
			{
				cachedEvents.CollectionChanged -= cachedEvents_CollectionChanged;
			}
		}

		/// <summary>
		/// Handles a version change by reassigning the same provider, which the Folder setter
		/// treats as a reason to rebuild.
		/// </summary>
		private void ViewProvider_ViewVersionIdChanged(object? sender, EventArgs e)
		{
			if (!Equals(viewVersionId, baseFolder?.ViewVersionId))
			{
				Folder = baseFolder;
			}
		}

		private void cachedEvents_CollectionChanged(object? sender, RenriVel.Collections.NotifyCollectionChangedEventArgs<EventItem> e)
		{
			// Both the repaint and the cache reset run on the UI thread, so they do not race with
			// OnPaint reading cachedDatesWithEvents.
			Marshalling.SafeBeginInvoke(this, () =>
			{
				// invalidate, because editor may be updated on a background thread.
				Invalidate();
				cachedDatesWithEvents = null;
			});
		}

		/// <summary>
		/// VisibleStartDate is the first grid cell of the start month, which may fall in the
		/// previous month. The end is that date plus VisibleMonths months, extended by the row
		/// count of the month it lands in. For example, with one month visible and a first cell on
		/// the 29th of the prior month, end is the 29th of the shown month; if that month needs
		/// five rows, 34 days are added.
		/// </summary>
		private void RefreshVisibleStartEnd()
		{
			if (calendar is null)
			{
				return;
			}

			VisibleStartDate = new MonthCalendarGrid(startMonthDate, calendar.WeekFirstDayOfWeek, Rectangle.Empty, 6).FirstVisibleDate;
			DateTime end = VisibleStartDate.AddMonths(VisibleMonths);
			int rowCount = CalendarUtils.GetMonthRowCount(end, calendar.WeekFirstDayOfWeek);
			VisibleEndDate = end.AddDays(7 * rowCount - 1);

			ScheduleFolderQueryRefresh();
		}

		/// <summary>
		/// Any number of calls before the queued callback runs lead to a single UpdateFolderQuery.
		/// </summary>
		private void ScheduleFolderQueryRefresh()
		{
			folderQueryPending = true;

			if (!folderQueryFlushScheduled)
			{
				folderQueryFlushScheduled = true;
				Marshalling.SafeBeginInvokeNoCheck(this, ExecutePendingFolderQuery);
			}
		}

		private void ExecutePendingFolderQuery()
		{
			// The scheduled flag is cleared first so that a request made during the query can
			// queue a fresh flush.
			folderQueryFlushScheduled = false;
			if (!folderQueryPending)
			{
				return;
			}

			folderQueryPending = false;
			UpdateFolderQuery();
		}

		/// <summary>
		/// This method is called when control's font should be changed
		/// </summary>
		/// <param name="factor"></param>
		/// <param name="specified"></param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// Fonts and cell sizes derive from ScaleReference, so both are rebuilt after scaling.
			base.ScaleControl(factor, specified);
			setFonts();
			calculateDimensions();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// A new parent can change ScaleReference and with it every scaled size.
			setFonts();
			calculateDimensions();
		}
		
		[MemberNotNull(nameof(fontMonth), nameof(fontDays), nameof(fontDaysCaption), nameof(fontDaysBold), nameof(fontWeekNumbers))]
		void setFonts()
		{
			bool mac = RuntimeInformation.IsOSPlatform(OSPlatform.OSX);

			fontMonth = ScaleUtils.ScaleFont(ScaleReference, FontCache.TryCreateSemiboldFont(Font.FontFamily.Name, 9));
			fontDays = ScaleUtils.ScaleFont(ScaleReference, FontCache.CreateFont(Font.FontFamily, 8));
			// Day-name captions use 7 points on macOS and 8 elsewhere.
			fontDaysCaption = ScaleUtils.ScaleFont(ScaleReference, FontCache.TryCreateSemiboldFont(Font.FontFamily.Name, mac ? 7 : 8));
			fontDaysBold = ScaleUtils.ScaleFont(ScaleReference, FontCache.CreateFont(Font.FontFamily, 8, FontStyle.Bold));
			fontWeekNumbers = ScaleUtils.ScaleFont(ScaleReference, FontCache.CreateFont(Font.FontFamily, 8, FontStyle.Regular));
			// Cached because layout, drawing and automation bounds all use the caption height.
			fontDaysCaptionHeight = fontDaysCaption.Height;
		}

		/// <summary>
		/// This method is called when control must be repainted
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			MonthCalendarColorPalette colors = GetColorPalette();
			e.Graphics.Clear(colors.Background);

			// Each event marks its start day and every day up to, but not including, its end day.
			// An event from day 3 10:00 to day 5 09:00 gives count 2 and marks days 3 and 4. The i
			// = 0 pass re-adds the start, which the set absorbs.
			if (cachedDatesWithEvents == null)
			{
				cachedDatesWithEvents = new HashSet<DateTime>();

				if (cachedEvents != null)
				{
					foreach (EventItem item in cachedEvents)
					{
						DateTime start = item.StartLocal.Date;
						int count = (item.EndLocal.Date - start).Days;

						cachedDatesWithEvents.Add(start);
						for (int i = 0; i < count; i++)
						{
							cachedDatesWithEvents.Add(start.AddDays(i));
						}
					}

				}
			}

			// Months are placed row by row, so slot (x, y) shows startMonthDate plus y *
			// countHorizontal + x months. Past DateTime.MaxValue the remaining slots of a row are
			// left empty.
			for (int pointerY = 0; pointerY < countVertical; pointerY++)
			{
				for (int pointerX = 0; pointerX < countHorizontal; pointerX++)
				{
					DateTime monthstart;
					try
					{
						monthstart = startMonthDate.AddMonths(pointerY * countHorizontal + pointerX);
					}
					catch(ArgumentOutOfRangeException)
					{
						break;
					}
					drawOneMonth(e.Graphics, pointerX, pointerY, monthstart, cachedDatesWithEvents, colors); 
				}
			}
		}

		void drawOneMonth(Graphics g, int xPos, int yPos, DateTime monthstart, HashSet<DateTime> currentDates, MonthCalendarColorPalette colors)
		{
			if (calendar is null)
			{
				return;
			}

			var showWeekNumbers = ShowWeekNumbers;
			// The caption spans the week-number column too, so baseXPoint is moved past that
			// column only after the caption is drawn.
			int baseXPoint = leftPadding + xPos * (monthWidth + HorizontalSpacing + (showWeekNumbers ? weekNumberWidth : 0));
			int baseYPoint = Padding.Top + yPos * (monthheight + VerticalSpacing);
			var scaleFactor = ScaleUtils.GetScaleFactor(Parent);
			var offset = ScaleUtils.Scale(scaleFactor, 1);

			string caption = DateTimeUtils.ToSafeString(monthstart, "MMMM").FirstLetterUpper() + " " + monthstart.Year;
			TextRendererEx.DrawText(g, caption, fontMonth, new Rectangle(baseXPoint + controlButtonLeft.Width, baseYPoint, monthWidth - (controlButtonLeft.Width + controlButtonRight.Width) + (showWeekNumbers ? weekNumberWidth : 0), controlButtonLeft.Height), colors.HeaderForeground, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

			if (showWeekNumbers)
			{
				baseXPoint += weekNumberWidth;
			}

			// The grid uses the month's real row count, not six, so short months leave the rest of
			// the slot blank.
			int monthRowCount = CalendarUtils.GetMonthRowCount(monthstart, calendar.WeekFirstDayOfWeek);
			
			var grid = new MonthCalendarGrid(monthstart, calendar.WeekFirstDayOfWeek, new Rectangle(baseXPoint, baseYPoint + monthHeaderHeight + offset, monthWidth, dayHeight * monthRowCount), monthRowCount);

			var start = grid.FirstVisibleDate;

			{
				int gridTop = baseYPoint + monthHeaderHeight;
				if (showWeekNumbers)
				{
					using (var sep = new Pen(colors.Separator))
					{
						// A separator line runs along the left edge of the day grid, between the
						// week numbers and the days.
						g.DrawLine(sep, baseXPoint - 1, gridTop + 2, baseXPoint - 1, gridTop + dayHeight * monthRowCount + 1);
					}

					Color weekNumberColor = colors.WeekNumberForeground;

					for (int i = 0; i < monthRowCount; i++)
					{
						int week = calendar.GetWeekNumber(start.AddDays(i * 7));
						
						// Week numbers are right-aligned in a cell just left of the grid, one per
						// row, taken from each row's first date.
						Rectangle rect = new Rectangle(baseXPoint - dayWidth - 2, baseYPoint + monthHeaderHeight + i * dayHeight + 1, dayWidth, dayHeight);

						TextRendererEx.DrawText(g, week.ToString(), fontWeekNumbers, rect, weekNumberColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
					}
				}

				DateTime today = DateTime.Now.Date;

				// draw day names
				var displayRect = new Rectangle(baseXPoint, baseYPoint + controlButtonLeft.Height + ScaleUtils.Scale(scaleFactor, 10), monthWidth, fontDaysCaptionHeight);
				MonthCalendarGridRenderer.DrawDayNames(g, displayRect, calendar.WeekFirstDayOfWeek, DateTimeUtils.CurrentDateTimeFormat.ShortestDayNames, fontDaysCaption, colors.HeaderForeground, TextFormatFlags.HorizontalCenter |
					TextFormatFlags.NoPadding, caption => caption.ToUpper());

				// draw selection.

				using (var selectionBorder = new Pen(colors.SelectionBorder))
				{
					// Each row is scanned for runs of consecutive selected cells, and each run
					// gets one bar. A run ends at an unselected cell or at the seventh column. For
					// example, Mon–Wed and Fri selected give two bars, 3 * dayWidth and 1 *
					// dayWidth wide. Month view tests the inclusive
					// selectedStartDate..selectedEndDate range; other views test
					// calendar.VisibleDays.
					for (int i = 0; i < monthRowCount; i++)
					{
						int cellIndexStart = -1, cellIndexEnd = -1;

						for (int j = 0; j < 7; j++)
						{
							if (!grid.TryGetDate(i * 7 + j, out DateTime date))
								break;

							bool inside = false;

							if (calendar.ActualViewType == controlCalendar.ViewType.Month)
							{
								if (date >= selectedStartDate && date <= selectedEndDate)
								{
									inside = true;
								}
							}
							else if (calendar.VisibleDays.Contains(date))
							{
								inside = true;
							}

							if (inside)
							{
								if (cellIndexStart == -1)
								{
									cellIndexStart = j;
								}

								cellIndexEnd = j;
							}


							if (!inside || j == 6)
							{
								if (cellIndexStart >= 0)
								{
									Rectangle rc = grid.GetCellBounds(i * 7 + cellIndexStart);
									rc.Y += ScaleUtils.Scale(scaleFactor, 2) - offset;
									rc.Width = dayWidth * (cellIndexEnd - cellIndexStart + 1);
									using (Brush brush = CommonPaintUtils.CreateLinearGradientBrush(rc, colors.SelectionBackgroundStart, colors.SelectionBackgroundEnd, LinearGradientMode.Vertical))
									{
										if (useRoundedCornersForDateSelector)
										{
											// A radius of half the height gives pill-shaped ends.
											ExtendedGraphics.FillRoundRectangle(g, brush, rc.X, rc.Y, rc.Width, rc.Height, rc.Height / 2);
										}
										else
										{
											g.FillRectangle(brush, rc);
										}
									}

									if (useRoundedCornersForDateSelector)
									{
										ExtendedGraphics.DrawRoundRectangle(g, selectionBorder, rc.X, rc.Y, rc.Width, rc.Height, rc.Height / 2);
									}
									else
									{
										g.DrawRectangle(selectionBorder, rc);
									}

									cellIndexStart = cellIndexEnd = -1;
								}
							}
						}
					}
				}

				bool mac = OperatingSystem.IsMacOS();

				// Colour precedence: today, then selected days, then days outside this month or on
				// non-work days, then normal. Today and days with events use the bold font. Only
				// today gets the filled circle behind its number.
				MonthCalendarGridRenderer.DrawDays(g, grid, fontDays, cell =>
				{
					if (cell.Date == today)
						return colors.TodayForeground;

					if (calendar.ActualViewType == controlCalendar.ViewType.Month ?
						cell.Date >= selectedStartDate && cell.Date <= selectedEndDate :
						calendar.VisibleDays.Contains(cell.Date))
						return colors.SelectionForeground;
					else if (cell.Date.Month != monthstart.Month || !calendar.WorkDays[(int)cell.Date.DayOfWeek])
						return colors.InactiveForeground;
					return colors.Foreground;
				}, cell => cell.Date == today || currentDates.Contains(cell.Date) ? fontDaysBold : fontDays, (target, cell) =>
					{
						if (cell.Date != today)
						{
							return;
						}

						Rectangle circle = cell.Bounds;

						circle.Offset(0, mac ? 1 : 0);

						using (var brush = new SolidBrush(colors.TodayBackground))
						{
							target.SmoothingMode = SmoothingMode.AntiAlias;

							if (mac)
							{
								// On macOS the unit square is fitted and centred in the cell,
								// which gives the largest circle that fits; elsewhere the width,
								// less 5 scaled units, is used for both sides.
								target.FillEllipse(brush, CommonUIUtils.Center(CommonUIUtils.ResizeToFit(new RectangleF(0, 0, 1, 1), circle), circle));
							}
							else
							{
								target.FillEllipse(brush, new Rectangle(circle.X + ScaleUtils.Scale(scaleFactor, 1), circle.Y, circle.Width - ScaleUtils.Scale(scaleFactor, 5), circle.Width - ScaleUtils.Scale(scaleFactor, 5)));
							}

							target.SmoothingMode = SmoothingMode.Default;
						}
					}, new Point(0, mac ? 1 : 0), TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
		}

		/// <summary>
		/// Applies the active theme on first use, so painting works even if ApplyTheme was never
		/// called.
		/// </summary>
		private MonthCalendarColorPalette GetColorPalette()
		{
			if (!colorPaletteInitialized)
			{
				ApplyTheme(ThemeManager.Instance.GetActiveTheme(this));
			}

			return colorPalette!;
		}
		
		/// <summary>
		/// Recalculates the location of the right arrow depending on the width of the control
		/// </summary>
		/// <param name="showWeekNumbers">Indicates if week numbers shown</param>
		public void RecalculateRightArrowLocation(bool showWeekNumbers)
		{
			// The button's left edge is placed at the right edge of the last month column, less
			// the button width plus a small per-image-size tweak. If that would overflow the
			// control's width, it falls back to Right minus the button width.
			int newLocation;

			newLocation = 0;
			newLocation += GetWidthBetweenArrowHeadAndBorder(false);

			newLocation += leftPadding + countHorizontal * (monthWidth + HorizontalSpacing) -
				HorizontalSpacing - controlButtonRight.Width + (showWeekNumbers ? countHorizontal * weekNumberWidth : 0);


			if (newLocation + controlButtonRight.Width <= Width)
			{
				controlButtonRight.Location = new Point(newLocation, Padding.Top);
			}
			else
			{
				controlButtonRight.Location = new Point(Right - controlButtonRight.Width, Padding.Top);
			}
		}

		/// <summary>
		/// Raises <see cref="Control.MouseDown"/>.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data. </param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			
			// Only left clicks that land on a date cell do anything.
			if (calendar != null && e.Button == MouseButtons.Left && getDateByClick(e.X, e.Y, out DateTime datetimeclicked))
			{
				// ModifierKeys is compared exactly, so Ctrl+Shift matches neither branch and acts
				// as a plain click.
				if (ModifierKeys == Keys.Control)
				{
					if (calendar.ActualViewType == controlCalendar.ViewType.Month)
					{
						// BeginUpdate/EndUpdate batch the date and view-type changes so that
						// Ctrl-click in month view opens day view on the clicked date.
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
					if (calendar.ActualViewType != controlCalendar.ViewType.Month)
					{
						// Shift-click extends the visible days from their current minimum or
						// maximum to the clicked day. With days 10–12 visible, clicking 15 gives
						// 10–15 and clicking 8 gives 8–12.
						DateTime start = DateTime.MaxValue;
						DateTime end = DateTime.MinValue;

						foreach (DateTime d in calendar.VisibleDays)
						{
							if (d < start)
							{
								start = d;
							}

							if (d > end)
							{
								end = d;
							}
						}

						if (datetimeclicked < start)
						{
							calendar.SetVisibleDaysRange(datetimeclicked, end);
						}
						else
						{
							calendar.SetVisibleDaysRange(start, datetimeclicked);
						}

						Invalidate();
					}
				}
				else
				{
					// The flag stops calendar_SelectedDateChanged from recentring the months and
					// stops SetSelectedStartAndEnd from raising the automation event. The day is
					// selected as the half-open span [date, date + 1).
					changingDateExplicitly = true;
					calendar.SetSelectedDate(datetimeclicked, datetimeclicked.AddDays(1));
					changingDateExplicitly = false;
					DateChanged?.Invoke(this, datetimeclicked);
				}

				// Raised for any click on a date cell, including a Shift-click in month view that
				// changes nothing.
				ClickedClientArea?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.GotFocus"/> event. 
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data. </param>
		protected override void OnGotFocus(EventArgs e)
		{
			Invalidate();
			base.OnGotFocus(e);
		}
		
		/// <summary>
		/// Raises the <see cref="Control.LostFocus"/> event. 
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data. </param>
		protected override void OnLostFocus(EventArgs e)
		{
			Invalidate();
			base.OnLostFocus(e);
		}
		
		/// <summary>
		/// Raises <see cref="Control.OnLayout"/> event.
		/// </summary>
		/// <param name="e">Event's arguments.</param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
					
			// Header height is the arrow button, the day-name caption and 10 scaled units.
			monthHeaderHeight = controlButtonLeft.Height + fontDaysCaptionHeight + ScaleUtils.Scale(ScaleReference, 10);
			monthheight = 6 * dayHeight + monthHeaderHeight;

			bool showWeekNumbers = ShowWeekNumbers;

			int lastCountHorizontal = countHorizontal;
			int lastCountVertical = countVertical;

			// One spacing is added to the width because the last month needs no trailing gap. With
			// width 400, no padding or week numbers, monthWidth 154 and spacing 20: (400 + 20) /
			// 174 = 2 columns.
			countHorizontal = Math.Max((ClientSize.Width + HorizontalSpacing - Padding.Horizontal) / (monthWidth + HorizontalSpacing + (showWeekNumbers ? weekNumberWidth : 0)), 1);
			countVertical = Math.Max((ClientSize.Height + VerticalSpacing - Padding.Top) / (monthheight + VerticalSpacing), 1);

			// Continuing the example: the months use 2 * 174 - 20 = 328, so leftPadding is (400 -
			// 328) / 2 = 36.
			leftPadding = Math.Max((ClientSize.Width -
				(countHorizontal * (monthWidth + HorizontalSpacing + (showWeekNumbers ? weekNumberWidth : 0)) - HorizontalSpacing + Padding.Horizontal)) / 2, 0) + Padding.Left;

			RecalculateLeftArrowLocation();

			RecalculateRightArrowLocation(showWeekNumbers);

			// The visible range depends only on the month count, so it is recomputed only when a
			// count changed.
			if (lastCountVertical != countVertical ||
				lastCountHorizontal != countHorizontal)
			{
				RefreshVisibleStartEnd();
			}
		}

		private int GetWidthBetweenArrowHeadAndBorder(bool isPreviousArrow)
		{
			int result = 0;

			Size realImageSize = ScaleUtils.Scale(ScaleReference, controlButtonLeft.ImageSize);

			// Picks the standard size closest to the scaled image width; a tie goes to the larger
			// size. A width of 22 compares 20 against 24, ties and keeps 24, then 24 beats 28 and
			// 32.
			int size = new List<int> {16, 20, 24, 28, 32}.Aggregate((x, y) =>
				Math.Abs(x - realImageSize.Width) < Math.Abs(y - realImageSize.Width) ? x : y);

			// The returned offsets are unscaled pixel tweaks per icon size.
			switch (size)
			{
				case 16:
					result = isPreviousArrow ? 6 : 4;
					break;
				case 20:
					result = isPreviousArrow ? 5 : 3;
					break;
				case 24:
					result = isPreviousArrow ? 3 : 1;
					break;
				case 28:
					result = 4;
					break;
				case 32:
					result = isPreviousArrow ? 8 : 4;
					break;
			}

			return result;
		}

		private void RecalculateLeftArrowLocation()
		{
			int newLocation = 0;

			newLocation += GetWidthBetweenArrowHeadAndBorder(true);

			// Shifts the button left so that its image, not its padded box, lines up with the
			// first month's grid edge; the result is clamped to x = 1.
			newLocation += (controlButtonLeft.Width - ScaleUtils.Scale(ScaleReference, controlButtonLeft.ImageSize.Width)) / 2;

			if (leftPadding + 1 - newLocation >= 0)
			{
				controlButtonLeft.Location = new Point(leftPadding + 1 - newLocation, Padding.Top);
			}
			else
			{
				controlButtonLeft.Location = new Point(1, Padding.Top);
			}
		}
		
		/// <summary>
		/// Gets the preferred size of the control.
		/// </summary>
		/// <param name="proposedSize">The size to use as a base for specified.</param>
		/// <returns></returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// Sized for one month slot with six rows; proposedSize is ignored.
			int captionHeight = controlButtonLeft.Height + fontDaysCaptionHeight + ScaleUtils.Scale(ScaleReference, 10);
			int newheight = 6 * dayHeight + captionHeight + VerticalSpacing;

			return new Size(monthWidth + HorizontalSpacing + (ShowWeekNumbers ? weekNumberWidth : 0), newheight + Padding.Vertical);
		}

		/// <summary>
		/// Gets the preferred size of the control so that it will fit proposed size.
		/// </summary>
		/// <param name="proposedSize">The size to use as a base for specified.</param>
		/// <returns></returns>
		public Size GetPreferredSizeForMultipleCalendars(Size proposedSize)
		{
			// Fits as many whole month slots into the proposed height as possible, at least one,
			// in a single column. It uses monthheight from the last layout.
			int monthHeight = monthheight + VerticalSpacing;
			int monthsPerRow = (proposedSize.Height - Padding.Top) / monthHeight;

			return new Size(monthWidth + HorizontalSpacing + (ShowWeekNumbers ? weekNumberWidth : 0), Math.Max(1, monthsPerRow) * monthHeight + Padding.Vertical);
		}

		void calculateDimensions()
		{
			// A cell is at least 22 by 16 scaled units, or larger if a two-digit number needs
			// more. The week-number column has an unscaled minimum of 16.
			Size sizeDay = TextRenderer.MeasureText("22", fontDays);
			dayWidth = Math.Max(ScaleUtils.Scale(ScaleReference, 22), sizeDay.Width);
			dayHeight = Math.Max(ScaleUtils.Scale(ScaleReference, 16), sizeDay.Height);
			Size sizeWeekN = TextRenderer.MeasureText("22", fontWeekNumbers);
			weekNumberWidth = Math.Max(16, sizeWeekN.Width);

			monthWidth = 7 * dayWidth;
		}


		/// <summary>
		/// Maps a client point to a month slot, then to a cell inside that month's grid. It rejects
		/// points in the padding, in the gaps between slots, in the header, or below the month's
		/// real rows. With leftPadding 36, no week numbers, monthWidth 154 and spacing 20, x = 250
		/// becomes 214, giving slot 1 at 40 px in.
		/// </summary>
		private bool getDateByClick(int x, int y, out DateTime datetimeclicked)
		{
			datetimeclicked = DateTime.MinValue;

			int xPos, yPos;

			int weekSize = ShowWeekNumbers ? weekNumberWidth : 0;
			if (x < leftPadding + weekSize)
			{
				return false;
			}

			x -= leftPadding + weekSize;

			// The slot stride includes the week-number column because every slot after the first
			// starts with one.
			xPos = x / (monthWidth + weekSize + HorizontalSpacing);
			int posX = x - xPos * (monthWidth + weekSize + HorizontalSpacing);

			if ((posX >= monthWidth) || (xPos >= countHorizontal))
			{
				return false;
			}

			if (y < Padding.Top)
			{
				return false;
			}
			y -= Padding.Top;

			yPos = y / (monthheight + VerticalSpacing);
			int posY = y - yPos * (monthheight + VerticalSpacing);

			if ((posY >= monthheight) || (yPos >= countVertical))
			{
				return false;
			}

			posY -= monthHeaderHeight;

			if (posY < 0)
			{
				return false;
			}

			int monthNr = yPos * countHorizontal + xPos;
			// Slots past DateTime.MaxValue surface as ArgumentOutOfRangeException and count as
			// misses.
			try
			{
				var weekFirstDay = calendar.WeekFirstDayOfWeek;
				var date = startMonthDate.AddMonths(monthNr);
				var rows = CalendarUtils.GetMonthRowCount(date, calendar.WeekFirstDayOfWeek);
				if (posY >= rows * dayHeight)
				{
					return false;
				}

				var grid = new MonthCalendarGrid(date, weekFirstDay, new Rectangle(0, 0, monthWidth, rows * dayHeight), rows);
				return grid.TryGetDate(new Point(posX, posY), out datetimeclicked);
			}
			catch (ArgumentOutOfRangeException)
			{
				return false;
			}
		}
		
		private void controlButtonLeft_Click(object sender, EventArgs e)
		{
			try
			{
				// At the edge of the DateTime range, the month simply does not change.
				StartMonthDate = StartMonthDate.AddMonths(-1);
			}
			catch (ArgumentOutOfRangeException)
			{
				//nothing
			}
		}
		
		private void controlButtonRight_Click(object sender, EventArgs e)
		{
			try
			{
				StartMonthDate = StartMonthDate.AddMonths(1);
			}
			catch (ArgumentOutOfRangeException)
			{
				//nothing
			 }
		}

		/// <summary>
		/// Must be called from owner control.
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		public void SetSelectedStartAndEnd(DateTime start, DateTime end)
		{
			// Stores the range shown as selected. Callers pass whatever end the calendar reports,
			// and month view treats it as inclusive when painting.
			selectedStartDate = start;
			selectedEndDate = end;

			if (!changingDateExplicitly)
			{
				AutomationSelectionChanged?.Invoke(this, EventArgs.Empty);
			}

			Invalidate();
		}
		
		internal int GetAutomationMonthCount()
		{
			// Reports no months until a calendar is assigned.
			return calendar != null ? countHorizontal * countVertical : 0;
		}

		internal MonthCalendarAutomationMonth GetAutomationMonth(int index)
		{
			if (calendar == null || index < 0 || index >= GetAutomationMonthCount())
			{
				throw new ArgumentOutOfRangeException(nameof(index));
			}

			var showWeekNumbers = ShowWeekNumbers;
			int xPos = index % countHorizontal;
			int yPos = index / countHorizontal;
			// The geometry repeats drawOneMonth's so that automation bounds match what is painted.
			DateTime monthStart = startMonthDate.AddMonths(index);
			int baseXPoint = leftPadding + xPos * (monthWidth + HorizontalSpacing + (showWeekNumbers ? weekNumberWidth : 0));
			int baseYPoint = Padding.Top + yPos * (monthheight + VerticalSpacing);

			var captionBounds = new Rectangle(baseXPoint + controlButtonLeft.Width, baseYPoint,
				monthWidth - controlButtonLeft.Width - controlButtonRight.Width + (showWeekNumbers ? weekNumberWidth : 0),
				controlButtonLeft.Height);

			int gridLeft = baseXPoint + (showWeekNumbers ? weekNumberWidth : 0);
			var dayNamesBounds = new Rectangle(gridLeft, baseYPoint + controlButtonLeft.Height + ScaleUtils.Scale(ScaleReference, 10), monthWidth, fontDaysCaptionHeight);
			int monthRowCount = CalendarUtils.GetMonthRowCount(monthStart, calendar.WeekFirstDayOfWeek);
			var grid = new MonthCalendarGrid(monthStart, calendar.WeekFirstDayOfWeek, new Rectangle(gridLeft, baseYPoint + monthHeaderHeight + ScaleUtils.Scale(ScaleReference, 1), monthWidth, dayHeight * monthRowCount), monthRowCount);
			var bounds = Rectangle.Union(captionBounds, dayNamesBounds);
			bounds = Rectangle.Union(bounds, grid.Bounds);
			// Unioning with the full slot rectangle makes the month's bounds cover the whole slot,
			// even for months with fewer rows.
			bounds = Rectangle.Union(bounds, new Rectangle(baseXPoint, baseYPoint, monthWidth + (showWeekNumbers ? weekNumberWidth : 0), monthheight));

			return new MonthCalendarAutomationMonth(monthStart, $"{DateTimeUtils.ToSafeString(monthStart, "MMMM").FirstLetterUpper()} {monthStart.Year}", bounds, captionBounds, dayNamesBounds, grid, GetAutomationDayNames());
		}

		internal DateTime AutomationSelectedDate => selectedStartDate.Date;

		internal Rectangle GetAutomationPreviousButtonBounds() => controlButtonLeft.Bounds;

		internal Rectangle GetAutomationNextButtonBounds() => controlButtonRight.Bounds;

		internal string[] GetAutomationDayNames()
		{
			if (calendar == null)
			{
				return [];
			}

			var format = DateTimeUtils.CurrentDateTimeFormat;
			// Rotates the shortest day names to start at WeekFirstDayOfWeek. With Monday first
			// (1), entry 0 is names[1] and entry 6 is names[0].
			return Enumerable.Range(0, 7)
				.Select(index => format.ShortestDayNames[((int)calendar.WeekFirstDayOfWeek + index) % 7].ToUpperInvariant())
				.ToArray();
		}

		internal void NavigateFromAutomation(int direction)
		{
			try
			{
				// Moves by direction months; moves past the DateTime range are ignored.
				StartMonthDate = StartMonthDate.AddMonths(direction);
			}
			catch (ArgumentOutOfRangeException)
			{
			}
		}

		internal void SelectDateFromAutomation(DateTime date)
		{
			if (calendar == null)
			{
				return;
			}

			changingDateExplicitly = true;
			// Same single-day selection as a plain click, guarded by the flag for the same
			// reasons.
			calendar.SetSelectedDate(date.Date, date.Date.AddDays(1));
			changingDateExplicitly = false;

			DateChanged?.Invoke(this, date.Date);
			OnAutomationDateSelected(date.Date);
			Invalidate();
		}

		internal void OnAutomationDateSelected(DateTime date)
		{
			AutomationDateSelected?.Invoke(this, date);
		}
		
		/// <summary>
		/// Raises <see cref="Control.OnMouseWheel" />.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs" /> that contains the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// One 120-unit notch moves one month, and wheel-up goes back. Partial deltas
			// accumulate: two deltas of 60 move one month on the second. C# keeps the sign of the
			// remainder, so -200 moves forward one month and keeps -80.
			scrollDelta += e.Delta;

			int delta = -scrollDelta / 120;
			scrollDelta %= 120;

			try
			{
				StartMonthDate = StartMonthDate.AddMonths(delta);
			}
			catch (ArgumentOutOfRangeException)
			{
				//nothing
			}

			if (e is HandledMouseEventArgs ee)
			{
				// Marking the event handled keeps the parent from scrolling as well.
				ee.Handled = true;
			}
			base.OnMouseWheel(e);
		}

		#region OLE Drag Support
		private void ControlDateSelector_DragEnter(object sender, DragEventArgs e)
		{
			if (ScheduleDataObject.IsScheduleDataObject(e.Data))
			{
				// Bit 8 of KeyState is the Ctrl key, which turns the drag into a copy.
				e.Effect = (e.KeyState & 8) == 8 ? DragDropEffects.Copy : DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}
		/// <summary>
		/// Handle DragDrop
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ControlDateSelector_DragDrop(object sender, DragEventArgs e)
		{
			// A drop outside any date cell is ignored.
			var clientPoint = PointToClient(new Point(e.X, e.Y));
			if (!getDateByClick(clientPoint.X, clientPoint.Y, out DateTime renderdatetime))
			{
				return;
			}

			try
			{
				IDataObject? iData = e.Data;
				if (iData is not null && ScheduleDataObject.IsScheduleDataObject(iData))
				{
					var formatDateStart = DateTime.MinValue;
					// The first enumerated item lands on the drop day, and the others keep their
					// day offset from it. Time of day and duration are kept, so items on days 3
					// and 5 dropped on day 10 move to days 10 and 12.
					foreach (var schedule in ScheduleDataObject.GetScheduleObjects(iData))
					{
						if (formatDateStart == DateTime.MinValue)
						{
							formatDateStart = schedule.StartLocal;
						}
						TimeSpan offsetStart = new DateTime(schedule.StartLocal.Year, schedule.StartLocal.Month, schedule.StartLocal.Day) - new DateTime(formatDateStart.Year, formatDateStart.Month, formatDateStart.Day);
						TimeSpan offsetDuration = schedule.EndLocal - schedule.StartLocal;

						var newDate = renderdatetime + offsetStart;

						schedule.StartLocal = new DateTime(newDate.Year, newDate.Month, newDate.Day,
							schedule.StartLocal.Hour,
							schedule.StartLocal.Minute,
							schedule.StartLocal.Second,
							DateTimeKind.Local);

						schedule.EndLocal = schedule.StartLocal + offsetDuration;
					}
				}
			}
			catch
			{
			}
		}
		#endregion

		private void calendar_SelectedDateChanged(object? sender, EventArgs? e)
		{
			// Nothing is synced until the calendar reports a visible part.
			if (calendar.VisiblePartStart == DateTime.MinValue)
			{
				return; // no VisibleModel set.
			}

			if (!changingDateExplicitly)
			{
				// not initiated from the control's own OnClick.

				if (StartMonthDate > calendar.VisiblePartStart || CurrentMonthEndDate < calendar.VisiblePartEnd)
				{
					// selected part is not currently shown, bring it into view.
					// try to center it.
					DateTime commonMonthStart = new DateTime(calendar.VisiblePartStart.Year, calendar.VisiblePartStart.Month, 1);

					int commonDays = 0;
					// Picks the month that overlaps the selection by the most days; among equal
					// months, the earliest wins. The year bound keeps AddMonths from overflowing.
					for (DateTime monthStart = new DateTime(calendar.VisiblePartStart.Year, calendar.VisiblePartStart.Month, 1); monthStart <= calendar.VisiblePartEnd && monthStart.Year < 9998; monthStart = monthStart.AddMonths(1))
					{
						DateTime monthEnd = monthStart.AddMonths(1).AddDays(-1);
						int days = (int)((monthEnd < calendar.VisiblePartEnd ? monthEnd : calendar.VisiblePartEnd) - (monthStart < calendar.VisiblePartStart ? calendar.VisiblePartStart : monthStart)).TotalDays;
						if (days > commonDays)
						{
							commonDays = days;
							commonMonthStart = monthStart;
						}
					}

					// Puts that month in the middle of the visible block. With three months
					// visible, -(2) / 2 = -1, so it is the second; with four, -3 / 2 truncates to
					// -1, so it is the second as well.
					StartMonthDate = DateTimeUtils.AddMonthsSafe(commonMonthStart, -1 * (VisibleMonths - 1) / 2);
				}
			}

			// The shown selection is updated even when no scrolling was needed.
			SetSelectedStartAndEnd(calendar.VisiblePartStart, calendar.VisiblePartEnd);
		}

		#endregion

		#region == IUIDispatcher ==
		void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
		{
			// Queues the delegate on the UI thread without waiting for it to run.
			Marshalling.SafeBeginInvoke(this, () => methodDelegate.DynamicInvoke(parameters));
		}

		bool IUIDispatcher.CheckAccess()
		{
			// True when the caller is already on this control's UI thread.
			return !Marshalling.SafeInvokeRequired(this);
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer? components = null;
		
		/// <summary>
		/// Creates and wires the two arrow buttons, enables drops and hooks the drag handlers. The
		/// final PerformLayout runs OnLayout before the constructor has set fonts.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new Container();

			ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ControlDateSelector));
			this.controlButtonRight = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.controlButtonLeft = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.SuspendLayout();

			resourceManager.ApplyResources(this.controlButtonRight, "controlButtonRight");
			this.controlButtonRight.CanUseNativeControl = false;
			this.controlButtonRight.Name = "controlButtonRight";
			this.controlButtonRight.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
			this.controlButtonRight.Click += this.controlButtonRight_Click;

			resourceManager.ApplyResources(this.controlButtonLeft, "controlButtonLeft");
			this.controlButtonLeft.CanUseNativeControl = false;
			this.controlButtonLeft.Name = "controlButtonLeft";
			this.controlButtonLeft.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
			this.controlButtonLeft.Click += this.controlButtonLeft_Click;

			this.AllowDrop = true;
			
			resourceManager.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.Transparent;

			this.Controls.Add(this.controlButtonRight);
			this.Controls.Add(this.controlButtonLeft);

			this.Name = "ControlDateSelector";

			this.DragDrop += ControlDateSelector_DragDrop;
			this.DragEnter += ControlDateSelector_DragEnter;

			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
