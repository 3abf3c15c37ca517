/*
 * Drives the wizard form without showing it. Its private text boxes and radio button are fetched
 * by reflection and filled in, then private page handlers and the configuration builder are
 * invoked the same way. The first test reads the built mail configuration and its POP3 and SMTP
 * children, then passes it to the finish page to check the service labels. The second runs the
 * Exchange page's close-from-next handler. Member names are looked up as strings, so renaming a
 * wizard field or method breaks these tests at run time, not at compile time.
 */
using System.Reflection;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.UI.Forms;
using Xunit;

namespace RenriVel.Tests;

// Job W1: the first-run wizard sets up a POP3 + SMTP account by hand from its identity and server pages.
public class WizardAccountTests
{
    /// <summary>
    /// GetField returns null for an unknown name, so a misspelled field fails here with a
    /// NullReferenceException rather than at compile time.
    /// </summary>
    static void Type(wizardInitial wizard, string field, string text) =>
        ((System.Windows.Forms.Control)typeof(wizardInitial).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(wizard)!).Text = text;

    static wizardInitial NewWizard()
    {
        // The controls read the screen's scale, as at the program's start (once Windows Forms has its display).
        _ = System.Windows.Forms.Screen.PrimaryScreen;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        RenriVel.UI.DisplaySettingsManager.Initialize();
        return new wizardInitial(wizardInitial.WizardType.NewAccount);
    }

    [Fact]
    public void ServerPagesMakeAMailAccountWithItsPop3AndSmtpServers()
    {
        using var wizard = NewWizard();
        Type(wizard, "text_Identity_Email", "bob@renrivel.test");
        Type(wizard, "text_AccountDetails_UserName", "Bob");
        // Host and port are typed into one box; the assertions expect them split into a host and
        // port 110.
        Type(wizard, "text_Incoming_Server", "pop.renrivel.test:110");
        Type(wizard, "text_Incoming_UserName", "bob");
        Type(wizard, "text_Incoming_Password", "secret");
        Type(wizard, "text_Outgoing_OutgoingServer", "smtp.renrivel.test:25");
        Type(wizard, "text_Outgoing_OutgoingUserName", "bob");
        Type(wizard, "text_Outgoing_Password", "secret");
        ((RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton)typeof(wizardInitial).GetField("radio_Incoming_POP3", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(wizard)!).Checked = true;

        // Invoke takes null for a method without parameters and wraps any exception thrown inside
        // in a TargetInvocationException.
        var mail = Assert.IsType<MailAccountConfiguration>(typeof(wizardInitial)
            .GetMethod("CreateMailAccountConfiguration", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(wizard, null));

        Assert.Equal(("bob@renrivel.test", "Bob"), (mail.EmailAddress.Address, mail.EmailAddress.Name));
        var pop3 = Assert.Single(mail.AccountConfigurations.OfType<Pop3AccountConfiguration>());
        var smtp = Assert.Single(mail.AccountConfigurations.OfType<SmtpAccountConfiguration>());
        // The POP3 server on its plain port is expected to get UseTlsIfAvailable, the same as SMTP
        // on port 25.
        Assert.Equal(("pop.renrivel.test", 110, TlsType.UseTlsIfAvailable), (pop3.Host, pop3.Port, pop3.SSL));
        // Port 25 takes STARTTLS when offered; implicit TLS is for the SMTPS port only.
        Assert.Equal(("smtp.renrivel.test", 25, TlsType.UseTlsIfAvailable), (smtp.Host, smtp.Port, smtp.SSL));
        Assert.Equal(("bob", "secret"), (smtp.Credentials.Username, smtp.Credentials.RevealPassword()));
        // Each server's binding UID must equal the mail account's own ConfigurationUID, which ties
        // both servers to that account.
        Assert.All(new IBindableAccountConfiguration[] { pop3, smtp }, c => Assert.Equal(mail.ConfigurationUID, c.BindingConfigurationUID));

        // The finish page names the account's services.
        typeof(wizardInitial).GetField("accountConfiguration", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(wizard, mail);
        typeof(wizardInitial).GetMethod("finishWizardPage_ShowFromNext", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(wizard, new object[] { wizard, EventArgs.Empty });
        var services = (System.Windows.Forms.Control)typeof(wizardInitial).GetField("flowLayoutPanel_Services", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(wizard)!;
        // Expected order: a header label, then POP3, then SMTP, each as its protocol name followed
        // by "(Mail)".
        Assert.Equal(new[] { "Services of this account:", pop3.ProtocolName + " (Mail)", smtp.ProtocolName + " (Mail)" },
            services.Controls.Cast<System.Windows.Forms.Control>().Select(c => c.Text));
    }

    // Job W2: the Exchange page binds its server in a mail account, whose identity the Exchange account sends as
    // (a bare Exchange account failed its first folder list on the missing binding account).
    [Fact]
    public void ExchangePageBindsItsServerInAMailAccount()
    {
        // A full EWS endpoint URL is typed in and expected back unchanged as the Exchange server.
        const string Server = "https://exchange.renrivel.test/EWS/Exchange.asmx";
        using var wizard = NewWizard();
        Type(wizard, "text_Exchange_Email", "alice@renrivel.test");
        Type(wizard, "text_Exchange_Username", "alice");
        Type(wizard, "text_Exchange_Password", "secret");
        Type(wizard, "text_Exchange_Server", Server);
        // Cancel on these page arguments stays false only if the handler accepts the page's
        // inputs.
        var next = new RenriVel.UI.Wizard.PageEventArgs(null);
        typeof(wizardInitial).GetMethod("exchangeWizardPage_CloseFromNext", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(wizard, new object[] { wizard, next });

        Assert.False(next.Cancel);
        var mail = Assert.IsType<MailAccountConfiguration>(typeof(wizardInitial).GetField("accountConfiguration", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(wizard));
        var exchange = Assert.Single(mail.AccountConfigurations.OfType<ExchangeAccountConfiguration>());
        // The Exchange configuration's binding UID must match the enclosing mail account's
        // ConfigurationUID.
        Assert.Equal(("alice@renrivel.test", Server, mail.ConfigurationUID), (mail.EmailAddress.Address, exchange.Server, exchange.BindingConfigurationUID));
        Assert.Equal(("alice", "secret"), (exchange.Credentials.Username, exchange.Credentials.RevealPassword()));
    }
}
