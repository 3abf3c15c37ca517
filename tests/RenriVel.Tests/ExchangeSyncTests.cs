/*
 * Synchronizes an ExchangeAccount with a server that the test also reaches through the EWS managed
 * API's ExchangeService, acting as a second client. Each test makes a temporary data store and
 * makes sure a synchronization queue factory is set. It then configures an account, brings it
 * online and synchronizes the root's subfolders through Wait. Next it adds an item locally and
 * polls the server until it appears. Finally it changes the item there and synchronizes the folder
 * until the change shows locally. The contact test uses a standalone account; the event test binds
 * the account under a mail account, because events need the mail address.
 */
using Microsoft.Exchange.WebServices.Data;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Protocols;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Exchange;
using RenriVel.Schedule.Event;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.VObject;
using Xunit;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Tests;

// Job X1: an Exchange account's folders come in from the mailbox the EWS stand-in keeps; a contact made in the
// program goes up into the mailbox's Contacts, and a change made there comes back on the next sync.
// Job X2: an event made in the program goes up into the mailbox's Calendar, and a change made there comes back.
public class ExchangeSyncTests
{
    /// <summary>
    /// The account and ExchangeService both use this address, so they see the same mailbox.
    /// </summary>
    const string Server = "https://ews.example.org/EWS/Exchange.asmx";

    /// <summary>
    /// start gets a callback that stores the completion arguments and signals the event. If no
    /// callback arrives within 30 seconds the first assertion fails; otherwise the operation must
    /// have run to completion.
    /// </summary>
    static void Wait(Action<Action<CompletionEventArgs>> start)
    {
        var done = new ManualResetEventSlim();
        CompletionEventArgs? result = null;
        start(e => { result = e; done.Set(); });
        Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
        Assert.Equal(CompletionStatus.RanToCompletion, result!.CompletionStatus);
    }

    [Fact]
    public void FoldersComeInAndAContactGoesUpAndItsServerChangeComesBack()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-ews-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            // The factory is static and shared across tests, so one already set is kept.
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new ExchangeAccountConfiguration("Work", new CredentialsConfiguration(SecretType.Password, "anna@example.org", Sensitive.From("secret"), true), true, Server, 0)
                { ConfigurationUID = "ews-work", MailboxId = "anna@example.org" };
            using var account = new ExchangeAccount(dataStore, null!, null!, configuration, new DummyInteractionController());
            // The account is brought online before any folder synchronization is started.
            account.GoOnline();
            Folder root = account.GetHomeSet(RenriVel.Storage.Application.FolderType.Root).Single();

            Wait(done => ((IFolderSynchronizer)account.GetFolderSynchronizer(root)).SynchronizeSubfolders(root, SynchronizationPriority.ForegroundForced, done));
            // Superset allows the server to hold more folders, but these four must be present.
            Assert.Superset(new HashSet<string> { "Inbox", "Calendar", "Contacts", "Tasks" }, new HashSet<string>(root.Subfolders.Select(f => f.Name)));
            Folder contacts = root.Subfolders.Single(f => f.Name == "Contacts");
            // The mailbox's Contacts and Calendar are the account's special folders, where new items go.
            Assert.Equal(contacts.Path, account.GetSpecialFolder(RenriVel.Storage.Application.SpecialFolderType.DefaultContacts, false)?.Path);
            Assert.Equal("Calendar", account.GetSpecialFolder(RenriVel.Storage.Application.SpecialFolderType.DefaultCalendar, false)?.Name);

            // Only the name fields carry values; every other field is empty, null or
            // DateTime.MinValue.
            var composer = new ContactComposer(ContactType.Contact, Gender.Unknown, DateTime.MinValue,
                new ContactName("", "Rene", "", "Novak", "", "Rene Novak", "", "", ""), "Novak, Rene", "", "", "",
                null, null, null, null, null, "", "", "", "", null, null, null, null, "", "", "", "", "", "", "",
                DateTime.MinValue, "", "", DateTime.MinValue, DateTime.MinValue, "", "", "", "", "", "", "", ContactClass.None);
            var item = new ContactItem(composer);
            // The upload happens after Add returns, so the server side is polled below.
            contacts.ContactItems.Add(item);

