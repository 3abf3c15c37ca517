/*
 * Builds a Google settings account on a temporary DataStore, gets its page from
 * OptionsControlFactory, and checks that the page starts unmodified. ApplyChanges with another
 * configuration marks the page modified. Closing it with OK must then copy the login, password and
 * credentials model into the account's own configuration object.
 */
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Protocols;
using RenriVel.Protocols.Gdata;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// The accounts dialog's page of a Google settings account (and of a contacts account) (OptionsControlFactory hands out GdataOptionsControl):
// OK writes the login the user chose into the account's configuration; an unchanged page writes nothing.
public class AccountOptionsPageTests
{
    [Fact]
    public void GoogleSettingsPageWritesTheChosenLoginIntoTheAccount()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-gdata-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var configuration = new GdataSettingsAccountConfiguration("Google", "old@example.org", true, 0)
                { AccountCredentialsModel = CredentialsModelTypes.UseAccountDefaults };
            var account = new GdataSettingsAccount(dataStore, null!, configuration, new DummyInteractionController());
            using var page = Assert.IsType<GdataOptionsControl>(OptionsControlFactory.GetOptionsControl(account, false));
            Assert.False(page.Modified);

            // The given configuration's name is empty, and only its login fields are checked
            // afterwards.
            page.ApplyChanges(new GdataSettingsAccountConfiguration("", "new@example.org", true, 0)
                { Password = "secret", AccountCredentialsModel = CredentialsModelTypes.UseAccountDefaults });
            Assert.True(page.Modified);
            page.Close(DialogResult.OK);

            Assert.Equal("new@example.org", configuration.Username);
            Assert.Equal("secret", configuration.Password);
            Assert.True(configuration.PasswordIsSet);
            Assert.Equal(CredentialsModelTypes.UseAccountDefaults, configuration.AccountCredentialsModel);
        }
        finally
        {
            // The store was disposed when the try block ended, so its directory can be removed
            // here.
            Directory.Delete(location, true);
        }
    }
}
