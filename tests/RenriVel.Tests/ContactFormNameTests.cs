/*
 * Builds a profile in a temporary folder and installs its account manager and settings into
 * Program's static properties through reflection. It then saves a contact through the contact
 * form, opened from a mail address. The saved contact must carry the name split into first and
 * last names beside the display name. The statics are cleared and the services disposed before the
 * folder is removed.
 */
using System.Reflection;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Security;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using Xunit;

namespace RenriVel.Tests;

// The contact form's Name field gives a new contact its first and last names as well: ActiveSync carries a contact's
// name only in them, so a contact made in the form went up to the server without a name.
public class ContactFormNameTests
{
    [Fact]
    public void ATypedNameIsSplitIntoFirstAndLastName()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-contactform-" + Guid.NewGuid().ToString("N"));
        try
        {
            // "using var" disposes the store when the try block ends, so it is closed before the
            // finally block deletes the folder.
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            // Program's AccountManager and Settings are set through reflection here and put back
            // to null after the check.
            var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
            var programSettings = typeof(Program).GetProperty(nameof(Program.Settings))!;
            programAccountManager.SetValue(null, manager);
            programSettings.SetValue(null, settings);
            RenriVel.Common.UI.DisplaySettingsManager.Initialize();
            RenriVel.UI.DisplaySettingsManager.Initialize();
            var contacts = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultContacts, true)!;
            using (var form = formContact.ShowContactFromMailAddress(new MailAddress("Carol Tester", "carol@example.org"), contacts))
                Assert.True((bool)typeof(formContact).GetMethod("SaveContact", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, null));

            var name = contacts.ContactItems.Single().Name;
            // The one address display name "Carol Tester" must come back as first name Carol and
            // last name Tester, and the display name must be unchanged.
            Assert.Equal(("Carol", "Tester", "Carol Tester"), (name.FirstName, name.LastName, name.DisplayName));
            programAccountManager.SetValue(null, null);
            programSettings.SetValue(null, null);
            manager.Dispose();
            settings.Dispose();
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
