/*
 * Fills the fallback mail account's inbox in a fresh temporary data store with two messages, turns
 * the word "zebra" into a mail query condition, and asks the manager's global Inbox (not the
 * account's own folder) for a filtered view provider. A mail view built from that provider must
 * hold only the matching message. For the length of the test, the desktop account manager is
 * published through the static Program.AccountManager. The finally block clears it and deletes the
 * store's directory.
 */
using System.Text;
using System.Threading;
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
using RenriVel.Storage.Views;
using RenriVel.UI.Mail;
using Xunit;

namespace RenriVel.Tests;

// The search box in a favourite (Favorites › Inbox) lists the favourite's matching messages of the accounts' folders.
public class FavouriteSearchTests
{
    [Fact]
    public void SearchedFavouriteInboxListsOnlyItsMatchingMessages()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-favsearch-" + Guid.NewGuid().ToString("N"));
        // Fetched before the try so that the finally block can set the process-wide static back to
        // null even when an assertion fails.
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            var inbox = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Inbox, false)!;
            // Only the first subject contains the search word, and each message gets its own
            // Message-ID.
            foreach (var (id, subject) in new[] { ("z1", "Zebra news"), ("z2", "Quarterly report") })
                inbox.MailItems.Add(new MailItem(new MailParser(Encoding.ASCII.GetBytes(
                    $"From: bob@example.org\r\nTo: anna@example.com\r\nSubject: {subject}\r\nMessage-ID: <{id}@example.org>\r\n\r\nBody\r\n"))));

            // The converter's culture source is a static, so it stays set for any later test in
            // the process.
            QueryTextConverter.CultureSource = RenriVel.Utils.CurrentCultureSource.Instance;
            var condition = QueryTextConverter.StringToQuery("zebra", ItemType.Mail, "subject,from,body")!.Condition;
            var found = Assert.IsAssignableFrom<IFilterableViewProvider>(manager.GlobalFolders![SpecialFolderType.Inbox]).CreateFilteredViewProvider(condition);

            // Assert.Single fails on an empty view as well as on one that also lets "Quarterly
            // report" through.
            using var view = found.CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.Default);
            Assert.Equal("Zebra news", Assert.Single(view).Subject);
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }
}
