/*
 * Imports hand-written calendar and vNote files into an ImportRecorder that is passed as both
 * targets to Import, then checks what it recorded. Each test writes a temporary file and deletes
 * it in finally. The calendar file holds a five-day series, two exceptions with the same
 * RECURRENCE-ID, an exception whose UID has no series in the file, and one task.
 */
using RenriVel.Import.Ics;
using RenriVel.Note;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using Xunit;

namespace RenriVel.Tests;

// Job I10: an .ics file's events and tasks are imported; an exception joins its series once, and an exception
// whose series is not in the file becomes a plain event. A vNote file's notes become notes.
public class IcsImportTests
{
    [Fact]
    public void EventsTasksAndExceptionsAreImported()
    {
        var file = Path.GetTempFileName();
        try
        {
            File.WriteAllText(file,
                "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//test//EN\r\n" +
                "BEGIN:VEVENT\r\nUID:series-1\r\nDTSTAMP:20261201T000000Z\r\nDTSTART:20261214T090000Z\r\nDTEND:20261214T100000Z\r\n" +
                "RRULE:FREQ=DAILY;COUNT=5\r\nSUMMARY:Standup\r\nEND:VEVENT\r\n" +
                "BEGIN:VEVENT\r\nUID:series-1\r\nDTSTAMP:20261201T000000Z\r\nRECURRENCE-ID:20261215T090000Z\r\n" +
                "DTSTART:20261215T110000Z\r\nDTEND:20261215T120000Z\r\nSUMMARY:Standup moved\r\nEND:VEVENT\r\n" +
                "BEGIN:VEVENT\r\nUID:series-1\r\nDTSTAMP:20261201T000000Z\r\nRECURRENCE-ID:20261215T090000Z\r\n" +
                "DTSTART:20261215T130000Z\r\nDTEND:20261215T140000Z\r\nSUMMARY:Standup moved twice\r\nEND:VEVENT\r\n" +
                "BEGIN:VEVENT\r\nUID:orphan-1\r\nDTSTAMP:20261201T000000Z\r\nRECURRENCE-ID:20261216T090000Z\r\n" +
                "DTSTART:20261216T090000Z\r\nDTEND:20261216T100000Z\r\nSUMMARY:Lone\r\nEND:VEVENT\r\n" +
                "BEGIN:VTODO\r\nUID:todo-1\r\nDTSTAMP:20261201T000000Z\r\nSUMMARY:Write report\r\nEND:VTODO\r\n" +
                "END:VCALENDAR\r\n");

            var target = new ImportRecorder();
            new IcsImport(file).Import(CancellationToken.None, target, target);

            Assert.Empty(target.Warnings);
            // The items held under "Event:" include the task, which is why the projection below
            // casts every item that is not an EventItem to TaskItem.
            var items = target.In("Event:");
            // Only the first exception for 20261215T090000Z is listed and the second with the same
            // RECURRENCE-ID is absent; both listed exceptions come after the task.
            Assert.Equal(new[] { "Standup", "Write report", "Standup moved", "Lone" },
                items.Select(i => i is EventItem e ? e.Summary : ((TaskItem)i).Summary));
            var events = items.OfType<EventItem>().ToList();
            Assert.NotNull(events[0].Recurrence);
            // The kept exception carries the series' component UID, which ties it to the recurring
            // event.
            Assert.Equal(events[0].ComponentUid, events[1].ComponentUid);
            // The orphan has a RECURRENCE-ID in the file yet comes back with DateTime.MinValue, so
            // it stands as a plain event.
            Assert.Equal(DateTime.MinValue, events[2].RecurrenceIdUtc);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void VNoteFileGivesOneNoteForEachNote()
    {
        var file = Path.GetTempFileName();
        try
        {
            File.WriteAllText(file,
                "BEGIN:VNOTE\r\nVERSION:1.1\r\nSUMMARY:Shopping\r\nBODY:milk\\nbread\r\nEND:VNOTE\r\n" +
                "BEGIN:VNOTE\r\nVERSION:1.1\r\nSUMMARY:Call\r\nBODY:Anna at five\r\nEND:VNOTE\r\n");
            var target = new ImportRecorder();
            // Takes a list of files; here one file holds two notes.
            new VNoteImport(new[] { file }).Import(CancellationToken.None, target, target);

            Assert.Empty(target.Warnings);
            var notes = target.In("Note:").Cast<INote>().ToList();
            Assert.Equal(new[] { "Shopping", "Call" }, notes.Select(n => n.Title));
            // The escaped \n in BODY comes back as a br tag.
            Assert.Equal("milk<br>bread", notes[0].Body); // note bodies are kept as HTML
        }
        finally
        {
            File.Delete(file);
        }
    }
}
