/*
 * Lays out and maintains a day or week time grid for a calendar control: it reacts to option
 * changes, chooses the visible days, computes the vertical layout and scrollbar range, colors
 * events, and maps clicks onto an in-place edit box. Option and selection changes first settle any
 * edit in progress through the shared Mode state, then call UpdateWeekStartDate, which pushes the
 * chosen days to ParentControl and re-queries the folder. RefreshEvents then rebuilds event
 * positions, multiday ordering, the vertical layout with its scrollbar, and the hour-label
 * skipping rate. Color methods keep one current ColorPreset and its dashed pen, which later
 * drawing uses.
 */
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Resources.UI.Controls;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.UI.Categories;
using RenriVel.Utils;
using RenriVel.VObject;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Calendar
{
    public partial class WeekCalendarView
        : CalendarView, IDisposable, IWeekCalendarView
    {
        #region methods

        #region Drawing

        /// <summary>
        /// Creates auxiliary images for the calendar.
        /// </summary>
        [MemberNotNull(nameof(locationImage))]
        private void createImages()
        {
            // Both sizes are scaled for the parent's DPI. The source icon is requested at the
            // square size, but the bitmap is only as wide as the narrower value.
            int sizeoriginal = ScaleUtils.Scale(ParentControl, 16);
            int widthoriginal = ScaleUtils.Scale(ParentControl, 12);

            Image imageOriginal = MultiResImageResources.LocationSmall.GetSuitableImageForSize(new Size(sizeoriginal, sizeoriginal), false);

            locationImage = new Bitmap(widthoriginal, sizeoriginal);
            using Graphics gimg = Graphics.FromImage(locationImage);
            // The x offset (width - size) / 2 is negative, so the square icon is centered and
            // trimmed equally on both sides. At 100% scaling this is (12 - 16) / 2 = -2, which
            // drops 2 pixels from each edge. The Graphics object is disposed when the method ends,
            // while the bitmap stays in locationImage.
            gimg.DrawImage(imageOriginal, (widthoriginal - sizeoriginal) / 2, 0);
        }

        #endregion Drawing

        #region update events / refresh

        /// <summary>
        /// Recalculates hours and events to display
        /// </summary>
        private void controlCalendar_ShowUpcomingDaysChanged(object sender, EventArgs e)
        {
            // Before the day set changes, a text edit is committed. A new event that was typed but
            // never created is discarded by hiding the box and returning to browsing.
            if (Mode == UserMode.Editing)
            {
                CommitEdit();
            }
            else if (Mode == UserMode.InitialEditing)
            {
                TextBox.Visible = false;
                Mode = UserMode.Browsing;
            }

            // Forced recomputation is needed because the selected date may already be visible, in
            // which case the normal check would skip the update. The true first argument also
            // re-queries the folder for the new days.
            UpdateWeekStartDate(true, true);
            ParentControl.Invalidate();
        }

        /// <summary>
        /// Recalculates hours and events to display
        /// </summary>
        private void controlCalendar_ShowWorkDaysChanged(object sender, EventArgs e)
        {
            if (Mode == UserMode.Editing)
            {
                CommitEdit();
            }
            else if (Mode == UserMode.InitialEditing)
            {
                TextBox.Visible = false;
                Mode = UserMode.Browsing;
            }

            // As with upcoming days, the update is forced so that hiding or showing non-work days
            // takes effect even when the selection does not move.
            UpdateWeekStartDate(true, true);
            ParentControl.Invalidate();
        }

        private void controlCalendar_ShownHoursChanged(object sender, EventArgs e)
        {
            // The start hour is recomputed first, so the Resize call rebuilds the scrollbar range
            // for the new number of shown hours from the updated start.
            UpdateWeekStartHour();
            Resize(null, EventArgs.Empty);
        }

        public override void RefreshEvents()
        {
            // When there is no folder or event list, the else branch clears the cached multiday
            // orders and busy ranges so stale layouts are not drawn.
            if (ParentControl.Folder != null && ParentControl.EventsToShow != null)
            {
                // Event positions and multiday orders are recomputed before the vertical layout
                // below, and in that order.
                SetEventRelativePositions();
                SetMultidayEventsOrders();

                // When painting to a printer, the on-screen layout, scrollbar and edit box are
                // left untouched.
                if (paintOptions == null || !paintOptions.PaintToPrinter)
                {
                    RefreshWeekMainVerticalPosition();

                    if (Mode == UserMode.Editing)
                    {
                        if (ParentControl.SelectedEvent != null)
                        {
                            // In Editing mode, the edit box is moved over the selected event
                            // again, since its rectangle may have moved after the refresh.
                            LocateAndFillTextbox(ParentControl.SelectedEvent, false, false);
                        }
                    }
                    else if (Mode == UserMode.InitialEditing)
                    {
                        // In InitialEditing mode, no event exists yet. A temporary composer
                        // spanning the current selection is built only so that
                        // LocateAndFillTextbox can place the box. Its times are taken as
                        // primary-zone wall times and converted to UTC. When FolderNew is null,
                        // the reminder advance falls back to a negative one-tick span.
                        var tmp = new EventComposer(null, null, DateTime.UtcNow, DateTime.SpecifyKind(ParentControl.SelectedDateStart, DateTimeKind.Unspecified),
                            TimeZoneConvert.ConvertTimeToUtc(ParentControl.SelectedDateStart, ParentControl.PrimaryTimeZone), ParentControl.PrimaryTimeZone,
                            DateTime.SpecifyKind(ParentControl.SelectedDateEnd, DateTimeKind.Unspecified),
                            TimeZoneConvert.ConvertTimeToUtc(ParentControl.SelectedDateEnd, ParentControl.PrimaryTimeZone), ParentControl.PrimaryTimeZone,
                            ScheduleStatus.Confirmed, controlCalendar_base.NewEvent, string.Empty, string.Empty, null, null, null, string.Empty, null
                        , new ScheduleClass(StandardScheduleClass.None), ScheduleTransparency.Transparent, ParentControl.FolderNew?.DefaultReminderAdvance ?? new TimeSpan(-1), default, default, default, TimeZoneInfo.Local, null);

                        LocateAndFillTextbox(tmp, true, false);
                    }
                }

                // The hour-label rate depends on WeekMainVisibleHeight and virtualHeight, so it is
                // recomputed after the vertical layout.
                skippingHourLabelRate = GetSkippingHourLabelRate();
            }
            else
            {
                multidayEventOrders.Clear();
                busyBackgroundRangesByDay.Clear();
            }
        }

        public override void ForceVisiblePortionUpdate()
        {
            // The current selection is sent back through SelectedDateChanged, which snaps it to
            // the grid again and recomputes the visible days if they no longer contain it.
            SelectedDateChanged(ParentControl.SelectedDateStart, ParentControl.SelectedDateEnd);
        }

        public override TimeInterval[] GenerateVisibleIntervals()
        {
            // Visible days are walked in order. A run of days is extended only when the current
            // interval's End equals the next day exactly; otherwise the run is closed and a new
            // one is started.
            List<TimeInterval> Intervals = new List<TimeInterval>(internalVisibleDays.Count);
            TimeInterval currentInterval = null;

            foreach (var day in internalVisibleDays)
            {

                if (currentInterval != null && currentInterval.End == day)
                {
                    // Each interval ends one second past the following midnight. On the last
                    // representable date, AddDays would overflow, so the end is clamped to
                    // DateTime.MaxValue.
                    currentInterval = new TimeInterval(currentInterval.Start, day.Date == DateTime.MaxValue.Date ? DateTime.MaxValue : day.AddDays(1).AddSeconds(1));
                }
                else
                {
                    if (currentInterval != null)
                    {
                        Intervals.Add(currentInterval);
                    }

                    currentInterval = new TimeInterval(day, day.Date == DateTime.MaxValue.Date ? DateTime.MaxValue : day.AddDays(1).AddSeconds(1));
                }

            }

            // The final open interval is flushed after the loop. With no visible days, an empty
            // array is returned.
            if (currentInterval != null)
            {
                Intervals.Add(currentInterval);
            }

            return Intervals.ToArray();
        }

        #endregion update events / refresh

        #region user input

        public override void Leave(object sender, EventArgs e)
        {
            // On focus loss, an unsaved new event whose box still shows only the placeholder is
            // dropped. If text was typed, the event is created from it, selected, and the view is
            // refreshed.
            if (Mode == UserMode.InitialEditing)
            {
                if (TextBox.IsPlaceholderActive)
                {
                    Mode = UserMode.Browsing;
                    TextBox.Visible = false;
                    ParentControl.SelectedEvent = null;
                    ParentControl.Invalidate();
                }
                else
                {
                    ParentControl.SelectedEvent = CreateNewFromActual();
                    RefreshEvents();
                    TextBox.Visible = false;
                    Mode = UserMode.SelectedExisting;
                }

            }
            else if (Mode == UserMode.Editing)
            {
                CommitEdit();
            }
            else if (Mode == UserMode.ResizingBottom || Mode == UserMode.ResizingUp)
            {
                // A drag or resize that is still in progress when focus leaves is committed, not
                // cancelled.
                CommitResize();
            }
            else if (Mode == UserMode.Moving)
            {
                CommitMove();
            }
            else if (Mode == UserMode.SelectingOneEvent || Mode == UserMode.ButtonMenuActive)
            {
                TextBox.Visible = false;
                // After a click selection or a button menu ends, the view returns to
                // SelectedExisting if any events remain selected, and to Browsing otherwise.
                Mode = ParentControl.SelectedEvents.Count > 0 ? UserMode.SelectedExisting : UserMode.Browsing;
                ParentControl.Invalidate();
            }
        }

        #endregion user input

        #region public getters/setters

        public override void SelectedDateChanged(DateTime newSelectedDateStart, DateTime newSelectedDateEnd)
        {
            // Only the view that handles the parent's current view type reacts. Both handled types
            // are checked.
            if (HandledViewType == ParentControl.ActualViewType || HandledViewType2 == ParentControl.ActualViewType)
            {
                if (newSelectedDateStart == newSelectedDateEnd)
                {

                    // A single instant is snapped down to its grid cell, and one cell is selected.
                    // For example, with a 30-minute grid, 10:47 gives 647 / 30 = 21.56, truncated
                    // to 21, so the selection is 10:30 to 11:00.
                    DateTime stt = newSelectedDateStart.Date.AddMinutes((int)(newSelectedDateStart.TimeOfDay.TotalMinutes / ParentControl.GridHeight) * ParentControl.GridHeight);

                    ParentControl.SetSelectedDateInternal(stt, stt.AddMinutes(ParentControl.GridHeight));
                }
                else
                {
                    // For a range, both ends are snapped down separately with the same arithmetic,
                    // so the end can fall earlier than the exact time given.
                    ParentControl.SetSelectedDateInternal(newSelectedDateStart.Date.AddMinutes((int)(newSelectedDateStart.TimeOfDay.TotalMinutes / ParentControl.GridHeight) * ParentControl.GridHeight),
                        newSelectedDateEnd.Date.AddMinutes((int)(newSelectedDateEnd.TimeOfDay.TotalMinutes / ParentControl.GridHeight) * ParentControl.GridHeight));
                }

                if (Mode == UserMode.Editing)
                {
                    CommitEdit();
                    Mode = UserMode.Browsing;
                }
                else if (Mode == UserMode.InitialEditing)
                {
                    TextBox.Visible = false;
                    Mode = UserMode.Browsing;
                    ParentControl.Focus();
                }

                // When changingSelectedDate is set, the visible days are not recalculated.
                // Otherwise, markSelectionDate records the new selection, and the update runs
                // without forcing, so it acts only if that day is not already shown. The folder is
                // still re-queried when it does.
                if (!changingSelectedDate)
                {
                    markSelectionDate = ParentControl.SelectedDate;
                    UpdateWeekStartDate(true, false);
                }

            }

        }

        public void UpdateWeekStartHour()
        {
            if (ParentControl.KeepScrolledOnCurrentTime)
            {
                // The current time is centered in the shown window and clamped to midnight. For
                // example, at 14:00 with 8 shown hours, the start is 10:00; at 02:00, 2 - 4 is
                // negative, so the start is 0.
                weekStartHour = TimeSpan.FromHours(Math.Max(0, DateTime.Now.TimeOfDay.TotalHours - ParentControl.ShownHours / 2f));
            }
        }

        #endregion public getters/setters

        #region internals

        private void SetTextBoxFont()
        {
            // The font is set only once the text box has a window handle.
            if (TextBox.IsHandleCreated)
            {
                TextBox.Font = FontCache.GetFontUsedByTextRenderer(fontCaptionSemibold);
            }
        }

        private void ShowTextBox()
        {
            TextBox.Visible = true;
            TextBox.Focus();
            SetTextBoxFont();
        }

        /// <summary>
        /// calculates the days to display
        /// </summary>
        private void UpdateWeekStartDate(bool refreshCollection, bool forceupdate)
        {
            List<DateTime> visibleDates = new List<DateTime>();

            // Nothing happens while no date is selected. Without forcing, the day set is rebuilt
            // only when the marked selection has left the visible days.
            if (ParentControl.SelectedDate != default && (forceupdate || !VisibleDays.Contains(markSelectionDate.Date)))
            {

                DateTime dayToStart;

                if (ParentControl.ShowUpcomingDays)
                {
                    // In upcoming-days mode, the range starts today instead of at the selection.
                    dayToStart = DateTime.Now;
                }
                else
                {
                    dayToStart = markSelectionDate;
                }

                if (actualRealMode == RealMode.Week)
                {
                    // In week mode, upcoming days start at today's date. Otherwise, the week
                    // containing the start day begins on the configured first weekday.
                    DateTime WeekStartDate = ParentControl.ShowUpcomingDays ? dayToStart.Date : CalendarUtils.GetWeekStart(dayToStart, ParentControl.WeekFirstDayOfWeek);

                    for (int dayno = 0; dayno < 7; dayno++)
                    {
                        // WorkDays is indexed by day of week, counted from the first weekday and
                        // wrapping mod 7. With a Monday start, dayno 6 maps to index (1 + 6) % 7 =
                        // 0.
                        if (!ParentControl.ShowWorkDaysOnly ||
                            (ParentControl.ShowWorkDaysOnly && ParentControl.WorkDays[((int)ParentControl.WeekFirstDayOfWeek + dayno) % 7]))
                        {
                            try
                            {
                                visibleDates.Add(WeekStartDate + new TimeSpan(dayno, 0, 0, 0));
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                // Adding days past DateTime.MaxValue throws
                                // ArgumentOutOfRangeException. The loop then stops and keeps the
                                // days it already added.
                                break;
                            }
                        }
                    }

                    ParentControl.SetVisibleDays(visibleDates.ToArray());

                }
                else if (actualRealMode == RealMode.Day && !VisibleDays.Contains(markSelectionDate.Date))
                {
                    // Day mode shows a single date, and changes it only when the selection is not
                    // already visible.
                    visibleDates.Add(dayToStart.Date);
                    ParentControl.SetVisibleDays(visibleDates.ToArray());
                }

                ParentControl.BalloonManager.HideBalloon();

                if (refreshCollection)
                {
                    ParentControl.UpdateFolderQuery();

                }
            }


        }

        private int GetSkippingHourLabelRate(CalendarPaintOptions paintOptions = null)
        {
            int skippingHourRate = 1;

            // hourslabelcount is how many label-height rows fit in the visible area. hourCells is
            // how many grid cells the visible time span contains.
            int hourslabelcount = WeekMainVisibleHeight / fontLabelHours.Height;

            int granularity = (paintOptions != null) ? paintOptions.Granularity : (int)ParentControl.GridHeight;
            // For printing with an explicit range, the span is that range in hours. Otherwise, it
            // is the share of the 24-hour virtual height that is visible. For example, 600 visible
            // pixels of 1200 gives 12 hours.
            float timeRange = (float)((paintOptions != null && !paintOptions.UseCalendarRange) ? (paintOptions.PaintTo - paintOptions.PaintFrom).TotalHours : ((WeekMainVisibleHeight >= 0) ? WeekMainVisibleHeight / (float)virtualHeight * 24 : 1));
            int hourCells = (int)(timeRange * 60 / granularity);

            // When there is room for two label rows per cell, every label is drawn. A 20-minute
            // grid always uses a fixed step of 3.
            if (hourslabelcount >= hourCells * 2)
            {
                skippingHourRate = 1;
            }
            else
            {
                if (granularity == 20)
                {
                    skippingHourRate = 3;
                }
                else
                {
                    float hourslabelRatio = (float)hourslabelcount / hourCells;

                    // The step is the smallest i whose 1 / i is below the ratio of label rows to
                    // cells, or 24 if none is. For example, 10 rows for 48 cells gives a ratio of
                    // about 0.208, which first exceeds 1 / 5. That gives 5, which the odd check
                    // below raises to 6. With 40 rows for 24 cells, the step is 2.
                    for (int i = 2; i <= 24; i++)
                    {
                        if (hourslabelRatio > (float)1 / i)
                        {
                            skippingHourRate = i;
                            break;
                        }
                        else
                        {
                            skippingHourRate = 24;
                        }
                    }

                    if (skippingHourRate % 2 != 0)
                    {
                        skippingHourRate++;
                    }
                }
            }

            return skippingHourRate;
        }

        private void UpdateColorSettings(ColorPreset preset)
        {
            // An equal preset keeps the existing pen. Otherwise, the old pen is disposed before it
            // is replaced, and a new dashed pen is built from the preset.
            if (currentColors != null && currentColors.Equals(preset))
            {
                return;
            }

            if (currentColors != null)
            {
                penEventInactiveBorder?.Dispose();
            }

            currentColors = preset;

            if (currentColors != null)
            {
                penEventInactiveBorder = new Pen(currentColors.NonactiveEventBorder);
                penEventInactiveBorder.DashStyle = (System.Drawing.Drawing2D.DashStyle)currentColors.BorderDashStyle;
            }
        }

        private void UpdateColorSettings(RenriVel.Storage.Application.IViewProvider viewProvider)
        {
            // Views that are not folders get the default colors. For a folder, a new preset is
            // built only when the base color changes or the current preset is an invitation
            // preset, so folder colors replace invitation colors.
            if (viewProvider is not Folder folder)
            {
                UpdateColorSettings(ColorPreset.Default);
            }
            else
            {
                Color color = UIUtils.GetFolderColor(folder);

                if (currentColors == null || currentColors.BaseColor != color || currentColors.Invitation)
                {
                    UpdateColorSettings(new ColorPreset(color, false, ParentControl.CalendarColors.UseTransparencyForUnselectedEvents || ParentControl.CalendarColors.UseLinearGradientsForEvents));
                }
            }

            // A visible edit box for a new event, whose Tag is not an EventItem, is recolored to
            // match.
            if (TextBox.Visible && TextBox.Tag is not EventItem)
            {
                TextBox.ForeColor = TextBox.PlaceholderTextColor = currentColors.ActiveContextColor;
                TextBox.BackColor = currentColors.ActiveBackgroundLeft;
            }
        }

        private void UpdateColorSettings(EventItem item)
        {
            // Invitations use the invitation variant of the folder color. With category colors on,
            // the first display category decides the color, falling back to the default preset.
            // All other events use their folder's color.
            if (item.Flags.HasFlag(Storage.Schedule.ScheduleObjectFlags.Invitation))
            {
                UpdateColorSettings(new ColorPreset(UIUtils.GetFolderColor(item.Folder), true));
            }
            else if (ParentControl.UseCategoryColors && item.HasCategory)
            {
                UpdateColorSettings(
                    CommonOperations.GetDisplayCategories(item, null)
                    .Select(c => new ColorPreset(c.GetDrawingColor())).FirstOrDefault()
                    ?? ColorPreset.Default);
            }
            else
            {
                UpdateColorSettings(item.Folder);
            }

            // The edit box is recolored only when it is editing this same item.
            if (TextBox.Visible && item.Equals(TextBox.Tag))
            {
                TextBox.ForeColor = TextBox.PlaceholderTextColor = currentColors.ActiveContextColor;
                TextBox.BackColor = currentColors.ActiveBackgroundLeft;
            }
        }

        private void SetBusyBackgroundRanges(IList<EventItem> events, IReadOnlyDictionary<IEvent, (DateTime eventStart, DateTime eventEnd)> startEndByEvent)
        {
            // The busy ranges are rebuilt from scratch. Every event must have an entry in
            // startEndByEvent, or the dictionary lookup throws.
            busyBackgroundRangesByDay.Clear();
            var rangeCandidates = new List<(DateTime Start, DateTime End, EventItem Item, int SortOrder, int DataOrder)>(events.Count);

            for (int i = 0; i < events.Count; i++)
            {
                var eventItem = events[i];
                var bounds = startEndByEvent[eventItem];
                // Events without a multiday order sort last. The list index is kept as a second
                // key for tie-breaking.
                int sortOrder = multidayEventOrders.TryGetValue(eventItem, out int order) ? order : int.MaxValue;
                rangeCandidates.Add((bounds.eventStart, bounds.eventEnd, eventItem, sortOrder, i));
            }

            var colorByItem = new Dictionary<EventItem, Color>();

            foreach (var day in internalVisibleDays)
            {
                var dayRangeCandidates = new List<(DateTime Start, DateTime End, EventItem Item, int SortOrder, int DataOrder)>(rangeCandidates.Count);

                foreach (var candidate in rangeCandidates)
                {
                    // Each candidate is clipped to each visible day. ScheduleUtils then picks the
                    // primary ranges, and days with none get no dictionary entry.
                    if (ScheduleUtils.TryGetBusyBackgroundRange(candidate.Item, candidate.Start, candidate.End, day, out var rangeStart, out var rangeEnd))
                    {
                        dayRangeCandidates.Add((rangeStart, rangeEnd, candidate.Item, candidate.SortOrder, candidate.DataOrder));
                    }
                }

                var primaryRanges = ScheduleUtils.GetPrimaryBusyBackgroundRanges(dayRangeCandidates);
                if (primaryRanges.Count == 0)
                {
                    continue;
                }

                var dayRanges = new List<(DateTime Start, DateTime End, Color Color)>(primaryRanges.Count);
                foreach (var range in primaryRanges)
                {
                    // Colors are cached per item, so an event spanning several days computes its
                    // color once.
                    if (!colorByItem.TryGetValue(range.Item, out var color))
                    {
                        color = GetBusyBackgroundColor(range.Item);
                        colorByItem.Add(range.Item, color);
                    }

                    dayRanges.Add((range.Start, range.End, color));
                }

                busyBackgroundRangesByDay[day.Date] = dayRanges;
            }
        }

        private Color GetBusyBackgroundColor(EventItem eventItem)
        {
            // The color source matches UpdateColorSettings: the first display category when
            // category colors are on, otherwise the folder. The fixed AllDayBusyBackgroundAlpha is
            // then applied to the preset's BackgroundLeft.
            ColorPreset colors = (ParentControl.UseCategoryColors && eventItem.HasCategory)
                ? CommonOperations.GetDisplayCategories(eventItem, null)
                    .Select(c => new ColorPreset(c.GetDrawingColor()))
                    .FirstOrDefault() ?? ColorPreset.Default
                : new ColorPreset(UIUtils.GetFolderColor(eventItem.Folder));

            return Color.FromArgb(AllDayBusyBackgroundAlpha, colors.BackgroundLeft);
        }

        private void DrawIEventItem(Graphics ex, EventItem calendarevent)
        {
            // Nothing is drawn while the time grid has no visible height.
            if (WeekMainVisibleHeight <= 0)
            {
                return;
            }

            // A series master is skipped here; its occurrences are drawn.
            if (calendarevent != null && calendarevent.Type != RenriVel.Schedule.Recurrence.RecurringItemType.Recurring)
            {
                ParentControl.GetStartAndEndDateInPrimaryTimeZone(calendarevent, out var calendareventstart, out var calendareventend);
                int column = GetColumn(calendareventstart);

                // An event whose start day is off-screen but that crosses midnight is placed by
                // its end day instead.
                if (CalendarUtils.SpansMidnight(calendareventstart, calendareventend) && column == -1)
                {
                    column = GetColumn(calendareventend);
                }

                // Multiday events are not drawn by this method. Events crossing midnight take the
                // spanning path, and the rest are drawn as one-day events.
                if (column != -1 && !CalendarUtils.IsMultiday(calendareventstart, calendareventend))
                {
                    if (CalendarUtils.SpansMidnight(calendareventstart, calendareventend))
                    {
                        DrawSpanningEvent(ex, calendarevent);
                    }
                    else
                    {
                        DrawOneDayEvent(ex, calendarevent);
                    }
                }
            }
        }

        private bool GetSelectedCharByClickForOneDayEvent(int x, int y, out int newIndex)
        {
            // The edit box is first laid over the selected event, so the click can be converted to
            // coordinates inside the box.
            LocateAndFillTextbox(ParentControl.SelectedEvent, false, true);
            newIndex = TextBox.GetCharIndexFromPosition(new Point(x - TextBox.Location.X, y - TextBox.Location.Y));

            Point lastTextShowDesignatedPos = TextBox.GetPositionFromCharIndex(Math.Max(0, TextBox.Text.Length - 1));

            // A click below the last text line, or more than 10 pixels past the last character on
            // that line, returns false, meaning no caret position was hit.
            if (y > TextBox.Location.Y + lastTextShowDesignatedPos.Y + TextBox.Font.Height)
            {
                //下一行
                return false;
            }
            else if (y > TextBox.Location.Y + lastTextShowDesignatedPos.Y && x > TextBox.Location.X + lastTextShowDesignatedPos.X + 10)
            {
                //同一行
                return false;
            }
            else if (x > TextBox.Location.X + lastTextShowDesignatedPos.X && newIndex == TextBox.Text.Length - 1)
            {
                // A click just right of the final character puts the caret after it, not before.
                newIndex = TextBox.Text.Length;
            }

            return true;
        }

        private bool GetSelectedCharByClickForSpanningEvent(int x, int y, out int newIndex)
        {
            GetDateTime(x, y, false, out var dateTimeClicked);
            ParentControl.GetStartAndEndDateInPrimaryTimeZone(ParentControl.SelectedEvent, out var utcCalendartStart, out var utcCalendarEndt);


            // Only the part on the event's start day holds the text. Clicks on the continuation
            // day return index 0 and false.
            if (dateTimeClicked.Date == utcCalendartStart.Date)
            {
                return GetSelectedCharByClickForOneDayEvent(x, y, out newIndex);
            }


            newIndex = 0;
            return false;
        }

        private bool GetSelectedCharByClickForMultidayEvent(int x, int y, out int newIndex)
        {
            LocateAndFillTextbox(ParentControl.SelectedEvent, false, true);
            int relativeX;
            int pixelsBeforeText = 0;

            // The text is shifted right by the time labels drawn before it. All-day events have
            // none. A timed event whose start is visible has one time width when it spans days or
            // midnight, and two otherwise.
            if (ParentControl.SelectedEvent.IsAllDay())
            {
                pixelsBeforeText = 0;
            }
            else
            {
                ParentControl.GetStartAndEndDateInPrimaryTimeZone(ParentControl.SelectedEvent, out var calendarEventStart, out var calendarEventEnd);
                if (calendarEventStart >= ParentControl.VisiblePartStart)
                {
                    if (CalendarUtils.IsMultiday(calendarEventStart, calendarEventEnd) || CalendarUtils.SpansMidnight(calendarEventStart, calendarEventEnd))
                    {
                        pixelsBeforeText = timeWidth;
                    }
                    else
                    {
                        pixelsBeforeText = timeWidth * 2;
                    }
                }
            }

            // The offset is removed, and clicks over the time labels are clamped to the start of
            // the text. For example, with x = 150, a box at 100 and a time width of 40, relativeX
            // is 10.
            relativeX = x - TextBox.Location.X - pixelsBeforeText;

            if (relativeX < 0)
            {
                relativeX = 0;
            }

            newIndex = TextBox.GetCharIndexFromPosition(new Point(relativeX, y - TextBox.Location.Y));

            if (newIndex == TextBox.Text.Length - 1)
            {
                var lastCharPos = TextBox.GetPositionFromCharIndex(Math.Max(0, TextBox.Text.Length - 1));

                // Unlike the one-day case, the 10-pixel tolerance past the last character is
                // DPI-scaled here.
                if (x > TextBox.Location.X + pixelsBeforeText + lastCharPos.X + ScaleUtils.Scale(ParentControl, 10))
                {
                    return false;
                }

                if (x > TextBox.Location.X + pixelsBeforeText + lastCharPos.X)
                {
                    newIndex = TextBox.Text.Length;
                }
            }

            return true;
        }

        private bool GetSelectedCharByClick(int x, int y, out int newindex)
        {
            ParentControl.GetStartAndEndDateInPrimaryTimeZone(ParentControl.SelectedEvent, out var stt, out var edt);
            // Multiday takes precedence, so the midnight test applies only to events within a
            // single day boundary.
            var spansMultidays = CalendarUtils.IsMultiday(stt, edt);
            var spansMidnight = !spansMultidays && CalendarUtils.SpansMidnight(stt, edt);
            //text box夹带文本，点击后可以直接改
            if (spansMultidays)
            {
                return GetSelectedCharByClickForMultidayEvent(x, y, out newindex);
            }
            else if (spansMidnight)
            {
                return GetSelectedCharByClickForSpanningEvent(x, y, out newindex);
            }
            else
            {
                return GetSelectedCharByClickForOneDayEvent(x, y, out newindex);
            }
        }

        protected override bool IsDateTimeInCurrentView(DateTime datetime)
        {
            return GetColumn(datetime) != -1;
        }

        public DateTime GetDateTimeAt(Point point, bool includeMultiDayArea, out bool dateOnly)
        {
            dateOnly = false;
            var res = GetDateTime(point.X, point.Y, includeMultiDayArea, out DateTime dateTime);

            // The default DateTime is returned when the point is not on the grid. dateOnly is
            // always false for this view.
            return res ? dateTime : default;
        }

        public override DateTime GetDateTimeAt(Point point, out bool dateOnly)
        {
            dateOnly = false;
            var res = GetDateTime(point.X, point.Y, false, out DateTime dateTime);

            return res ? dateTime : default;
        }

        private void RefreshWeekMainVerticalPosition()
        {
            // With no overlapping multiday events, one empty row is reserved. Otherwise, each row
            // takes its height plus 1 pixel. For example, with a 30 header, a 4 splitter, 20-pixel
            // rows and 3 rows at 100%, the result is 30 + 4 + 3 * 21 + 10 = 107, compared with 30
            // + 4 + 20 + 2 = 56 when empty.
            if (GetMaxOverlappingEventsCountForWeek() == 0)
            {
                WeekMainVerticalPosition = weekHeaderHeight +
                    splitterBarHeight +
                    multidayEventHeight +
                    ScaleUtils.Scale(ParentControl, 2);
            }
            else
            {
                WeekMainVerticalPosition = weekHeaderHeight +
                    splitterBarHeight +
                    GetMaxOverlappingEventsCountForWeek()
                    * (multidayEventHeight + 1)
                    + ScaleUtils.Scale(ParentControl, 10);
            }

            // The scrollbar runs down the right edge from the top of the time grid to the bottom
            // of the inner area.
            ScrollBar.Location = new Point(ParentControl.ClientSize.Width
                - ScrollBar.Size.Width, WeekMainVerticalPosition);

            ScrollBar.Size = new Size(ScrollBar.Size.Width,
                InnerHeight - WeekMainVerticalPosition);

            RefreshScrollbarProperties();
        }

        private void RefreshScrollbarProperties()
        {
            // The virtual height scales the visible area so that ShownHours fill it, but never
            // drops below a minimum event height per grid row, or per half hour at grids of 60
            // minutes or less. For example, 600 pixels at 12 shown hours gives 1200. A 30-minute
            // grid with a minimum of 20 gives 48 * 20 = 960, so 1200 is used.
            int rc = (24 * 60) / ParentControl.GridHeight;
            virtualHeight = Math.Max((int)((InnerHeight - WeekMainVerticalPosition) *
                (24f / ParentControl.ShownHours)), Math.Max(24 * ((ParentControl.GridHeight <= 60) ? 2 : 1) * minEventHeight, rc * minEventHeight));


            // The value is clamped to 1 so the scrollbar and the label-rate division never get
            // zero.
            if (virtualHeight <= 0) { virtualHeight = 1; }

            ScrollBar.Maximum = virtualHeight;
            ScrollBar.LargeChange = WeekMainVisibleHeight;
            ScrollBar.SmallChange = Math.Max(1, SystemInformation.MouseWheelScrollLines) * 10;
            // Assigning through the WeekStartHour property reapplies the stored start hour against
            // the new range.
            WeekStartHour = weekStartHour;
        }


        #endregion internals

        #region Interface overrides

        public override void FolderChanged(object sender, EventArgs e)
        {
            // Switching folders drops any edit, selection and balloon without committing them.
            ParentControl.BalloonManager.HideBalloon();

            Mode = UserMode.Browsing;
            TextBox.Visible = false;
            ParentControl.SelectedEvent = null;
            ParentControl.Invalidate();
        }

        public override void Resize(object sender, EventArgs e)
        {
            skippingHourLabelRate = GetSkippingHourLabelRate();

            // Only the active view updates the scrollbar and settles the current event.
            // RefreshEvents then recomputes the layout, which computes the label rate again.
            if (IsActive)
            {
                RefreshScrollbarProperties();
                SaveOrCancelCurrentEvent();
            }

            RefreshEvents();
            ParentControl.Invalidate();
        }

        public override void Paint(object sender, PaintEventArgs e)
        {
            // Screen painting is skipped while printing is in progress.
            if (IsPaintingToPrinter)
            {
                return;
            }

            Draw(e);
        }

        #endregion Interface overrides

        #endregion methods
    }
}
