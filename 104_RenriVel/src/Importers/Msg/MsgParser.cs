/*
 * Converts an Outlook MSG stream into a MIME part tree and exposes it through IMail, with message
 * headers rebuilt from MSG properties. The constructor does all the work in one of two ways. A
 * message whose only attachment carries the string multipart/signed is reparsed from that
 * attachment's bytes by MailParser. Any other message gets a body built from RTF or plain text,
 * with attachments and embedded messages nested around it. In both cases setHeader then writes
 * From, Subject, To, Cc, Bcc and Date onto the root part, and Envelope is built lazily from those
 * headers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Linq;

using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;

using OutlookStorage;
using Message = OutlookStorage.Message;
using Attachment = OutlookStorage.Attachment;

using RtfToHtml;

namespace RenriVel.Importers.Msg
{
    internal sealed class MsgParser:IMail
    {
        #region Fields

        /// <summary>
        /// Root of the MIME tree; both constructor branches assign it before setHeader runs, and
        /// its Headers serve as the message headers.
        /// </summary>
        private IMimePart structure;
        private IMailEnvelope envelope;
        /// <summary>
        /// Starts as the MSG stream length and is replaced by the inner MIME size in the signed
        /// branch.
        /// </summary>
        private long size;

        #endregion

        #region Properties
        public long Size
        {
            get
            {
                return size;
            }
        }
        public IMimePart MimeStructure
        {
            get
            {
                return structure;
            }
        }
        public IMailEnvelope Envelope
        {
            get
            {
                // Built on first access from Headers and then cached.
                if(envelope==null)
                {
                    envelope = new MailEnvelope(Headers);
                }
                return envelope;
            }
        }
        public MailHeaderDictionary Headers
        {
            get
            {
                return structure.Headers;
            }
        }

        #endregion

        #region Constructors

        public MsgParser(Stream mailStream)
        {
            // Length is read before parsing, so the stream must support it.
            size = mailStream.Length;

            using (var message = new Message(mailStream))
            {
                // The signed case needs exactly one attachment whose 370E string equals
                // multipart/signed, ignoring case. That attachment's data is parsed as a full MIME
                // message, so its structure is kept as is, and the MSG sender, recipients and date
                // are added onto its root headers.
                if (message.Attachments.Count == 1 && "multipart/signed".Equals(message.Attachments[0].GetMapiPropertyString("370E"), StringComparison.OrdinalIgnoreCase))
                {
                    MailParser mail = new MailParser(message.Attachments[0].Data);
                    structure = mail.MimeStructure;
                    size = mail.Size;
                    setHeader(message);
                }
                else
                {
                    MimePart body = null;

                    string rtf = null;
                    // Any exception from BodyRTF is swallowed, leaving rtf null so the plain text
                    // path is used.
                    try
                    {
                        rtf = message.BodyRTF;
                    }
                    catch (Exception)
                    {
                    }
                    string text = message.BodyText;

                    bool rfc1521Content = true;
                    if (!String.IsNullOrEmpty(rtf))
                    {
                        // Only the RTF's first line is inspected. If it contains fromtext, the RTF
                        // is dropped and the plain text body wins. If it contains neither fromtext
                        // nor fromhtml, rfc1521Content becomes false for the converter. RTF with
                        // no newline is kept and the flag stays true.
                        int newLinePosition = rtf.IndexOf('\n');
                        if (newLinePosition >= 0)
                        {
                            if (rtf.Substring(0, newLinePosition).Contains("fromtext"))
                            {
                                rtf = null;
                            }
                            else if (!rtf.Substring(0, newLinePosition).Contains("fromhtml"))
                            {
                                rfc1521Content = false;
                            }
                        }
                    }

                    bool bodyIsSet = false;
                    if (!String.IsNullOrEmpty(rtf))
                    {
                        string html = null;
                        // An RtfException leaves html null. bodyIsSet is still set, so an empty
                        // HTML part is produced and the text-only branch below is not taken.
                        try
                        {
                            html = new Converter(rtf, rfc1521Content).Convert();
                        }
                        catch (Itenso.Rtf.RtfException)
                        {
                        }

                        bodyIsSet = true;
                        MimePart bodyHtml = new MimePart(Encoding.UTF8.GetBytes(html ?? String.Empty));
                        bodyHtml.MediaType = "text/html";
                        bodyHtml.CharSet = "utf-8";
                        bodyHtml.ContentTransferEncoding = ContentTransferEncoding.Base64;

                        // When both forms exist they go into multipart/alternative with text first
                        // and HTML last. MIME treats the last alternative as the preferred one.
                        if (!String.IsNullOrEmpty(text))
                        {
                            MimePart bodyText = new MimePart(Encoding.UTF8.GetBytes(text));
                            bodyText.MediaType = "text/plain";
                            bodyText.CharSet = "utf-8";
                            bodyText.ContentType.Parameters["format"] = "flowed";
                            bodyText.ContentTransferEncoding = ContentTransferEncoding.Base64;

                            body = new MimePart(Stream.Null);
                            body.MediaType = "multipart/alternative";
                            body.Subparts.Add(bodyText);
                            body.Subparts.Add(bodyHtml);
                        }
                        else
                        {
                            body = bodyHtml;
                        }
                    }
                    // Reached when there is no usable RTF; an empty text yields an empty
                    // text/plain part.
                    if (!bodyIsSet)
                    {
                        if (String.IsNullOrEmpty(text))
                        {
                            body = new MimePart(new byte[] { });
                        }
                        else
                        {
                            body = new MimePart(Encoding.UTF8.GetBytes(text));
                        }
                        body.MediaType = "text/plain";
                        body.CharSet = "utf-8";
                        body.ContentTransferEncoding = ContentTransferEncoding.Base64;
                    }

                    List<IMimePart> inlineAttachments = new List<IMimePart>();
                    List<IMimePart> attachments = new List<IMimePart>();
                    // Each attachment's 370E string, when present, becomes its media type. Parts
                    // that are not message/ types get quoted-printable encoding. Parts with a
                    // Content-ID are collected as inline, and all others as regular attachments.
                    foreach (Attachment attachment in message.Attachments)
                    {
                        MimePart part = new MimePart(attachment.Data);
                        string mimeType = attachment.GetMapiPropertyString("370E");
                        if (mimeType != null)
                        {
                            part.MediaType = mimeType;
                        }
                        part.ContentId = attachment.ContentId;
                        part.Name = attachment.Filename;
                        // This exact name gets a .bmp extension so the part has a usable file
                        // name.
                        if (part.Name == "Picture (Device Independent Bitmap)")
                        {
                            part.Name += ".bmp";
                        }
                        if (mimeType == null || !mimeType.StartsWith("message/"))
                        {
                            part.ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable;
                        }
                        if (!String.IsNullOrEmpty(part.ContentId))
                        {
                            inlineAttachments.Add(part);
                        }
                        else
                        {
                            attachments.Add(part);
                        }
                    }

                    // Each embedded message is saved to memory as MSG bytes and rewound so
                    // MimePart reads from the start. It is always a regular attachment named
                    // subject plus .msg; a null subject yields just .msg.
                    foreach (Message embedded in message.Messages)
                    {
                        var embeddedStream = new MemoryStream();
                        embedded.Save(embeddedStream);
                        embeddedStream.Position = 0;
                        MimePart part = new MimePart(embeddedStream);
                        part.Name = embedded.Subject + ".msg";
                        part.ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable;
                        attachments.Add(part);
                    }
                    MimePart parent;
                    // The nesting is mixed(related(body, inline...), attachments...), with either
                    // wrapper skipped when its list is empty. For example, one inline image and
                    // one PDF give multipart/mixed [multipart/related [body, image], pdf], while
                    // no attachments leave the body itself as the root.
                    if (inlineAttachments.Count > 0)
                    {
                        parent = new MimePart(Stream.Null);
                        parent.MediaType = "multipart/related";
                        parent.Subparts.Add(body);
                        foreach (IMimePart attachment in inlineAttachments)
                        {
                            parent.Subparts.Add(attachment);
                        }
                    }
                    else
                    {
                        parent = body;
                    }

                    if (attachments.Count > 0)
                    {
                        MimePart full = new MimePart(Stream.Null);
                        full.MediaType = "multipart/mixed";
                        full.Subparts.Add(parent);
                        foreach (IMimePart attachment in attachments)
                        {
                            full.Subparts.Add(attachment);
                        }
                        structure = full;
                    }
                    else
                    {
                        structure = parent;
                    }

                    // Must run after structure is assigned, because setHeader writes into
                    // structure.Headers.
                    setHeader(message);
                }
            }
        }

        #endregion

        #region Methods

        private void setHeader(Message message)
        {
            List<MailAddress> toAddresses = new List<MailAddress>();
            List<MailAddress> ccAddresses = new List<MailAddress>();
            List<MailAddress> bccAddresses = new List<MailAddress>();
            // Recipients for which createAddress returns null are skipped, and recipient types
            // other than To, CC and BCC are ignored.
            foreach (var recipient in message.Recipients)
            {
                MailAddress address = createAddress(recipient.Email, recipient.DisplayName);
                if (address != null)
                {
                    switch (recipient.Type)
                    {
                        case RecipientType.To:
                            toAddresses.Add(address);
                            break;
                        case RecipientType.CC:
                            ccAddresses.Add(address);
                            break;
                        case RecipientType.BCC:
                            bccAddresses.Add(address);
                            break;
                    }
                }
            }

            MailAddress fromAddress = createAddress(message.FromEmail, message.From);
            if (fromAddress != null)
            {
                // From is added only when an address could be built.
                structure.Headers.Add("From", fromAddress.ToEncodedString());
            }
            // Subject is RFC 2047 encoded. To, Cc and Bcc are added even when their lists are
            // empty.
            structure.Headers.Add("Subject", MailHeaderDictionary.EncodeRfc2047Value(message.Subject));
            structure.Headers.Add("To", new MailAddressCollection(toAddresses).ToEncodedString());
            structure.Headers.Add("Cc", new MailAddressCollection(ccAddresses).ToEncodedString());
            structure.Headers.Add("Bcc", new MailAddressCollection(bccAddresses).ToEncodedString());
            // DateTime.MinValue is taken to mean no value, in which case no Date header is
            // written.
            DateTime dateTime = message.GetMapiPropertyDateTime("0E06");
            if (dateTime != DateTime.MinValue)
            {
                structure.Headers.Add("Date", new MailDateTime(dateTime).ToEncodedString());
            }
        }
        private MailAddress createAddress(string email, string display)
        {
            MailAddress address = null;
            // When both values are present, they give a display name plus email. A display name
            // alone is parsed as an address string. An email alone, even an empty but non-null
            // one, is used bare. A null email with an empty display name returns null.
            if (!String.IsNullOrEmpty(display) && !String.IsNullOrEmpty(email))
            {
                address = new MailAddress(display, email);
            }
            else if (!String.IsNullOrEmpty(display))
            {
                address = MailAddress.FromString(display);
            }
            else if (email != null)
            {
                address = new MailAddress(email);
            }
            return address;
        }
        #endregion
    }
}
