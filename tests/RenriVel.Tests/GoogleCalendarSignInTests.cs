using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols;
using RenriVel.Protocols.Gdata;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using Xunit;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Tests;

// A Google calendar account that has not signed in yet (as after the wizard): the classic Google client's first
// request is refused, the account asks for its sign-in and repeats the request, so the calendars come in.
public class GoogleCalendarSignInTests
{
    // Answers the account's sign-in with an access token, as the sign-in form would.
    sealed class SigningInController : DummyInteractionController, IInteractionController
    {
        public int SignIns;
        public new WorkerStatus CreateWorkerStatus(IAccount account) => new TestWorkerStatus(account.Configuration);
        public new bool ReacquireCredentials(Credentials credentials, string serverMessage, CancellationToken cancellationToken, bool forceLogin = false)
        {
            SignIns++;
            credentials.UpdateStoredPassword(System.Buffers.Secret.Create("token-" + Guid.NewGuid().ToString("N")), true);
            return true;
        }
    }

    [Fact]
    public void ARefusedRequestAsksForTheSignInAndTheCalendarsComeIn()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-google-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new GdataCalendarAccountConfiguration("Google", CredentialsConfiguration.FromUsername("rene@example.org"), true, 0) { ConfigurationUID = "google-signin" };
            var controller = new SigningInController();
            using var account = new GdataCalendarAccount(dataStore, null!, configuration, controller);
            account.GoOnline();
            Folder calendars = account.GetHomeSet(RenriVel.Storage.Application.FolderType.Event).Single();
            var done = new ManualResetEventSlim();
            account.GetFolderSynchronizer(calendars).SynchronizeSubfolders(calendars, SynchronizationPriority.ForegroundForced, _ => done.Set());
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Assert.Single(calendars.Subfolders);
            Assert.True(controller.SignIns > 0);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
