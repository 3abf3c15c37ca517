using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Protocols;
using RenriVel.Protocols.Pop3;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// Account properties: the POP3 account's options page, as the accounts dialog gets it (OptionsControlFactory),
// keeps what is edited in it when the dialog closes with OK, and nothing with Cancel.
public class AccountOptionsTests
{
    [Fact]
    public void ThePop3PageEditsTheServerAndKeepsItOnOk()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-options-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var configuration = new Pop3AccountConfiguration("Home", "bob", "secret", true, true, 0, "127.0.0.1", 110, TlsType.NoTls,
                CredentialsModelTypes.UseAccountDefaults, leaveMessagesOnServer: true, deleteMessageInDays: 0, removeWhenDeleted: false, new NotificationSettingCollection());
            using var account = new Pop3Account(dataStore, null!, configuration, new DummyInteractionController());

            TextBox Field(Control page, string name) => (TextBox)page.Controls.Find(name, true).Single();
            using (var page = OptionsControlFactory.GetOptionsControl(account, false))
            {
                Assert.Equal("127.0.0.1", Field(page, "text_Host").Text);
                Field(page, "text_Host").Text = "pop.renrivel.test";
                Field(page, "text_Port").Text = "1110";
                Assert.True(page.ValidateInput());
                page.Close(DialogResult.Cancel);
            }
            Assert.Equal("127.0.0.1", configuration.Host);

            using (var page = OptionsControlFactory.GetOptionsControl(account, false))
            {
                Field(page, "text_Host").Text = "pop.renrivel.test";
                Field(page, "text_Port").Text = "1110";
                Assert.True(page.Modified);
                page.Apply(); // the accounts dialog's Apply
                Assert.False(page.Modified);
                page.Close(DialogResult.OK);
            }
            Assert.Equal(("pop.renrivel.test", 1110), (configuration.Host, configuration.Port));
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    // A mail account's page holds one tab a sub-account: the tab chosen later shows its page over the whole tab.
    [Fact]
    public void ASubAccountTabShownLaterLaysOutItsPage()
    {
        // The controls read the screen's scale, as at the program's start.
        _ = Screen.PrimaryScreen;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        RenriVel.UI.DisplaySettingsManager.Initialize();
        using var form = new Form { ClientSize = new System.Drawing.Size(500, 400) };
        var switcher = new ControlPanelTabSwitcher { Dock = DockStyle.Fill };
        form.Controls.Add(switcher);
        var panels = new[] { "IMAP", "SMTP" }.Select(name => new SwitchPanel { Text = name }).ToArray();
        foreach (var panel in panels)
        {
            panel.Controls.Add(new Panel { Dock = DockStyle.Fill });
            switcher.AddPanel(panel);
        }
        form.Show();
        switcher.ActivatePanel(panels[1]);
        Assert.Equal(panels[1].ClientSize, panels[1].Controls[0].Size);
    }
}
