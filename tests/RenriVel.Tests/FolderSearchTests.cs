/*
 * Puts two messages into the fallback inbox of a fresh temporary data store and converts "winter"
 * into a mail query condition. It then asks the inbox itself, as an IFilterableViewProvider, for a
 * filtered provider. The result must be a Folder whose mail items are just the matching message,
 * while the inbox keeps both. The account manager is set as Program.AccountManager for the run and
 * cleared, along with the data directory, in the finally block.
 */
using System.Text;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Security;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Mail;
using Xunit;

namespace RenriVel.Tests;

// Job M16: the search box narrows the selected folder to its matching messages, as the main window filters
// its view (the folder is the view's filterable provider, as the classification tabs and the filter use it).
public class FolderSearchTests
{
    [Fact]
    public void SearchedFolderListsOnlyItsMatchingMessages()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-search-" + Guid.NewGuid().ToString("N"));
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            var inbox = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Inbox, false)!;
            foreach (var (id, subject) in new[] { ("s1", "Winter sale"), ("s2", "Quarterly report") })
                inbox.MailItems.Add(new MailItem(new MailParser(Encoding.ASCII.GetBytes(
                    $"From: bob@example.org\r\nTo: anna@example.com\r\nSubject: {subject}\r\nMessage-ID: <{id}@example.org>\r\n\r\nBody\r\n"))));

            // The culture source is a static that stays set after this test returns.
            QueryTextConverter.CultureSource = RenriVel.Utils.CurrentCultureSource.Instance;
            var condition = QueryTextConverter.StringToQuery("winter", ItemType.Mail, "subject,from,body")!.Condition;
            // The inner assertion fails unless the inbox is filterable, and the outer one fails
            // unless the filtered provider is a Folder; each returns its argument cast to that
            // type.
            var found = Assert.IsAssignableFrom<Folder>(Assert.IsAssignableFrom<IFilterableViewProvider>(inbox).CreateFilteredViewProvider(condition));

            Assert.Equal("Winter sale", Assert.Single(found.MailItems).Subject);
            // Filtering yields a separate folder, so the inbox still counts both messages
            // afterwards.
            Assert.Equal(2, inbox.MailItems.Count());
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }
}
