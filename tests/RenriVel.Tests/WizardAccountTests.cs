using System.Reflection;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.UI.Forms;
using Xunit;

namespace RenriVel.Tests;

// Job W1: the first-run wizard sets up a POP3 + SMTP account by hand from its identity and server pages.
public class WizardAccountTests
{
    static void Type(wizardInitial wizard, string field, string text) =>
        ((System.Windows.Forms.Control)typeof(wizardInitial).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(wizard)!).Text = text;

    [Fact]
    public void ServerPagesMakeAMailAccountWithItsPop3AndSmtpServers()
    {
        // The controls read the screen's scale, as at the program's start (once Windows Forms has its display).
        _ = System.Windows.Forms.Screen.PrimaryScreen;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        RenriVel.UI.DisplaySettingsManager.Initialize();
        using var wizard = new wizardInitial(wizardInitial.WizardType.NewAccount);
        Type(wizard, "text_Identity_Email", "bob@renrivel.test");
        Type(wizard, "text_AccountDetails_UserName", "Bob");
        Type(wizard, "text_Incoming_Server", "pop.renrivel.test:110");
        Type(wizard, "text_Incoming_UserName", "bob");
        Type(wizard, "text_Incoming_Password", "secret");
        Type(wizard, "text_Outgoing_OutgoingServer", "smtp.renrivel.test:25");
        Type(wizard, "text_Outgoing_OutgoingUserName", "bob");
        Type(wizard, "text_Outgoing_Password", "secret");
        ((RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton)typeof(wizardInitial).GetField("radio_Incoming_POP3", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(wizard)!).Checked = true;

        var mail = Assert.IsType<MailAccountConfiguration>(typeof(wizardInitial)
            .GetMethod("CreateMailAccountConfiguration", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(wizard, null));

        Assert.Equal(("bob@renrivel.test", "Bob"), (mail.EmailAddress.Address, mail.EmailAddress.Name));
        var pop3 = Assert.Single(mail.AccountConfigurations.OfType<Pop3AccountConfiguration>());
        var smtp = Assert.Single(mail.AccountConfigurations.OfType<SmtpAccountConfiguration>());
        Assert.Equal(("pop.renrivel.test", 110, TlsType.UseTlsIfAvailable), (pop3.Host, pop3.Port, pop3.SSL));
        // Port 25 takes STARTTLS when offered; implicit TLS is for the SMTPS port only.
        Assert.Equal(("smtp.renrivel.test", 25, TlsType.UseTlsIfAvailable), (smtp.Host, smtp.Port, smtp.SSL));
        Assert.Equal(("bob", "secret"), (smtp.Credentials.Username, smtp.Credentials.RevealPassword()));
        Assert.All(new IBindableAccountConfiguration[] { pop3, smtp }, c => Assert.Equal(mail.ConfigurationUID, c.BindingConfigurationUID));
    }
}
