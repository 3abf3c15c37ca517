/*
 * Builds a real DesktopAccountManager on a temp store and installs it as Program.AccountManager
 * through reflection. It puts one parsed message into the local inbox and wires a
 * MailFilterManager whose RuleManager is built on that store. Raising OnReceivedMessages on the
 * account manager must lead the filters to raise FilteredReceivedMessages carrying that message.
 * The finally block clears the static property and deletes the store.
 */
using System.Text;
using RenriVel.Accounts;
using RenriVel.Filters;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Security;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.UI.Mail;
using Xunit;

namespace RenriVel.Tests;

// Job M20: new mail is announced: a received message that no rule changes goes on from the mail filters to the
// new-mail notification handler (the filters' default result, "only saved", is the one they announce).
public class NewMailNotificationTests
{
    [Fact]
    public void ReceivedMessageNoRuleChangesIsPassedOnToBeAnnounced()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-newmail-" + Guid.NewGuid().ToString("N"));
        // Program.AccountManager is set through reflection, with null as the target because it is
        // static; it is reset in finally so later tests don't see this disposed manager.
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            var local = manager.FallbackMailAccount;
            // The null-forgiving operator is there because GetSpecialFolder can return null.
            var inbox = local.GetSpecialFolder(SpecialFolderType.Inbox, false)!;
            // A minimal message with CRLF line ends; the blank line separates the headers from the
            // body.
            inbox.MailItems.Add(new MailItem(new MailParser(Encoding.ASCII.GetBytes(
                "From: bob@example.org\r\nTo: anna@example.com\r\nSubject: Lunch\r\nMessage-ID: <n1@example.org>\r\n\r\nAt noon?\r\n"))));

            using var filters = new MailFilterManager(manager, new RenriVel.Filters.UserRules.RuleManager(dataStore, manager), null, settings, _ => { }, new DummyInteractionController());
            var announced = new List<MailItemWithNotificationData>();
            // Collects every item the filters pass on for announcement.
            filters.FilteredReceivedMessages += (sender, e) => announced.AddRange(e.Items);

            // The whole inbox, here the single added message, is passed as newly received for the
            // local account.
            manager.OnReceivedMessages(local, new ItemEventArgs<MailItem>(inbox.MailItems.ToList()));

            Assert.Equal("Lunch", Assert.Single(announced).MailItem.Subject);
        }
        finally
        {
            // Clears the static manager even when an assertion failed.
            programAccountManager.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }
}
