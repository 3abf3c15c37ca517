using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using Xunit;

namespace RenriVel.Tests;

// Job C9: a new event made in the program is written with LAST-MODIFIED of the time it was made (it was written as
// 00010101T000000Z: the composer kept the unset default).
public class NewEventStampTests
{
    [Fact]
    public void NewEventIsWrittenWithACurrentLastModified()
    {
        var start = new DateTime(2026, 12, 16, 9, 0, 0);
        var ev = new EventComposer(null, null, DateTime.UtcNow, start, start.ToUniversalTime(), TimeZoneInfo.Local, start.AddHours(1),
            start.AddHours(1).ToUniversalTime(), TimeZoneInfo.Local, ScheduleStatus.Confirmed, "Planning", string.Empty, string.Empty, (RenriVel.VObject.Calendar)null, null, null,
            string.Empty, null, new ScheduleClass(StandardScheduleClass.Public), ScheduleTransparency.Opaque, new TimeSpan(-1L), default, default, default,
            TimeZoneInfo.Local, null);

        var written = new StringWriter();
        ev.GetCalendar().Write(written);
        Assert.Contains("\r\nLAST-MODIFIED:" + DateTime.UtcNow.ToString("yyyy"), written.ToString());
    }
}
