/*
 * Parses iCalendar text into EventComposer and expands its recurrence. Read wraps a fixed one-hour
 * event starting Monday 5 January 2026 at 09:00 around a given RRULE line and optional extra
 * lines. The tests then expand occurrences over 2026 or a narrower window, with a cap on the
 * count. A second class checks that ControlRecurrence writes a new daily series starting at the
 * editor's start rather than the event's.
 */
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.VObject;
using Xunit;

namespace RenriVel.Tests;

// Job C1: an event read from iCalendar becomes an EventComposer whose recurrence rule expands into occurrences.
public class EventRecurrenceTests
{
    static EventComposer Read(string rrule, string extra = "")
    {
        // The rrule argument is followed by CRLF here, but extra must end with its own CRLF.
        string text = "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:r1@example.org\r\n" +
                      "DTSTART:20260105T090000\r\nDTEND:20260105T100000\r\n" + rrule + "\r\n" + extra +
                      "SUMMARY:Weekly\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n";
        var calendar = new Calendar(new StringReader(text));
        return new EventComposer(calendar, calendar.Components.Find<RenriVel.VObject.CalendarComponents.Event>(), null);
    }

    static readonly TimeInterval[] Year2026 = { new(new DateTime(2026, 1, 1), new DateTime(2027, 1, 1)) };

    [Fact]
    public void WeeklyEventWithCountAndExceptionDateExpands()
    {
        // COUNT=4 with BYDAY=MO,WE from 5 January gives the 5th, 7th, 12th and 14th; EXDATE then
        // removes the 7th, leaving three, so the excluded date still uses up one of the four.
        var ev = Read("RRULE:FREQ=WEEKLY;COUNT=4;BYDAY=MO,WE", "EXDATE:20260107T090000\r\n");

        Assert.Equal(RecurringItemType.Recurring, ev.Type);
        // The duration comes from DTEND minus DTSTART, 09:00 to 10:00.
        Assert.Equal(TimeSpan.FromHours(1), ev.Recurrence.RecurrenceDuration);
        Assert.Equal(new[] { new DateTime(2026, 1, 5, 9, 0, 0), new DateTime(2026, 1, 12, 9, 0, 0), new DateTime(2026, 1, 14, 9, 0, 0) },
            ev.Recurrence.GenerateOccurrences(Year2026, 100).ToArray());
    }

    [Fact]
    public void MonthlyRulesPickSetPositionsAndSkipShortMonths()
    {
        // Last weekday of the month.
        var last = Read("RRULE:FREQ=MONTHLY;COUNT=3;BYDAY=MO,TU,WE,TH,FR;BYSETPOS=-1");
        // BYSETPOS=-1 picks the last weekday: 31 January is a Saturday, so the 30th; 28 February
        // is a Saturday, so the 27th; 31 March is a Tuesday.
        Assert.Equal(new[] { new DateTime(2026, 1, 30, 9, 0, 0), new DateTime(2026, 2, 27, 9, 0, 0), new DateTime(2026, 3, 31, 9, 0, 0) },
            last.Recurrence.GenerateOccurrences(Year2026, 100).ToArray());

        // The 31st exists only in some months; UNTIL is inclusive.
        var day31 = Read("RRULE:FREQ=MONTHLY;BYMONTHDAY=31;UNTIL=20260531T090000");
        // February and April have no 31st and are skipped, not moved. The 31 May occurrence equals
        // UNTIL exactly and is kept.
        Assert.Equal(new[] { new DateTime(2026, 1, 31, 9, 0, 0), new DateTime(2026, 3, 31, 9, 0, 0), new DateTime(2026, 5, 31, 9, 0, 0) },
            day31.Recurrence.GenerateOccurrences(Year2026, 100).ToArray());
    }

    [Fact]
    public void EndlessRuleIsCutByTheIntervalAndOverlappingOccurrencesAreOptional()
    {
        var daily = Read("RRULE:FREQ=DAILY;INTERVAL=2");
        var window = new[] { new TimeInterval(new DateTime(2026, 1, 7, 9, 30, 0), new DateTime(2026, 1, 10)) };

        // Every second day from the 5th gives the 7th, 9th, 11th. The window starts 7 January
        // 09:30, so the 7th's 09:00–10:00 occurrence overlaps it but starts before it and is left
        // out by default. The 11th is after the window.
        Assert.Equal(new[] { new DateTime(2026, 1, 9, 9, 0, 0) }, daily.Recurrence.GenerateOccurrences(window, 100).ToArray());
        // With the last argument true, the overlapping 7 January occurrence is included as well.
        Assert.Equal(new[] { new DateTime(2026, 1, 7, 9, 0, 0), new DateTime(2026, 1, 9, 9, 0, 0) },
            daily.Recurrence.GenerateOccurrences(window, null, 100, true).ToArray());
        // The last argument caps the count, so the endless rule stops after two even over the
        // whole year.
        Assert.Equal(2, daily.Recurrence.GenerateOccurrences(Year2026, 2).Count);
    }

    [Fact]
    public void SingleEventKeepsItsStartAndEnd()
    {
        // With no RRULE the event is single and keeps DTSTART and DTEND.
        var single = Read("");

        Assert.Equal(RecurringItemType.Single, single.Type);
        Assert.Equal(new DateTime(2026, 1, 5, 9, 0, 0), single.Start);
        Assert.Equal(new DateTime(2026, 1, 5, 10, 0, 0), single.End);
    }
}

// The event window's recurrence editor makes a new event recurring: the series starts at the event's start (it started
// at DateTime.MinValue, so every list of occurrences counted each day since the year 1 and the calendar hung).
public class EventRecurrenceEditorTests
{
    [Fact]
    public void ANewDailySeriesStartsAtTheEventsStart()
    {
        // Builds and runs the lambda at once; here rrule must carry its own CRLF.
        static EventComposer Read(string rrule) => new Func<EventComposer>(() =>
        {
            var calendar = new Calendar(new StringReader("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:e1@example.org\r\n" +
                "DTSTART:20260105T090000\r\nDTEND:20260105T100000\r\n" + rrule + "SUMMARY:Standup\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
            return new EventComposer(calendar, calendar.Components.Find<RenriVel.VObject.CalendarComponents.Event>(), null);
        })();
        using var editor = new RenriVel.UI.Controls.ControlRecurrence();
        // Loading a daily rule from another event puts the editor into daily mode.
        editor.LoadData(Read("RRULE:FREQ=DAILY\r\n").Recurrence, null);
        var single = Read("");
        // The editor's times, 10:15–10:45 on 15 December, differ from the event's DTSTART, and the
        // saved series must follow the editor.
        editor.Start = new DateTime(2026, 12, 15, 10, 15, 0);
        editor.End = new DateTime(2026, 12, 15, 10, 45, 0);

        editor.SaveRecurrenceRule(single.Recurrence, null);

        Assert.Equal(RecurringItemType.Recurring, single.Type);
        // The window starts at DateTime.MinValue, so every occurrence before its end is counted.
        var year = new[] { new TimeInterval(DateTime.MinValue, new DateTime(2027, 1, 1)) };
        var occurrences = single.Recurrence.GenerateOccurrences(year, 1000);
        // Daily from 15 December through 31 December is 17 occurrences, well under the cap of
        // 1000.
        Assert.Equal((new DateTime(2026, 12, 15, 10, 15, 0), 17), (occurrences[0], occurrences.Count));
        // The duration is End minus Start, 10:45 minus 10:15.
        Assert.Equal(TimeSpan.FromMinutes(30), single.Recurrence.RecurrenceDuration);
    }
}
