/*
 * Lays out calendar events for drawing and supplies the date arithmetic that this layout needs.
 * Month grids get a row index per event and per week from UpdateEventsOrders. Week views get rows
 * for multiday events from SetMultidayEventsOrders, and day columns get side-by-side widths and
 * positions from GetEventRelativePositions. All three take a callback that yields each event's
 * start and end, sort by those values and place events greedily in that order. They share the
 * interval helpers IsMultiday, SpansMidnight, IsOverlapping and IsInDay. The remaining methods
 * convert times between zones and compute week numbers, week starts and month row counts.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using RenriVel.Collections;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.TimeZone;

#endregion

namespace RenriVel.Utils
{
    /// <summary>
    /// Holds no state: each method works on its arguments, the caller-owned dictionaries it fills
    /// and, for week numbers, the current culture.
    /// </summary>
    public static class CalendarUtils
    {
        /// <summary>
        /// Gives each event a row ("line") for every visible week of a month grid, so that an event
        /// avoids rows already holding an event on any of its days in that week. eventOrders is
        /// cleared and refilled, and each event gets an array of visibleWeeks + 2 entries. Only the
        /// first visibleWeeks indices are written, and weeks in which the event is not visible keep
        /// 0. Multiday events are placed first, largest Duration first, then single-day events by
        /// start, so long bars claim the lowest rows.
        /// </summary>
        public static void UpdateEventsOrders(Dictionary<IEvent, int[]> eventOrders, IEnumerable<IEvent> events, int visibleWeeks, DateTime mothStartDate, Func<IEvent, (DateTime, DateTime)> getStartAndEnd)
        {
            DateTime weekStart;
            IEvent ev;

            // Split into multiday and single-day events
            List<IEvent> multidayEvents = new List<IEvent>();
            List<IEvent> singledayEvents = new List<IEvent>();
            // Occupied day ranges of the current week, kept grouped by line in ascending line
            // order; it is rebuilt for every week.
            List<UsedSpace> usedSpaces = new List<UsedSpace>();

            eventOrders.Clear();
            int count = 0;
            foreach (IEvent @event in events)
            {
                count++;

                // An event that appears twice in the input is classified and keyed only once.
                if (!eventOrders.ContainsKey(@event))
                {
                    (DateTime start, DateTime end) = getStartAndEnd(@event);

                    // Multiday means at least 24 hours between start and end, whatever dates they
                    // fall on.
                    if (IsMultiday(start, end))
                    {
                        multidayEvents.Add(@event);
                    }
                    else
                    {
                        singledayEvents.Add(@event);
                    }

                    eventOrders.Add(@event, new int[visibleWeeks + 2]);
                }
            }

            // OrderByDescending is stable, so multiday events with equal Duration keep their input
            // order.
            multidayEvents = multidayEvents.OrderByDescending(multiDayEvent => multiDayEvent.Duration).ToList();
            // The callback is called again here for the sort key, and once more per week below.
            singledayEvents = singledayEvents.OrderBy(singleDayEvent => getStartAndEnd(singleDayEvent).Item1).ToList();

            for (int weekCount = 0; weekCount < visibleWeeks; weekCount++)
            {
                // Each week start is the given date plus whole weeks. If that addition passes
                // DateTime.MaxValue, the exception ends the loop and all later weeks stay 0.
                try { weekStart = mothStartDate + TimeSpan.FromDays(weekCount * 7); }
                catch (ArgumentOutOfRangeException) { break; }

                // Each week is placed independently, so a multiday event can land on different
                // rows in different weeks.
                usedSpaces.Clear();
                // One index walks both lists: indices below multidayEvents.Count pick multiday
                // events, and the rest pick single-day events in start order.
                for (int i = 0; i < multidayEvents.Count + singledayEvents.Count; i++)
                {
                    if (i < multidayEvents.Count) { ev = multidayEvents[i]; }
                    else { ev = singledayEvents[i - multidayEvents.Count]; }

                    (DateTime evStart, DateTime evEnd) = getStartAndEnd(ev);

                    // Only events visible in this week take part in this week's row assignment.
                    if (IsInWeek(evStart, evEnd, weekStart))
                    {
                        int line = -1;

                        bool isUsedSpaceOverlapping = true;

                        DateTime eventStart;
                        // An end at exactly midnight belongs to the previous day. For example, Mon
                        // 09:00 to Wed 00:00 gets an end of Tue 23:59:59.999, so the event covers
                        // Mon and Tue only. The second test keeps the end of an event lasting at
                        // most 1 ms unchanged, so it still covers its own day. Despite its name,
                        // eventStart receives this adjusted end.
                        if (evEnd.Hour == 0 && evEnd.Minute == 0 && evEnd.Second == 0 && evEnd.Millisecond == 0
                            && evEnd > evStart + TimeSpan.FromMilliseconds(1))
                        {
                            eventStart = evEnd - TimeSpan.FromMilliseconds(1);
                        }
                        else
                        {
                            eventStart = evEnd;
                        }

                        // Whole-day bounds run from midnight of the start day to 23:59:59 of the
                        // adjusted end day, so any two events touching a common day overlap.
                        DateTime evHourlessStart = new DateTime(evStart.Year, evStart.Month, evStart.Day, 0, 0, 0);
                        DateTime evHourlessEnd = new DateTime(eventStart.Year, eventStart.Month, eventStart.Day, 23, 59, 59);
                        // Points just past the entries of the lines already tried. It only moves
                        // forward, which works because entries are grouped by line.
                        int scanFromIndex = 0;

                        while (isUsedSpaceOverlapping)
                        {
                            isUsedSpaceOverlapping = false;
                            line++;

                            for (int j = scanFromIndex; j < usedSpaces.Count; j++)
                            {
                                UsedSpace us = usedSpaces[j];

                                // Only entries on the line being tried are tested; entries of
                                // other lines are passed over.
                                if (us.Line == line)
                                {
                                    if (IsOverlapping(us.Start, us.End, evHourlessStart, evHourlessEnd))
                                    {
                                        isUsedSpaceOverlapping = true;
                                    }
                                    // Moves past every entry of this line, so the next line's scan
                                    // and the final insertion start right after them.
                                    scanFromIndex = j + 1;
                                }
                                else if (isUsedSpaceOverlapping)
                                {
                                    // Once an overlap is known, reaching an entry of another line
                                    // means this line's entries are done. Without an overlap, the
                                    // scan runs on through later lines without moving
                                    // scanFromIndex, so the insertion stays at the end of the
                                    // chosen line's group.
                                    break;
                                }
                            }
                        }

                        // This event will draw on this line.
                        eventOrders[ev][weekCount] = line;

                        // Add specifc space ocupied on this line.
                        usedSpaces.Insert(scanFromIndex, new UsedSpace { Line = line, Start = evHourlessStart, End = evHourlessEnd });
                    }
                    // Else not visible this week
                }
            }
        }

        /// <summary>
        /// Layout of one event within a day's group of columns. Width and Position are fractions of
        /// the column area, Order is the index of the first column used, Count is the number of
        /// columns in the group and Span is how many columns the event covers.
        /// </summary>
        public class EventSizeAndLocation
        {
            public float RelativeWidth;
            public float RelativePosition;
            public int Order;
            public int Count;
            public int Span;
            
            /// <summary>
            /// These fields mirror the ones above for the part of a midnight-spanning event shown
            /// on the date after it starts; the other part uses the main fields.
            /// </summary>
            public float RelativeWidth2;
            public float RelativePosition2;
            public int Order2;
            public int Count2;
            public int Span2;
        }

        /// <summary>
        /// Fills eventsSizesAndLocations so that events overlapping within a visible day are drawn
        /// side by side. Every event first gets a full-width layout. Events lasting 24 hours or
        /// more keep that default and take no part, and so does everything when at most one shorter
        /// event remains. For each day, the shorter events are walked in start order and grouped
        /// while they overlap. Each joins a free column or a new one, and earlier group members are
        /// resized when a column is added. The optional callback may replace the end shown on an
        /// event's start date, and that replaced end takes part in every overlap test.
        /// </summary>
        public static void GetEventRelativePositions(Dictionary<IEvent, EventSizeAndLocation> eventsSizesAndLocations, IEnumerable<IEvent> EventsToShow, List<DateTime> internalVisibleDays, Func<IEvent, (DateTime, DateTime)> getStartAndEndInTargetTZ, Func<DateTime, DateTime, DateTime>? adjustEndForMinHeight = null)
        {
            List<IEvent> tempEvents = new List<IEvent>();
            List<IEvent> differentColumnEvents = new List<IEvent>();
            List<DateTime> columnsEnds = new List<DateTime>();
            // Each event's start and end are computed once here and then reused by the sort and by
            // GetAdjustedTimes.
            var startEndByEvent = new Dictionary<IEvent, (DateTime, DateTime)>();

            eventsSizesAndLocations.Clear();
            foreach (IEvent ev in EventsToShow)
            {
                var n = new EventSizeAndLocation();
                n.RelativeWidth = 1f;
                n.RelativePosition = 0f;
                n.Count = 1;
                n.Order = 0;
                n.Span = 1;

                n.RelativeWidth2 = 1f;
                n.RelativePosition2 = 0f;
                n.Count2 = 1;
                n.Order2 = 0;
                n.Span2 = 1;

                // TryAdd keeps the first layout if an event appears twice, while the cached times
                // are overwritten by the latest callback result.
                eventsSizesAndLocations.TryAdd(ev, n);
                startEndByEvent[ev] = getStartAndEndInTargetTZ(ev);
            }

            var events = new List<IEvent>(eventsSizesAndLocations.Count);
            foreach (IEvent ev in EventsToShow)
            {
                (DateTime start, DateTime end) = startEndByEvent[ev];
                if (!IsMultiday(start, end)) events.Add(ev);
            }

            // Zero or one short event needs no columns, so the defaults stand.
            if (events.Count <= 1)
            {
                return;
            }

            // Sort events next to each other by their starts and then ends
            events.Sort((left, right) =>
            {
                // Sorts by start, and by end for equal starts, so that group members arrive in the
                // order columns are filled.
                int cmp = startEndByEvent[left].Item1.CompareTo(startEndByEvent[right].Item1);
                if (cmp != 0)
                {
                    return cmp;
                }
                return startEndByEvent[left].Item2.CompareTo(startEndByEvent[right].Item2);
            });

            var multiDayEventsToCompute = new List<IEvent>();

            // Grouping state is reset for every day. tempEvents is the current overlapping group,
            // columnsEnds holds the end time of each column, and differentColumnEvents holds
            // events already handled on this day. Layouts live in the shared dictionary, so a
            // later day can overwrite values written for an earlier one.
            foreach (DateTime day in internalVisibleDays)
            {
                // i is the anchor (previous) event and j the candidate; j starts at i + 1, and the
                // two advance together while skipping.
                int i = 0;
                int j = 1;
                differentColumnEvents.Clear();
                tempEvents.Clear();
                columnsEnds.Clear();

                // Skips to the first short event that touches this day. If none does, i stops at
                // the last event.
                while ((IsMultiday(startEndByEvent[events[i]].Item1, startEndByEvent[events[i]].Item2) || !IsInDay(startEndByEvent[events[i]], day)) && i < events.Count - 1)
                {
                    i++;
                    j++;
                }

                tempEvents.Add(events[i]);
                differentColumnEvents.Add(events[i]);

                // The first column ends where the anchor ends on this day; an end on a later date
                // is pulled back by GetEndTimeDuringOneDay.
                DateTime lastValidEndInDay = GetAdjustedTimes(events[i], day).End;
                columnsEnds.Add(GetEndTimeDuringOneDay(lastValidEndInDay, day));

                for (; j < events.Count; j++)
                {
                    var previousEvent = events[i];
                    var currentEvent = events[j];

                    var (currentStart, currentEnd, currentIsTruncatedStart, currentIsTruncatedEnd) = GetAdjustedTimes(currentEvent, day);
                    var (previousStart, previousEnd, previousIsTruncatedStart, previousIsTruncatedEnd) = GetAdjustedTimes(previousEvent, day);

                    // An event counts as defined in this day if it starts on this date, or if
                    // IsInDay finds that its cached interval touches the day.
                    bool previousDefinedInDay = !previousIsTruncatedStart || IsInDay(startEndByEvent[previousEvent], day);
                    bool currentDefinedInDay = !currentIsTruncatedStart || IsInDay(startEndByEvent[currentEvent], day);

                    if (!currentDefinedInDay || !previousDefinedInDay)
                    {
                        // No need to compare differently defined truncated events
                        differentColumnEvents.Add(events[i]);
                        // Inside this branch, this test is true exactly when the previous event
                        // lies outside the day; the candidate then becomes the new anchor. When
                        // only the candidate lies outside, it is skipped and the anchor stays.
                        if (!previousDefinedInDay | currentDefinedInDay)
                        {
                            tempEvents.Add(events[i]);
                            i = j;
                        }
                        continue;
                    }

                    // An event already placed earlier on this day is not placed again.
                    if (differentColumnEvents.Contains(currentEvent))
                    {
                        continue;
                    }

                    // Set when the candidate starts before the end of any column, so it collides
                    // with the group even if not with the anchor. A piece continuing from the
                    // previous date is compared from the day value rather than its clipped start.
                    bool redefineColumnCount = false;
                    foreach (DateTime columnsEnd in columnsEnds)
                    {
                        DateTime compareStart;
                        if (currentIsTruncatedEnd && currentIsTruncatedStart)
                        {
                            compareStart = day;
                        }
                        else
                        {
                            compareStart = currentStart;
                        }

                        if (compareStart < columnsEnd)
                        {
                            redefineColumnCount = true;
                        }
                    }

                    // There are three outcomes here. An overlap with the anchor alone opens a new
                    // rightmost column. A collision with the group reuses the leftmost free column
                    // or else adds one. No overlap at all starts a new group.
                    if (IsOverlappingDuringOneDay(previousStart, previousEnd, currentStart, currentEnd, day) || redefineColumnCount)
                    {
                        if (!redefineColumnCount)
                        {
                            columnsEnds.Add(GetEndTimeDuringOneDay(currentEnd, day));

                            var eventSizeAndLocation = eventsSizesAndLocations[currentEvent];

                            // New column to our set of different column events
                            eventSizeAndLocation.RelativeWidth = 1f / columnsEnds.Count;
                            // The new column is the last one, so the event sits at position (n -
                            // 1) / n with width 1 / n.
                            eventSizeAndLocation.RelativePosition = eventSizeAndLocation.RelativeWidth * (columnsEnds.Count - 1);
                            eventSizeAndLocation.Count = columnsEnds.Count;
                            eventSizeAndLocation.Order = columnsEnds.Count - 1;
                            eventSizeAndLocation.Span = 1;

                            // Rezise the older events
                            float relativeMultiplier = (float)(columnsEnds.Count - 1) / columnsEnds.Count;

                            // Older group members shrink by (n - 1) / n. Going from 2 to 3
                            // columns, an event at position 0.5 with width 0.5 moves to 0.333 with
                            // width 0.333, leaving the last third for the new column.
                            foreach (IEvent evn in tempEvents)
                            {
                                eventsSizesAndLocations[evn].RelativeWidth *= relativeMultiplier;
                                eventsSizesAndLocations[evn].RelativePosition *= relativeMultiplier;
                            }
                            // The newly placed event becomes the anchor for the next candidate.
                            i = j;

                            tempEvents.Add(currentEvent);
                            differentColumnEvents.Add(currentEvent);
                        }
                        else
                        {
                            bool added = false;
                            // Takes the first column whose last end is at or before the
                            // candidate's start, which is the leftmost free column.
                            for (int k = 0; k < columnsEnds.Count; k++)
                            {
                                if (currentStart >= columnsEnds[k])
                                {
                                    var eventSizeAndLocation = eventsSizesAndLocations[currentEvent];

                                    float columnWidth = 1f / columnsEnds.Count;

                                    eventSizeAndLocation.RelativePosition = k * columnWidth;
                                    eventSizeAndLocation.Order = k;
                                    eventSizeAndLocation.RelativeWidth = columnWidth;
                                    eventSizeAndLocation.Count = columnsEnds.Count;

                                    // The column now ends at the candidate's unclipped end, unlike
                                    // columns appended through GetEndTimeDuringOneDay.
                                    columnsEnds[k] = currentEnd;
                                    // Extends rightwards over adjacent columns that are also free,
                                    // adding one column width and one span each, and stops at the
                                    // first busy column. Example: with 4 columns, k = 1, column 2
                                    // free and column 3 busy, the event gets position 0.25, width
                                    // 0.5 and span 2.
                                    for (int l = k + 1; l < columnsEnds.Count; l++)
                                    {
                                        if (currentStart >= columnsEnds[l])
                                        {
                                            eventSizeAndLocation.RelativeWidth += columnWidth;
                                            eventSizeAndLocation.Span++;

                                            columnsEnds[l] = currentEnd;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    added = true;
                                    // Records the group's last member, not the candidate, in
                                    // multiDayEventsToCompute. The no-free-column branch below
                                    // checks members against this list before rescaling them.
                                    multiDayEventsToCompute.Add(tempEvents[tempEvents.Count - 1]);
                                    break;
                                }
                            }

                            // No column was free, so a column is appended and the candidate takes
                            // it. A piece continuing from the previous date writes the fields
                            // ending in 2, and anything else writes the main fields.
                            if (!added)
                            {
                                columnsEnds.Add(GetEndTimeDuringOneDay(currentEnd, day));

                                var eventSizeAndLocation = eventsSizesAndLocations[currentEvent];

                                float columnWidth = 1f / columnsEnds.Count;
                                if (currentIsTruncatedEnd && currentIsTruncatedStart)
                                {
                                    eventSizeAndLocation.RelativeWidth2 = columnWidth;
                                    eventSizeAndLocation.RelativePosition2 = columnWidth * (columnsEnds.Count - 1);
                                    eventSizeAndLocation.Count2 = columnsEnds.Count;
                                    eventSizeAndLocation.Order2 = columnsEnds.Count - 1;
                                    eventSizeAndLocation.Span2 = 1;
                                }
                                else
                                {
                                    eventSizeAndLocation.RelativeWidth = columnWidth;
                                    eventSizeAndLocation.RelativePosition = columnWidth * (columnsEnds.Count - 1);
                                    eventSizeAndLocation.Count = columnsEnds.Count;
                                    eventSizeAndLocation.Order = columnsEnds.Count - 1;
                                    eventSizeAndLocation.Span = 1;
                                }

                                // Applies the same (n - 1) / n rescale as above, per member,
                                // according to which part of that member is shown on this day.
                                float relativeMultiplier = (float)(columnsEnds.Count - 1) / columnsEnds.Count;

                                foreach (IEvent evn in tempEvents)
                                {
                                    (DateTime evStart, DateTime evEnd, bool evTruncStart, bool evTruncEnd) = GetAdjustedTimes(evn, day);

                                    var evnSizeAndLocation = eventsSizesAndLocations[evn];

                                    // evTruncEnd means the member spans midnight, and evTruncStart
                                    // means it is shown on a date other than its start date.
                                    if (evTruncEnd)
                                    {
                                        // This is a piece continuing from the previous date. Its
                                        // position always shrinks, and its width and count change
                                        // too unless the check below stretches it to the right
                                        // edge.
                                        if (evTruncStart)
                                        {
                                            evnSizeAndLocation.RelativePosition2 *= relativeMultiplier;

                                            bool continueLine = false;
                                            foreach (IEvent ev2 in multiDayEventsToCompute)
                                            {
                                                (DateTime evStart2, DateTime evEnd2, bool _, bool _) = GetAdjustedTimes(ev2, day);

                                                // Only a member listed in multiDayEventsToCompute is
                                                // considered, and only when the IsOverlapping test
                                                // against the anchor is false.
                                                if (evn != ev2 || IsOverlapping(previousStart, GetAdjustedTimes(previousEvent, day).End, evStart2, evEnd2))
                                                {
                                                    continue;
                                                }

                                                bool adjEvsLocated = false;
                                                // Looks for another group member at the same or a
                                                // greater position that overlaps it; if there is
                                                // none, it can take the rest of the row.
                                                foreach (IEvent adjev in tempEvents)
                                                {
                                                    (DateTime adjElStart, DateTime adjElEnd, bool _, bool _) = GetAdjustedTimes(adjev, day);

                                                    if (adjev == ev2 
                                                        || eventsSizesAndLocations[adjev].RelativePosition2 < eventsSizesAndLocations[ev2].RelativePosition2 
                                                        || !IsOverlapping(adjElStart, adjElEnd, evStart2, evEnd2))
                                                    {
                                                        continue;
                                                    }

                                                    adjEvsLocated = true;
                                                    break;
                                                }

                                                if (!adjEvsLocated)
                                                {
                                                    // Example: position 0.5 with Count2 4 and Order2 2
                                                    // gives width 0.5 and span 2.
                                                    evnSizeAndLocation.RelativeWidth2 = 1f - evnSizeAndLocation.RelativePosition2;
                                                    evnSizeAndLocation.Span2 = evnSizeAndLocation.Count2 - evnSizeAndLocation.Order2;
                                                    continueLine = true;
                                                }
                                            }
                                            
                                            if (!continueLine)
                                            {
                                                evnSizeAndLocation.RelativeWidth2 *= relativeMultiplier;
                                                evnSizeAndLocation.Count2 = columnsEnds.Count;
                                            }

                                        }
                                        else
                                        {
                                            // This is the first-date part of a midnight-spanning
                                            // member: width and position shrink and the count
                                            // updates, with no stretch check.
                                            evnSizeAndLocation.RelativeWidth *= relativeMultiplier;
                                            evnSizeAndLocation.RelativePosition *= relativeMultiplier;
                                            evnSizeAndLocation.Count = columnsEnds.Count;
                                        }
                                    }
                                    else
                                    {
                                        // This member does not cross midnight. Its position and
                                        // count always update. Its width shrinks unless the check
                                        // below stretches it to the right edge, mirroring the
                                        // continuing pieces above but on the main fields.
                                        evnSizeAndLocation.RelativePosition *= relativeMultiplier;
                                        evnSizeAndLocation.Count = columnsEnds.Count;

                                        bool continueLine = false;
                                        
                                        foreach (var ev2 in multiDayEventsToCompute)
                                        {
                                            (DateTime evStart2, DateTime evEnd2, bool _, bool _) = GetAdjustedTimes(ev2, day);

                                            if (evn != ev2 || IsOverlapping(previousStart, evEnd2, evStart2, evEnd2))
                                            {
                                                continue;
                                            }

                                            bool adjEvsLocated = false;
                                            foreach (var adjev in tempEvents)
                                            {
                                                (DateTime adjElStart, DateTime adjElEnd, bool _, bool _) = GetAdjustedTimes(adjev, day);

                                                if (adjev == ev2 || eventsSizesAndLocations[adjev].RelativePosition < eventsSizesAndLocations[ev2].RelativePosition || !IsOverlapping(adjElStart, adjElEnd, evStart2, evEnd2))
                                                {
                                                    continue;
                                                }

                                                adjEvsLocated = true;
                                                break;
                                            }

                                            if (!adjEvsLocated)
                                            {
                                                // Example: position 0.25 with Count 4 and Order 1
                                                // gives width 0.75 and span 3.
                                                evnSizeAndLocation.RelativeWidth = 1f - evnSizeAndLocation.RelativePosition;
                                                evnSizeAndLocation.Span = evnSizeAndLocation.Count - evnSizeAndLocation.Order;
                                                continueLine = true;
                                            }
                                        }
                                       
                                        if (!continueLine)
                                        {
                                            evnSizeAndLocation.RelativeWidth *= relativeMultiplier;
                                            evnSizeAndLocation.Count = columnsEnds.Count;
                                        }
                                    }
                                }
                            }

                            // The candidate becomes the anchor and joins the group.
                            i = j;

                            tempEvents.Add(currentEvent);
                            differentColumnEvents.Add(currentEvent);
                        }
                    }
                    else
                    {
                        // Start new group
                        tempEvents.Clear();
                        // The candidate is clear of the anchor and of every column, so the group
                        // restarts with it alone.
                        columnsEnds.Clear();

                        i = j;

                        // When the last event in the list starts a new group, it is reset to full
                        // width at position 0.
                        if (j == events.Count - 1)
                        {
                            eventsSizesAndLocations[currentEvent].RelativeWidth = 1f;
                            eventsSizesAndLocations[currentEvent].RelativePosition = 0f;
                        }

                        tempEvents.Add(events[i]);
                        differentColumnEvents.Add(events[i]);
                        columnsEnds.Add(GetEndTimeDuringOneDay(GetAdjustedTimes(events[i], day).End, day));
                    }
                }
            }

            // Start and end of the event as shown on the given day
            (DateTime Start, DateTime End, bool IsTruncatedStart, bool IsTruncatedEnd) GetAdjustedTimes(IEvent adjustedEvent, DateTime shownDay)
            {
                (DateTime eventStart, DateTime eventEnd) = startEndByEvent[adjustedEvent];
                // Multiday events were filtered out, so a midnight-spanning event here lasts under
                // 24 hours and its two parts fall on its start date and the next date.
                bool spansMidnight = SpansMidnight(eventStart, eventEnd);
                // Compares dates only, so an event lying entirely on some other date also reports
                // a truncated start.
                bool startsOnOtherDay = eventStart.Date != shownDay.Date;

                DateTime adjustedStart;
                DateTime adjustedEnd;
                if (spansMidnight)
                {
                    // The shown day is taken to be the end date, and the piece runs from the end's
                    // midnight to the end: 22:00 to 02:00 gives 00:00 to 02:00.
                    if (startsOnOtherDay)
                    {
                        adjustedStart = eventEnd.Date;
                        adjustedEnd = eventEnd;
                    }
                    else
                    {
                        adjustedStart = eventStart;
                        // On the start date the piece ends at 23:59:59, so 22:00 to 02:00 gives
                        // 22:00 to 23:59:59.
                        adjustedEnd = eventStart.Date.Add(new TimeSpan(23, 59, 59));
                    }
                }
                else
                {
                    adjustedStart = eventStart;
                    // An end at exactly midnight of a later date is pulled back by 1 ms, so 22:00
                    // to 00:00 ends at 23:59:59.999 and stays inside the start date.
                    if (eventStart.Day != eventEnd.Day && eventEnd.TimeOfDay == TimeSpan.Zero)
                    {
                        adjustedEnd = eventEnd.AddMilliseconds(-1);
                    }
                    else
                    {
                        adjustedEnd = eventEnd;
                    }
                }

                // The callback only sees pieces shown on their start date, never continuations.
                if (!startsOnOtherDay && adjustEndForMinHeight != null)
                {
                    adjustedEnd = adjustEndForMinHeight(adjustedStart, adjustedEnd);
                }

                // The flags are (starts on another date, spans midnight), which callers read as
                // truncated start and truncated end.
                return (adjustedStart, adjustedEnd, startsOnOtherDay, spansMidnight);
            }
        }

        /// <summary>
        /// Clips an end to a day. An end on day's date is returned unchanged; otherwise the result
        /// is 23:59:59 of the date before the end's date. For example, an end at 02:00 on the next
        /// date becomes 23:59:59 on day.
        /// </summary>
        private static DateTime GetEndTimeDuringOneDay(DateTime dateTime, DateTime day)
        {
            if (dateTime.Date != day.Date)
            {
                return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 23, 59, 59) - TimeSpan.FromDays(1);
            }
            else
            {
                return dateTime;
            }
        }

        /// <summary>
        /// Gives one row per multiday event visible in the week, so that overlapping multiday bars
        /// sit on different rows. Events are taken by start, then end, and each gets the lowest
        /// line on which the neighbouring entries in usedSpaces do not overlap it. The dictionary
        /// is cleared first and receives only the placed events.
        /// </summary>
        public static void SetMultidayEventsOrders(Dictionary<IEvent, int> multidayEventOrders, IEnumerable<IEvent> EventsToShow, DateTime WeekStartDate, DateTime WeekEndDate, Func<IEvent, (DateTime, DateTime)> getStartAndEnd)
        {
            // Ordered by UsedSpace.CompareTo (line, then start), so one binary search finds where
            // an event would sit among a given line's entries.
            SortedList<UsedSpace> usedSpaces = new SortedList<UsedSpace>();
            multidayEventOrders.Clear();

            var startEndByEvent = new Dictionary<IEvent, (DateTime, DateTime)>();
            foreach (var ev in EventsToShow)
            {
                startEndByEvent[ev] = getStartAndEnd(ev);
            }

            // Sort chronologically
            var orderedList = new List<IEvent>(startEndByEvent.Keys);
            orderedList.Sort((left, right) =>
            {
                int cmp = startEndByEvent[left].Item1.CompareTo(startEndByEvent[right].Item1);
                if (cmp != 0)
                {
                    return cmp;
                }
                return startEndByEvent[left].Item2.CompareTo(startEndByEvent[right].Item2);
            });

            foreach (IEvent ev in orderedList)
            {
                (DateTime evStart, DateTime evEnd) = startEndByEvent[ev];
                // Only events lasting at least a day and reaching strictly into the week are
                // considered.
                if (IsMultiday(evStart, evEnd)
                    && evEnd > WeekStartDate
                    && evStart < WeekEndDate)
                {
                    int line = 0;

                    UsedSpace searchUS;
                    while (true)
                    {
                        searchUS = new UsedSpace { Line = line, Start = evStart };

                        // A negative search result is complemented into the insertion index. Only
                        // the entries just before and just after that index are tested for overlap
                        // on this line.
                        int insertPosition = usedSpaces.BinarySearch(searchUS);

                        if (insertPosition < 0)
                        {
                            insertPosition = ~insertPosition;
                        }

                        var overlapsLeft = insertPosition > 0 && usedSpaces[insertPosition - 1].Line == line && IsOverlapping(evStart, evEnd, usedSpaces[insertPosition - 1].Start, usedSpaces[insertPosition - 1].End);
                        var overlapsRight = insertPosition < usedSpaces.Count && usedSpaces[insertPosition].Line == line && IsOverlapping(evStart, evEnd, usedSpaces[insertPosition].Start, usedSpaces[insertPosition].End);
                        
                        if (!overlapsLeft && !overlapsRight)
                        {
                            break;
                        }

                        line++;
                    }
                    // An event ending exactly at the week start, or starting one second after the
                    // week end, is not recorded, so it gets no row and reserves no space.
                    if (!(evEnd == WeekStartDate) && !(evStart == WeekEndDate + TimeSpan.FromSeconds(1)))
                    {
                        multidayEventOrders.Add(ev, line);

                        UsedSpace newUS = new UsedSpace { Line = line, Start = evStart, End = evEnd };
                        usedSpaces.Add(newUS);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the event's local start and end.
        /// </summary>
        public static bool IsMultiday(IEvent evnt)
        {
            return IsMultiday(evnt.StartLocal, evnt.EndLocal);
        }

        public static bool IsMultiday(DateTime start, DateTime end)
        {
            // Example: 09:00 to 09:00 the next day is multiday, while 09:00 to 08:59 the next day
            // is not.
            return (end - start) >= TimeSpan.FromDays(1);
        }

        /// <summary>
        /// Converts the specified DateTime into the specified time zone.
        /// If the DateTime is of kind Utc, it will be first converted to be
        /// of the kind Local.
        /// </summary>
        public static DateTime ConvertFromLocalToTimeZone(DateTime dateTime, TimeZoneInfo timeZone)
        {
            DateTime convertedDateTime;
            switch (dateTime.Kind)
            {
                // An Unspecified value is only relabelled as Local and keeps its clock time.
                case DateTimeKind.Unspecified:
                    convertedDateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Local);
                    break;
                case DateTimeKind.Utc:
                    convertedDateTime = TimeZoneInfo.ConvertTimeFromUtc(dateTime, TimeZoneInfo.Local);
                    break;
                default:
                    convertedDateTime = dateTime;
                    break;
            }

            return TimeZoneConvert.ConvertTime(convertedDateTime, TimeZoneInfo.Local, timeZone);
        }

        public static bool SpansLocalMidnight(IEvent evnt) => SpansMidnight(evnt.StartLocal, evnt.EndLocal);

        /// <summary>
        /// True only when the end falls on a later date and is not exactly midnight. 22:00 to 00:00
        /// the next day gives false, 22:00 to 01:00 gives true, and so does any longer span that
        /// ends off midnight.
        /// </summary>
        public static bool SpansMidnight(DateTime start, DateTime end)
        {
            if (start.Date == end.Date)
            {
                return false;
            }
            else if (end.TimeOfDay.Ticks == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A floating start or end keeps its stored wall-clock value unshifted. Otherwise the
        /// stored UTC value is marked as Utc, so it is read as UTC whatever Kind it carried, and
        /// then converted to timeZone.
        /// </summary>
        public static void GetEventStartAndEndDateInTimeZone(IScheduleObject evnt, TimeZoneInfo timeZone, out DateTime startDate, out DateTime endDate)
        {
            if (evnt.StartTimeZone == TimeZoneConvert.Floating)
            {
                startDate = evnt.Start;
            }
            else
            {
                startDate = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(evnt.StartUtc, DateTimeKind.Utc), timeZone);
            }

            if (evnt.EndTimeZone == TimeZoneConvert.Floating)
            {
                endDate = evnt.End;
            }
            else
            {
                endDate = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(evnt.EndUtc, DateTimeKind.Utc), timeZone);
            }
        }

        /// <summary>
        /// Half-open test, so intervals that only touch do not overlap: 09:00 to 10:00 and 10:00 to
        /// 11:00 give false.
        /// </summary>
        public static bool IsOverlapping(DateTime start, DateTime end, DateTime start2, DateTime end2)
        {
            return start < end2 && end > start2;
        }

        /// <summary>
        /// True when the event lies inside the seven days from weekstart, crosses the week start or
        /// crosses the week end; an event covering the whole week matches the second case. The
        /// eventstart != end term keeps a zero-length event at the next week's start out of this
        /// week.
        /// </summary>
        public static bool IsInWeek(DateTime eventstart, DateTime eventend, DateTime weekstart)
        {
            DateTime start = weekstart;
            DateTime end = weekstart.AddDays(7);
            if (eventstart >= start && eventend <= end && eventstart != end
                || eventstart < start && eventend > start
                || eventstart < end && eventend > end)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clips each midnight-spanning interval to its part on day, up to or from that day's
        /// midnight, then runs the half-open overlap test. A spanning interval with neither end on
        /// day returns false, and intervals that do not span midnight are compared unclipped.
        /// </summary>
        public static bool IsOverlappingDuringOneDay(DateTime evStart, DateTime evEnd, DateTime evSrcStart, DateTime evSrcEnd, DateTime day)
        {
            DateTime srcStart;
            DateTime srcEnd;
            if (SpansMidnight(evSrcStart, evSrcEnd))
            {
                if (evSrcStart.Date == day.Date)
                {
                    srcStart = evSrcStart;
                    srcEnd = new DateTime(day.Year, day.Month, day.Day).AddDays(1);
                }
                else if (evSrcEnd.Date == day.Date)
                {
                    srcStart = new DateTime(day.Year, day.Month, day.Day);
                    srcEnd = evSrcEnd;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                srcStart = evSrcStart;
                srcEnd = evSrcEnd;
            }

            DateTime start;
            DateTime end;
            if (SpansMidnight(evStart, evEnd))
            {
                if (evStart.Date == day.Date)
                {
                    start = evStart;
                    end = new DateTime(day.Year, day.Month, day.Day).AddDays(1);
                }
                else if (evEnd.Date == day.Date)
                {
                    start = new DateTime(day.Year, day.Month, day.Day);
                    end = evEnd;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                start = evStart;
                end = evEnd;
            }

            if (srcStart < end && srcEnd > start)
            {
                return true;
            }
            return false;
        }

        public static bool IsInDay(IEvent srcev, DateTime day)
        {
            return IsInDay((srcev.StartLocal, srcev.EndLocal), day);
        }

        /// <summary>
        /// False if the event starts at or after the next midnight or ends at or before this
        /// midnight, but a zero-length event exactly at this midnight still counts. Example: 22:00
        /// the previous day to 00:00 is not in day.
        /// </summary>
        private static bool IsInDay((DateTime Start, DateTime End) startEnd, DateTime day)
        {
            (DateTime eventStart, DateTime eventEnd) = startEnd;
            if (eventStart >= (day.Date).AddDays(1))
            {
                return false;
            }

            if (eventStart == eventEnd && eventStart == day.Date)
            {
                return true;
            }

            if (eventEnd <= day.Date)
            {
                return false;
            }
            return true;
        }

        public static CalendarWeekRule? ParseFirstWeekOfYear(string firstWeekOfYear)
        {
            // Matches the CalendarWeekRule names case-sensitively. Any other string gives null,
            // which GetWeekNumber treats as a request for the system rule.
            return firstWeekOfYear switch
            {
                "FirstDay" => CalendarWeekRule.FirstDay,
                "FirstFourDayWeek" => CalendarWeekRule.FirstFourDayWeek,
                "FirstFullWeek" => CalendarWeekRule.FirstFullWeek,
                _ => null
            };
        }

        /// <summary>
        /// Numbers weeks with the current culture's calendar. A result of 52 or more becomes 1 when
        /// the date a week later is in week 2, because the date then shares its week with the start
        /// of the next year.
        /// </summary>
        public static int GetWeekNumber(DateTime dtDate, DayOfWeek firstDayOfWeek, CalendarWeekRule? weekRule)
        {
            CalendarWeekRule pWeekRule = weekRule ?? GetSystemCalendarWeekRule();

            var ci = CultureInfo.CurrentCulture;

            int weekNum = ci.Calendar.GetWeekOfYear(dtDate, pWeekRule, firstDayOfWeek);
            if (weekNum >= 52)
            {
                // Week number has to be one - because it counts new week by end.
                if (ci.Calendar.GetWeekOfYear(dtDate.AddDays(7), pWeekRule, firstDayOfWeek) == 2)
                {
                    weekNum = 1;
                }
            }
            return weekNum;
        }

        private static CalendarWeekRule GetSystemCalendarWeekRule()
        {
            // The cs-CZ culture gets FirstFourDayWeek, and every other culture uses the rule from
            // DateTimeUtils.CurrentDateTimeFormat.
            if (CultureInfo.CurrentCulture.Name == "cs-CZ")
            {
                return CalendarWeekRule.FirstFourDayWeek;
            }

            return DateTimeUtils.CurrentDateTimeFormat.CalendarWeekRule;
        }

        /// <summary>
        /// The first day (at midnight) of the week holding <paramref name="date"/>, weeks starting
        /// on <paramref name="firstDayOfWeek"/>.
        /// </summary>
        public static DateTime GetWeekStart(DateTime date, DayOfWeek firstDayOfWeek)
        {
            // Days back to the week start: a Wednesday with Monday first gives (3 - 1 + 7) % 7 =
            // 2, and a Sunday gives (0 - 1 + 7) % 7 = 6. Adding 7 keeps the operand non-negative.
            int offset = ((int)date.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
            return date.Date.AddDays(-offset);
        }

        /// <summary>
        /// Returns the number of week rows (4, 5 or 6) a month grid needs. monthStart is walked
        /// back to the nearest firstDayOfWeek. If the date 28 days later is already past
        /// monthStart's month, four rows suffice; otherwise the date 35 days later decides between
        /// five and six. The year tests cover December, whose next month has a smaller number.
        /// </summary>
        public static int GetMonthRowCount(DateTime monthStart, DayOfWeek firstDayOfWeek)
        {
            DateTime monthCalStart = monthStart;

            while (monthCalStart.DayOfWeek != firstDayOfWeek)
            {
                monthCalStart = monthCalStart.AddDays(-1);
            }

            int rowCount = 6;
            DateTime calStartPlus28 = monthCalStart.AddDays(28);
            // Example: a 28-day month starting on firstDayOfWeek reaches the next month's first
            // day at +28, giving 4 rows. A 31-day month starting on the day before firstDayOfWeek
            // begins the grid 6 days early, so +35 lands on day 30 and 6 rows are used.
            if ((calStartPlus28.Month > monthStart.Month && calStartPlus28.Year == monthStart.Year)
                || calStartPlus28.Year > monthStart.Year)
            {
                rowCount = 4;
            }
            else
            {
                DateTime calStartPlus35 = monthCalStart.AddDays(35);
                if ((calStartPlus35.Month > monthStart.Month && calStartPlus35.Year == monthStart.Year)
                    || calStartPlus35.Year > monthStart.Year)
                {
                    rowCount = 5;
                }
            }

            return rowCount;
        }
    }

    /// <summary>
    /// Occupied span of one row. CompareTo orders by Line, then Start, and ignores End; the sorted
    /// list in SetMultidayEventsOrders relies on this ordering.
    /// </summary>
    public struct UsedSpace : IComparable<UsedSpace>
    {
        public DateTime Start;
        public DateTime End;
        public int Line;

        public int CompareTo(UsedSpace other)
        {
            int cmp = Line.CompareTo(other.Line);
            if (cmp == 0)
            {
                cmp = Start.CompareTo(other.Start);
            }
            return cmp;
        }
    }
}
