/*
 * Parses one nested multipart message and checks its decoded envelope, the body chosen from a
 * multipart/alternative, and the base64 attachment reached by its part path. Two UI tests then
 * drive WinForms controls: the selection event of the list grid, and the message detail view. The
 * detail view needs the CEF runtime, the static services of Program and the mail CSS handler in
 * place before it can render a message and list its attachments.
 */
using System.Text;
using RenriVel.Mail;
using Xunit;

namespace RenriVel.Tests;

public class MailReadingTests
{
    /// <summary>
    /// A multipart/mixed holding a multipart/alternative of plain and HTML text, then a base64 PDF
    /// attachment; the sender name and the subject are RFC 2047 encoded words.
    /// </summary>
    const string Message =
        "From: =?UTF-8?Q?Ren=C3=A9?= <rene@example.org>\r\n" +
        "To: anna@example.com\r\n" +
        "Subject: =?UTF-8?B?UmVwb3J0IMOcYmVyc2ljaHQ=?=\r\n" +
        "Date: Sun, 13 Dec 2026 09:15:00 +0100\r\n" +
        "Message-ID: <m1@example.org>\r\n" +
        "MIME-Version: 1.0\r\n" +
        "Content-Type: multipart/mixed; boundary=\"outer\"\r\n\r\n" +
        "--outer\r\n" +
        "Content-Type: multipart/alternative; boundary=\"inner\"\r\n\r\n" +
        "--inner\r\n" +
        "Content-Type: text/plain; charset=utf-8\r\n\r\n" +
        "Plain text\r\n" +
        "--inner\r\n" +
        "Content-Type: text/html; charset=utf-8\r\n\r\n" +
        "<p>Html text</p>\r\n" +
        "--inner--\r\n" +
        "--outer\r\n" +
        "Content-Type: application/pdf; name=\"report.pdf\"\r\n" +
        "Content-Disposition: attachment; filename=\"report.pdf\"\r\n" +
        "Content-Transfer-Encoding: base64\r\n\r\n" +
        "JVBERi0xLjQK\r\n" +
        "--outer--\r\n";

    [Fact]
    public void ReceivedMessageGivesEnvelopeBodyAndAttachment()
    {
        var mail = new MailParser(Encoding.ASCII.GetBytes(Message));

        // Both the Q-encoded name and the B-encoded subject come out decoded; From.Address is the
        // bare address without the display name.
        Assert.Equal("Report Übersicht", mail.Envelope.Subject);
        Assert.Equal("rene@example.org", mail.Envelope.From.Address);
        Assert.Equal("m1@example.org", mail.Envelope.MessageId.Id);

        // The alternative pair counts as one body, so FindBodies yields one entry rather than two.
        var bodies = mail.MimeStructure.FindBodies();
        Assert.Single(bodies);
        // GetBestRepresentation picks the first media type in the preference list that the
        // alternative offers.
        Assert.Equal("text/html", bodies[0].GetBestRepresentation(new[] { "text/html", "text/plain" }).ContentType.MediaType);
        Assert.Equal("text/plain", bodies[0].GetBestRepresentation(new[] { "text/plain" }).ContentType.MediaType);

        var attachments = new List<(string Path, IMimePart Part, bool Linked)>();
        // Paths number parts from the root id passed in: with root 1, the second child of the
        // outer mixed part is 1.2.
        mail.MimeStructure.TraverseAttachments("1", null, (path, part, root, linked) => attachments.Add((path, part, linked)));
        var attachment = Assert.Single(attachments);
        Assert.Equal("1.2", attachment.Path);
        Assert.False(attachment.Linked);
        Assert.Equal("report.pdf", attachment.Part.ContentDisposition!.FileName);
        using var content = new MemoryStream();
        // ContentStream gives the transfer-decoded bytes, as the comparison with the PDF header
        // shows.
        attachment.Part.ContentStream.CopyTo(content);
        Assert.Equal("%PDF-1.4\n", Encoding.ASCII.GetString(content.ToArray()));
    }

    [Fact]
    public void RowSelectedInTheListIsAnnouncedToTheReadingPane()
    {
        // The list refreshes the reading pane from the grid's SelectedIndicesChanged, which a
        // click raises through the grid's selected rows. The grid reads the screen's scale.
        _ = System.Windows.Forms.Screen.PrimaryScreen;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        using var grid = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
        int changes = 0;
        grid.SelectedIndicesChanged += (sender, e) => changes++;

        // Adding row 0 to the selection, with no rows loaded, must raise SelectedIndicesChanged
        // exactly once.
        grid.SelectedRows.Add(0);

        Assert.Equal(1, changes);
    }

