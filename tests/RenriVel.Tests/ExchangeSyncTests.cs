using Microsoft.Exchange.WebServices.Data;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Protocols;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Exchange;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using Xunit;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Tests;

// Job X1: an Exchange account's folders come in from the mailbox the EWS stand-in keeps; a contact made in the
// program goes up into the mailbox's Contacts, and a change made there comes back on the next sync.
public class ExchangeSyncTests
{
    const string Server = "https://ews.example.org/EWS/Exchange.asmx";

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
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new ExchangeAccountConfiguration("Work", new CredentialsConfiguration(SecretType.Password, "anna@example.org", Sensitive.From("secret"), true), true, Server, 0)
                { ConfigurationUID = "ews-work", MailboxId = "anna@example.org" };
            using var account = new ExchangeAccount(dataStore, null!, null!, configuration, new DummyInteractionController());
            account.GoOnline();
            Folder root = account.GetHomeSet(RenriVel.Storage.Application.FolderType.Root).Single();

            Wait(done => ((IFolderSynchronizer)account.GetFolderSynchronizer(root)).SynchronizeSubfolders(root, SynchronizationPriority.ForegroundForced, done));
            Assert.Superset(new HashSet<string> { "Inbox", "Calendar", "Contacts", "Tasks" }, new HashSet<string>(root.Subfolders.Select(f => f.Name)));
            Folder contacts = root.Subfolders.Single(f => f.Name == "Contacts");
            // The mailbox's Contacts and Calendar are the account's special folders, where new items go.
            Assert.Equal(contacts.Path, account.GetSpecialFolder(RenriVel.Storage.Application.SpecialFolderType.DefaultContacts, false)?.Path);
            Assert.Equal("Calendar", account.GetSpecialFolder(RenriVel.Storage.Application.SpecialFolderType.DefaultCalendar, false)?.Name);

            var composer = new ContactComposer(ContactType.Contact, Gender.Unknown, DateTime.MinValue,
                new ContactName("", "Rene", "", "Novak", "", "Rene Novak", "", "", ""), "Novak, Rene", "", "", "",
                null, null, null, null, null, "", "", "", "", null, null, null, null, "", "", "", "", "", "", "",
                DateTime.MinValue, "", "", DateTime.MinValue, DateTime.MinValue, "", "", "", "", "", "", "", ContactClass.None);
            var item = new ContactItem(composer);
            contacts.ContactItems.Add(item);

            // The server as another client sees it.
            var service = new ExchangeService(ExchangeVersion.Exchange2013) { Url = new Uri(Server), Credentials = new WebCredentials("anna@example.org", "secret") };
            Microsoft.Exchange.WebServices.Data.Contact? onServer = null;
            for (int i = 0; i < 300 && onServer == null; i++, Thread.Sleep(100))
                onServer = service.FindItems(new FolderId(WellKnownFolderName.Contacts), new ItemView(10)).OfType<Microsoft.Exchange.WebServices.Data.Contact>().FirstOrDefault();
            Assert.NotNull(onServer);
            Assert.Equal(("Rene", "Novak"), (onServer!.GivenName, onServer.Surname));

            onServer.Surname = "Novak-Gray";
            onServer.Update(ConflictResolutionMode.AutoResolve);
            Assert.True(contacts.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal("Novak-Gray", Assert.Single(contacts.ContactItems).Name.LastName);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
