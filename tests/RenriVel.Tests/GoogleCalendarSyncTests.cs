using Google.Apis.Calendar.v3;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Gdata;
using RenriVel.Schedule.Event;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.VObject;
using Xunit;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Tests;

// Job G1: a Google account's calendars come in from the account the classic Google client's stand-in keeps; an event
// made in the program goes up into the primary calendar, and a change made there by another client comes back.
public class GoogleCalendarSyncTests
{
    [Fact]
    public void CalendarsComeInAndAnEventGoesUpAndItsServerChangeComesBack()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-google-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            // The access token the sign-in gave, kept as the account's secret.
            var configuration = new GdataCalendarAccountConfiguration("Google",
                new CredentialsConfiguration(SecretType.Password, "anna@example.org", Sensitive.From("token-" + Guid.NewGuid().ToString("N")), true), true, 0) { ConfigurationUID = "google-calendar" };
            using var account = new GdataCalendarAccount(dataStore, null!, configuration, new ReportingInteractionController());
            account.GoOnline();
            Folder calendars = account.GetHomeSet(RenriVel.Storage.Application.FolderType.Event).Single();
            var done = new ManualResetEventSlim();
            account.GetFolderSynchronizer(calendars).SynchronizeSubfolders(calendars, SynchronizationPriority.ForegroundForced, _ => done.Set());
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Folder primary = Assert.Single(calendars.Subfolders);

            var ics = new Calendar(new StringReader("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:g1@example.org\r\nSUMMARY:Planning\r\n" +
                                                    "DTSTART:20270310T090000Z\r\nDTEND:20270310T100000Z\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
            primary.EventItems.Add(new EventItem(new EventComposer(ics, ics.Components.Find<RenriVel.VObject.CalendarComponents.Event>(), null)));

            // The calendar as another client of the same user sees it.
            var service = new CalendarService(new OAuth2Authenticator(account.Credentials));
            Google.Apis.Calendar.v3.Data.Event? onServer = null;
            for (int i = 0; i < 300 && onServer == null; i++, Thread.Sleep(100))
                onServer = service.Events.List("primary").Fetch().Items!.FirstOrDefault();
            Assert.NotNull(onServer);
            Assert.Equal(("Planning", "g1@example.org"), (onServer!.Summary, onServer.ICalUID));

            onServer.Summary = "Planning, moved";
            service.Events.Update(onServer, "primary", onServer.Id!).Fetch();
            Assert.True(primary.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal("Planning, moved", Assert.Single(primary.EventItems).Summary);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