    [Fact]
    public void MessageDetailListsTheAttachmentsOfAShownMessage()
    {
        // The detail view shows a message in a frame of its page; once the frame has loaded, the
        // message's attachments are listed in its block and kept for the Save/Open attachment menus.
        Xilium.CefGlue.CefRuntime.Initialize(new Xilium.CefGlue.CefMainArgs(new string[0]), new Xilium.CefGlue.CefSettings(), new RenriVel.Common.UI.Controls.CefWebBrowserEx.CefAppEx(), IntPtr.Zero);
        // CefRuntime.Initialize just above runs before any browser control exists; the screen and
        // both display settings managers are then readied as in the grid test.
        _ = System.Windows.Forms.Screen.PrimaryScreen;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        RenriVel.UI.DisplaySettingsManager.Initialize();
        // ??= keeps any platform implementation that an earlier test already installed.
        RenriVel.DateTimeUtils.Implementation ??= new RenriVel.Utils.DateTimeUtilsPlatformSpecificImplementation();
        var location = Path.Combine(Path.GetTempPath(), "renrivel-maildetail-" + Guid.NewGuid().ToString("N"));
        var program = typeof(RenriVel.Program);
        // Names every static Program property this test sets, so that finally can clear each of
        // them.
        string[] set = { "Settings", "AccountManager", "SecurityManager", "PassphraseSource", "LicensingManager" };
        try
        {
            using var dataStore = new RenriVel.Storage.Data.DataStore(location, RenriVel.Storage.Data.DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            var passwords = new RenriVel.Security.MasterPasswordManager(settings);
            var security = new RenriVel.Security.SecurityManager(dataStore, null!, passwords, allowSystemStore: false);
            program.GetProperty("Settings")!.SetValue(null, settings);
            program.GetProperty("AccountManager")!.SetValue(null, new RenriVel.Accounts.DesktopAccountManager(dataStore, dataStore, false, new RenriVel.Protocols.DummyInteractionController(),
                passwords, settings, new RenriVel.UI.Mail.SnippetList(dataStore), _ => { }, null!));
            program.GetProperty("SecurityManager")!.SetValue(null, security);
            program.GetProperty("LicensingManager")!.SetValue(null, new RenriVel.Licensing.LicensingManager());
            program.GetProperty("PassphraseSource")!.SetValue(null, new RenriVel.UI.Security.PassphraseSource(settings, security, new RenriVel.Security.CertificatePasswordManager()));
            var mailCss = new RenriVel.UI.Mail.MailCssHandler();
            RenriVel.UI.Mail.MailCss.Handler = mailCss;
            RenriVel.UI.Mail.MailCss.Provider = mailCss;
            using var form = new System.Windows.Forms.Form();
            var detail = new RenriVel.UI.Controls.ControlMessageDetail.ControlMailDetail { Dock = System.Windows.Forms.DockStyle.Fill };
            form.Controls.Add(detail);
            // Showing the form creates the window handles of the form and of its detail control.
            form.Show();

            detail.Refresh(new MailParser(Encoding.ASCII.GetBytes(Message)));
            // Reads the text of the rendered page body, or an empty string while the browser or
            // its document is not there yet.
            string Page() => detail.WebBrowser.Browser?.GetMainFrame().Document?.Document.Body?.TextContent ?? string.Empty;
            // Pump is given the condition that the page text names the attachment; the assertion
            // that follows checks that it did.
            HtmlViewTests.Pump(() => Page().Contains("report.pdf"));

            Assert.Contains("report.pdf", Page());
            // GetFocusedMessage returns the MailDisplayInfo of the shown message, whose
            // AttachmentIDs must hold exactly one attachment, named report.pdf.
            Assert.Equal("report.pdf", Assert.Single(((RenriVel.UI.Controls.ControlMessageDetail.MailDisplayInfo)detail.GetFocusedMessage()!).AttachmentIDs.Values).DisplayName);
        }
        finally
        {
            // Clears all five static properties even if the test failed, so later tests do not see
            // this store.
            foreach (string name in set)
                program.GetProperty(name)!.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }
}
