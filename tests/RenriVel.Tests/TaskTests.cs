/*
 * Reads VTODO text through Calendar and TaskComposer and checks both directions: the values
 * TaskComposer and TaskItem expose, and the iCalendar properties GetCalendar writes back after
 * changes. Read wraps the given property lines in a fixed calendar with one UID and SUMMARY, and
 * can add a VTIMEZONE block after the to-do. TaskListTests instead uses a DesktopAccountManager in
 * a temporary store. That manager is set as Program.AccountManager for the test and cleared in
 * finally, and the test checks the order and completion state of a task view.
 */
using RenriVel.Schedule;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application.Task;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using Xunit;

namespace RenriVel.Tests;

// Job T1: a to-do read from iCalendar becomes a task (TaskComposer, then the TaskItem the lists show); marking it
// complete is written back as STATUS:COMPLETED with a COMPLETED time.
public class TaskTests
{
    static TaskComposer Read(string lines, ScheduleConvertOptions options = ScheduleConvertOptions.None, string zone = "")
    {
        // Each property in lines must end with CRLF, because the lines are spliced between SUMMARY
        // and END:VTODO. The zone block goes after the to-do, still inside the calendar.
        var calendar = new Calendar(new StringReader("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VTODO\r\nUID:t1@example.org\r\n" +
                                                     "SUMMARY:File report\r\n" + lines + "END:VTODO\r\n" + zone + "END:VCALENDAR\r\n"));
        // options are passed on to TaskComposer, which applies them to a missing status or start,
        // as the second test shows.
        return new TaskComposer(calendar, calendar.Components.Find<Todo>(), null, options);
    }

    [Fact]
    public void TaskIsReadShownAndMarkedComplete()
    {
        var task = Read("DTSTART:20260301T090000Z\r\nDUE:20260305T170000Z\r\nSTATUS:IN-PROCESS\r\nPERCENT-COMPLETE:40\r\n");
        var item = new TaskItem(task);
        Assert.Equal("File report", item.Summary);
        Assert.Equal(ScheduleStatus.InProcess, item.UserStatus);
        Assert.Equal(40, item.PercentComplete);
        // DateTime equality ignores Kind, so this compares only the wall time of the UTC DUE
        // value.
        Assert.Equal(new DateTime(2026, 3, 5, 17, 0, 0), item.EndUtc);

        var done = new DateTime(2026, 3, 4, 12, 0, 0, DateTimeKind.Utc);
        // Status, completion time and percent are set separately. GetCalendar must then show all
        // three in the VTODO while DUE keeps its value.
        task.Status = ScheduleStatus.Completed;
        task.Completed = done;
        task.PercentComplete = 100;
        var todo = task.GetCalendar().Components.Find<Todo>();
        Assert.Equal("COMPLETED", todo.Status.Text);
        Assert.Equal(done, (DateTime)todo.Completed);
        Assert.Equal(100, (int)todo.PercentComplete);
        Assert.Equal(new DateTime(2026, 3, 5, 17, 0, 0), todo.Due.DateTime);
    }

    [Fact]
    public void StatusRulesForCompletedWaitingAndMissingStart()
    {
        // A COMPLETED time with no STATUS still yields Completed, and a percent of 150 is held at
        // 100.
        var completedOnly = Read("DUE:20260305T170000Z\r\nCOMPLETED:20260304T120000Z\r\nPERCENT-COMPLETE:150\r\n");
        Assert.Equal(ScheduleStatus.Completed, completedOnly.Status);
        Assert.Equal(new DateTime(2026, 3, 4, 12, 0, 0), completedOnly.Completed);
        Assert.Equal(100, completedOnly.PercentComplete);

        var open = Read("DUE:20260305T170000Z\r\n");
        Assert.Equal(ScheduleStatus.NoStatus, open.Status);
        // Without a completion time, Completed reads as DateTime.MaxValue. The written VTODO then
        // has no COMPLETED property and gets STATUS:NEEDS-ACTION.
        Assert.Equal(DateTime.MaxValue, open.Completed);
        Assert.Null(open.GetCalendar().Components.Find<Todo>().Completed);
        Assert.Equal("NEEDS-ACTION", open.GetCalendar().Components.Find<Todo>().Status.Text);

        // MissingTaskStatusAsWaiting turns the same missing STATUS into WaitingOnOthers.
        Assert.Equal(ScheduleStatus.WaitingOnOthers, Read("DUE:20260305T170000Z\r\n", ScheduleConvertOptions.MissingTaskStatusAsWaiting).Status);
        // Here the standard value stays NEEDS-ACTION while the X-EM-STATUS parameter carries the
        // waiting state, and that parameter is written back unchanged.
        var waiting = Read("STATUS;X-EM-STATUS=WAITING:NEEDS-ACTION\r\n");
        Assert.Equal(ScheduleStatus.WaitingOnOthers, waiting.Status);
        Assert.Equal("WAITING", ((RenriVel.VObject.Property)waiting.GetCalendar().Components.Find<Todo>().Status).Parameters.Find<RenriVel.VObject.SharedParameters.XParameter>("X-EM-STATUS").Value);

        // With TaskStartFromDueIfMissing and no DTSTART, Start takes the DUE wall time of 17:00 in
        // the DUE's own zone.
        var fromDue = Read("DUE;TZID=Europe/Prague:20260305T170000\r\n", ScheduleConvertOptions.TaskStartFromDueIfMissing,
            "BEGIN:VTIMEZONE\r\nTZID:Europe/Prague\r\nEND:VTIMEZONE\r\n");
        Assert.Equal(new DateTime(2026, 3, 5, 17, 0, 0), fromDue.Start);
    }
}

