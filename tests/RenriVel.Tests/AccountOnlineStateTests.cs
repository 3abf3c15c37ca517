/*
 * Drives accounts built on AccountBase with an Exchange configuration through going online and
 * offline while work runs on their synchronization queue. In the first test, GoOnlineInt queues a
 * command that reads IsOnline after 200 ms and then throws, and Dispose, run on another thread,
 * must still finish. In the second test, work started through RunIfOnline blocks until
 * GoOfflineIntEarly sets Cancelled, and GoOffline must end both. Every wait is timed, so a
 * deadlock fails an assertion instead of hanging the run.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Exchange;
using Xunit;

namespace RenriVel.Tests;

// An account whose connect fails part way (its work already queued) is disposed while its queue runs.
public class AccountOnlineStateTests
{
    sealed class FailingAccount(IAccountConfiguration configuration) : AccountBase(null!, configuration, new RenriVel.Protocols.DummyInteractionController())
    {
        public override AccountType AccountType => AccountType.Mail;

        protected override void GoOnlineInt()
        {
            // The command is queued before the throw, so it is still pending or running when
            // GoOnline fails and Dispose begins.
            Queue!.AddCommand(new AskOnline(this));
            throw new InvalidOperationException("The server refused the connection.");
        }

        protected override void GoOfflineInt(OfflineReason reason) { }

        sealed class AskOnline(FailingAccount account) : Command
        {
            public override void Execute(WorkerStatus status)
            {
                Thread.Sleep(200);
                _ = account.IsOnline;
            }
        }
    }

    [Fact]
    public void AnAccountWhoseGoOnlineThrewIsDisposedWithoutWaitingForItself()
    {
        // The queue factory is static; "??=" keeps one that another test has already set.
        SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
        var account = new FailingAccount(new ExchangeAccountConfiguration("Work",
            new CredentialsConfiguration(SecretType.Password, "anna@example.org", Sensitive.From("secret"), true), true, "https://ews.example.org/", 0) { ConfigurationUID = "failing" });

        Assert.Throws<InvalidOperationException>(account.GoOnline);
        // Dispose runs on a pool thread with a ten-second limit, so an account waiting on its own
        // queue shows up as a false result.
        Assert.True(Task.Run(account.Dispose).Wait(TimeSpan.FromSeconds(10)));
        Assert.False(account.IsOnline);
    }
    // A sync running in place on the queue's thread (through RunIfOnline) ends only when the account going offline cancels it.
    sealed class SyncingAccount(IAccountConfiguration configuration) : AccountBase(null!, configuration, new RenriVel.Protocols.DummyInteractionController())
    {
        public readonly ManualResetEventSlim Cancelled = new();
        public override AccountType AccountType => AccountType.Mail;
        protected override void GoOnlineInt() { }
        protected override void GoOfflineIntEarly(OfflineReason reason) => Cancelled.Set();
        protected override void GoOfflineInt(OfflineReason reason) { }
    }

    [Fact]
    public void GoingOfflineCancelsASyncThatRunsThroughRunIfOnline()
    {
        SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
        var account = new SyncingAccount(new ExchangeAccountConfiguration("Work",
            new CredentialsConfiguration(SecretType.Password, "anna@example.org", Sensitive.From("secret"), true), true, "https://ews.example.org/", 0) { ConfigurationUID = "syncing" });
        account.GoOnline();
        var running = new ManualResetEventSlim();
        // The running signal makes sure the work has begun before GoOffline is called. The
        // 30-second wait bounds it if Cancelled is never set.
        var sync = Task.Run(() => account.RunIfOnline(() => { running.Set(); account.Cancelled.Wait(TimeSpan.FromSeconds(30)); }, null));
        running.Wait();

        Assert.True(Task.Run(() => account.GoOffline(OfflineReason.User)).Wait(TimeSpan.FromSeconds(10)));
        Assert.True(sync.Wait(TimeSpan.FromSeconds(10)));
    }
}
