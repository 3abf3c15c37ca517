/*
 * Runs a RalroVanAccount against an in-process RalroVanServer seeded with name and address pairs.
 * Each test opens a DataStore in a new temporary directory and points the configuration's
 * ServerUrl at the server root and ServerSentEventsUrl at its "events" path. It calls GoOnline
 * before any request. The account's asynchronous calls answer through callbacks; the tests bridge
 * these into TaskCompletionSource tasks and wait with a timeout, so a stalled account fails the
 * test instead of hanging it. Stores are disposed before their directories are deleted.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols;
using RenriVel.Protocols.RalroVan;
using RenriVel.Schedule.Event;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Data;
using RenriVel.VObject;
using Xunit;
using Folder = RenriVel.Storage.Application.Folder;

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
            // A using declaration inside the try block is disposed when the try block ends, so the
            // account and store are closed before the finally block deletes the directory.
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            // The factory is static; ??= sets it only if no earlier test in the process already
            // has, and later tests then share that factory.
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new RalroVanAccountConfiguration("Office", new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("anna"), true), true, 0)
            {
                ServerUrl = server.Root.AbsoluteUri,
                ServerSentEventsUrl = new Uri(server.Root, "events").AbsoluteUri,
            };
            using var account = new RalroVanAccount(dataStore, null!, null!, configuration, new DummyInteractionController());
            account.GoOnline();

            // Turns the callback of LookupAddressesAsync into a result. The error argument is
            // ignored, TrySetResult tolerates a repeated callback, and the assert fails the test
            // if no answer arrives within 20 seconds.
            AddressLookup[] Lookup(string text)
            {
                var done = new TaskCompletionSource<AddressLookup[]>();
                account.LookupAddressesAsync(AddressType.EmailAddress, text, CancellationToken.None, (e, found) => done.TrySetResult(found));
                Assert.True(done.Task.Wait(20000));
                return done.Task.Result;
            }

            // Asking for access is what makes the owner a suggestion. The lookup then finds
            // exactly one entry, whose address is the mailto: URI form and which the user may
            // remove.
            Assert.True(account.RequectCalendarAccess(new Mail.MailAddress("rene@example.org"), CancellationToken.None).Result);
            var rene = Assert.Single(Lookup("rene"));
            Assert.Equal(("Rene Roe", "mailto:rene@example.org", true), (rene.DisplayName, rene.Addresses.Single().OriginalString, rene.CanRemove));

            // After the removal the lookup still finds one entry for "rene", now not removable:
            // the directory entry rather than the forgotten suggestion.
            account.RemoveAddressAsync(rene, CancellationToken.None).Wait(20000);
            Assert.False(Assert.Single(Lookup("rene")).CanRemove);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    // The user's calendar comes in; an event made in it goes up, and another copy of the account (a new profile) gets
    // it back from the server.
    [Fact]
    public void ACalendarComesInAndAnEventMadeInItComesBackFromTheServer()
    {
        using var server = new RalroVanServer.RalroVanServer(new[] { ("Anna Gray", "anna@example.org") });
        // Every profile created by SyncedCalendar is recorded here, so the finally block disposes
        // and deletes each one even if an assertion fails between them.
        var stores = new List<(string Location, DataStore Store)>();
        // Builds a new profile and account, runs a full synchronization with a 30-second limit,
        // and checks that the server reported exactly one user address. It returns the single
        // "Calendar" subfolder of the event home set. The account goes out through the parameter,
        // and the caller disposes it.
        Folder SyncedCalendar(out RalroVanAccount account)
        {
            var location = Path.Combine(Path.GetTempPath(), "renrivel-rv-" + Guid.NewGuid().ToString("N"));
            stores.Add((location, new DataStore(location, DataStoreOptions.None)));
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new RalroVanAccountConfiguration("Office", new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("anna"), true), true, 0)
            {
                ServerUrl = server.Root.AbsoluteUri,
                ServerSentEventsUrl = new Uri(server.Root, "events").AbsoluteUri,
            };
            // The reporting controller keeps error reports instead of throwing, so an error on the
            // account's queue thread does not end that thread and block later requests.
            account = new RalroVanAccount(stores.Last().Store, null!, null!, configuration, new ReportingInteractionController());
            account.GoOnline();
            Assert.True(account.SynchronizeAsync(true).Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal("anna@example.org", account.RalroVanAccountConfiguration.UserAddressSet.Single());
            return Assert.Single(account.GetHomeSet(RenriVel.Storage.Application.FolderType.Event).Single().Subfolders, f => f.DisplayName == "Calendar");
        }

        try
        {
            Folder calendar = SyncedCalendar(out var first);
            var ics = new Calendar(new StringReader("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:rv1@example.org\r\nSUMMARY:Planning\r\n" +
                                                    "DTSTART:20270310T090000Z\r\nDTEND:20270310T100000Z\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
            calendar.EventItems.Add(new EventItem(new EventComposer(ics, ics.Components.Find<RenriVel.VObject.CalendarComponents.Event>(), null)));
            // Polls for at most 300 × 100 ms = 30 s until the stored event has a UniqueId, the
            // sign that the upload finished. Nothing is asserted here; a timeout shows up later as
            // the second profile finding no event.
            for (int i = 0; i < 300 && calendar.EventItems.Single().DataObject.UniqueId == null; i++)
                Thread.Sleep(100);
            // The first account is closed before the second profile synchronizes; its store stays
            // open until the finally block.
            first.Dispose();

            var again = Assert.Single(SyncedCalendar(out var second).EventItems);
            // The expected DateTimes have an unspecified kind. DateTime equality ignores Kind, so
            // 2027-03-10 09:00 matches the UTC start of the event from DTSTART 20270310T090000Z.
            using (second)
                Assert.Equal(("Planning", "rv1@example.org", new DateTime(2027, 3, 10, 9, 0, 0), new DateTime(2027, 3, 10, 10, 0, 0)), (again.Summary, again.ComponentUid, again.StartUtc, again.EndUtc));
        }
        finally
        {
            foreach (var (location, store) in stores)
            {
                // The store is disposed first so it no longer holds files in the directory being
                // deleted.
                store.Dispose();
                Directory.Delete(location, true);
            }
        }
    }

    // A server rule set on the account goes to the server and comes back from its rules; renamed, it is saved over the
    // same rule (found by its original name).
    [Fact]
    public void ARuleSetGoesToTheServerAndComesBack()
    {
        using var server = new RalroVanServer.RalroVanServer(new[] { ("Anna Gray", "anna@example.org") });
        var location = Path.Combine(Path.GetTempPath(), "renrivel-rv-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new RalroVanAccountConfiguration("Office", new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("anna"), true), true, 0)
            {
                ServerUrl = server.Root.AbsoluteUri,
                ServerSentEventsUrl = new Uri(server.Root, "events").AbsoluteUri,
            };
            using var account = new RalroVanAccount(dataStore, null!, null!, configuration, new DummyInteractionController());
            account.GoOnline();

            var rule = new RalroVanRule(new Protocols.RalroVan.Mail.Objects.Rule { Name = "Lists", Active = true }, account);
            // SetRule returns a status object rather than a task; the first call creates "Lists"
            // on the server.
            Assert.Equal(CompletionStatus.RanToCompletion, account.SetRule(rule, CancellationToken.None).CompletionStatus);
            // The rule object keeps the name it was saved under, so the second SetRule can find
            // and overwrite the same rule. Assert.Single later shows that no second rule was
            // added.
            rule.Name = "Mailing lists";
            Assert.Equal(CompletionStatus.RanToCompletion, account.SetRule(rule, CancellationToken.None).CompletionStatus);

            // GetRulesAsync answers through a callback; the error argument is ignored and the wait
            // is capped at 20 seconds.
            var done = new TaskCompletionSource<IEnumerable<Accounts.Rules.IRule>>();
            account.GetRulesAsync((e, rules) => done.TrySetResult(rules), CancellationToken.None);
            Assert.True(done.Task.Wait(20000));
            var back = Assert.Single(done.Task.Result);
            Assert.Equal(("Mailing lists", true), (back.Name, back.Active));
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
