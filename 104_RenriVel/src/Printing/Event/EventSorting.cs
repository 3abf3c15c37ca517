/*
 * Sorts lists of IEvent in place by start, end, location or summary; a null list is left alone,
 * and texts compare by the current culture.
 */
using System;
using System.Collections.Generic;
using RenriVel.Schedule.Event;

namespace RenriVel.Printing.Event
{
    /// <summary>
    /// Orders the events of a printout in place.
    /// </summary>
    public static class EventSorting
    {
        public static void SortByStart(List<IEvent> list)
        {
            // List.Sort is not stable, so events with the same key may change their relative
            // order.
            list?.Sort((e1, e2) => e1.Start.CompareTo(e2.Start));
        }

        public static void SortByEnd(List<IEvent> list)
        {
            list?.Sort((e1, e2) => e1.End.CompareTo(e2.End));
        }

        public static void SortByLocation(List<IEvent> list)
        {
            list?.Sort((e1, e2) => string.Compare(e1.Location, e2.Location, StringComparison.CurrentCulture));
        }

        public static void SortBySummary(List<IEvent> list)
        {
            list?.Sort((e1, e2) => string.Compare(e1.Summary, e2.Summary, StringComparison.CurrentCulture));
        }
    }
}
