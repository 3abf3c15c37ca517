/*
 * Static helpers for mail UI actions. They rebuild stored mails with attachments removed, a new
 * subject or a new send time. They choose how a mail body is displayed, printed or read as plain
 * text, and build script that shows signature and encryption banners. They also handle sending
 * matters: read receipts, catch-all sender addresses, size limits, undo-send and scheduled send
 * times. Edits to a stored mail build a new MailItem from a MailComposer, copy flags and notes
 * across, add it to the same folder and then remove the original. Body selection tries
 * MailViewBodyStitcher first, then falls back to GetBestDisplayHandler, which walks the view's
 * bodies in a plain-first or HTML-first media type order held by the two static arrays.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Streams;
using RenriVel.Utils.Text;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Mail;

public partial class BaseCommonOperations
{
    /// <summary>
    /// Media types in order of preference when the reader wants plain text; passed to
    /// IBody.GetBestRepresentation and MailView.GetDisplayParts.
    /// </summary>
    private static readonly string[] preferPlainMimeParts = new string[2] { "text/plain", "text/html" };

    /// <summary>
    /// Same media types with HTML first, used whenever plain text is not preferred.
    /// </summary>
    private static readonly string[] preferHtmlMimeParts = new string[2] { "text/html", "text/plain" };

    /// <summary>The default classifications whose new mails raise no notification (null when not set; stored as comma-separated names).</summary>
    public static System.Collections.Immutable.ImmutableHashSet<RenriVel.Mail.Classification.MailClassification>? GetDefaultMailNotificationClassificationBlacklist(RenriVel.Settings.Settings settings)
        => settings.DefaultMailNotificationClassificationBlacklist is string value
            ? System.Collections.Immutable.ImmutableHashSet.CreateRange(value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => Enum.TryParse(s.Trim(), out RenriVel.Mail.Classification.MailClassification c) ? (RenriVel.Mail.Classification.MailClassification?)c : null).Where(c => c.HasValue).Select(c => c!.Value))
            : null;

    /// <summary>
    /// A null set clears the setting. Enum names are joined with commas, which the getter splits,
    /// trims and parses back. An empty set is stored as an empty string and reads back as an empty
    /// set rather than null.
    /// </summary>
    public static void SetDefaultMailNotificationClassificationBlacklist(RenriVel.Settings.Settings settings, System.Collections.Immutable.ImmutableHashSet<RenriVel.Mail.Classification.MailClassification>? blacklist)
        => settings.DefaultMailNotificationClassificationBlacklist = blacklist is null ? null : string.Join(",", blacklist);

    /// <summary>
    /// The single mail wins when both arguments are given. With both null the answer is false.
    /// Attachments are counted through a fresh MailView, so the stored HasAttachments flag is not
    /// consulted.
    /// </summary>
    public static bool HasAttachments<T>(IMail? mail = null, IEnumerable<T>? mails = null) where T : IMail
    {
        if (mail != null)
        {
            return new MailView(mail, null).Attachments.Count > 0;
        }
        if (mails != null)
        {
            return mails.Any((T m) => new MailView(m, null).Attachments.Count > 0);
        }
        return false;
    }

    /// <summary>
    /// Rebuilds the mail without the given attachments and replaces the stored item with the
    /// rebuilt one in the same folder. The returned item is the new one; the passed-in item has
    /// been removed.
    /// </summary>
    public static MailItem RemoveAttachments(MailItem mail, IEnumerable<Attachment> attachments, CancellationToken cancellationToken)
    {
        // Only attachments backed by a MIME part can be removed; others in the list are ignored. A
        // set makes the filter lookup for each subpart constant time.
        HashSet<IMimePart> attachmentParts = new HashSet<IMimePart>();
        foreach (Attachment attachment in attachments)
        {
            if (attachment is MimePartAttachment mimePartAttachment)
            {
                attachmentParts.Add(mimePartAttachment.MimePart);
            }
        }
        // The new item keeps envelope, headers, account, dates, categories and classification; the
        // two null arguments are left empty as in the other rebuilds here.
        MailItem mailItem = new MailItem(new MailComposer(mail.Envelope, mail.Headers, DuplicateMimeStructure(mail.MimeStructure, (IMimePart x) => !attachmentParts.Contains(x))), mail.Account, mail.ReceivedDate, mail.OperationsPerformed, mail.EditTime, mail.SendAfter, null, null, mail.CategoryNames, mail.Classification)
        {
            Flags = mail.Flags,
            ReplyDate = mail.ReplyDate,
            ForwardDate = mail.ForwardDate
        };
        // The flag is recomputed from the rebuilt structure rather than cleared. Attachments that
        // were not removed, or were not MIME-part backed, keep it set.
        if (new MailView(mailItem, null).Attachments.Count > 0)
        {
            mailItem.Flags |= MailFlags.HasAttachments;
        }
        else
        {
            mailItem.Flags &= ~MailFlags.HasAttachments;
        }
        // Stamps the edit time in the round-trip "O" format (ISO 8601 with UTC marker) on the new
        // item's headers.
        mailItem.Headers["X-Em-Modified"] = DateTime.UtcNow.ToString("O");
        mailItem.NotifyWhenReplied = mail.NotifyWhenReplied;
        mailItem.NotifyWhenNotReplied = mail.NotifyWhenNotReplied;
        mailItem.Notes = mail.Notes;
        // The new item is added before the old one is removed, so the mail is never missing from
        // the folder in between.
        mail.Folder.MailItems.Add(mailItem, cancellationToken);
        mail.Folder.MailItems.Remove(mail, cancellationToken);
        return mailItem;
    }

    /// <summary>
    /// Copies only the multipart containers, applying partFilter to every child before recursing
    /// into it. Rejecting a multipart child therefore drops its whole subtree. Leaf parts are
    /// returned as the same instance, not copied. The root part is never passed to the filter. A
    /// non-multipart root comes back unchanged.
    /// </summary>
    public static IMimePart DuplicateMimeStructure(IMimePart part, Func<IMimePart, bool> partFilter)
    {
        if (part.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
        {
            // The copy reuses the source part's content stream and carries over media type,
            // content id, transfer encoding, disposition and name, so the boundary-level headers
            // match the original.
            MailComposer.MimePart mimePart = new MailComposer.MimePart(part.ContentStream);
            mimePart.MediaType = part.ContentType.MediaType;
            mimePart.ContentId = part.ContentId;
            mimePart.ContentTransferEncoding = part.ContentTransferEncoding;
            mimePart.ContentDisposition = part.ContentDisposition;
            mimePart.Name = part.ContentType.Name;
            {
                foreach (IMimePart subpart in part.Subparts)
                {
                    if (partFilter(subpart))
                    {
                        mimePart.Subparts.Add(DuplicateMimeStructure(subpart, partFilter));
                    }
                }
                return mimePart;
            }
        }
        return part;
    }

    /// <summary>
    /// Despite the name this runs synchronously: CreateNewWithSubject builds the replacement, which
    /// is added before the original is removed, like the other rebuilds here.
    /// </summary>
    public static MailItem ChangeSubjectAsync(MailItem mail, string newSubject, CancellationToken cancellationToken)
    {
        MailItem mailItem = mail.CreateNewWithSubject(newSubject);
        mail.Folder.MailItems.Add(mailItem, cancellationToken);
        mail.Folder.MailItems.Remove(mail, cancellationToken);
        return mailItem;
    }

    /// <summary>
    /// Replaces the stored mail with one whose envelope date and SendAfter both equal newSendTime;
    /// every other envelope field is copied unchanged. Nothing is returned, so callers must look
    /// the new item up in the folder.
    /// </summary>
    public static void ChangeSendDateTime(MailItem mail, DateTime newSendTime)
    {
        MailEnvelope mailEnvelope = new MailEnvelope(newSendTime, mail.Envelope.Subject, mail.Envelope.From, mail.Envelope.Sender, mail.Envelope.ReplyTo, mail.Envelope.To, mail.Envelope.CC, mail.Envelope.Bcc, mail.Envelope.InReplyTo, mail.Envelope.References, mail.Envelope.MessageId, mail.Envelope.Importance);
        // Writing the new envelope into a scratch dictionary yields exactly the header names the
        // envelope owns.
        MailHeaderDictionary envelopeHeaders = new MailHeaderDictionary();
        mailEnvelope.WriteToHeaders(envelopeHeaders);
        MailHeaderDictionary otherHeaders = new MailHeaderDictionary();
        // Old headers that the envelope also writes are dropped, so the old date header cannot
        // shadow or duplicate the new envelope's values in the composed mail.
        foreach (KeyValuePair<string, string> header in mail.Headers)
        {
            if (!envelopeHeaders.ContainsKey(header.Key))
            {
                otherHeaders.Add(header.Key, header.Value);
            }
        }
        MailItem mailItem = new MailItem(new MailComposer(mailEnvelope, otherHeaders, mail.MimeStructure), mail.Account, mail.ReceivedDate, mail.OperationsPerformed, mail.EditTime, newSendTime, null, null, mail.CategoryNames, mail.Classification)
        {
            Flags = mail.Flags,
            ReplyDate = mail.ReplyDate,
            ForwardDate = mail.ForwardDate
        };
        mailItem.NotifyWhenReplied = mail.NotifyWhenReplied;
        mailItem.NotifyWhenNotReplied = mail.NotifyWhenNotReplied;
        mailItem.Notes = mail.Notes;
        mail.Folder.MailItems.Add(mailItem);
        mail.Folder.MailItems.Remove(mail);
    }

    /// <summary>
    /// The folders holding the mails of <paramref name="conversation"/> other than
    /// <paramref name="currentFolder"/>, by display path or by the name shown, comma-separated.
    /// </summary>
    public static string GetFolderTextConversation(ConversationItem conversation, Folder? currentFolder, bool displayPath)
    {
        // Mails without a folder and mails in currentFolder are skipped; Distinct relies on Folder
        // equality, so each folder is listed once.
        var folders = conversation.MailItems.Select(m => m.Folder).Where(f => f != null && !f.Equals(currentFolder)).Distinct();
        return string.Join(", ", folders.Select(f => displayPath ? f.DisplayPath : f.DisplayName));
    }

    /// <summary>
    /// Cuts the text before a space near maxlength, searching back at most 14 positions from
    /// maxlength - 1. The space itself is not kept. With maxlength 20 and a space at index 17, the
    /// loop stops at 17 and the first 17 characters are returned.
    /// </summary>
    public static string TrimToFullWord(string orig, int maxlength)
    {
        if (orig.Length <= maxlength)
        {
            return orig;
        }
        int index;
        // If none of the characters from maxlength - 1 down to maxlength - 14 is a space, the loop
        // ends at maxlength - 15. The string is then cut there: 5 characters for maxlength 20.
        for (index = maxlength - 1; index >= 0 && orig[index] != ' ' && index > maxlength - 15; index--)
        {
        }
        return orig.Substring(0, index);
    }

    /// <summary>
    /// The subject is used as the file name as it stands; an empty or missing subject gives
    /// "message.eml".
    /// </summary>
    public static string GenerateFileNameSimple(IMail mailItem)
    {
        if (!string.IsNullOrEmpty(mailItem.Envelope.Subject))
        {
            return mailItem.Envelope.Subject + ".eml";
        }
        return "message.eml";
    }

    public static string GenerateFileName(IMail mailItem)
    {
        string arg = (string.IsNullOrEmpty(mailItem.Envelope.Subject) ? "message" : mailItem.Envelope.Subject);
        // The timestamp comes from the mail's origination date and uses hyphens in the time part,
        // so no colon reaches the file name. It goes before the subject so files sort by date.
        return $"{mailItem.Envelope.OriginationDate.ToString("yyyy-MM-dd HH-mm-ss")} {arg}.eml";
    }

    /// <summary>
    /// Reads the ReadInPlaintext setting and delegates to the boolean overload.
    /// </summary>
    public static IDisplayHandler? GetBestDisplayHandler(MailView view, Settings.Settings settings, [NotNullWhen(true)] out IMimePart? mimePart, [NotNullWhen(true)] out IBody? bestBody)
    {
        return GetBestDisplayHandler(view, settings.ReadInPlaintext, out mimePart, out bestBody);
    }

    /// <summary>
    /// Returns the handler for the first body, in view order, whose best representation has a
    /// registered handler. mimePart and bestBody describe that body. When no body qualifies, all
    /// three results are null.
    /// </summary>
    public static IDisplayHandler? GetBestDisplayHandler(MailView view, bool preferPlain, [NotNullWhen(true)] out IMimePart? mimePart, [NotNullWhen(true)] out IBody? bestBody)
    {
        string[] mimeParts = (preferPlain ? preferPlainMimeParts : preferHtmlMimeParts);
        foreach (IBody body in view.Bodies)
        {
            // The representation is picked per body in the preference order, so a body with both
            // types yields HTML unless plain is preferred.
            mimePart = body.GetBestRepresentation(mimeParts);
            IDisplayHandler displayHandler = DisplayHandlerRegistry.Instance.Get(mimePart.ContentType.MediaType);
            if (displayHandler != null)
            {
                bestBody = body;
                return displayHandler;
            }
        }
        mimePart = null;
        bestBody = null;
        return null;
    }

    /// <summary>
    /// Finds a handler of exactly type THandler. It first checks whether the overall best handler
    /// already has that type, then scans every display part in preference order for one whose
    /// registered handler has that type. This lets a plain-text request succeed on a mail whose
    /// best display is HTML, and the reverse.
    /// </summary>
    private static bool TryGetDisplayHandler<THandler>(MailView view, bool preferPlain, [NotNullWhen(true)] out THandler? handler, [NotNullWhen(true)] out IMimePart? mimePart) where THandler : class, IDisplayHandler
    {
        if (GetBestDisplayHandler(view, preferPlain, out mimePart, out var _) is THandler bestHandler && mimePart != null)
        {
            handler = bestHandler;
            return true;
        }
        foreach (IMimePart displayPart in view.GetDisplayParts(preferPlain ? preferPlainMimeParts : preferHtmlMimeParts))
        {
            if (DisplayHandlerRegistry.Instance.Get(displayPart.ContentType.MediaType) is THandler partHandler)
            {
                handler = partHandler;
                mimePart = displayPart;
                return true;
            }
        }
        handler = null;
        mimePart = null;
        return false;
    }

    /// <summary>
    /// Uses the ReadInPlaintext setting as the plain-text preference.
    /// </summary>
    public static IDisplayInformation GetBestDisplayInformation(MailView view, Settings.Settings settings)
    {
        return GetBestDisplayInformation(view, settings.ReadInPlaintext);
    }

    public static IDisplayInformation GetBestDisplayInformation(MailView view, bool preferPlain = false)
    {
        return GetBestDisplayInformation(view, preferPlain, null);
    }

    /// <summary>
    /// Never returns null: the stitched result is preferred, then the best handler's output, and
    /// otherwise a DummyDisplayInformation. Links are detected only on the stitched path's request;
    /// the handler fallback passes no such option.
    /// </summary>
    public static IDisplayInformation GetBestDisplayInformation(MailView view, bool preferPlain, string? cssStyle)
    {
        // When the stitcher succeeds it produces the full result and the per-body handler lookup
        // below is not run.
        if (MailViewBodyStitcher.TryCreateDisplayInformation(view, preferPlain, cssStyle, detectLinks: true, out var displayInformation))
        {
            return displayInformation;
        }
        IDisplayInformation? result = null;
        IDisplayHandler displayHandler = GetBestDisplayHandler(view, preferPlain, out IMimePart mimePart, out var _);
        if (displayHandler != null && mimePart != null)
        {
            result = displayHandler.GetDisplayInformation(mimePart, preferPlain);
        }
        return result ?? new DummyDisplayInformation();
    }

    public static IDisplayInformation GetBestDisplayInformationWithoutStyles(MailView view, Settings.Settings settings, bool detectLinks = true)
    {
        return GetBestDisplayInformationWithoutStyles(view, settings.ReadInPlaintext, detectLinks);
    }

    /// <summary>
    /// Same selection as GetBestDisplayInformation but with styles removed. HTML and plain handlers
    /// have dedicated no-style methods; any other handler falls back to its normal display
    /// information.
    /// </summary>
    public static IDisplayInformation GetBestDisplayInformationWithoutStyles(MailView view, bool preferPlain = false, bool detectLinks = true)
    {
        if (MailViewBodyStitcher.TryCreateDisplayInformation(view, preferPlain, null, detectLinks, out var displayInformation))
        {
            return displayInformation;
        }
        IDisplayInformation? result = null;
        IDisplayHandler displayHandler = GetBestDisplayHandler(view, preferPlain, out IMimePart mimePart, out var _);
        if (displayHandler != null && mimePart != null)
        {
            if (displayHandler is TextHtmlHandler textHtmlHandler)
            {
                result = textHtmlHandler.GetDisplayInformationWithoutStyle(mimePart, preferPlain, detectLinks);
            }
            else if (displayHandler is TextPlainHandler textPlainHandler)
            {
                result = textPlainHandler.GetDisplayInformationWithoutStyle(mimePart);
            }
            else
            {
                result = displayHandler.GetDisplayInformation(mimePart);
            }
        }
        return result ?? new DummyDisplayInformation();
    }

    /// <summary>
    /// Returns null, not a dummy, when the mail has no part a TextPlainHandler can render, so
    /// callers can tell "no plain body" apart from an empty one.
    /// </summary>
    public static IDisplayInformation? GetPlainDisplayInformationWithoutStyles(MailView view, bool detectLinks = true)
    {
        if (MailViewBodyStitcher.TryCreatePlainDisplayInformation(view, null, detectLinks, out var displayInformation))
        {
            return displayInformation;
        }
        if (!TryGetDisplayHandler<TextPlainHandler>(view, preferPlain: true, out TextPlainHandler handler, out IMimePart mimePart))
        {
            return null;
        }
        return handler.GetDisplayInformationWithoutStyle(mimePart);
    }

    /// <summary>
    /// Decodes plain-text parts to a string, or returns null when no plain part exists. Stitched
    /// bodies give several parts. Otherwise a single part comes from the plain handler lookup.
    /// </summary>
    public static async Task<string?> GetPlainTextBodyAsync(MailView view, CancellationToken cancellationToken)
    {
        IMimePart[] parts;
        if (MailViewBodyStitcher.TryGetPlainBodyParts(view, out var plainBodyParts))
        {
            parts = plainBodyParts;
        }
        else
        {
            if (!TryGetDisplayHandler<TextPlainHandler>(view, preferPlain: true, out var _, out var mimePart))
            {
                return null;
            }
            parts = new IMimePart[1] { mimePart };
        }
        StringBuilder text = new StringBuilder();
        foreach (IMimePart part in parts)
        {
            string content = await ReadPartContentAsStringAsync(part, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            // Parts are separated by one blank line. Trailing line breaks are trimmed only when
            // there are several parts: "Hi\r\n" and "Bye\r\n" become "Hi\r\n\r\nBye", while a
            // single "Hi\r\n" is returned unchanged.
            if (text.Length > 0)
            {
                text.Append("\r\n\r\n");
            }
            text.Append((parts.Length > 1) ? content.TrimEnd('\r', '\n') : content);
        }
        return text.ToString();
    }

    /// <summary>
    /// Takes the HTML body without styles and without link detection and converts it to text; null
    /// when the mail has no HTML part.
    /// </summary>
    public static async Task<string?> GetHtmlBodyAsPlainTextAsync(MailView view, CancellationToken cancellationToken)
    {
        IDisplayInformation? htmlDisplayInformation = GetHtmlDisplayInformationWithoutStyles(view, makePlain: false, detectLinks: false);
        if (htmlDisplayInformation != null)
        {
            return await ConvertToPlainTextAsync(htmlDisplayInformation, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
        return null;
    }

    public static async Task<string> ConvertToPlainTextAsync(IDisplayInformation htmlDisplayInformation, CancellationToken cancellationToken)
    {
        return HtmlConversion.HtmlConversion.MakePlainText(await ReadAsStringAsync(htmlDisplayInformation, cancellationToken).ConfigureAwait(continueOnCapturedContext: false));
    }

    /// <summary>
    /// Disposes the display information's content stream after reading. The reader detects byte
    /// order marks and uses a 64 KiB buffer.
    /// </summary>
    public static async Task<string> ReadAsStringAsync(IDisplayInformation displayInformation, CancellationToken cancellationToken)
    {
        using Stream contentStream = displayInformation.ContentStream;
        using StreamReader reader = new StreamReader(contentStream, null, true, 65536, false);
        return await reader.ReadToEndAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    /// The part is first copied fully into memory so CharsetEncoding.GetEncoding can be given both
    /// the declared charset and the raw bytes. The same buffer is then decoded.
    /// </summary>
    private static async Task<string> ReadPartContentAsStringAsync(IMimePart part, CancellationToken cancellationToken)
    {
        using ScatteredMemoryStream content = new ScatteredMemoryStream();
        using (Stream contentStream = part.ContentStream)
        {
            await contentStream.CopyToAsync(content, 65536, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
        // The copy leaves the buffer positioned at its end. Rewinding is needed, or encoding
        // detection and the reader would see no data.
        content.Position = 0L;
        System.Text.Encoding encoding = CharsetEncoding.GetEncoding(part.ContentType.CharSet, content);
        StreamReader reader = new StreamReader(content, encoding);
        try
        {
            return await reader.ReadToEndAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
        finally
        {
            ((IDisposable)reader)?.Dispose();
        }
    }

    /// <summary>
    /// Returns null when no part has a TextHtmlHandler. makePlain and detectLinks are handed to the
    /// handler's no-style method; the stitched path uses only detectLinks.
    /// </summary>
    public static IDisplayInformation? GetHtmlDisplayInformationWithoutStyles(MailView view, bool makePlain = false, bool detectLinks = true)
    {
        if (MailViewBodyStitcher.TryCreateHtmlDisplayInformation(view, null, detectLinks, out var displayInformation))
        {
            return displayInformation;
        }
        if (!TryGetDisplayHandler<TextHtmlHandler>(view, preferPlain: false, out TextHtmlHandler handler, out IMimePart mimePart))
        {
            return null;
        }
        return handler.GetDisplayInformationWithoutStyle(mimePart, makePlain, detectLinks);
    }

    /// <summary>
    /// The stitched path honours preferPlain. The fallback, however, looks up handlers with HTML
    /// first and passes preferPlain on to the HTML handler's print method instead. Non-text
    /// handlers fall back to their normal display information, and a dummy is returned when nothing
    /// matches.
    /// </summary>
    public static IDisplayInformation GetBestDisplayInformationForPrint(MailView view, bool preferPlain, bool detectLinks)
    {
        if (MailViewBodyStitcher.TryCreateDisplayInformation(view, preferPlain, null, detectLinks, out var displayInformation))
        {
            return displayInformation;
        }
        IDisplayInformation? result = null;
        IDisplayHandler displayHandler = GetBestDisplayHandler(view, preferPlain: false, out IMimePart mimePart, out var _);
        if (displayHandler != null && mimePart != null)
        {
            if (displayHandler is TextHtmlHandler textHtmlHandler)
            {
                result = textHtmlHandler.GetPrintInformation(mimePart, preferPlain, detectLinks);
            }
            else if (displayHandler is TextPlainHandler textPlainHandler)
            {
                result = textPlainHandler.GetPrintInformation(mimePart);
            }
            else
            {
                result = displayHandler.GetDisplayInformation(mimePart);
            }
        }
        return result ?? new DummyDisplayInformation();
    }

    /// <summary>
    /// Builds a script snippet that toggles the crypto info banners for one message in the page.
    /// The isLoaded guard, when requested, skips the whole snippet if the page script that defines
    /// isLoaded has not run. Despite the nullable return type, a string is returned on every path.
    /// </summary>
    public static string? GetCryptoJS(ICryptographicDecoder decoder, string messageId, bool withIsLoadedTest = true)
    {
        bool encrypted = false;
        bool signed = false;
        bool encryptionError = false;
        bool encryptionPasswordNeeded = false;
        bool signatureError = false;
        // The three encryption states are exclusive: a needed certificate password wins over an
        // encryption error, which wins over plain success.
        if (decoder.Info != null && decoder.Info.IsEncrypted && decoder.Info.Encryption != null)
        {
            if (decoder.Info.Encryption.EncryptionCertificatePasswordNeeded)
            {
                encryptionPasswordNeeded = true;
            }
            else if (decoder.Info.Encryption.HasEncryptionError)
            {
                encryptionError = true;
            }
            else
            {
                encrypted = true;
            }
        }
        if (decoder.Info != null && decoder.Info.IsSigned && decoder.Info.Signature != null)
        {
            if (decoder.Info.Signature.HasSignatureError)
            {
                signatureError = true;
            }
            else
            {
                signed = true;
            }
        }
        // Each warning banner is explicitly shown or hidden, so running the snippet again after
        // the crypto state changes clears banners from an earlier run.
        StringBuilder js = StringBuilderCache.Acquire();
        if (withIsLoadedTest)
        {
            js.Append("if (typeof(isLoaded) !== 'undefined') {");
        }
        if (encryptionError)
        {
            js.Append("showAdditionalInfo('", messageId, "', 'info_encryption_warning');");
        }
        else
        {
            js.Append("hideAdditionalInfo('", messageId, "', 'info_encryption_warning');");
        }
        if (encryptionPasswordNeeded)
        {
            js.Append("showAdditionalInfo('", messageId, "', 'info_encryption_password');");
        }
        else
        {
            js.Append("hideAdditionalInfo('", messageId, "', 'info_encryption_password');");
        }
        if (signatureError)
        {
            js.Append("showAdditionalInfo('", messageId, "', 'info_signature_warning');");
        }
        else
        {
            js.Append("hideAdditionalInfo('", messageId, "', 'info_signature_warning');");
        }
        // A valid signature shows a single banner that also mentions encryption when present, with
        // the signer's friendly names and info: links built from the message id. Both the
        // encrypted and signed banners are hidden first, so only one remains visible.
        if (signed)
        {
            string encryptedInlineUri = "info:encrypted/" + messageId;
            string signedInlineUri = "info:signed_by/" + messageId;
            string signer = decoder.Info?.Signature?.GetFriendlySigners() ?? string.Empty;
            string message = (encrypted ? string.Format(Resources.UI.Controls_base.ThisMessageIsSignedAndEncrypted, signedInlineUri, signer, encryptedInlineUri) : string.Format(Resources.UI.Controls_base.ThisMessageIsSignedBy, signedInlineUri, signer));
            js.Append("hideAdditionalInfo('", messageId, "', 'info_encrypted');");
            js.Append("hideAdditionalInfo('", messageId, "', 'info_signed');");
            // The formatted message goes into a JavaScript string literal, so it is encoded for
            // that context before being appended.
            js.Append("showAdditionalInfoHtml('", messageId, "', 'info_signed', '", JsUtils.JavaScriptStringEncodeNoXmlEmbed(message), "');");
        }
        else if (encrypted)
        {
            string inlineUri = "info:encrypted/" + messageId;
            string encryptedMessage = string.Format(Resources.UI.Controls_base.ThisMessageIsEncrypted, inlineUri);
            js.Append("hideAdditionalInfo('", messageId, "', 'info_signed');");
            js.Append("hideAdditionalInfo('", messageId, "', 'info_encrypted');");
            js.Append("showAdditionalInfoHtml('", messageId, "', 'info_encrypted', '", JsUtils.JavaScriptStringEncodeNoXmlEmbed(encryptedMessage), "');");
        }
        else
        {
            js.Append("hideAdditionalInfo('", messageId, "', 'info_signed');");
            js.Append("hideAdditionalInfo('", messageId, "', 'info_encrypted');");
        }
        if (withIsLoadedTest)
        {
            js.Append('}');
        }
        return StringBuilderCache.GetStringAndRelease(js);
    }

    /// <summary>
    /// Creates a mail search folder named by the address's short form that matches the address via
    /// an email: query. The address is wrapped as one quoted token so spaces or other query syntax
    /// inside it stay a single value. The archive is excluded.
    /// </summary>
    public static void CreateSearchFolderFromMailAddress(MailAddress address, AccountManager accountManager)
    {
        accountManager.CreateSearchFolder(ItemType.Mail, address.ToShortString(), new QueryTextAndFolders("email:" + QueryTextConverter.TokensToString(new Token[1]
        {
            new Token(TokenType.QuotedValue, address.Address, 0, new List<int>())
        }), null, includeArchive: false));
    }

    /// <summary>
    /// Queues a disposition-notification reply in the sender account's Outbox and marks the
    /// original as notified. The mail's own account is used when it can send, otherwise
    /// defaultAccount.
    /// </summary>
    public static void SendReadReceipt(MailItem message, MailAccount defaultAccount, string text, bool sendImmediately)
    {
        MailAccount mailAccount = AccountUtils.GetMailAccount(message);
        if (mailAccount != null && !mailAccount.CanSend)
        {
            mailAccount = null;
        }
        MailAccount senderAccount = mailAccount ?? defaultAccount;
        // A mail that is itself a disposition notification (multipart/report with report-type
        // disposition-notification) gets no receipt. It is still flagged as notified below, so a
        // receipt is never answered by another receipt.
        if (!(string.Equals(message.MimeStructure.ContentType.MediaType, "multipart/report", StringComparison.OrdinalIgnoreCase) && string.Equals(message.MimeStructure.ContentType.GetParameter("report-type"), "disposition-notification", StringComparison.OrdinalIgnoreCase)))
        {
            // The From address is the account alias that appears among the original To recipients.
            // Failing that it is the catch-all recipient when catch-all is enabled, and finally
            // the account's main address.
            MailAddress mailAddress = senderAccount.MailConfiguration.Aliases.FirstOrDefault((MailAddress a) => message.Envelope.To.Any((MailAddress e) => a.EqualAddress(e)));
            if ((object)mailAddress == null && senderAccount.CatchAllEnabled)
            {
                TryGetCatchAllSenderAddress(message, senderAccount, out mailAddress);
            }
            if (mailAddress == null)
            {
                mailAddress = senderAccount.MailConfiguration.EmailAddress;
            }
            // text is a format string: {0} is the receipt's from address, {1} the original mail's
            // date in local time, and {2} the current local time. Both times use dd-MM-yyyy
            // HH:mm:ss with invariant culture.
            string textBody = string.Format(text, mailAddress.ToString(), message.Envelope.OriginationDate.ToLocalTime().ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture), DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            MailItem mailItem = new MailItem(new ReceiptMail(message, mailAddress, textBody), senderAccount.Configuration.ConfigurationUID, DateTime.UtcNow, null, null, null, message.Classification);
            mailItem.Flags |= MailFlags.Sent;
            Folder specialFolder = senderAccount.GetSpecialFolder(SpecialFolderType.Outbox);
            // Without an Outbox the receipt is not stored or sent, but the original is still
            // flagged below. Sending starts right away only when sendImmediately is true.
            if (specialFolder != null)
            {
                specialFolder.MailItems.Add(mailItem);
                if (sendImmediately)
                {
                    senderAccount.Send();
                }
            }
        }
        message.Flags |= MailFlags.DispositionNotified;
    }

    /// <summary>
    /// Works out which of the mail's recipient addresses it actually reached, for catch-all
    /// accounts. The result gets its display name from account when one is given. Returns false and
    /// a null address when no single candidate is found.
    /// </summary>
    public static bool TryGetCatchAllSenderAddress(MailItem mailItem, MailAccount? account, [NotNullWhen(true)] out MailAddress? senderAddress)
    {
        senderAddress = null;
        // Envelope-To, then X-Envelope-To, are read only when the headers are downloaded. The
        // first address of the first parseable, non-empty header wins.
        if (StoredMimePartUtils.IsHeaderDownloaded(mailItem.MimeStructure))
        {
            if (mailItem.Headers.TryGetValue("Envelope-To", out var envelopeTo) && MailAddressCollection.TryParse(envelopeTo, out MailAddressCollection envelopeToAddresses) && envelopeToAddresses.Count > 0)
            {
                senderAddress = envelopeToAddresses[0];
            }
            else if (mailItem.Headers.TryGetValue("X-Envelope-To", out var xEnvelopeTo) && MailAddressCollection.TryParse(xEnvelopeTo, out MailAddressCollection xEnvelopeToAddresses) && xEnvelopeToAddresses.Count > 0)
            {
                senderAddress = xEnvelopeToAddresses[0];
            }
        }
        if (senderAddress == null)
        {
            List<string>? endsWith = null;
            MailAddress[] accountAddresses = Array.Empty<MailAddress>();
            MailAccount mailAccount = AccountUtils.GetMailAccount(mailItem);
            if (mailAccount != null)
            {
                accountAddresses = mailAccount.MailAddresses;
                List<string> args = mailAccount.ListAdvancedParameters();
                if (mailAccount.Configuration is IAccountConfigurationWithAdvancedParameters accountConfigurationWithAdvancedParameters && !string.IsNullOrWhiteSpace(accountConfigurationWithAdvancedParameters.AdvancedParameters))
                {
                    args.AddRange(accountConfigurationWithAdvancedParameters.AdvancedParametersArgs);
                }
                // Collects the value after each --catch-all-ends-with argument. The bound Count -
                // 2 guarantees that a following value exists, and ++i skips that value so it is
                // not read as a flag. For instance "--catch-all-ends-with @shop.example" adds
                // "@shop.example".
                for (int i = 0; i <= args.Count - 2; i++)
                {
                    if (args[i].Equals("--catch-all-ends-with", StringComparison.OrdinalIgnoreCase))
                    {
                        (endsWith ?? (endsWith = new List<string>())).Add(args[++i]);
                    }
                }
            }
            // A mail found by remote search uses its From address when that has a non-blank
            // address.
            if ((mailItem.Flags & MailFlags.IsSearchedRemotely) != 0 && !string.IsNullOrWhiteSpace(mailItem.Envelope.From?.Address))
            {
                senderAddress = mailItem.Envelope.From;
            }
            else if (endsWith is null && mailItem.Envelope.To.Count == 1 && mailItem.Envelope.CC.Count == 0)
            {
                senderAddress = mailItem.Envelope.To[0];
            }
            else
            {
                if (endsWith is null)
                {
                    List<string> hosts = accountAddresses.Select((MailAddress a) => a.Host).Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
                    endsWith = new List<string>(hosts.Count);
                    endsWith.AddRange(hosts.Select((string d) => "@" + d));
                }
                foreach (MailAddress recipient in mailItem.Envelope.To.Concat(mailItem.Envelope.CC).Where((MailAddress a) => endsWith.Any((string end) => a.Address.EndsWith(end, StringComparison.InvariantCultureIgnoreCase))))
                {
                    if (senderAddress is null)
                    {
                        senderAddress = recipient;
                        continue;
                    }
                    senderAddress = null;
                    break;
                }
            }
        }
        if (senderAddress != null && account != null)
        {
            senderAddress = account.UpdateMailAddressName(senderAddress);
        }
        return senderAddress != null;
    }

    /// <summary>
    /// True when any contact in the unsafe-content whitelist folder matches the address through a
    /// filtered folder view.
    /// </summary>
    public static bool IsUnsafeContentWhitelistedAddress(string address, AccountManager accountManager)
    {
        return accountManager.UnsafeContentWhitelistFolder.CreateFilteredFolder(new RenriVel.Storage.Contact.Query.MailAddressQuery(address)).ContactItems.Any();
    }

    /// <summary>
    /// True when the address belongs to any contact found by the account manager, regardless of
    /// folder.
    /// </summary>
    public static bool IsUnsafeContentWhitelistedContact(string address, AccountManager accountManager)
    {
        return accountManager.FindContactByEmail(address).Any();
    }

    /// <summary>
    /// Decides, for a reply or forward, whether to ask before loading external content and whether
    /// to show it from the original mail. Only a stored MailItem can supply the
    /// DisplayUnsafeContent flag or tracking-pixel information; other mails count as not shown and
    /// not tracking-free.
    /// </summary>
    public static (bool askBeforeDownloading, bool showUnsafeContent) ComposeShowUnsafeContent(Settings.Settings settings, AccountManager accountManager, IMail originalMail)
    {
        MailItem mailItem = originalMail as MailItem;
        bool combineAskBeforeDownloadingExternalContent = settings.AskComposeBeforeDownloadingExternalContent;
        bool combineShowUnsafeContentFromOriginal = (mailItem?.Flags.HasFlag(MailFlags.DisplayUnsafeContent) ?? false);
        // The privacy option is consulted only when the original was not already shown with unsafe
        // content. Under BlockExternalImages the exceptions are tried in order: whitelist, contact
        // list, no tracking detected. The first that grants display stops the rest.
        if (!combineShowUnsafeContentFromOriginal && settings.PrivacyExternalContentOption == PrivacyExternalContentOption.AlwaysShowExternalContent)
        {
            combineShowUnsafeContentFromOriginal = true;
        }
        else if (!combineShowUnsafeContentFromOriginal && settings.PrivacyExternalContentOption == PrivacyExternalContentOption.DisplayImagesWhenTrackingNotDetected && mailItem != null && !mailItem.HasTrackingPixel)
        {
            combineShowUnsafeContentFromOriginal = true;
        }
        else if (!combineShowUnsafeContentFromOriginal && settings.PrivacyExternalContentOption == PrivacyExternalContentOption.BlockExternalImages)
        {
            if (settings.PrivacyExternalContentBlockExceptionsOptions.HasFlag(PrivacyExternalContentBlockExceptionsOptions.Whitelist))
            {
                combineShowUnsafeContentFromOriginal = IsUnsafeContentWhitelistedAddress(originalMail.Envelope.From.Address, accountManager);
            }
            if (!combineShowUnsafeContentFromOriginal && settings.PrivacyExternalContentBlockExceptionsOptions.HasFlag(PrivacyExternalContentBlockExceptionsOptions.PeopleInContactList))
            {
                combineShowUnsafeContentFromOriginal = IsUnsafeContentWhitelistedContact(originalMail.Envelope.From.Address, accountManager);
            }
            if (!combineShowUnsafeContentFromOriginal && settings.PrivacyExternalContentBlockExceptionsOptions.HasFlag(PrivacyExternalContentBlockExceptionsOptions.EmailTrackingDetected))
            {
                combineShowUnsafeContentFromOriginal = mailItem != null && !mailItem.HasTrackingPixel;
            }
        }
        // When asking is off and nothing above allowed the content, the compose-time download
        // setting has the last word.
        if (!combineAskBeforeDownloadingExternalContent && !combineShowUnsafeContentFromOriginal)
        {
            combineShowUnsafeContentFromOriginal = settings.ComposeDownloadExternalContent;
        }
        return (combineAskBeforeDownloadingExternalContent, combineShowUnsafeContentFromOriginal);
    }

    /// <summary>
    /// Searches the account's all-items folder for the item's conversation id and returns the first
    /// conversation, or null if none matches.
    /// </summary>
    public static ConversationItem? GetConversation(MailItem item)
    {
        return item.Folder.Account.FolderCache.AllItemFolder.CreateFilteredFolder(new ConversationIdQuery(item.DataObject.ConversationId)).ConversationItems.FirstOrDefault();
    }

    /// <summary>
    /// Marks the moved mails as read according to the target folder and the matching setting,
    /// applied per source folder. A trash target returns early, so the spam and archive checks are
    /// skipped even when the trash setting applies.
    /// </summary>
    public static void MarkAsReadIfNecessary(AccountManager accountManager, IEnumerable<MailItem> items, Folder moveTargetFolder, Settings.Settings settings)
    {
        if (settings.MarkMessagesReadMovedToTrash)
        {
            if (moveTargetFolder.SpecialType == SpecialFolderType.Trash || moveTargetFolder.IsTrashSubfolder)
            {
                items.ForEachFolder(delegate (Folder f, IReadOnlyList<MailItem> i)
                {
                    f.MailItems.MarkAsRead(i);
                });
                return;
            }
        }
        if (settings.MarkMessagesReadMovedToSpam && (moveTargetFolder.SpecialType == SpecialFolderType.Spam || moveTargetFolder.IsSpamSubfolder))
        {
            // For spam targets the HasBeenRead flag is set directly; the second argument clears no
            // flags.
            items.ForEachFolder(delegate (Folder f, IReadOnlyList<MailItem> i)
            {
                f.MailItems.SetFlags(i, MailFlags.HasBeenRead, MailFlags.None);
            });
        }
        else if (settings.MarkMessagesReadMovedToArchive && (moveTargetFolder.SpecialType == SpecialFolderType.Archive || moveTargetFolder.IsSpamSubfolder || moveTargetFolder.Account == accountManager.ArchiveAccount))
        {
            items.ForEachFolder(delegate (Folder f, IReadOnlyList<MailItem> i)
            {
                f.MailItems.MarkAsRead(i);
            });
        }
    }

    /// <summary>
    /// Pulls sent-but-undoable messages back into the Drafts folder of their account, flagging them
    /// as drafts. Messages flagged SendOnlyLimitedMime are deleted unless pinned; pinned ones lose
    /// the pin and are moved back like the rest.
    /// </summary>
    public static void UndoSend(AccountManager accountManager, IEnumerable<MailItem> messages)
    {
        // ToList materialises the groups before any message is moved or removed, so changing
        // folder contents cannot disturb the grouping being enumerated.
        foreach (IGrouping<string, MailItem> group in messages.GroupBy((MailItem m) => m.AccountId).ToList())
        {
            foreach (MailItem message in group)
            {
                string accountId = group.Key;
                if (message.Flags.HasFlag(MailFlags.SendOnlyLimitedMime))
                {
                    if (!message.Flags.HasFlag(MailFlags.Pinned))
                    {
                        message.Folder.MailItems.Remove(message);
                        continue;
                    }
                    message.Flags &= ~MailFlags.Pinned;
                }
                Folder moveTargetFolder = getMoveTargetFolder(accountId);
                message.Flags |= MailFlags.Draft;
                message.Folder.MailItems.Move(message, moveTargetFolder);
            }
        }
        // Uses the Drafts folder of the account bound to the message's account, falling back to
        // the manager's fallback mail account.
        Folder getMoveTargetFolder(string accountKey)
        {
            MailAccount? bindingAccount = AccountUtils.GetBindingAccount<MailAccount>(accountManager.GetAccountById(accountKey));
            if (bindingAccount != null)
            {
                return bindingAccount.GetSpecialFolder(SpecialFolderType.Draft);
            }
            return accountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Draft);
        }
    }

    /// <summary>
    /// Checks a mail against the account's limits in this order: attachment count, total size,
    /// total attachment size, then the user's soft warning size. messageLimit reports the limit
    /// that was hit, or long.MaxValue when none was.
    /// </summary>
    public static CheckMailSizeResult CheckMailSize(MailItem mailItem, MailAccount mailAccount, Settings.Settings settings, out long messageLimit)
    {
        MailView mailView = new MailView(mailItem);
        // Linked resources count toward the attachment limit as well as attachments, but the check
        // runs only when the mail is flagged as having attachments.
        if (mailAccount.MaximumAttachments.HasValue && mailItem.HasAttachments && mailView.Attachments.Count + mailView.LinkedResources.Count > mailAccount.MaximumAttachments.Value)
        {
            messageLimit = mailAccount.MaximumAttachments.Value;
            return CheckMailSizeResult.AttachmentsCountLimitExceeded;
        }
        long? maximumSendingSize = mailAccount.MaximumSendingSize;
        long? maximumTotalAttachmentsSize = mailAccount.MaximumTotalAttachmentsSize;
        // Cloud attachments are left out because they are not embedded. For in-memory or
        // shared-file streams the stream length is used, otherwise the attachment's declared size.
        long attachmentsSize = mailView.Attachments.Where((Attachment a) => !(a is CloudAttachment)).Sum(delegate (Attachment s)
        {
            if (!(s.ContentStream is ScatteredMemoryStream scatteredMemoryStream))
            {
                SharedFileInputStream sharedFileInputStream = s.ContentStream as SharedFileInputStream;
                return sharedFileInputStream?.Length ?? s.Size;
            }
            return scatteredMemoryStream.Length;
        });
        messageLimit = long.MaxValue;
        // The size checks run when the account has a hard sending size or the user asked to be
        // warned about large mails. Account limits are checked first and mark the result as hard.
        if (settings?.NotifyLargeMessageOnSend == true || maximumSendingSize.HasValue)
        {
            bool hardLimit = false;
            bool limitExceeded = false;
            if (maximumSendingSize.HasValue && mailItem.Size > maximumSendingSize.Value)
            {
                limitExceeded = true;
                messageLimit = maximumSendingSize.Value;
                hardLimit = true;
            }
            else if (maximumTotalAttachmentsSize.HasValue && attachmentsSize > maximumTotalAttachmentsSize.Value)
            {
                limitExceeded = true;
                messageLimit = maximumTotalAttachmentsSize.Value;
                hardLimit = true;
            }
            else if (settings?.NotifyLargeMessageOnSend == true)
            {
                // The setting is in megabytes: a value of 25 gives a limit of 26,214,400 bytes.
                // Exceeding it gives the soft, non-hard result.
                messageLimit = settings.NotifyLargeMessageOnSendSize * 1024 * 1024;
                limitExceeded = mailItem.Size > messageLimit;
            }
            if (limitExceeded)
            {
                // The kind of result depends on whether attachments alone fit. With a 10 MB limit
                // and 12 MB of attachments, an attachment-size result is returned. With 4 MB of
                // attachments in an 11 MB mail, a message-size result is returned.
                if (attachmentsSize <= messageLimit)
                {
                    return hardLimit ? CheckMailSizeResult.MessageSizeHardLimitExceeded : CheckMailSizeResult.MessageSizeLimitExceeded;
                }
                return hardLimit ? CheckMailSizeResult.AttachmentsSizeHardLimitExceeded : CheckMailSizeResult.AttachmentsSizeLimitExceeded;
            }
        }
        return CheckMailSizeResult.OK;
    }

    /// <summary>
    /// Drafts and mails in a Sent folder show their origination date; other stored mails show their
    /// received date. For other mails the received date is read if available. A missing date
    /// (DateTime.MinValue) falls back to the origination date.
    /// </summary>
    public static DateTime GetMailUIDate(IMail mail)
    {
        DateTime date;
        if (mail is MailItem mailItem)
        {
            date = (mailItem.IsDraft || mailItem.Folder?.SpecialType == SpecialFolderType.Sent) ? mailItem.Envelope.OriginationDate : mailItem.ReceivedDate;
        }
        else
        {
            mail.TryGetReceivedDate(out date);
        }
        if (date == DateTime.MinValue && mail != null)
        {
            date = mail.Envelope.OriginationDate;
        }
        return date;
    }

    /// <summary>
    /// Returns a UTC send time, or DateTime.MinValue for "no scheduled time". Drafts always get
    /// MinValue, except when an exact date and time was chosen and given.
    /// </summary>
    public static DateTime CalculateSendingTime(Settings.Settings settings, SendLaterOption sendLaterSelectedOption, bool draft, DateTime? sendLaterExactTime = null)
    {
        if (sendLaterSelectedOption == SendLaterOption.SelectedDateAndTime)
        {
            if (sendLaterExactTime.HasValue)
            {
                return sendLaterExactTime.Value.ToUniversalTime();
            }
            // An exact-time choice without a value degrades to the -1 value, which the code below
            // treats as sending now.
            sendLaterSelectedOption = (SendLaterOption)(-1);
        }
        if (draft)
        {
            return DateTime.MinValue;
        }
        if ((int)sendLaterSelectedOption == -1 && settings.SendImmediately)
        {
            // Sending now with undo-send enabled delays the send by the chosen number of seconds,
            // e.g. In10Seconds yields now plus 10 seconds. A zero setting or an unlisted option
            // sends without delay.
            if (settings.UndoSendOptions != 0)
            {
                int seconds;
                switch (settings.UndoSendOptions)
                {
                case UndoSendOption.In3Seconds:
                    seconds = 3;
                    break;
                case UndoSendOption.In5Seconds:
                    seconds = 5;
                    break;
                case UndoSendOption.In10Seconds:
                    seconds = 10;
                    break;
                case UndoSendOption.In15Seconds:
                    seconds = 15;
                    break;
                case UndoSendOption.In20Seconds:
                    seconds = 20;
                    break;
                case UndoSendOption.In30Seconds:
                    seconds = 30;
                    break;
                case UndoSendOption.In45Seconds:
                    seconds = 45;
                    break;
                default:
                    seconds = -1;
                    break;
                }
                if (seconds > 0)
                {
                    return DateTime.UtcNow.AddSeconds(seconds);
                }
            }
            return DateTime.MinValue;
        }
        // Any other option's numeric value is the delay in minutes, so an option with value 60
        // yields the current UTC time plus one hour.
        return DateTime.UtcNow.AddMinutes((int)sendLaterSelectedOption);
    }
}
