/*
 * Builds a multipart/mixed message from a UTF-8 text part and an attachment made by
 * BaseCommonOperations, writes it through MailView, and parses the bytes back with MailParser. It
 * checks that the written message is pure ASCII. It also checks that the subject, sender name,
 * body text and attachment bytes all come back unchanged.
 */
using System.Text;
using RenriVel.Mail;
using RenriVel.UI.Attachments;
using Xunit;

namespace RenriVel.Tests;

// Job M10: the message the composer builds (a UTF-8 text body and a file attached as the attachment
// operations attach it) reads back with its subject, body and attachment intact.
public class ComposedMimeTests
{
    [Fact]
    public void ComposedMessageWithAnAttachmentReadsBackIntact()
    {
        var from = new MailAddress("Anna Grün", "anna@example.com");
        var envelope = new MailEnvelope(DateTime.UtcNow, "Bericht für Übermorgen", from, from, from,
            new MailAddressCollection(new MailAddress("bob@example.org")), new MailAddressCollection(), new MailAddressCollection(),
            new MessageIdCollection(), new MessageIdCollection(), new MessageId(from));
        var body = new MailComposer.MimePart(Encoding.UTF8.GetBytes("Grüße aus Köln\r\n")) { MediaType = "text/plain", CharSet = "utf-8" };
        var pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n%binary\n");
        var attachment = (MimePartAttachment)BaseCommonOperations.CreateAttachmentFromStream(new MemoryStream(pdf), "Bericht.pdf", "application/pdf", null!);
        // The root part has no content of its own; its two subparts become the text body and the
        // attachment.
        var root = new MailComposer.MimePart(Stream.Null) { MediaType = "multipart/mixed", Subparts = { body, attachment.MimePart } };

        using var sent = new MemoryStream();
        new MailView(new MailComposer(envelope, root)).GetStream(0).CopyTo(sent);
        var text = Encoding.ASCII.GetString(sent.ToArray());
        // Every character is below 128, so the non-ASCII subject, name and body were encoded for
        // transport.
        Assert.DoesNotContain(text, c => c > 127);

        var mail = new MailParser(sent.ToArray());
        Assert.Equal("Bericht für Übermorgen", mail.Envelope.Subject);
        Assert.Equal("Anna Grün", mail.Envelope.From.Name);

        var shown = mail.MimeStructure.FindBodies().Single().GetBestRepresentation(new[] { "text/plain" });
        Assert.Equal("Grüße aus Köln\r\n", new StreamReader(shown.ContentStream, Encoding.UTF8).ReadToEnd());

        var attachments = new List<IMimePart>();
        // TraverseAttachments starts from part path "1" and calls back for each attachment. The
        // text body is not among them, so only the PDF is collected.
        mail.MimeStructure.TraverseAttachments("1", null, (path, part, r, linked) => attachments.Add(part));
        var read = Assert.Single(attachments);
        Assert.Equal("Bericht.pdf", read.ContentDisposition!.FileName);
        using var content = new MemoryStream();
        read.ContentStream.CopyTo(content);
        Assert.Equal(pdf, content.ToArray());
    }
}
