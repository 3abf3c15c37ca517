/*
 * Builds a read receipt as a MailComposer from two pieces: CreateEnvelope addresses it and threads
 * it to the original message, and CreateReport builds the multipart/report body. Both are static
 * so they can run inside the base constructor call.
 */
namespace RenriVel.UI.Mail;

using System;
using System.IO;
using System.Text;
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;

/// <summary>
/// A read receipt (message disposition notification, RFC 8098) for a received message: a
/// multipart/report holding the given text and the machine-readable disposition, sent from the
/// given address to the message's Disposition-Notification-To address, else to its sender.
/// </summary>
public class ReceiptMail : MailComposer
{
    public ReceiptMail(IMail message, MailAddress from, string text)
        : base(CreateEnvelope(message, from), CreateReport(message, from, text))
    {
    }

    private static MailEnvelope CreateEnvelope(IMail message, MailAddress from)
    {
        var original = message.Envelope;
        // The header value is used only if it parses as an address; a missing or malformed header
        // falls back to the original From.
        var to = MailAddress.TryCreateFromDisplay(message.Headers.GetFirstValue("Disposition-Notification-To"), out MailAddress notifyTo)
            ? notifyTo
            : original.From;
        // When the original has no Message-ID, the receipt carries empty reference lists.
        var references = new MessageIdCollection();
        if (original.MessageId != null)
            references.Add(original.MessageId);

        return new MailEnvelope(DateTime.UtcNow, "Read: " + original.Subject, from, from, from,
            new MailAddressCollection(to), new MailAddressCollection(), new MailAddressCollection(),
            new MessageIdCollection(references), references, new MessageId(from));
    }

    private static MimePart CreateReport(IMail message, MailAddress from, string text)
    {
        // A null text gives an empty plain-text body.
        var textPart = new MimePart(Encoding.UTF8.GetBytes(text ?? string.Empty)) { MediaType = "text/plain", CharSet = "utf-8" };

        var disposition = new StringBuilder();
        disposition.Append("Reporting-UA: RenriVel\r\n");
        disposition.Append("Final-Recipient: rfc822;").Append(from.Address).Append("\r\n");
        // Original-Message-ID is optional in the report and is left out when the original has
        // none.
        if (message.Envelope.MessageId != null)
            disposition.Append("Original-Message-ID: ").Append(message.Envelope.MessageId).Append("\r\n");
        disposition.Append("Disposition: manual-action/MDN-sent-manually; displayed\r\n");
        var dispositionPart = new MimePart(Encoding.UTF8.GetBytes(disposition.ToString())) { MediaType = "message/disposition-notification" };

        // Stream.Null gives the container no body of its own. The human-readable text is added
        // first and the machine-readable disposition second, which is the order a multipart/report
        // expects.
        var report = new MimePart(Stream.Null) { MediaType = "multipart/report" };
        report.ContentType.Parameters["report-type"] = "disposition-notification";
        report.Subparts.Add(textPart);
        report.Subparts.Add(dispositionPart);
        return report;
    }
}
