using RenriVel.Imap.Base;
using RenriVel.Collections;
using RenriVel.Mail;
using RenriVel.Streams;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RenriVel.Protocols.Imap
{
    /// <summary>
    /// Built once from a single fetch response; Envelope and MimeStructure are set only in the
    /// constructor.
    /// </summary>
    class ImapMail : IMail
    {
        private readonly UInt32 size;

        public Boolean HasAttachments { get; private set; }

        public ImapMail(IReadOnlyDictionary<String, Object> parts, Boolean zeroSizeHack)
        {
            var importance = MailImportance.Normal;
            Boolean hasEnvelopeData = false;
            object envelopePart = null;
            MailHeaderDictionary headers = null;
            ScatteredMemoryStream headerDataStream = null;
            Boolean hasFullHeader = parts.TryGetValue("BODY[HEADER]", out var headerPart);
            if (!hasFullHeader)
            {
                /*
                 * If BODY[HEADER] isn't in parts, Gmail IMAP server is being used. It returns BODYSTRUCTURE and BODY[HEADER.FIELDS (...)] always and
                 * ENVELOPE only when specifically requested. (Outlook.com returns all the parts always if they're requested, such as BODY[HEADER].)
                 * Using every part of header is unnecessary to request, because it uses more bandwidth and is slower.
                 */
                headerPart = parts.Where(k => k.Key.StartsWith("BODY[HEADER.FIELDS (", StringComparison.OrdinalIgnoreCase)).Select(k => k.Value).FirstOrDefault();
                hasEnvelopeData = parts.TryGetValue("ENVELOPE", out envelopePart);
                /*
                 * Attachment detection by BODYSTRUCTURE doesn't work with Gmail and some other providers, so if "Document-Reference" exists in header,
                 * it tells the email has attachments.
                 * 
                 * https://support.google.com/mail/thread/150956479?hl=fi
                 */
            }

            if (headerPart != null)
            {
                // The literal is disposed when this block ends, so any stream kept from it must
                // not depend on it staying open.
                using var literalPart = headerPart.AsImapLiteralResponseParameter();

                if (literalPart.TotalLength > 0)
                {
                    // A literal of exactly two bytes is taken as a header block holding only the
                    // terminating CRLF, so no headers are parsed from it.
                    if (literalPart.TotalLength != 2)
                    {
                        if (hasFullHeader)
                        {
                            // The raw header stream is kept only when the complete BODY[HEADER]
                            // was fetched; a HEADER.FIELDS subset is not passed on as the message
                            // header.
                            headerDataStream = literalPart.GetStream();
                        }

                        // This reads from a second stream taken from the literal, separate from
                        // the one kept above.
                        headers = new MailHeaderDictionary(literalPart.GetStream());

                        if (headers.TryGetValue("Document-Reference", out var refs) && !String.IsNullOrEmpty(refs))
                        {
                            HasAttachments = true;
                        }
                    }
                    else if (hasFullHeader)
                    {
                        // With a full header request, an empty header still yields a stream
                        // holding just the blank line, so BodyStructure gets a header block rather
                        // than null.
                        headerDataStream = new ScatteredMemoryStream("\r\n"u8);
                    }
                }
            }

            // Without ENVELOPE data the envelope is built from the headers alone, and the
            // importance, references and message id worked out below are not used.
            if (!hasEnvelopeData)
            {
                Envelope = headers != null ? new RenriVel.Mail.MailEnvelope(headers) : new MailEnvelope();
            }
            else
            {
                MessageIdCollection references = null;
                String lastMessageId = null;

                if (headers != null)
                {
                    // An Importance header takes precedence over X-Priority even when its value is
                    // neither low nor high, which then leaves Normal. X-Priority is judged by its
                    // first character: 1 or 2 gives High, 4 or 5 gives Low, anything else stays
                    // Normal, so "2 (High)" gives High.
                    if (headers.TryGetValue("importance", out String importanceValue))
                    {
                        if ("low".Equals(importanceValue, StringComparison.OrdinalIgnoreCase))
                        {
                            importance = MailImportance.Low;
                        }
                        else if ("high".Equals(importanceValue, StringComparison.OrdinalIgnoreCase))
                        {
                            importance = MailImportance.High;
                        }
                    }
                    else if (headers.TryGetValue("x-priority", out String xPriorityValue) && !String.IsNullOrEmpty(xPriorityValue) && (xPriorityValue[0] == '1' || xPriorityValue[0] == '2'))
                    {
                        importance = MailImportance.High;
                    }
                    else if (headers.TryGetValue("x-priority", out xPriorityValue) && !String.IsNullOrEmpty(xPriorityValue) && (xPriorityValue[0] == '4' || xPriorityValue[0] == '5'))
                    {
                        importance = MailImportance.Low;
                    }

                    if (headers.TryGetValue("references", out String referencesValue))
                    {
                        MessageIdCollection.TryParse(referencesValue, out references);
                    }

                    headers.TryGetValue("message-id", out lastMessageId);
                    // When present, x-microsoft-original-message-id replaces the message-id value
                    // as the id handed to the envelope.
                    if (headers.TryGetValue("x-microsoft-original-message-id", out String originalMessageId))
                    {
                        lastMessageId = originalMessageId;
                    }
                }

                // The ENVELOPE list must have more than seven items before it is parsed; otherwise
                // an empty envelope is used.
                if (envelopePart is IReadOnlyList<Object> envelopeData && envelopeData.Count > 7)
                {
                    Envelope = new MailEnvelope(envelopeData, references ?? new MessageIdCollection(), importance, lastMessageId);
                }
                else
                {
                    Envelope = new MailEnvelope();
                }
            }

            BodyStructure bodyStructure;

            /*
             * BODYSTRUCTURE may not always exist, for example, if email is being marked as
             * read while it is being loaded, or if attachments are not requested from the
             * message (lite format version).
             */
            if (parts.TryGetValue("BODYSTRUCTURE", out Object structurePart) && structurePart is IReadOnlyList<Object> structureData)
            {
                bodyStructure = new BodyStructure(structureData, zeroSizeHack, headers, headerDataStream);
            }
            else
            {
                /*
                 * NOTE: Problem with tracking can begin when message body is retrieved from
                 * server and the content 'transfer-encoding' header doesn't exist and request
                 * to get full headers somehow fails.
                 * 
                 * Hotmail / outlook.com is rather strict that 'Content-Type' header must exist
                 * since it requests it together with boundary parameter to see what kind of
                 * message it is and then it requests 'Content-Transfer-Encoding' header for
                 * the message.
                 */
                bodyStructure = new BodyStructure(headers);
            }

            if (headers != null && headers.TryGetValue("Content-Type", out String contentType))
            {
                ContentType ct = new ContentType(contentType);
                if (!String.Equals(bodyStructure.ContentType.MediaType, ct.MediaType, StringComparison.OrdinalIgnoreCase))
                {
                    throw new FormatException("Content-Type header is not present");
                }

                // The header's Content-Type, with its parameters, replaces the one from
                // BODYSTRUCTURE once the media types agree.
                if (!ct.Equals(bodyStructure.ContentType))
                {
                    bodyStructure.ContentType = ct;
                }
            }
            /*
             * If "Content-Type" doesn't exist we can't verify that "protocol" exists.
             */
            else if (headers == null && // If headers != null "Content-Type" check is done before.
                (bodyStructure.ContentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase)
                || bodyStructure.ContentType.MediaType.Equals("multipart/encrypted", StringComparison.OrdinalIgnoreCase)
                ))
            {
                if (String.IsNullOrWhiteSpace(bodyStructure.ContentType.GetParameter("protocol")))
                {
                    throw new FormatException("Content-Type does not contain protocol information");
                }
            }

            MimeStructure = bodyStructure;

            // Size stays 0 when RFC822.SIZE is missing or not a UInt64; a value above
            // UInt32.MaxValue makes Convert.ToUInt32 throw an OverflowException.
            if (parts.TryGetValue("RFC822.SIZE", out Object sizeData) && sizeData is UInt64 fetchedSize)
            {
                size = Convert.ToUInt32(fetchedSize);
            }
        }

        public IMailEnvelope Envelope { get; }

        public IMimePart MimeStructure { get; }

        public MailHeaderDictionary Headers => MimeStructure.Headers;

        public Int64 Size => size;
    }
}