// Job T2: a task saved from the task window joins the tasks list, which keeps its to-do order (the list's sort keys of
// a new task threw NotImplementedException, so the window's Save ended in an error and stayed open); completing it
// sets its status (the Status column kept its old status after the box was ticked).
public class TaskListTests
{
    [Fact]
    public void ANewTaskJoinsTheSortedTaskList()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-tasklist-" + Guid.NewGuid().ToString("N"));
        // AccountManager is a static property set by reflection, so finally must reset it to null
        // for other tests.
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            using var dataStore = new RenriVel.Storage.Data.DataStore(location, RenriVel.Storage.Data.DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new RenriVel.Accounts.DesktopAccountManager(dataStore, dataStore, false, new RenriVel.Protocols.DummyInteractionController(),
                new RenriVel.Security.MasterPasswordManager(settings), settings, new RenriVel.UI.Mail.SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            // The fallback mail account's default tasks folder receives the new tasks and backs
            // the view.
            var folder = manager.FallbackMailAccount.GetSpecialFolder(RenriVel.Storage.Application.SpecialFolderType.DefaultTasks, false);
            using var view = folder.CreateTaskView(null!, CancellationToken.None, new[] { new RenriVel.Schedule.Recurrence.TimeInterval(DateTime.MinValue, DateTime.MaxValue) },
                RenriVel.Storage.Task.Query.TaskSort.TodoSort, RenriVel.Storage.Task.Query.TaskSort.PercentComplete);
            // c is due before a, and b has no DUE. The expected order c, a, b puts dated tasks
            // earliest first and the undated one last.
            foreach (var (uid, due) in new[] { ("a", "DUE:20270310T090000Z\r\n"), ("b", ""), ("c", "DUE:20270301T090000Z\r\n") })
            {
                var calendar = new Calendar(new StringReader("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VTODO\r\nUID:" + uid + "@example.org\r\nSUMMARY:" + uid + "\r\n" + due +
                                                             "END:VTODO\r\nEND:VCALENDAR\r\n"));
                folder.TaskItems.Add(new TaskItem(new TaskComposer(calendar, calendar.Components.Find<Todo>(), null, ScheduleConvertOptions.None)));
            }

            Assert.Equal(new[] { "c", "a", "b" }, view.Select(t => t.Summary));

            // Ticking a task's completion box (the list's Status column) makes its status Completed, unticking it
            // leaves it without one; the status menu's Completed ticks the box.
            view[0].IsCompleted = true;
            // view[0] is c, the first in that order, so ticking its box must make its UserStatus
            // Completed.
            Assert.Equal(ScheduleStatus.Completed, view.Single(t => t.Summary == "c").UserStatus);
            view.Single(t => t.Summary == "c").IsCompleted = false;
            // Clearing the box gives NoStatus rather than restoring the status the task had
            // before.
            Assert.Equal(ScheduleStatus.NoStatus, view.Single(t => t.Summary == "c").UserStatus);
            view.Single(t => t.Summary == "a").UserStatus = ScheduleStatus.Completed;
            // The link also runs the other way: setting UserStatus to Completed sets IsCompleted.
            Assert.True(view.Single(t => t.Summary == "a").IsCompleted);
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }
}
