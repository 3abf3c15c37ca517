/*
 * Runs a SmarterMailSettingsAccount against an in-process SmarterMailServer with one user, in a
 * fresh temporary data store that the finally block deletes. Both settings calls report through
 * callbacks. Each callback is bridged to a TaskCompletionSource and waited on with a 20-second
 * limit before its result is checked. The get call is issued only after the set call has
 * completed, so the read-back sees what was stored.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// A SmarterMail settings account against the server's replacement: an automatic reply set in the program is kept on
// the server and read back with its dates, audience and the option to answer direct mail only.
public class SmarterMailSettingsTests
{
    [Fact]
    public void AutomaticReplySetIsKeptOnTheServer()
    {
        using var server = new SmarterMailServer.SmarterMailServer(new[] { ("alice", "secret", "alice@example.org") });
        var location = Path.Combine(Path.GetTempPath(), "renrivel-sm-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            // Factory is a static member shared by every test, and ??= installs the default
            // factory only when none is set yet.
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new SmarterMailSettingsAccountConfiguration
            {
                ServerRoot = server.Root.AbsoluteUri,
                Credentials = new CredentialsConfiguration(SecretType.Password, "alice", Sensitive.From("secret"), true)
            };
            using var account = new SmarterMailSettingsAccount(dataStore, null, null, configuration, new DummyInteractionController());
            // GoOnline is called before the settings calls, which are expected to reach the
            // server.
            account.GoOnline();

            // The reply window is built in UTC so it can be compared after ToUniversalTime on
            // read-back, whatever DateTimeKind the account returns.
            var from = new DateTime(2026, 12, 20, 8, 0, 0, DateTimeKind.Utc);
            var set = new TaskCompletionSource<CompletionEventArgs>();
            account.SetAutomaticRepliesSettingsAsync(new AutomaticRepliesSettings
            {
                Enabled = true, Subject = "Away", Message = "<p>Back in January</p>", From = from, To = from.AddDays(14),
                ReplyOnlyIfSentToMe = true, ExternalAudience = AutomaticRepliesExternalAudience.ContactListOnly
            }, CancellationToken.None, e => set.TrySetResult(e));
            // Wait returns false if the callback has not fired within 20 seconds, which fails the
            // assertion instead of leaving the test hanging.
            Assert.True(set.Task.Wait(20000));
            Assert.Equal(CompletionStatus.RanToCompletion, set.Task.Result.CompletionStatus);

            var got = new TaskCompletionSource<(CompletionEventArgs, AutomaticRepliesSettings)>();
            account.GetAutomaticRepliesSettingsAsync(CancellationToken.None, (e, s) => got.TrySetResult((e, s)));
            Assert.True(got.Task.Wait(20000));
            var (result, settings) = got.Task.Result;
            Assert.Equal(CompletionStatus.RanToCompletion, result.CompletionStatus);
            Assert.Equal((true, "Away", "<p>Back in January</p>", true, AutomaticRepliesExternalAudience.ContactListOnly),
                (settings.Enabled, settings.Subject, settings.Message, settings.ReplyOnlyIfSentToMe, settings.ExternalAudience));
            // Both ends are converted back to UTC before comparing. The instants must match
            // exactly, 14 days apart, and the ! asserts that both values were returned.
            Assert.Equal((from, from.AddDays(14)), (settings.From!.Value.ToUniversalTime(), settings.To!.Value.ToUniversalTime()));
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
