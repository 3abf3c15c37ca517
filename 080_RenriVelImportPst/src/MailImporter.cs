/*
 * Builds one MimeKit message for each imported message, writes it out as bytes and hands those
 * bytes to MailParser, so the stored item is parsed the same way as a raw mail; the account and
 * received time are added afterwards. The headers are either copied from the saved transport
 * headers or rebuilt field by field, never both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.Import.Pst.Dto;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using XstReader;

namespace RenriVel.Import.Pst
{
    /// <summary>
    /// Turns a mail message of the data file into a mail item: the message is composed as MIME from
    /// its transport headers (or, without them, from its sender, recipients, subject and ids), its
    /// bodies and its file attachments, and stored under the receive account its POP3 provider
    /// name maps to.
    /// </summary>
    internal static class MailImporter
    {
        public static MailItem CreateMailItem(XstFile file, MessageDto message, IDictionary<string, string>? receiveAccountMap)
        {
            var mime = new MimeKit.MimeMessage();

            if (!string.IsNullOrEmpty(message.MessageHeaders))
            {
                // The text is trimmed and two CRLFs are appended, so the block always ends in the
                // blank line that HeaderList.Load treats as the end of the headers, whatever
                // trailing whitespace the stored text had.
                using var headerStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(message.MessageHeaders.TrimEnd() + "\r\n\r\n"));
                // The body's own Content-* headers come from the composed body below.
                foreach (MimeKit.Header header in MimeKit.HeaderList.Load(headerStream))
                {
                    // Content-* and MIME-Version are dropped because the body set below carries
                    // its own; keeping the old ones could describe a different body structure.
                    if (!header.Field.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) && !header.Field.Equals("MIME-Version", StringComparison.OrdinalIgnoreCase))
                        mime.Headers.Add(header);
                }
            }
            else
            {
                // The SMTP address is preferred, and FromAddress is used only when it is empty.
                string fromAddress = !string.IsNullOrEmpty(message.SmtpFromAddress) ? message.SmtpFromAddress : message.FromAddress;
                if (!string.IsNullOrEmpty(fromAddress))
                    mime.From.Add(new MimeKit.MailboxAddress(message.FromName ?? string.Empty, fromAddress));

                foreach (Recipient recipient in message.Recipients.Where(r => !string.IsNullOrEmpty(r.EmailAddress)))
                {
                    var address = new MimeKit.MailboxAddress(recipient.DisplayName ?? string.Empty, recipient.EmailAddress);
                    // Recipients of any other type are left out of the rebuilt headers.
                    switch (recipient.RecipientType)
                    {
                        case RecipientType.To:
                            mime.To.Add(address);
                            break;
                        case RecipientType.Cc:
                            mime.Cc.Add(address);
                            break;
                        case RecipientType.Bcc:
                            mime.Bcc.Add(address);
                            break;
                    }
                }

                mime.Subject = message.Subject ?? string.Empty;
                // DateTime.MinValue marks an unset time, so no Date is set from it.
                if (message.ClientSubmitTime != DateTime.MinValue)
                    mime.Date = message.ClientSubmitTime;
                if (!string.IsNullOrEmpty(message.InternetMessageId))
                    mime.Headers[MimeKit.HeaderId.MessageId] = message.InternetMessageId;
                if (!string.IsNullOrEmpty(message.InReplyTo))
                    mime.Headers[MimeKit.HeaderId.InReplyTo] = message.InReplyTo;
                if (!string.IsNullOrEmpty(message.InternetReferences))
                    mime.Headers[MimeKit.HeaderId.References] = message.InternetReferences;
            }

            var body = new MimeKit.BodyBuilder { TextBody = message.Body };
            // This condition matches ComposeBodyHtml's first two branches, so its plain-text
            // fallback and the escape flag are never reached from here.
            if (!string.IsNullOrEmpty(message.BodyHtmlString) || message.BodyHtml?.Length > 0)
                body.HtmlBody = Helper.ComposeBodyHtml(message, true);

            // Unlike Helper.FetchAttachments, this keeps contact photos and drops only embedded
            // mails and hidden attachments.
            foreach (XstReader.Attachment attachment in message.Attachments.Where(a => !a.IsEmail && !a.Hidden))
            {
                string name = !string.IsNullOrEmpty(attachment.LongFileName) ? attachment.LongFileName : attachment.FileName;
                using var content = Helper.OpenStream(attachment, file);
                // Without a MIME tag, BodyBuilder picks the content type; a tag that is not a
                // valid content type makes ContentType.Parse throw and stops the import of this
                // message.
                if (string.IsNullOrEmpty(attachment.MimeTag))
                    body.Attachments.Add(name, content);
                else
                    body.Attachments.Add(name, content, MimeKit.ContentType.Parse(attachment.MimeTag));
            }

            mime.Body = body.ToMessageBody();

            using var output = new MemoryStream();
            mime.WriteTo(output);
            // MailParser receives the written bytes, so every stored header and part comes from
            // this round trip.
            var mail = new MailParser(output.ToArray());

            string? accountId = null;
            // accountId stays null when there is no account name, no map, or no entry for the
            // name.
            if (!string.IsNullOrEmpty(message.Account))
                receiveAccountMap?.TryGetValue(message.Account, out accountId);

            // The delivery time is used, else the submit time; ToUniversalTime treats a time of
            // unspecified kind as local time.
            DateTime receivedDate = message.MessageDeliveryTime != DateTime.MinValue ? message.MessageDeliveryTime : message.ClientSubmitTime;

            // Empty category names are dropped, and null is passed when the message has no
            // categories.
            return new MailItem(mail, accountId, receivedDate.ToUniversalTime(), categoryNames: message.Categories?.Where(c => !string.IsNullOrEmpty(c)).ToList());
        }
    }
}
