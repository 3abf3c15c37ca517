/*
 * Turns an MS Graph message into RenriVel's envelope, MIME structure and header dictionary.
 * ConvertHeaders builds the dictionary from Graph's internet headers, and both ConvertEnvelope and
 * ConvertStructure read from it (threading ids, Content-Type), so the headers are converted first.
 * ConvertStructure returns raw MIME when Graph supplies it. Otherwise it builds a tree from the
 * body. Inline attachments wrap the body in multipart/related, and regular attachments wrap that
 * result in multipart/mixed or in the original multipart type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;
using Microsoft.Graph.Models;
using Message = Microsoft.Graph.Models.Message;
using ContentType = RenriVel.Mail.ContentType;
using MimePart = RenriVel.Mail.MailComposer.MimePart;

namespace RenriVel.Protocols.MSGraph;

/// <summary>
/// Provides methods for converting MS Graph messages to RenriVel messages.
/// </summary>
internal static class FromMSGraphMailConversion
{
    internal const string AttachmentIdHeaderKey = "X-Attachment-Id";

    internal static MailEnvelope ConvertEnvelope(Message m, MailHeaderDictionary headers)
    {
        // Parse results are discarded, so a missing or malformed header leaves whatever TryParse
        // put in the out value.
        _ = MessageIdCollection.TryParse(headers["in-reply-to"], out var inReplyTo);
        _ = MessageIdCollection.TryParse(headers["references"], out var references);

        // A missing sent date becomes the default DateTimeOffset, and a missing message id is
        // parsed from an empty string. Only the first reply-to address is kept.
        return new MailEnvelope(m.SentDateTime.GetValueOrDefault().UtcDateTime,
            m.Subject ?? string.Empty,
            ConvertMailAddress(m.From?.EmailAddress),
            ConvertMailAddress(m.Sender?.EmailAddress),
            new MailAddressCollection(m.ReplyTo?.Select(r => ConvertMailAddress(r.EmailAddress)).ToList() ?? new List<MailAddress>()).FirstOrDefault(),
            new MailAddressCollection(m.ToRecipients?.Select(r => ConvertMailAddress(r.EmailAddress)).ToList() ?? new List<MailAddress>()),
            new MailAddressCollection(m.CcRecipients?.Select(r => ConvertMailAddress(r.EmailAddress)).ToList() ?? new List<MailAddress>()),
            new MailAddressCollection(m.BccRecipients?.Select(r => ConvertMailAddress(r.EmailAddress)).ToList() ?? new List<MailAddress>()),
            inReplyTo,
            references,
            MessageId.FromEncodedString(m.InternetMessageId ?? ""),
            ConvertImportance(m.Importance));
    }

    internal static IMimePart ConvertStructure(Message m, MailHeaderDictionary headers)
    {
        IMimePart? result = null;

        ContentType? responseType = null;
        if (headers.TryGetValue("Content-Type", out var type))
        {
            responseType = new ContentType(type);
        }

        // When Graph supplied the raw message as a byte array under "mimecontent", it is parsed
        // directly and the metadata below is ignored.
        if (m.AdditionalData.TryGetValue("mimecontent", out var mimecontent))
        {
            if (mimecontent is byte[] rawMime)
            {
                return new MimePart(rawMime);
            }
        }

        MimePart msgBody;
        if (m.Body?.Content != null)
        {
            // The body text is stored as UTF-8 bytes. Any body type other than Html is labelled
            // text/plain.
            msgBody = new MimePart(Encoding.UTF8.GetBytes(m.Body.Content))
            {
                MediaType = m.Body.ContentType == Microsoft.Graph.Models.BodyType.Html ? "text/html" : "text/plain",
                CharSet = "utf-8",
                ContentDisposition = new ContentDisposition("inline"),
                ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable
            };
        }
        else
        {
            msgBody = new MimePart(Stream.Null)
            {
                MediaType = "text/plain",
                CharSet = "utf-8",
                ContentDisposition = new ContentDisposition("inline"),
                ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable
            };
        }

        // Reference attachments are dropped. Null attachments yield an empty sequence, so the
        // filters below need no null checks.
        IEnumerable<Microsoft.Graph.Models.Attachment> attachmentsRaw = m.Attachments?
            .Where(a => !(a is ReferenceAttachment))
        ?? Enumerable.Empty<Microsoft.Graph.Models.Attachment>();

        var inlineAttachments = attachmentsRaw.Where(a => a.IsInline ?? false).ToList();

        // For example, a body with one inline image becomes multipart/related [body, image].
        if (inlineAttachments.Any())
        {
            var relatedPart = new MimePart(Stream.Null)
            {
                MediaType = "multipart/related",
            };
            relatedPart.Subparts.Add(msgBody);
            foreach (var inline in inlineAttachments)
            {
                relatedPart.Subparts.Add(new AttachmentMimePart(inline));
            }
            result = relatedPart;
        }
        else if (responseType?.MediaType != "multipart/encrypted")
        {
            // Reached only when the original Content-Type is not multipart/encrypted. For an
            // encrypted message without inline attachments, result stays null, and the body is
            // left out of the tree.
            result = msgBody;
        }

        var regularAttachments = attachmentsRaw.Where(a => !(a.IsInline ?? false)).ToList();

        if (regularAttachments.Any())
        {
            var rootPart = new MimePart(Stream.Null);
            // An original multipart type is kept with its parameters. For example,
            // multipart/encrypted with one regular attachment yields a multipart/encrypted root
            // holding only that attachment part.
            if (responseType != null && responseType.Type == "multipart")
            {
                rootPart.MediaType = responseType.MediaType;
                foreach (var (key, value) in responseType.Parameters)
                {
                    rootPart.ContentType.Parameters.Add(key, value);
                }
            }
            else
            {
                rootPart.MediaType = "multipart/mixed";
            }

            if (result != null)
            {
                rootPart.Subparts.Add(result);
            }

            foreach (var attachment in regularAttachments)
            {
                rootPart.Subparts.Add(new AttachmentMimePart(attachment));
            }
            return rootPart;
        }

        // Only an encrypted message with no attachments gets here with null, and it is given an
        // empty part.
        if (result == null)
        {
            result = new MimePart(Stream.Null);
        }

        return result;
    }

    private static MailAddress ConvertMailAddress(EmailAddress? address)
    {
        // A null or unparseable address maps to MailAddress.Invalid. Otherwise the display name is
        // kept, empty if null, together with the parsed address.
        if (address?.Address == null || !MailAddress.TryCreate(address.Address, out var converted))
        {
            return MailAddress.Invalid;
        }

        return MailAddress.CreateFromValid(address.Name ?? "", converted.Address);
    }

    /// <summary>
    /// A null or unrecognised importance maps to Normal.
    /// </summary>
    private static MailImportance ConvertImportance(Importance? importance) =>
        importance switch
        {
            Importance.Low => MailImportance.Low,
            Importance.Normal => MailImportance.Normal,
            Importance.High => MailImportance.High,
            _ => MailImportance.Normal
        };

    internal static MailHeaderDictionary ConvertHeaders(IEnumerable<InternetMessageHeader>? internetMessageHeaders)
    {
        var headers = new MailHeaderDictionary();
        if (internetMessageHeaders is not null)
        {
            foreach (var header in internetMessageHeaders)
            {
                // A null header value is stored as an empty string, and headers are added in
                // Graph's order.
                headers.Add(header.Name, header.Value ?? "");
            }
        }
        return headers;
    }
}
