/*
 * Draws calendar printouts of events straight onto a PrintDocument, one page each. The abstract
 * base hooks itself to the document's BeginPrint, QueryPageSettings and PrintPage events when
 * PrintDocument is assigned, so printing that document drives everything. BeginPrint clears the
 * cancel flag, and PrintPage calls the subclass's DrawPage with the margin bounds and then reports
 * the page. The week view lays out a column per day against a grid of time rows, and the month
 * view lays out a grid of day cells. Both pull each day's events from Values through EventsOfDay
 * and share the text and fill brushes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using RenriVel.Storage.Application.Event;
using RenriVel.UI.Controls.Calendar;

namespace RenriVel.Printing.Event
{
	/// <summary>
	/// A calendar printout drawn on a PrintDocument, one page: the events of the days the calendar
	/// shows, laid out by the paint options.
	/// </summary>
	public abstract class EventCalendarPrintView : PrintView<EventItem>, IDocumentPrintView
	{
		private PrintDocument printDocument;
		private SortParameter sortParam = SortParameter.Start;
		/// <summary>
		/// Set by CancelDrawing and reset at BeginPrint, so a cancel made before a print job starts
		/// does not carry into it; during a job it keeps PrintPage from drawing.
		/// </summary>
		private bool cancelled;

		protected EventCalendarPrintView(CalendarPaintOptions paintOptions)
		{
			PaintOptions = paintOptions;
		}

		protected CalendarPaintOptions PaintOptions { get; }

		public override SortParameter SortBy
		{
			get => sortParam;
			// Only stores the key; Values are not reordered here, since EventsOfDay sorts each
			// day's events by start on its own.
			set => sortParam = value;
		}

		public PrintDocument PrintDocument
		{
			get => printDocument;
			// Moves the three handlers from the old document to the new one, so a replaced
			// document no longer draws this view, and assigning the same document again leaves one
			// set of handlers, not two.
			set
			{
				if (printDocument != null)
				{
					printDocument.BeginPrint -= OnBeginPrint;
					printDocument.QueryPageSettings -= OnQueryPageSettings;
					printDocument.PrintPage -= OnPrintPage;
				}
				printDocument = value;
				if (printDocument != null)
				{
					printDocument.BeginPrint += OnBeginPrint;
					printDocument.QueryPageSettings += OnQueryPageSettings;
					printDocument.PrintPage += OnPrintPage;
				}
			}
		}

		/// <summary>Every calendar printout fits one page.</summary>
		public int PageCount => 1;

		public IEnumerable<int> PagesToPrint { get; set; }

		public event EventHandler PagePrinted;

		/// <summary>
		/// Does nothing while no PrintDocument is assigned; the drawing itself happens in the
		/// handlers hooked by the PrintDocument setter.
		/// </summary>
		public void Print()
		{
			printDocument?.Print();
		}

		public void CancelDrawing()
		{
			cancelled = true;
		}

		private void OnBeginPrint(object sender, PrintEventArgs e)
		{
			cancelled = false;
		}

		/// <summary>
		/// Runs before the page prints; the base keeps the document's page settings, while the
		/// month view turns the page to landscape here.
		/// </summary>
		protected virtual void OnQueryPageSettings(object sender, QueryPageSettingsEventArgs e)
		{
		}

		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			// The only page is skipped when the chosen pages leave it out.
			if (!cancelled && (PagesToPrint == null || !PagesToPrint.Any() || PagesToPrint.Contains(1)))
				DrawPage(e.Graphics, e.MarginBounds);
			// With a single page the job ends after this call whether or not the page was drawn,
			// and PagePrinted is raised even for a skipped or cancelled page.
			e.HasMorePages = false;
			PagePrinted?.Invoke(this, EventArgs.Empty);
		}

		protected abstract void DrawPage(Graphics g, Rectangle bounds);

		/// <summary>The events that touch the day, in start order.</summary>
		protected IEnumerable<EventItem> EventsOfDay(DateTime day)
		{
			DateTime next = day.AddDays(1);
			// An event is kept when it starts before the next midnight and either ends after this
			// midnight or starts on the day, so events of no length still count. For the 5th: 4th
			// 22:00 to 5th 01:00 is kept, 4th 22:00 to 5th 00:00 is not, and 5th 10:00 to 10:00 is
			// kept. Both views pass midnight dates.
			return Values.Where(ev => ev.StartLocal < next && (ev.EndLocal > day || ev.StartLocal >= day)).OrderBy(ev => ev.StartLocal);
		}

		/// <summary>
		/// Only Saturday and Sunday are left out, whatever the culture's week looks like.
		/// </summary>
		protected static bool IsWorkday(DateTime day) => day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday;

		protected Brush TextBrush => Brushes.Black;

		/// <summary>
		/// Gray fill when PrintInGrayscale is set, light blue otherwise; text always prints black.
		/// </summary>
		protected Brush EventBrush => PaintOptions.PrintInGrayscale ? Brushes.Gainsboro : Brushes.LightSteelBlue;
	}

	/// <summary>
	/// The week printout (or the day printout with IsDayView): a column a day and a row for each
	/// granularity step of the printed hours; all-day events stand in a row above the hours.
	/// </summary>
	public class EventWeekView : EventCalendarPrintView
	{
		private readonly WeekCalendarView weekView;

		public EventWeekView(WeekCalendarView weekView, CalendarPaintOptions paintOptions)
			: base(paintOptions)
		{
			this.weekView = weekView;
		}

		protected override void DrawPage(Graphics g, Rectangle bounds)
		{
			// The day view prints only the date of the calendar's selected start. The week view
			// prints its visible days, without Saturday and Sunday when WeekOnlyWorkdays is set,
			// which can leave no day at all and so a blank page.
			List<DateTime> days = PaintOptions.IsDayView
				? new List<DateTime> { weekView.ParentControl.SelectedDateStart.Date }
				: weekView.VisibleDays.Select(d => d.Date).Where(d => !PaintOptions.WeekOnlyWorkdays || IsWorkday(d)).ToList();
			if (days.Count == 0)
				return;

			// The calendar's own range is the whole day.
			TimeSpan from = PaintOptions.UseCalendarRange ? TimeSpan.Zero : PaintOptions.PaintFrom.TimeOfDay;
			TimeSpan to = PaintOptions.UseCalendarRange ? TimeSpan.FromHours(24) : PaintOptions.PaintTo.TimeOfDay;
			// A range that ends at or before its start runs to midnight instead: 8:00 to 6:00
			// prints 8:00 to 24:00.
			if (to <= from)
				to = TimeSpan.FromHours(24);
			int granularity = Math.Max(PaintOptions.Granularity, 5);
			// Rows are granularity steps of at least five minutes, the last one partly used when
			// the range does not divide evenly: 8:00 to 17:10 at 30 minutes is 550 / 30 = 18.3, so
			// 19 rows.
			int rows = Math.Max(1, (int)Math.Ceiling((to - from).TotalMinutes / granularity));

			using var font = new Font(FontFamily.GenericSansSerif, 8f);
			using var headerFont = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold);
			float labelWidth = g.MeasureString("00:00", font).Width + 4;
			float headerHeight = headerFont.GetHeight(g) + 4;
			float allDayHeight = font.GetHeight(g) * 2 + 4;
			float columnWidth = (bounds.Width - labelWidth) / days.Count;
			float top = bounds.Top + headerHeight + allDayHeight;
			// The time grid starts below the day header and an all-day band two text lines high,
			// and the rest of the height is shared evenly among the rows.
			float rowHeight = (bounds.Bottom - top) / rows;

			for (int c = 0; c < days.Count; c++)
			{
				float x = bounds.Left + labelWidth + c * columnWidth;
				g.DrawString(days[c].ToString("ddd d", CultureInfo.CurrentCulture), headerFont, TextBrush, new RectangleF(x + 2, bounds.Top, columnWidth - 4, headerHeight));
				g.DrawRectangle(Pens.Black, x, bounds.Top, columnWidth, bounds.Height);

				var allDay = new List<string>();
				foreach (EventItem ev in EventsOfDay(days[c]))
				{
					// Events flagged by IsAllDay, or lasting a full day or more, are listed by
					// name in the band above the grid instead of getting a box.
					if (Schedule.ScheduleUtils.IsAllDay(ev) || ev.EndLocal - ev.StartLocal >= TimeSpan.FromDays(1))
					{
						allDay.Add(ev.Summary);
						continue;
					}

					// Minutes are counted from the column's day plus the range start and clamped
					// into the range, so parts outside the printed hours are cut off and events
					// wholly outside are skipped. With from 8:00 and 30-minute rows, 9:15 to 10:00
					// gives 75 to 120: a box 2.5 rows down and 1.5 rows tall.
					double startMinutes = Math.Max((ev.StartLocal - days[c] - from).TotalMinutes, 0);
					double endMinutes = Math.Min((ev.EndLocal - days[c] - from).TotalMinutes, (to - from).TotalMinutes);
					if (endMinutes <= 0 || startMinutes >= (to - from).TotalMinutes)
						continue;
					// A box is at least one text line high so short events stay readable; its
					// label keeps the event's real start time even where the box was clipped.
					var box = new RectangleF(x + 2, top + (float)(startMinutes / granularity) * rowHeight, columnWidth - 4, Math.Max((float)((endMinutes - startMinutes) / granularity) * rowHeight, font.GetHeight(g)));
					g.FillRectangle(EventBrush, box);
					g.DrawRectangle(Pens.Black, box.X, box.Y, box.Width, box.Height);
					g.DrawString(ev.StartLocal.ToString("t", CultureInfo.CurrentCulture) + " " + ev.Summary, font, TextBrush, box);
				}
				g.DrawString(string.Join(", ", allDay), font, TextBrush, new RectangleF(x + 2, bounds.Top + headerHeight, columnWidth - 4, allDayHeight));
			}

			// Drawn after the columns, so the rows + 1 lines run across the event boxes; the
			// bottom line gets no label, and DateTime.Today only serves as a base for formatting
			// the time of day.
			for (int r = 0; r <= rows; r++)
			{
				float y = top + r * rowHeight;
				g.DrawLine(Pens.Gray, bounds.Left, y, bounds.Right, y);
				if (r < rows)
					g.DrawString(DateTime.Today.Add(from).AddMinutes(r * granularity).ToString("H:mm", CultureInfo.CurrentCulture), font, TextBrush, bounds.Left, y);
			}
		}
	}

	/// <summary>
	/// The month printout: a cell a day, a row a week, each cell with its events' summaries.
	/// </summary>
	public class EventMonthView : EventCalendarPrintView
	{
		private readonly MonthCalendarView monthView;

		public EventMonthView(MonthCalendarView monthView, CalendarPaintOptions paintOptions)
			: base(paintOptions)
		{
			this.monthView = monthView;
		}

		protected override void OnQueryPageSettings(object sender, QueryPageSettingsEventArgs e)
		{
			// Applied to each page's settings before it prints, taken from the MonthPrintLandscape
			// option.
			e.PageSettings.Landscape = PaintOptions.MonthPrintLandscape;
		}

		protected override void DrawPage(Graphics g, Rectangle bounds)
		{
			// A month view with no start date set falls back to the calendar's selected start;
			// only its year and month are used.
			DateTime anchor = monthView.MonthStartDate != DateTime.MinValue ? monthView.MonthStartDate : monthView.ParentControl.SelectedDateStart;
			DateTime monthStart = new DateTime(anchor.Year, anchor.Month, 1);
			DateTime monthEnd = monthStart.AddMonths(1);
			DayOfWeek firstDay = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			// Steps back to the culture's first day of the week: a month starting on a Wednesday
			// with Monday first goes back (3 - 1 + 7) % 7 = 2 days.
			DateTime gridStart = monthStart.AddDays(-(((int)monthStart.DayOfWeek - (int)firstDay + 7) % 7));
			// With one month a page only that month's days are filled; otherwise the whole weeks are.
			List<DateTime> weekDays = Enumerable.Range(0, 7).Select(i => gridStart.AddDays(i)).Where(d => !PaintOptions.MonthOnlyWorkdays || IsWorkday(d)).ToList();
			// Each column keeps the weekday of the first grid week, and later rows add seven days
			// per week. Enough weeks are taken to pass the month's end: a 31-day month starting
			// two days into the week spans 33 days, 33 / 7 = 4.7, so 5 rows.
			int weeks = (int)Math.Ceiling((monthEnd - gridStart).TotalDays / 7);

			using var font = new Font(FontFamily.GenericSansSerif, 7.5f);
			using var headerFont = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold);
			// Room for two header lines: the month title at the top and the weekday names just
			// above the grid.
			float titleHeight = headerFont.GetHeight(g) * 2 + 4;
			g.DrawString(monthStart.ToString("Y", CultureInfo.CurrentCulture), headerFont, TextBrush, bounds.Left, bounds.Top);
			float columnWidth = (float)bounds.Width / weekDays.Count;
			float rowHeight = (bounds.Height - titleHeight) / weeks;
			float lineHeight = font.GetHeight(g);

			for (int c = 0; c < weekDays.Count; c++)
				g.DrawString(weekDays[c].ToString("ddd", CultureInfo.CurrentCulture), font, TextBrush, bounds.Left + c * columnWidth + 2, bounds.Top + titleHeight - lineHeight - 2);

			for (int w = 0; w < weeks; w++)
			{
				for (int c = 0; c < weekDays.Count; c++)
				{
					DateTime day = weekDays[c].AddDays(w * 7);
					var cell = new RectangleF(bounds.Left + c * columnWidth, bounds.Top + titleHeight + w * rowHeight, columnWidth, rowHeight);
					g.DrawRectangle(Pens.Black, cell.X, cell.Y, cell.Width, cell.Height);
					// Every cell gets its frame, but with OneMonthPerPage the neighbouring months'
					// days stay empty; otherwise they are filled, with their number in gray.
					if (PaintOptions.OneMonthPerPage && (day < monthStart || day >= monthEnd))
						continue;

					g.DrawString(day.Day.ToString(CultureInfo.CurrentCulture), font, day.Month == monthStart.Month ? TextBrush : Brushes.Gray, cell.X + 2, cell.Y + 1);
					float y = cell.Y + lineHeight + 2;
					foreach (EventItem ev in EventsOfDay(day))
					{
						// Events are listed one line each until the next line would pass the
						// cell's bottom, so the rest of that day's events are left out; all-day
						// events print without a time.
						if (y + lineHeight > cell.Bottom)
							break;
						string time = Schedule.ScheduleUtils.IsAllDay(ev) ? string.Empty : ev.StartLocal.ToString("t", CultureInfo.CurrentCulture) + " ";
						g.DrawString(time + ev.Summary, font, TextBrush, new RectangleF(cell.X + 2, y, cell.Width - 4, lineHeight));
						y += lineHeight;
					}
				}
			}
		}
	}
}
