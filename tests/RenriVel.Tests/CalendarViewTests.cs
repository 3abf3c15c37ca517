/*
 * Exercises calendar views and event windows against a real DataStore in a temporary directory. A
 * DesktopAccountManager's fallback mail account supplies the default calendar folder. Each test
 * parses a short iCalendar text, adds the event through EventItems, and reads it back through an
 * event view over a time range. The UI tests then build WinForms controls over that folder.
 * Program.AccountManager, and where needed Program.Settings, are static properties set through
 * reflection for the controls to find. Each test clears what it set and removes its directories in
 * finally.
 */
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.VObject;
using Xunit;

namespace RenriVel.Tests;

// Job C2: the agenda lists a daily series by its title, and deleting one occurrence there takes only that day out of
// the series (its Title column showed nothing: the column asked a custom text the list never gives).
public class CalendarViewTests
{
    [Fact]
    public void AgendaShowsTheTitleAndDeletesOneOccurrence()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-cal-" + Guid.NewGuid().ToString("N"));
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            using var dataStore = new RenriVel.Storage.Data.DataStore(location, RenriVel.Storage.Data.DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new RenriVel.Accounts.DesktopAccountManager(dataStore, dataStore, false, new RenriVel.Protocols.DummyInteractionController(),
                new RenriVel.Security.MasterPasswordManager(settings), settings, new RenriVel.UI.Mail.SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            var folder = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);
            // A daily series starting 16 December 2026 from 12:15 to 12:45, with no end.
            var ics = new Calendar(new StringReader("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:d1@example.org\r\nSUMMARY:Daily sync\r\n" +
                "DTSTART:20261216T121500\r\nDTEND:20261216T124500\r\nRRULE:FREQ=DAILY\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
            folder.EventItems.Add(new EventItem(new EventComposer(ics, ics.Components.Find<RenriVel.VObject.CalendarComponents.Event>(), null)));
            // The week runs from the 14th up to the 21st. The series begins on the 16th, so the
            // view holds the 16th through the 20th, which is five occurrences sorted by start, and
            // view[1] is the 17th.
            var week = new[] { new TimeInterval(new DateTime(2026, 12, 14), new DateTime(2026, 12, 21)) };
            using var view = folder.CreateEventView(null!, CancellationToken.None, week, RenriVel.Storage.Schedule.Query.ScheduleSort.Start);
            Assert.Equal(5, view.Count);

            using var form = new System.Windows.Forms.Form();
            _ = form.Handle;
            RenriVel.Common.UI.DisplaySettingsManager.Initialize();
            using var agenda = new RenriVel.UI.Controls.controlEvents();
            agenda.FolderColumns = folder;
            agenda.Folder = folder;
            // RefreshColumns runs after both folder properties are set, so the Summary column
            // exists before it is looked up.
            agenda.RefreshColumns();
            var title = agenda.DataGrid.Columns.Cast<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn>().Single(c => c.Name == "Summary");
            // GetCellText is given the occurrence taken from the view, and the grid must find its
            // title there.
            Assert.Equal("Daily sync", agenda.DataGrid.GetCellText(title, view[1]));

            // Only the occurrence view[1], the 17th, is deleted, and a new view over the same week
            // then gives the 16th, 18th, 19th and 20th.
            RenriVel.UI.UIUtils.DeleteItemsWithUndo(null!, new[] { view[1] }, false, true);
            using var after = folder.CreateEventView(null!, CancellationToken.None, week, RenriVel.Storage.Schedule.Query.ScheduleSort.Start);
            Assert.Equal(new[] { 16, 18, 19, 20 }, after.Select(e => e.Start.Day));
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }

    // Job C3: the agenda's context menu is the calendar's events menu, acting on the agenda's focused event (a
    // right-click on the agenda did nothing: the list had no menu); its Show as iCalendar shows the event.
    [Fact]
    public void AgendaContextMenuActsOnTheFocusedEvent()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-cal-" + Guid.NewGuid().ToString("N"));
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        var programSettings = typeof(Program).GetProperty(nameof(Program.Settings))!;
        try
        {
            using var dataStore = new RenriVel.Storage.Data.DataStore(location, RenriVel.Storage.Data.DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new RenriVel.Accounts.DesktopAccountManager(dataStore, dataStore, false, new RenriVel.Protocols.DummyInteractionController(),
                new RenriVel.Security.MasterPasswordManager(settings), settings, new RenriVel.UI.Mail.SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            programSettings.SetValue(null, settings);
            var folder = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);
            var ics = new Calendar(new StringReader("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:m1@example.org\r\nSUMMARY:Review\r\n" +
                "DTSTART:20261216T121500\r\nDTEND:20261216T124500\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
            folder.EventItems.Add(new EventItem(new EventComposer(ics, ics.Components.Find<RenriVel.VObject.CalendarComponents.Event>(), null)));

            RenriVel.Common.UI.DisplaySettingsManager.Initialize();
            // DateTimeUtils.Implementation is static, so ??= keeps any implementation an earlier
            // test installed.
            DateTimeUtils.Implementation ??= new RenriVel.Utils.DateTimeUtilsPlatformSpecificImplementation();
            using var form = new System.Windows.Forms.Form();
            using var calendar = new RenriVel.UI.Controls.Calendar.controlCalendar();
            var agenda = new RenriVel.UI.Controls.controlEvents { Dock = System.Windows.Forms.DockStyle.Fill };
            form.Controls.Add(agenda);
            agenda.Calendar = calendar;
            // The agenda fills its data source only after the form is shown, so the loop pumps
            // messages until DataSource is set or 20 seconds pass.
            form.Show();
            agenda.FolderColumns = folder;
            agenda.Folder = folder;
            for (var until = DateTime.Now.AddSeconds(20); agenda.DataGrid.DataSource == null && DateTime.Now < until;)
                System.Windows.Forms.Application.DoEvents();
            // With one event in the folder, Single picks it as the focused item the menu acts on.
            agenda.CurrentItem = agenda.Items.Single();

            var menu = agenda.ContextMenuStrip;
            menu.Show(agenda, System.Drawing.Point.Empty);
            // Clicks the menu item named menuItem_Context_Private on the shown menu, and the menu
            // is closed afterwards.
            menu.Items.Find("menuItem_Context_Private", false).Single().PerformClick();
            menu.Close();

            // A view over all time reads the event back from the folder, so the class change is
            // checked as stored, not only as shown.
            using var view = folder.CreateEventView(null!, CancellationToken.None, new[] { new TimeInterval(DateTime.MinValue, DateTime.MaxValue) });
            Assert.Equal(RenriVel.Schedule.StandardScheduleClass.Private, view.Single().Class.Class);
            // Show as iCalendar composes the event's calendar through IScheduleObject (the Instance scope gave none).
            Assert.Contains("CLASS:PRIVATE", ((RenriVel.Schedule.IScheduleObject)view.Single()).GetCalendar().Compose());
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            programSettings.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }

    // Job C4: a due event's reminder goes to the reminder handler whichever account its calendar is in (no handler
    // took it, so no reminder window opened), and the reminder window lists it by its title and the time to its
    // start (its rows were blank: the columns without a binding never asked the window for their text).
    [Fact]
    public void AnEventsReminderIsShownInTheReminderWindow()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-cal-" + Guid.NewGuid().ToString("N"));
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        var programSettings = typeof(Program).GetProperty(nameof(Program.Settings))!;
        try
        {
            using var dataStore = new RenriVel.Storage.Data.DataStore(location, RenriVel.Storage.Data.DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new RenriVel.Accounts.DesktopAccountManager(dataStore, dataStore, false, new RenriVel.Protocols.DummyInteractionController(),
                new RenriVel.Security.MasterPasswordManager(settings), settings, new RenriVel.UI.Mail.SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            programSettings.SetValue(null, settings);
            var folder = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);
            // The start lies 10 minutes and 20 seconds ahead in UTC; the extra seconds leave room
            // for the time the test takes before the due column must still read 10 minutes.
            var start = DateTime.UtcNow.AddMinutes(10).AddSeconds(20);
            // Both times carry a trailing Z, so they are read as UTC.
            var ics = new Calendar(new StringReader("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:r1@example.org\r\nSUMMARY:Standup\r\n" +
                "DTSTART:" + start.ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\nDTEND:" + start.AddMinutes(30).ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
            folder.EventItems.Add(new EventItem(new EventComposer(ics, ics.Components.Find<RenriVel.VObject.CalendarComponents.Event>(), null)));
            using var view = folder.CreateEventView(null!, CancellationToken.None, new[] { new TimeInterval(DateTime.MinValue, DateTime.MaxValue) });
            // Both formatters render dates with ToString.
            var reminder = RenriVel.Reminders.ReminderItem.CreateFromScheduleObject(view.Single(), d => d.ToString(), d => d.ToString());

            var handler = new RenriVel.UI.Notifications.ScheduleObjectReminderNotificationHandler();
            // Notifier.Instance is shared by the whole process, so it is uninitialized in finally
            // whether or not the assert holds.
            RenriVel.UI.Notifications.Notifier.Instance.AddHandler(handler);
            try
            {
                // For a notification about this reminder and the calendar's account, GetHandler
                // must return the handler just added.
                Assert.Same(handler, RenriVel.UI.Notifications.Notifier.Instance.GetHandler(new RenriVel.UI.Notifications.Notification(reminder, folder.Account)));
            }
            finally
            {
                RenriVel.UI.Notifications.Notifier.Instance.Uninitialize();
            }

            RenriVel.Common.UI.DisplaySettingsManager.Initialize();
            DateTimeUtils.Implementation ??= new RenriVel.Utils.DateTimeUtilsPlatformSpecificImplementation();
            using var window = new RenriVel.UI.Forms.formReminder();
            window.AddItem(view.Single());
            // dataGridItems is a private field, so the grid is read through reflection.
            var grid = (RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid)typeof(RenriVel.UI.Forms.formReminder)
                .GetField("dataGridItems", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!.GetValue(window);
            string Text(string column) => grid.GetCellText(grid.Columns.Cast<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn>().Single(c => c.Name == column), view.Single());
            Assert.Equal("Standup", Text("subject"));
            // The due text joins In, the number of minutes and the resource word Minutes5.
            Assert.Equal("In 10 " + RenriVel.Resources.UI.Controls_base.Minutes5, Text("due"));
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            programSettings.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }

    // Issues 30/33: an event opened from the calendar is bound to its own calendar, not to another store's folder of
    // the same id (folder ids are per store; the global lookup gave the folder registered last, so Save and Delete
    // went to that folder's account and never reached the event's server).
    [Fact]
    public void AnEventFromTheCalendarViewIsInItsOwnStoresFolder()
    {
        // Two separate temporary directories, one per store; the two names only size the array.
        var locations = new[] { "a", "b" }.Select(_ => Path.Combine(Path.GetTempPath(), "renrivel-cal-" + Guid.NewGuid().ToString("N"))).ToArray();
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            using var dataStore = new RenriVel.Storage.Data.DataStore(locations[0], RenriVel.Storage.Data.DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new RenriVel.Accounts.DesktopAccountManager(dataStore, dataStore, false, new RenriVel.Protocols.DummyInteractionController(),
                new RenriVel.Security.MasterPasswordManager(settings), settings, new RenriVel.UI.Mail.SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            var folder = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);
            var ics = new Calendar(new StringReader("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:o1@example.org\r\nSUMMARY:Own\r\n" +
                "DTSTART:20261216T121500\r\nDTEND:20261216T124500\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
            folder.EventItems.Add(new EventItem(new EventComposer(ics, ics.Components.Find<RenriVel.VObject.CalendarComponents.Event>(), null)));

            // Another store whose calendar has the same folder id registers after it.
            using var otherStore = new RenriVel.Storage.Data.DataStore(locations[1], RenriVel.Storage.Data.DataStoreOptions.None);
            using var otherSettings = new RenriVel.Settings.Settings(otherStore);
            using var other = new RenriVel.Accounts.DesktopAccountManager(otherStore, otherStore, false, new RenriVel.Protocols.DummyInteractionController(),
                new RenriVel.Security.MasterPasswordManager(otherSettings), otherSettings, new RenriVel.UI.Mail.SnippetList(otherStore), _ => { }, null!);
            // The global lookup by Oid no longer returns this folder, so the view below cannot get
            // the right folder from it.
            Assert.NotSame(folder, Folder.GetFolderObjectByOid(folder.Oid));

            using var view = folder.CreateEventView(null!, CancellationToken.None, new[] { new TimeInterval(new DateTime(2026, 12, 14), new DateTime(2026, 12, 21)) });
            // The event returned by the view is bound to the very folder object the view was
            // created from.
            Assert.Same(folder, view.Single().Folder);
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            // Only existing directories are deleted, so one that was never created is skipped
            // instead of throwing.
            foreach (var location in locations.Where(Directory.Exists))
                Directory.Delete(location, true);
        }
    }
    // Issue 30: an event deleted from the week view (moved to the Trash) leaves the open view, and the saved event's
    // notice no longer brings in the account's other events (the collection asked its repository for the changed ids
    // in a query the repository cannot read, so it matched every event, the Trash's too).
    [Fact]
    public void ADeletedEventLeavesTheWeekView()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-cal-" + Guid.NewGuid().ToString("N"));
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            using var dataStore = new RenriVel.Storage.Data.DataStore(location, RenriVel.Storage.Data.DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new RenriVel.Accounts.DesktopAccountManager(dataStore, dataStore, false, new RenriVel.Protocols.DummyInteractionController(),
                new RenriVel.Security.MasterPasswordManager(settings), settings, new RenriVel.UI.Mail.SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            var folder = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);
            var ics = new Calendar(new StringReader("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:t1@example.org\r\nSUMMARY:Team meeting\r\n" +
                "DTSTART:20261216T121500\r\nDTEND:20261216T124500\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
            folder.EventItems.Add(new EventItem(new EventComposer(ics, ics.Components.Find<RenriVel.VObject.CalendarComponents.Event>(), null)));
            var week = new[] { new TimeInterval(new DateTime(2026, 12, 14), new DateTime(2026, 12, 21)) };
            // The helper supplies the week view's events; only this calendar is selected, with no
            // extra folders.
            using var helper = new AggregatedFolderHelper(manager);
            helper.Select(folder, false, Enumerable.Empty<Folder>());
            using var view = helper.CreateEventView(null!, CancellationToken.None, week, RenriVel.Storage.Schedule.Query.ScheduleSort.Start);

            // ToList copies the view's events before the move, because the view changes as events
            // leave it.
            folder.EventItems.MoveRange(view.ToList(), manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Trash, false));
            // The view opened before the move is now empty: the moved event left it, and no other
            // event was brought in.
            Assert.Empty(view);
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }
}