            // The server as another client sees it.
            var service = new ExchangeService(ExchangeVersion.Exchange2013) { Url = new Uri(Server), Credentials = new WebCredentials("anna@example.org", "secret") };
            Microsoft.Exchange.WebServices.Data.Contact? onServer = null;
            // Polls at most 300 times with 100 ms pauses, about 30 seconds, stopping once a
            // contact is found.
            for (int i = 0; i < 300 && onServer == null; i++, Thread.Sleep(100))
                onServer = service.FindItems(new FolderId(WellKnownFolderName.Contacts), new ItemView(10)).OfType<Microsoft.Exchange.WebServices.Data.Contact>().FirstOrDefault();
            Assert.NotNull(onServer);
            Assert.Equal(("Rene", "Novak"), (onServer!.GivenName, onServer.Surname));

            onServer.Surname = "Novak-Gray";
            onServer.Update(ConflictResolutionMode.AutoResolve);
            // The Wait returns false if the sync takes longer than 30 seconds, failing the
            // assertion.
            Assert.True(contacts.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));
            // Single also checks that the sync replaced the local contact rather than adding a
            // second one.
            Assert.Equal("Novak-Gray", Assert.Single(contacts.ContactItems).Name.LastName);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    [Fact]
    public void AnEventGoesUpAndItsServerChangeComesBack()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-ews-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            // Same shared factory as in the contact test.
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new ExchangeAccountConfiguration("Work", new CredentialsConfiguration(SecretType.Password, "eva@example.org", Sensitive.From("secret"), true), true, Server, 0)
                { ConfigurationUID = "ews-events", MailboxId = "eva@example.org" };
            // Events are stored with the user's role in them, which needs the address of the mail account the Exchange account is bound to.
            var mailConfiguration = new MailAccountConfiguration("Work", "Eva Gray", "eva@example.org", AuthenticationSource.Stored, CredentialsConfiguration.FromUsername("eva@example.org"), true, true, 0);
            // Adding the Exchange configuration to the mail configuration makes BindingAccountBase
            // create the ExchangeAccount that is picked out below.
            mailConfiguration.AccountConfigurations.Add(configuration);
            using var mail = new BindingAccountBase(dataStore, dataStore, null!, mailConfiguration, new DummyInteractionController());
            var account = mail.Accounts.OfType<ExchangeAccount>().Single();
            account.GoOnline();
            Folder root = account.GetHomeSet(RenriVel.Storage.Application.FolderType.Root).Single();
            Wait(done => ((IFolderSynchronizer)account.GetFolderSynchronizer(root)).SynchronizeSubfolders(root, SynchronizationPriority.ForegroundForced, done));
            Folder calendar = root.Subfolders.Single(f => f.Name == "Calendar");

            // The times are in UTC and set in 2027.
            var ics = new Calendar(new StringReader("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:x2@example.org\r\nSUMMARY:Planning\r\n" +
                                                    "DTSTART:20270310T090000Z\r\nDTEND:20270310T100000Z\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
            calendar.EventItems.Add(new EventItem(new EventComposer(ics, ics.Components.Find<RenriVel.VObject.CalendarComponents.Event>(), null)));

            // The server as another client sees it.
            var service = new ExchangeService(ExchangeVersion.Exchange2013) { Url = new Uri(Server), Credentials = new WebCredentials("eva@example.org", "secret") };
            Appointment? onServer = null;
            for (int i = 0; i < 300 && onServer == null; i++, Thread.Sleep(100))
                onServer = service.FindItems(new FolderId(WellKnownFolderName.Calendar), new ItemView(10)).OfType<Appointment>().FirstOrDefault();
            // The null-conditional read makes a missing appointment fail as a mismatch rather than
            // a null reference.
            Assert.Equal("Planning", onServer?.Subject);

            onServer!.Subject = "Planning, moved";
            onServer.Update(ConflictResolutionMode.AutoResolve);
            // The calendar view lists the folder's tasks as well, and their refresh may come first: it must leave the event's change.
            Wait(done => calendar.TaskItems.Synchronize(SynchronizationPriority.ForegroundForced, done));
            // Re-synchronizes up to 30 times with 500 ms pauses while the summary is still the old
            // one; each pass must finish within 30 seconds.
            for (int i = 0; i < 30 && calendar.EventItems.Single().Summary == "Planning"; i++, Thread.Sleep(500))
                Assert.True(calendar.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));
            // Single also checks that the server change did not leave a duplicate event.
            Assert.Equal("Planning, moved", Assert.Single(calendar.EventItems).Summary);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
