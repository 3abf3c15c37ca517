using Google.Apis.Calendar.v3;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Gdata;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using Xunit;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Tests;

// Job C7: an account synchronizes a folder nobody has opened yet (the CalDAV address book next to the default
// calendar): the folder's items of its own kind come down, not only those of collections a view has made.
public class FolderSynchronizeTests
{
    [Fact]
    public void AFolderNothingHasOpenedSynchronizesItsItems()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-foldersync-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new GdataCalendarAccountConfiguration("Google",
                new CredentialsConfiguration(SecretType.Password, "ben@example.org", Sensitive.From("token-" + Guid.NewGuid().ToString("N")), true), true, 0) { ConfigurationUID = "google-foldersync" };
            using var account = new GdataCalendarAccount(dataStore, null!, configuration, new ReportingInteractionController());
            // On the server before the account goes online, so the sync going online starts cannot miss it.
            var service = new CalendarService(new OAuth2Authenticator(account.Credentials));
            service.Events.Insert(new Google.Apis.Calendar.v3.Data.Event { Summary = "Review", ICalUID = "f1@example.org",
                Start = new() { DateTime = "2027-03-10T09:00:00Z" }, End = new() { DateTime = "2027-03-10T10:00:00Z" } }, "primary").Fetch();
            account.GoOnline();
            Folder calendars = account.GetHomeSet(RenriVel.Storage.Application.FolderType.Event).Single();
            var done = new ManualResetEventSlim();
            account.GetFolderSynchronizer(calendars).SynchronizeSubfolders(calendars, SynchronizationPriority.ForegroundForced, _ => done.Set());
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));

            Folder primary = Assert.Single(calendars.Subfolders);
            Assert.True(primary.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal("Review", Assert.Single(primary.EventItems).Summary);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
