/*
 * Checks that the global favourites list the accounts' mail. Each test builds a desktop account
 * manager over a temporary data store and sets it as Program.AccountManager through reflection. It
 * adds messages to the fallback account's inbox, opens views on the favourites, then clears the
 * static and disposes the manager and settings. The first test checks that Inbox and Unread each
 * hold the one new message. The second checks that asking for pinned items at the end or top keeps
 * the date order.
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
using RenriVel.Storage.Views;
using RenriVel.UI.Mail;
using Xunit;

namespace RenriVel.Tests;

// The mail view's favourites "Inbox" and "Unread" are search folders over the inboxes (all mail) of every
// account; each account has its own storage, so their lists come from the aggregated view of the accounts.
public class FavouriteFoldersTests
{
    [Fact]
    public void FavouriteInboxAndUnreadListTheAccountsMessages()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-favourites-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
            programAccountManager.SetValue(null, manager);
            var inbox = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Inbox, false)!;
            // The message is added without being marked read, so the Unread favourite must list it
            // too.
            inbox.MailItems.Add(new MailItem(new MailParser(Encoding.ASCII.GetBytes(
                "From: rene@example.org\r\nTo: anna@example.com\r\nSubject: Invoice\r\nMessage-ID: <f1@example.org>\r\n\r\nBody\r\n"))));

            foreach (var type in new[] { SpecialFolderType.Inbox, SpecialFolderType.Unread })
            {
                // Each view is disposed at the end of its loop pass; DiscardingUIDispatcher is
                // passed for the UI dispatcher.
                using var view = manager.GlobalFolders![type].CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.Default);
                Assert.Equal(1, view.Count);
            }
            programAccountManager.SetValue(null, null);
            manager.Dispose();
            settings.Dispose();
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    // The lists ask their views to keep pinned mail together (at the top or the end); the favourite Inbox's view joins
    // each account's folder views, which then sort by the pinned flag first as the joining comparer does.
    [Fact]
    public void FavouriteInboxWithPinnedItemsPlacedKeepsTheDateOrder()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-favourites-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
            programAccountManager.SetValue(null, manager);
            var inbox = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Inbox, false)!;
            // "new" and "twin" share 1 March 2021, and "old" is a year earlier, so a newest-first
            // order must end with "old".
            foreach (var (id, date) in new[] { ("new", "01 Mar 2021"), ("old", "01 Feb 2020"), ("twin", "01 Mar 2021") })
                inbox.MailItems.Add(new MailItem(new MailParser(Encoding.ASCII.GetBytes(
                    $"From: rene@example.org\r\nTo: anna@example.com\r\nSubject: {id}\r\nDate: {date} 10:00:00 +0000\r\nMessage-ID: <{id}@example.org>\r\n\r\nBody\r\n"))));

            // None of the messages is pinned, so PinnedPosition End must leave the newest-first
            // date order unchanged.
            using (var view = manager.GlobalFolders![SpecialFolderType.Inbox].CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None,
                ViewModifiers.Default with { PinnedPosition = PinnedItemsPosition.End }, RenriVel.Storage.Mail.Query.MailSort.OriginationDate.ReverseDirection()))
                Assert.Equal("old", view.Select(m => m.Subject).Last());
            // The conversation view with pinned items at the top is expected to hold three entries
            // for the three messages.
            using (var view = manager.GlobalFolders![SpecialFolderType.Inbox].CreateConversationView(DiscardingUIDispatcher.Instance, CancellationToken.None,
                ViewModifiers.Default with { PinnedPosition = PinnedItemsPosition.Top }, RenriVel.Storage.Mail.Query.ConversationSort.OriginationDate.ReverseDirection()))
                Assert.Equal(3, view.Count);
            // Cleanup runs in the same order as in the first test: clear the static, then dispose
            // the manager, then the settings.
            programAccountManager.SetValue(null, null);
            manager.Dispose();
            settings.Dispose();
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
