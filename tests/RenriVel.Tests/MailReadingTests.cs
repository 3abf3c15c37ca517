using System.Text;
using RenriVel.Mail;
using Xunit;

namespace RenriVel.Tests;

public class MailReadingTests
{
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

        Assert.Equal("Report Übersicht", mail.Envelope.Subject);
        Assert.Equal("rene@example.org", mail.Envelope.From.Address);
        Assert.Equal("m1@example.org", mail.Envelope.MessageId.Id);

        var bodies = mail.MimeStructure.FindBodies();
        Assert.Single(bodies);
        Assert.Equal("text/html", bodies[0].GetBestRepresentation(new[] { "text/html", "text/plain" }).ContentType.MediaType);
        Assert.Equal("text/plain", bodies[0].GetBestRepresentation(new[] { "text/plain" }).ContentType.MediaType);

        var attachments = new List<(string Path, IMimePart Part, bool Linked)>();
        mail.MimeStructure.TraverseAttachments("1", null, (path, part, root, linked) => attachments.Add((path, part, linked)));
        var attachment = Assert.Single(attachments);
        Assert.Equal("1.2", attachment.Path);
        Assert.False(attachment.Linked);
        Assert.Equal("report.pdf", attachment.Part.ContentDisposition!.FileName);
        using var content = new MemoryStream();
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

        grid.SelectedRows.Add(0);

        Assert.Equal(1, changes);
    }
}
