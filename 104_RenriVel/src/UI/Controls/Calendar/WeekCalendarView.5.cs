/*
 * Drives the day and week grid of the calendar: it reacts to scrolling, view switches and removal
 * of the selected event, keeps the inline title text box placed over an event, and turns times
 * into pixel positions and pixel positions into day columns. Scroll, ViewDeactivate and
 * RemovingSelectedEvent all look at the shared Mode value and either end or cancel the current
 * edit, move or resize. New events are built from the selected time range and added to the view.
 * Layout passes fill multidayEventOrders and eventsSizesAndLocations, which LocateAndFillTextbox
 * and GetMaxOverlappingEventsCountForWeek then read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.QuickActions;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Resources.UI.Controls;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Resources;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using RenriVel.VObject;

namespace RenriVel.UI.Controls.Calendar
{
    public partial class WeekCalendarView : CalendarView, IWeekCalendarView
    {
        /// <summary>
        /// Set once when the type is initialized: on macOS it is an inset of minus one pixel on the
        /// right and bottom edges, and on other systems it is no inset.
        /// </summary>
        private static readonly Padding printClipInset =
            OperatingSystem.IsMacOS()
                ? new Padding(0, 0, -1, -1)
                : Padding.Empty;

        /// <summary>
        /// Pairs a time zone with its header text; both properties are required and init-only, so
        /// every instance must set both when it is created.
        /// </summary>
        private sealed class DisplayTimeZone
        {
            /// <summary>
            /// The time zone to use to show the event using.
            /// </summary>
            public required TimeZoneInfo TimeZone { get; init; }

            /// <summary>
            /// The text to show in the event date panel.
            /// </summary>
            public required string HeaderText { get; init; }
        }

        /// <summary>
        /// Set by ViewActivate from the parent's ActualViewType: Day for the day view and Week for
        /// any other view type.
        /// </summary>
        public enum RealMode
        {
            Day,
            Week
        }

        public enum TouchScrollHorizontalDirection
        {
            None,
            Left,
            Right
        }

        /// <summary>
        /// Chooses how GetHourY turns a time into a vertical position: Line rounds to the nearest
        /// step, Rectangle truncates, Exact keeps fractional minutes, and Minute (the default
        /// branch) uses whole hours and minutes only.
        /// </summary>
        public enum SnapToGridMode
        {
            Exact,
            Minute,
            Rectangle,
            Line
        }

        public override void Scroll(object sender, ScrollEventArgs e)
        {
            ParentControl.BalloonManager.HideBalloon();
            
            // EndScroll events stop here, after the balloon is hidden, so they change neither
            // weekStartHour nor the current edit.
            if (e.Type == ScrollEventType.EndScroll)
            {
                return;
            }

            // The previous start hour is kept so that a drag in progress can be shifted by exactly
            // the amount just scrolled.
            var oldWeekStartHour = weekStartHour;
            
            weekStartHour = TransformScrollbarValueToStartHour(e.NewValue);

            if (ParentControl.BalloonManager.IsBalloonShown)
            {
                ParentControl.BalloonManager.HideBalloon();
            }

            if (Mode == UserMode.Moving)
            {
                AdjustMovingPreviewForScroll(oldWeekStartHour);
            }
            else
            {
                // Any other interaction is ended here: an edit is committed, and a first edit
                // becomes a new event only if real text was typed.
                if (Mode == UserMode.Editing)
                {
                    CommitEdit();
                }
                else if (Mode == UserMode.InitialEditing)
                {
                    if (!TextBox.IsPlaceholderActive)
                    {
                        ParentControl.SelectedEvent = CreateNewFromActual();
                        
                        RefreshEvents();
                        TextBox.Visible = false;
                        Mode = UserMode.SelectedExisting;
                    }
                    else
                    {
                        TextBox.Visible = false;
                        Mode = UserMode.Browsing;
                    }
                }
            }
            
            ParentControl.Invalidate();
        }

        /// <summary>
        /// Keeps a drag aligned while the grid scrolls under a mouse that does not move. For
        /// example, scrolling from 8:00 to 9:00 gives a delta of +1h, so startTimeBeforeMove moves
        /// an hour later. The preview is then computed again from the current mouse position. A
        /// zero delta does nothing.
        /// </summary>
        private void AdjustMovingPreviewForScroll(TimeSpan oldWeekStartHour)
        {
            var availableHoursHeightDelta = weekStartHour - oldWeekStartHour;

            if (availableHoursHeightDelta == TimeSpan.Zero)
            {
                return;
            }
            
            startTimeBeforeMove += availableHoursHeightDelta;

            UpdateMovingPreview(ParentControl.PointToClient(Control.MousePosition));
        }

        /// <summary>
        /// Computes where the dragged selection would land for the given mouse point and moves all
        /// selected events by one shared offset, which keeps their spacing. Single-day events move
        /// by the mouse's vertical drag. Multi-day events move by whole day columns, and their time
        /// also changes when the pointer is inside the main hour area.
        /// </summary>
        private void UpdateMovingPreview(Point location)
        {
            ParentControl.GetStartAndEndDateInPrimaryTimeZone(ParentControl.SelectedEvent, out var start, out var end);

            if (!CalendarUtils.IsMultiday(start, end))
            {
                if (GetDateTime(location.X, location.Y, false, out _))
                {
                    // The new start is the Y of the original start plus the vertical mouse
                    // movement since the click, snapped to a grid line. For example, an event at Y
                    // 400 dragged 30px down is placed at the time found at Y 430.
                    GetDateTime(location.X, GetHourY(startTimeBeforeMove, false, SnapToGridMode.Minute) + location.Y - lastClickLocation.Y, false, SnapToGridMode.Line, false, out var actualEnd);

                    // When the event is dragged by its second part, the time found is moved back
                    // one day before the offset is taken.
                    if (draggingSelectedEventWithItsSecondPart)
                    {
                        actualEnd = actualEnd - TimeSpan.FromDays(1);
                    }

                    var selected = ParentControl.SelectedEvents.First();

                    if (selected != null)
                    {
                        ParentControl.GetStartAndEndDateInPrimaryTimeZone(selected, out var startLocal, out var endLocal);

                        // The offset comes from the first selected event alone, and the same
                        // TimeSpan is applied to every selected event.
                        MoveEventsBy(ParentControl.SelectedEvents.ToArray(), actualEnd - startLocal);
                    }
                }
            }
            else
            {
                if (GetDateTime(location.X, 1, true, out var actualDateTimeX))
                {
                    GetDateTime(lastClickLocation.X, 1, true, out var actualDateTimeY);

                    // Only the date parts are subtracted, so the time of day returned by the
                    // header lookups has no effect. For example, a click on Tuesday and a mouse
                    // now over Thursday give dayDelta 2.
                    var dayDelta = (new DateTime(actualDateTimeX.Year, actualDateTimeX.Month, actualDateTimeX.Day) - new DateTime(actualDateTimeY.Year, actualDateTimeY.Month, actualDateTimeY.Day)).Days;
                    var actualDay = startTimeBeforeMove + new TimeSpan(dayDelta, 0, 0, 0);

                    GetDateTime(hoursPanelWidth + 1, GetHourY(startTimeBeforeMove, true, SnapToGridMode.Minute) + location.Y - lastClickLocation.Y, out var actualHourTime);

                    // Above WeekMainVerticalPosition (the multi-day header strip) only the day
                    // changes and the original start time of day is kept. Below it, the time comes
                    // from the vertical drag.
                    var actualTime = location.Y < WeekMainVerticalPosition ? new DateTime(actualDay.Year, actualDay.Month, actualDay.Day, start.Hour, start.Minute, start.Second) : new DateTime(actualDay.Year, actualDay.Month, actualDay.Day, actualHourTime.Hour, actualHourTime.Minute, actualHourTime.Second);

                    var selected = ParentControl.SelectedEvents.First();

                    if (selected != null)
                    {
                        ParentControl.GetStartAndEndDateInPrimaryTimeZone(selected, out var startLocal, out end);

                        MoveEventsBy(ParentControl.SelectedEvents, actualTime - startLocal);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Day or Week mode, recomputes the start hour, vertical layout, scrollbar and
        /// week start, and asks for a new event query. This runs inside SuspendLayout/ResumeLayout,
        /// so the scrollbar is laid out once at the end. A surviving selection puts the view back
        /// into SelectedExisting.
        /// </summary>
        protected override void ViewActivate(bool refreshvisibledays)
        {
            ScrollBar.SuspendLayout();
            
            if (ParentControl.ActualViewType == controlCalendar.ViewType.Day)
            {
                actualRealMode = RealMode.Day;

                // In day mode with a refresh requested, the visible days are reduced to the single
                // selected date.
                if (refreshvisibledays)
                {
                    ParentControl.VisibleDays.Clear();
                    ParentControl.VisibleDays.Add(ParentControl.SelectedDate.Date);
                }
            }
            else
            {
                actualRealMode = RealMode.Week;
            }
            
            UpdateWeekStartHour();
            RefreshWeekMainVerticalPosition();
            RefreshScrollbarProperties();
            UpdateWeekStartDate(false, refreshvisibledays);
            
            // Since we always query events from a week, we want to update the query when... we activate a week view
            ParentControl.UpdateFolderQuery();
            
            ParentControl.Invalidate();
            
            ScrollBar.ResumeLayout();
            
            if (ParentControl.SelectedEvent != null)
            {
                Mode = UserMode.SelectedExisting;
            }
        }

        /// <summary>
        /// Ends text editing the same way Scroll does, so that a typed title is not left in a
        /// hidden text box: an edit is committed, and a first edit becomes a new event or is
        /// dropped if only the placeholder is showing.
        /// </summary>
        protected override void ViewDeactivate()
        {
            if (Mode == UserMode.Editing)
            {
                CommitEdit();
            }
            else if (Mode == UserMode.InitialEditing)
            {
                if (!TextBox.IsPlaceholderActive)
                {
                    ParentControl.SelectedEvent = CreateNewFromActual();
                    Mode = UserMode.SelectedExisting;
                    
                    TextBox.Visible = false;
                }
                else
                {
                    TextBox.Visible = false;
                    Mode = UserMode.Browsing;
                }
            }
        }

        /// <summary>
        /// Stops whatever interaction involves the selected event before it is removed. An edit is
        /// closed without saving its text, while a move or resize goes through its cancel path.
        /// </summary>
        public override void RemovingSelectedEvent()
        {
            if (Mode == UserMode.Editing)
            {
                Mode = UserMode.SelectedExisting;
                TextBox.Visible = false;
            }
            else if (Mode == UserMode.Moving)
            {
                CancelMove();
            }
            else if (Mode == UserMode.ResizingBottom || Mode == UserMode.ResizingUp)
            {
                CancelResize();
            }
        }

        /// <summary>
        /// Changes weekStartHour only when the event's start time of day falls outside the shown
        /// range, and then sets it to the start's whole hour. For example, with a start of 8:00 and
        /// 10 ShownHours, an event at 19:30 lies past 18:00 and gives 19:00, while an event at
        /// 12:00 changes nothing.
        /// </summary>
        public override void GoToEvent(IEvent ev)
        {
            ParentControl.GetStartAndEndDateInPrimaryTimeZone(ev, out var start, out _);

            if (start - new DateTime(start.Year, start.Month, start.Day) < weekStartHour)
            {
                weekStartHour = new TimeSpan(start.Hour, 0, 0);
            }
            else if (start - new DateTime(start.Year, start.Month, start.Day) > weekStartHour + new TimeSpan(ParentControl.ShownHours, 0, 0))
            {
                weekStartHour = new TimeSpan(start.Hour, 0, 0);
            }
        }

        public override void GoToToday()
        {
            // DateTime.Now includes the current time of day, not only today's date.
            ParentControl.SelectedDate = DateTime.Now;
        }

        /// <summary>
        /// Unit scaling is only flagged here and is recomputed on the next paint, while fonts and
        /// images are rebuilt right away.
        /// </summary>
        public override void Scale()
        {
            updateUnitScaleOnNextPaint = true;
            RefreshFonts(false);
            createImages();
        }

        public override void AfterCultureChanged()
        {
			updateUnitScaleOnNextPaint = true;
        }

        /// <summary>
        /// multidayEventOrders holds zero-based row numbers, so the highest row plus one is the
        /// number of rows. For example, orders {0, 2, 1} give 3, and an empty map gives -1 + 1 = 0.
        /// </summary>
        private int GetMaxOverlappingEventsCountForWeek()
        {
            int c = -1;
            
            foreach (var item in multidayEventOrders.Values)
            {
                c = Math.Max(c, item);
            }
            
            return c + 1;
        }

        /// <summary>
        /// Writes the text box text (without placeholder) into Summary and raises
        /// SelectedEventChanged only when it differs from the current summary. Without a selected
        /// event the view goes back to Browsing.
        /// </summary>
        private void CommitEdit()
        {
            if (ParentControl.SelectedEvent != null)
            {
                TextBox.Visible = false;

                if (ParentControl.SelectedEvent.Summary != TextBox.TextWithoutPlaceholder)
                {
                    ParentControl.SelectedEvent.Summary = TextBox.TextWithoutPlaceholder;
                    ParentControl.SelectedEventChanged();
                }

                Mode = UserMode.SelectedExisting;
            }
            else
            {
                Mode = UserMode.Browsing;
            }
        }

        /// <summary>
        /// Colors, places and optionally fills the text box over an event. Colors come from the
        /// event's folder for EventItem, from the new-event folder for EventComposer, or from the
        /// main folder when currentColors is still null. The event's span is clamped to the visible
        /// week, and swapped if it ends up reversed.
        /// </summary>
        private void LocateAndFillTextbox(IEvent ev, bool ignorecurrenteventslocations, bool updatetext)
        {
            RectangleF bounds = new RectangleF();

            if (ev is EventItem)
            {
                UpdateColorSettings((EventItem)ev);
            }
            else if (ev is EventComposer)
            {
                UpdateColorSettings(ParentControl.FolderNew);
            }

            if (currentColors == null)
            {
                UpdateColorSettings(ParentControl.Folder);
            }

            if (currentColors != null)
            {
                TextBox.ForeColor = TextBox.PlaceholderTextColor = currentColors.ActiveContextColor;
                TextBox.BackColor = currentColors.ActiveBackgroundLeft;
            }

            ParentControl.GetStartAndEndDateInPrimaryTimeZone(ev, out var start, out var end);
            
            bool multiday = CalendarUtils.IsMultiday(start, end);

            DateTime evStartAbs = start;

            if (evStartAbs < WeekStartDate)
            {
                evStartAbs = WeekStartDate;
            }
    
            DateTime evEndAbs = end;

            if (evEndAbs > WeekEndDate)
            {
                evEndAbs = WeekEndDate;
            }
    
            if (evStartAbs > evEndAbs)
            {
                (evStartAbs, evEndAbs) = (evEndAbs, evStartAbs);
            }

            // Multi-day events are a horizontal bar in the header strip. Unless row positions are
            // ignored, ev must already have a row in multidayEventOrders.
            if (multiday)
            {
                bounds.X = GetXByDateTime(evStartAbs);
                bounds.Width = GetXByDateTime(evEndAbs) - bounds.X - freeRightEventSpaceScaled;

                if (ignorecurrenteventslocations)
                {
                    bounds.Y = weekHeaderHeight + 1;
                }
                else
                {
                    bounds.Y = weekHeaderHeight + (multidayEventOrders[ev] * (multidayEventHeight + 1)) + 1;
                }

                bounds.Height = multidayEventHeight;
                
                // The box is centered on the font height. For example, with a bar 20 high and
                // fontHeight 14, the box gets height 20 - 6 = 14 and sits 3px below the bar top.
                TextBox.Location = new Point((int)Math.Round(bounds.X) + eventRightLeftMargin, (int)(Math.Round(bounds.Y) + (bounds.Height - fontHeight) / 2));
                TextBox.Size = new Size((int)Math.Round(bounds.Width) - (2 * eventRightLeftMargin), (int)Math.Round(bounds.Height) - (int)(bounds.Height - fontHeight));
            }
            else
            {
                // GetEventRectangle writes the event rectangle into bounds through its out
                // argument, and the Height of its return value then replaces bounds.Height.
                bounds.Height = GetEventRectangle(ev, ignorecurrenteventslocations, false, out var displayStart, out var displayEnd, out var boundOuter, out var column, out bounds).Height;

                TextBox.Size = new Size((int)Math.Round(bounds.Width) - (2 * eventRightLeftMargin), (int)Math.Round(bounds.Height) - (2 * eventItemYAxisTopBottomMargin));
                TextBox.Location = new Point((int)Math.Round(bounds.X + eventRightLeftMargin), (int)Math.Round(bounds.Y + eventItemYAxisTopBottomMargin));
            }

            if (updatetext)
            {
                TextBox.SelectionStart = 0;
                TextBox.SelectionLength = 0;

                // An empty summary shows NoTitle as a placeholder, and the default new-event
                // summary shows EnterTitle as a placeholder. Only real text is shown as normal
                // text.
                if (string.IsNullOrEmpty(ev.Summary))
                {
                    TextBox.Text = UI_base.NoTitle;
                    TextBox.IsPlaceholderActive = true;
                }
                else if (string.Equals(ev.Summary, controlCalendar_base.NewEvent))
                {
                    TextBox.Text = controlCalendar_base.EnterTitle;
                    TextBox.IsPlaceholderActive = true;
                }
                else
                {
                    TextBox.Text = ev.Summary;
                    TextBox.IsPlaceholderActive = false;
                }
            }

            // The event is stored in Tag so that later handlers can find which event the box
            // belongs to.
            TextBox.Tag = ev;
        }

        /// <summary>
        /// Turns a time of day into a Y position. The grid step in minutes comes from the paint
        /// options or from the parent's GridHeight. With absolute set, the position is measured
        /// from the top of the full virtual height. Otherwise it is shifted by the scroll value, or
        /// fitted to the paint rectangle, and moved below the header.
        /// </summary>
        public int GetHourY(DateTime dateTime, bool absolute, SnapToGridMode mode)
        {
            int availableHeight = 0;
            int hourHeight = paintOptions != null ? paintOptions.Granularity : ParentControl.GridHeight;
            int hoursCount = HOURS_PER_DAY * MINUTES_PER_HOUR / hourHeight;
            float hourScaled = (float)virtualHeight / hoursCount;
            int calendarSize = virtualHeight;
            
            if (!absolute)
            {
                if (paintOptions != null)
                {
                    if (paintOptions.UseCalendarRange)
                    {
                        // Divides the on-screen hour area by pixels per hour to get the number of
                        // hours shown, then scales those hours to the paint rectangle. For
                        // example, with virtualHeight 1200 and a 30-minute step there are 50px per
                        // hour. An InnerHeight of 560 with a header of 60 gives 10 hours, a 1060
                        // rectangle gives a ratio of 100, and a start hour of 8 gives
                        // availableHeight 800 - 60 = 740.
                        var viewLength = (InnerHeight - WeekMainVerticalPosition) / (hourScaled * 60 / hourHeight);
                        double ratio = (PaintRectangle.Height - WeekMainVerticalPosition) / viewLength;
                        
                        calendarSize = (int) (24 * ratio);
                        availableHeight = (int) (ParentControl.WeekStartHour.TotalHours * ratio);
                    }
                    else
                    {
                        // When the calendar range is not used, the fit uses the PaintFrom to
                        // PaintTo time-of-day range.
                        var viewLength = paintOptions.PaintTo.TimeOfDay - paintOptions.PaintFrom.TimeOfDay;
                        var ratio = (PaintRectangle.Height - WeekMainVerticalPosition) / viewLength.TotalHours;

                        calendarSize = (int) (24 * ratio);
                        availableHeight = (int) (paintOptions.PaintFrom.TimeOfDay.TotalHours * ratio);
                    }

                    availableHeight -= WeekMainVerticalPosition;
                }
                else
                {
                    // For example, in Exact mode with calendarSize 1440, 10:15 is 615. With
                    // ScrollBar.Value 480 and a header of 60, the result is 615 - 420 = 195.
                    availableHeight = ScrollBar.Value - WeekMainVerticalPosition;
                }
            }

            switch (mode)
            {
                case SnapToGridMode.Line:
                    // Line and Rectangle divide the minute of the day by calendarSize × step ÷
                    // 1440. Line rounds the result to the nearest whole number, while Rectangle
                    // truncates it.
                    float relativeLineSizeInMinutes = calendarSize * hourHeight / (float)CalendarView.MINUTES_PER_DAY;
                    return (int) Math.Round((dateTime.Hour * 60 + dateTime.Minute) / relativeLineSizeInMinutes) - availableHeight;
                case SnapToGridMode.Rectangle:
                    float relativeBoxSizeInMinutes = calendarSize * hourHeight / (float) CalendarView.MINUTES_PER_DAY;
                    return (int) ((dateTime.Hour * 60 + dateTime.Minute) / relativeBoxSizeInMinutes) - availableHeight;
                case SnapToGridMode.Exact:
                    float pixelsPerMinute = calendarSize / (float)CalendarView.MINUTES_PER_DAY;
                    return (int) (dateTime.TimeOfDay.TotalMinutes * pixelsPerMinute) - availableHeight;
                default:
                    float relativeBoxSizeInMinutesDefault = calendarSize / (float) MINUTES_PER_DAY;
                    return (int) (((dateTime.Hour * 60) + dateTime.Minute) * relativeBoxSizeInMinutesDefault) - availableHeight;
            }
        }

        /// <summary>
        /// Maps an x position to a zero-based day column and returns -1 inside the hours panel,
        /// when the column width is zero, or past the last visible day. For example, with
        /// hoursPanelWidth 50 and width 100, x 260 gives column 2.
        /// </summary>
        private int GetColumn(int x, int y)
        {
            if (x > hoursPanelWidth)
            {
                if (WeekColumnWidth > 0)
                {
                    int column = (int)((x - hoursPanelWidth) / WeekColumnWidth);
                    
                    if (column < VisibleDays.Count)
                    {
                        return column;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Each visible day covers the half-open range from its midnight up to the next midnight. A
        /// time outside every visible day gives -1.
        /// </summary>
        private int GetColumn(DateTime dateTime)
        {
            int c = 0;

            foreach (DateTime visibleDay in internalVisibleDays)
            {
                var loopStartTime = visibleDay;
                var loopEndTime = visibleDay.AddDays(1);

                if (dateTime >= loopStartTime && dateTime < loopEndTime)
                {
                    return c;
                }

                c++;
            }

            return -1;
        }

        /// <summary>
        /// Also finds the column for a time that lies in a gap between visible days that are not
        /// next to each other. For example, with visible days Mon and Wed, Tue 10:00 gives column 1
        /// (Wed) with exactColumn false. Times before the first day or after the last day give -1.
        /// </summary>
        private int GetColumn(DateTime dateTime, out bool exactColumn)
        {
            int c = 0;
            var initialTime = internalVisibleDays[0];

            foreach (DateTime visibleDay in internalVisibleDays)
            {
                var loopStartTime = visibleDay;
                var loopEndTime = visibleDay.AddDays(1);
                
                if (dateTime >= loopStartTime && dateTime < loopEndTime)
                {
                    exactColumn = true;
                    return c;
                }
                
                if (dateTime >= initialTime && dateTime < loopEndTime)
                {
                    exactColumn = false;
                    return c;
                }

                c++;
            }

            exactColumn = false;
            return -1;
        }

        /// <summary>
        /// Returns the column's left edge and the scrolled Y at Minute precision, or false with
        /// Point.Empty when the time is in no visible day.
        /// </summary>
        private bool GetLocation(DateTime dateTime, out Point ret)
        {
            int column = GetColumn(dateTime);

            if (column != -1)
            {
                ret = new Point(GetColumnX(column), GetHourY(dateTime, false, SnapToGridMode.Minute));
                return true;
            }

            ret = Point.Empty;
            
            return false;
        }

        /// <summary>
        /// Builds, adds and announces an event for the current selection range, with the range put
        /// in order first. It returns null when there is no new-event folder.
        /// </summary>
        private EventItem CreateNewFromActual()
        {
            if (ParentControl.FolderNew == null)
            {
                return null;
            }

            DateTime start, end;

            if (internalSelectedStartDate <= internalSelectedEndDate)
            {
                start = internalSelectedStartDate;
                end = internalSelectedEndDate;
            }
            else
            {
                start = internalSelectedEndDate;
                end = internalSelectedStartDate;
            }

            string subject;
            string body;

            TimeZoneInfo stz;
            // A range with both ends at midnight gets the floating time zone. Any other range uses
            // the primary time zone, and the same zone is used for both UTC conversions.
            if (start.TimeOfDay == TimeSpan.Zero && end.TimeOfDay == TimeSpan.Zero)
            {
                stz = TimeZoneConvert.Floating;
            }
            else
            {
                stz = ParentControl.PrimaryTimeZone;
            }

            ParseTextboxText(out subject, out body);
            
            var result = new EventItem(new EventComposer(
                    null,
                    default(IRecurrenceRule),
                    DateTime.UtcNow,
                    DateTime.SpecifyKind(start, DateTimeKind.Unspecified),
                    TimeZoneConvert.ConvertTimeToUtc(start, stz),
                    stz,
                    DateTime.SpecifyKind(end, DateTimeKind.Unspecified),
                    TimeZoneConvert.ConvertTimeToUtc(end, stz),
                    stz,
                    ScheduleStatus.Tentative,
                    subject,
                    string.Empty,
                    body,
                    null,
                    null,
                    null,
                    string.Empty,
                    null,
                    new ScheduleClass(StandardScheduleClass.Public),
                    ScheduleUtils.IsAllDay(start, end, false) ? ScheduleTransparency.Transparent : ScheduleTransparency.Opaque,
                    ParentControl.FolderNew?.DefaultReminderAdvance ?? new TimeSpan(-1),
                    default,
                    default,
                    default,
                    TimeZoneInfo.Local,
                    null),
                false);

            AddNewEvent(result);
            
            ParentControl.SelectedEventChanged();

            return result;
        }

        /// <summary>
        /// For example, with hoursPanelWidth 50 and a column width of 100.4, column 3 starts at 50
        /// + 301, minus the horizontal offset.
        /// </summary>
        public int GetColumnX(int column)
        {
            return hoursPanelWidth + (int) Math.Round(column * WeekColumnWidth) - getRealHorizontalOffset();
        }

        /// <summary>
        /// Lays out the events for each day. The end callback stretches very short events so that
        /// they are at least minEventHeight tall. The new end is the time found at top +
        /// minEventHeight in the start's column, and the original end is kept if that lookup fails.
        /// </summary>
        private void SetEventRelativePositions()
        {
            CalendarUtils.GetEventRelativePositions(eventsSizesAndLocations, ParentControl.EventsToShow, internalVisibleDays, ev =>
            {
                ParentControl.GetStartAndEndDateInPrimaryTimeZone(ev, out var start, out var end);
                return (start, end);
            }, (start, end) =>
            {
                var top = GetHourY(start, false, SnapToGridMode.Minute);
                
                if (Math.Max(1, GetHourY(end, false, SnapToGridMode.Minute) - top) >= minEventHeight)
                {
                    return end; // No adjustment needed.
                }
                
                var minX = GetColumnX(GetColumn(start)) + 1;

                if (!GetDateTime(minX, top + minEventHeight, true, SnapToGridMode.Minute, false, out var actualEnd))
                {
                    return end; // Failed to modify end time, leave to original.
                }

                return actualEnd;
            });
        }

        private void SetMultidayEventsOrders()
        {
            var events = ParentControl.EventsToShow;

            if (events == null)
            {
                multidayEventOrders.Clear();
                busyBackgroundRangesByDay.Clear();
                return;
            }

            // Start and end are converted once for each event, so that the ordering callback only
            // looks them up.
            var eventTimesInParentTimeZone = new Dictionary<IEvent, (DateTime Start, DateTime End)>(events.Count);

            foreach (var eventItem in events)
            {
                ParentControl.GetStartAndEndDateInPrimaryTimeZone(eventItem, out var start, out var end);
                eventTimesInParentTimeZone[eventItem] = (start, end);
            }

            CalendarUtils.SetMultidayEventsOrders(multidayEventOrders, events, WeekStartDate, WeekEndDate, eventItem => eventTimesInParentTimeZone[eventItem]);

            // Printing clears the busy-background ranges instead of computing them.
            if (paintOptions?.PaintToPrinter == true)
            {
                busyBackgroundRangesByDay.Clear();
                return;
            }

            SetBusyBackgroundRanges(events, eventTimesInParentTimeZone);
        }

        private int getRealHorizontalOffset()
        {
            // The touch-scroll offset, plus one HorizontalScrollWidth while the previous period is
            // shown for preview.
            return touchScrollOffset + (ParentControl.PreviewEventsFromPreviousTimePeriod ? HorizontalScrollWidth : 0);
        }

        public override void ContextMenu(object sender, Point p)
        {
            // A point of (-1, -1) is handled as having no pointer position, so the menu is placed
            // by selection instead.
            if (p != new Point(-1, -1))
            {
                Point point = ParentControl.PointToClient(p);
                
                // A right click in the hours panel below the header opens the time zone menu.
                // Anywhere else, the menu is for the event under the point, if there is one.
                if (point.X < hoursPanelWidth && point.Y >= weekHeaderHeight)
                {
                    ParentControl.ShowTimeZonesContextMenu(point);
                }
                else
                {
                    ParentControl.ShowContextMenu(GetEventAtLocation(point), point);
                }
            }
            else
            {
                if (ParentControl.SelectedEvent == null)
                {
                    lastSelectedDateTimeByRightClick = ParentControl.SelectedDateStart;
                    ParentControl.ShowContextMenu(null);
                }
                else
                {
                    RectangleF r = GetEventRectangle(ParentControl.SelectedEvent, false);
                    
                    // If the selected event's rectangle has positive X and Y, the menu opens 50
                    // scaled pixels inside it. Otherwise it falls back to the default placement
                    // and records the selected start date.
                    if (r.X > 0 && r.Y > 0)
                    {
                        ParentControl.ShowContextMenu(ParentControl.SelectedEvent, new Point((int) r.X + ScaleUtils.Scale(ParentControl, 50), (int) r.Y + ScaleUtils.Scale(ParentControl, 50)));
                    }
                    else
                    {
                        lastSelectedDateTimeByRightClick = ParentControl.SelectedDateStart;
                        ParentControl.ShowContextMenu(ParentControl.SelectedEvent);
                    }
                }
            }
        }

        public Rectangle GetDayRectangle(DateTime dateTime)
        {
            // The day's column from the top of the main area, with one column width and the
            // visible main height.
            return new Rectangle(GetXByDateTime(new DateTime(dateTime.Year, dateTime.Month, dateTime.Day)), WeekMainVerticalPosition, (int)WeekColumnWidth, WeekMainVisibleHeight);
        }

        /// <summary>
        /// GoToEvent only changes weekStartHour, so Refresh is called to repaint straight away with
        /// the new range.
        /// </summary>
        public void ScrollToEventItem(EventItem eventItem)
        {
            GoToEvent(eventItem);
            ParentControl.Refresh();
        }
    }
}
