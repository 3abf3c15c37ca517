/*
 * Checks the event window's default for a new timed event. It builds the static state the window
 * reads: a temporary data store, settings, account manager, meetings manager, two folder histories
 * and snippets. These are assigned to Program's static properties by reflection. It then
 * constructs formEvent through its non-public constructor for a one-hour slot tomorrow at 10:00 in
 * the fallback account's default calendar, and invokes the private SaveDataToEventWithDescription.
 * The saved event must be opaque with a 15-minute reminder. The finally block clears the statics
 * and deletes the folder.
 */
using System.Reflection;
using RenriVel.Schedule;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.UI;
using RenriVel.UI.Forms;
using Xunit;

namespace RenriVel.Tests;

// A new event made in the event window is busy: the window chose the Show as combo's third item for a new event,
// which is Free, so the event went up TRANSPARENT (CalDAV), showAs free (Graph) and BusyStatus 0 (ActiveSync).
public class EventFormShowAsTests
{
    [Fact]
    public void ANewTimedEventIsBusy()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-eventform-" + Guid.NewGuid().ToString("N"));
        // The property order here must match the values array below, since they are paired by
        // index.
        var props = new[] { nameof(Program.AccountManager), nameof(Program.Settings), nameof(Program.OnlineMeetingManager),
            nameof(Program.MoveToFolderHistory), nameof(Program.CopyToFolderHistory), nameof(Program.Snippets) }.Select(n => typeof(Program).GetProperty(n)!).ToArray();
        try
        {
            using var dataStore = new RenriVel.Storage.Data.DataStore(location, RenriVel.Storage.Data.DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            var passwords = new RenriVel.Security.MasterPasswordManager(settings);
            var controller = new RenriVel.Protocols.DummyInteractionController();
            var snippets = new RenriVel.UI.Mail.SnippetList(dataStore);
            using var manager = new RenriVel.Accounts.DesktopAccountManager(dataStore, dataStore, false, controller,
                passwords, settings, snippets, _ => { }, null!);
            using var meetings = new RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager.OnlineMeetingManager(controller, dataStore, passwords, settings);
            var values = new object[] { manager, settings, meetings,
                new FolderHistory(10, settings, null!, manager, FolderHistoryBase.FolderHistoryType.Move),
                new FolderHistory(10, settings, null!, manager, FolderHistoryBase.FolderHistoryType.Copy), snippets };
            for (int i = 0; i < props.Length; i++)
                props[i].SetValue(null, values[i]);
            RenriVel.Common.UI.DisplaySettingsManager.Initialize();
            RenriVel.UI.DisplaySettingsManager.Initialize();
            var folder = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false)!;

            var start = DateTime.Now.Date.AddDays(1).AddHours(10);
            // The constructor is not public, so it is found with NonPublic binding flags; the
            // arguments are folder, start, end and false.
            using var form = (formEvent)Activator.CreateInstance(typeof(formEvent), BindingFlags.NonPublic | BindingFlags.Instance, null,
                new object[] { folder, start, start.AddHours(1), false }, null)!;
            // The fifth slot starts null; reflection copies the method's output parameter back
            // into it, which the assertion below reads.
            var args = new object?[] { "Planning", "Planning", new Action<EventItem>(_ => { }), false, null };
            typeof(formEvent).GetMethod("SaveDataToEventWithDescription", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, args);

            var saved = Assert.IsType<EventItem>(args[4]);
            // Opaque is the busy state that the class comment describes.
            Assert.Equal(ScheduleTransparency.Opaque, saved.Transparency);
            Assert.Equal(TimeSpan.FromMinutes(15), saved.ReminderAdvance);
        }
        finally
        {
            // The statics are cleared so later tests in the same process do not see this disposed
            // manager.
            foreach (var p in props)
                p.SetValue(null, null);
            // The using declarations belong to the try block, so the store and manager are
            // disposed before this delete runs.
            Directory.Delete(location, true);
        }
    }
}
