using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols;
using RenriVel.Protocols.RalroVan;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// A RalroVan account against the server's replacement: a calendar owner the user asked for access becomes one of the
// user's address suggestions, which the user can forget; the directory still finds the owner afterwards.
public class RalroVanAccountTests
{
    [Fact]
    public void AnOwnerAskedForCalendarAccessIsSuggestedUntilForgotten()
    {
        using var server = new RalroVanServer.RalroVanServer(new[] { ("Rene Roe", "rene@example.org"), ("Anna Gray", "anna@example.org") });
        var location = Path.Combine(Path.GetTempPath(), "renrivel-rv-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new RalroVanAccountConfiguration("Office", new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("session-anna"), true), true, 0)
            {
                ServerUrl = server.Root.AbsoluteUri,
                ServerSentEventsUrl = new Uri(server.Root, "events").AbsoluteUri,
            };
            using var account = new RalroVanAccount(dataStore, null!, null!, configuration, new DummyInteractionController());
            account.GoOnline();

            AddressLookup[] Lookup(string text)
            {
                var done = new TaskCompletionSource<AddressLookup[]>();
                account.LookupAddressesAsync(AddressType.EmailAddress, text, CancellationToken.None, (e, found) => done.TrySetResult(found));
                Assert.True(done.Task.Wait(20000));
                return done.Task.Result;
            }

            Assert.True(account.RequectCalendarAccess(new Mail.MailAddress("rene@example.org"), CancellationToken.None).Result);
            var rene = Assert.Single(Lookup("rene"));
            Assert.Equal(("Rene Roe", "mailto:rene@example.org", true), (rene.DisplayName, rene.Addresses.Single().OriginalString, rene.CanRemove));

            account.RemoveAddressAsync(rene, CancellationToken.None).Wait(20000);
            Assert.False(Assert.Single(Lookup("rene")).CanRemove);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
