using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using Xunit;

namespace RenriVel.Tests;

// Job I10: an .ics file is read into components; a start naming a VTIMEZONE gets that zone even when the
// zone comes after the event in the file.
public class ICalendarReaderTests
{
    [Fact]
    public void EventStartIsLinkedToTheZoneDefinedLater()
    {
        const string text = "\r\nBEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:1@example.org\r\n" +
                            "DTSTART;TZID=Europe/Prague:20260704T093000\r\nDTEND;TZID=Europe/Prague:20260704T1000\r\n 00\r\n" +
                            "SUMMARY:Stand-up\\, daily\r\nEND:VEVENT\r\nBEGIN:VTIMEZONE\r\nTZID:Europe/Prague\r\n" +
                            "END:VTIMEZONE\r\nEND:VCALENDAR\r\n";
        var calendar = new Calendar(new StringReader(text));

        var ev = calendar.Components.Find<Event>();
        var zone = calendar.Components.Find<RenriVel.VObject.CalendarComponents.TimeZone>();
        Assert.NotNull(ev);
        Assert.Same(zone, ev.Start.TimeZone);
        Assert.Same(zone, ev.End.TimeZone);
        Assert.Equal(new DateTime(2026, 7, 4, 10, 0, 0), ev.End.DateTime);
        Assert.Equal("Stand-up, daily", ev.Properties.Find<RenriVel.VObject.CalendarProperties.Summary>().Text);
    }

    [Fact]
    public void TextThatIsNotACalendarIsRefused()
    {
        Assert.Throws<FormatException>(() => new Calendar(new StringReader("BEGIN:VCARD\r\nEND:VCARD\r\n")));
        Assert.Throws<FormatException>(() => new Calendar(new StringReader("")));
    }

    // Job I11: a UTC start stays UTC when read, as Radicale hands back an uploaded Etc/UTC event
    // (TZID with a "Z" value); written out again it is UTC with Z and no TZID (it was read in the machine's
    // time zone, so it came back as TZID=Etc/UTC without Z, or floating).
    [Fact]
    public void UtcStartIsReadAsUtcAndWrittenBackWithoutTzid()
    {
        const string text = "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VTIMEZONE\r\nTZID:Etc/UTC\r\nBEGIN:STANDARD\r\n" +
                            "DTSTART:00010101T000000\r\nTZOFFSETFROM:+0000\r\nTZOFFSETTO:+0000\r\nEND:STANDARD\r\nEND:VTIMEZONE\r\n" +
                            "BEGIN:VEVENT\r\nUID:u1@example.org\r\nDTSTART;TZID=Etc/UTC:20261215T100000Z\r\n" +
                            "DTEND;TZID=Etc/UTC:20261215T110000Z\r\nSUMMARY:Review\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n";
        var calendar = new Calendar(new StringReader(text));
        var ev = new RenriVel.Schedule.Event.EventComposer(calendar, calendar.Components.Find<Event>(), null);

        Assert.Equal(new DateTime(2026, 12, 15, 10, 0, 0), ev.StartUtc);
        var written = new StringWriter();
        ev.GetCalendar().Write(written);
        Assert.Contains("\r\nDTSTART:20261215T100000Z\r\nDTEND:20261215T110000Z\r\n", written.ToString());
    }
}
