/*
 * Reads a whole message into memory, has MimeKit parse it, and wraps the result in the program's
 * mail model. The constructor records the byte count, then builds the root ParsedMimePart. That
 * root's header holds the message header merged with the body's content fields. Headers is parsed
 * back from those bytes, and the envelope is built straight from the MimeMessage. Each
 * ParsedMimePart writes its header bytes once, fills its decoded and encoded byte caches on first
 * use, and hands out a new read-only stream over the cached bytes on every call. All writing uses
 * the shared CRLF options.
 */
using System.Text;
using MimeKit;

namespace RenriVel.Mail;

/// <summary>
/// Reads a message in Internet format (RFC 5322 / MIME) into the mail model. The parsing is
/// MimeKit's; this class exposes its result as <see cref="IMail"/>: the envelope from the header,
/// the MIME tree as <see cref="IMimePart"/>s, the top-level header fields and the size.
/// </summary>
public class MailParser : IMail
{
    /// <summary>
    /// Shared format options that make every header and body written here end lines with CRLF, the
    /// same line ends MailHeaderDictionary.Write uses.
    /// </summary>
    private static readonly FormatOptions Dos = CreateFormatOptions();

    public MailParser(Stream stream)
    {
        // Size counts the bytes from the caller's current position to the end. Position is reset
        // because CopyTo leaves it at the end, where Load would find nothing.
        var data = new MemoryStream();
        stream.CopyTo(data);
        Size = data.Length;
        data.Position = 0;

        var message = MimeMessage.Load(ParserOptions.Default, data);
        // A message without a body gets an empty text/plain part, so MimeStructure is never null.
        // Only the root receives the message header fields.
        MimeStructure = new ParsedMimePart(message.Body ?? new TextPart("plain"), message.Headers);
        // Reading Headers here parses the root header bytes at once, so Headers holds both the
        // message fields and the body's content fields.
        Headers = MimeStructure.Headers;
        Envelope = CreateEnvelope(message);
    }

    public MailParser(byte[] data)
        : this(new MemoryStream(data, false))
    {
    }

    public MailParser(ReadOnlySpan<byte> data)
        : this(data.ToArray())
    {
    }

    public IMailEnvelope Envelope { get; }

    public IMimePart MimeStructure { get; }

    public MailHeaderDictionary Headers { get; }

    public long Size { get; }

    private static FormatOptions CreateFormatOptions()
    {
        var options = FormatOptions.Default.Clone();
        options.NewLineFormat = NewLineFormat.Dos;
        return options;
    }

    private static IMailEnvelope CreateEnvelope(MimeMessage message)
    {
        // Mailboxes flattens groups. An empty list gives MailAddress.Invalid, because
        // FirstOrDefault yields null.
        MailAddress First(InternetAddressList list) => list.Mailboxes.Select(MailAddress.FromMailbox).FirstOrDefault() ?? MailAddress.Invalid;
        MailAddressCollection All(InternetAddressList list) => new MailAddressCollection(list.Mailboxes.Select(MailAddress.FromMailbox));

        var from = First(message.From);
        var sender = message.Sender != null ? MailAddress.FromMailbox(message.Sender) : from;
        // A Reply-To holding only an empty group has Count above zero yet no mailbox, so it gives
        // Invalid rather than From.
        var replyTo = message.ReplyTo.Count > 0 ? First(message.ReplyTo) : from;

        // An In-Reply-To or References value that does not parse gives an empty collection.
        if (!MessageIdCollection.TryParse(message.Headers[HeaderId.InReplyTo], out var inReplyTo))
            inReplyTo = new MessageIdCollection();
        if (!MessageIdCollection.TryParse(message.Headers[HeaderId.References], out var references))
            references = new MessageIdCollection();
        // The result is not checked, so an unreadable Message-ID keeps whatever TryParse left in
        // the out value. It does not get MessageId.Random as in the header-based MailEnvelope
        // constructor.
        MessageId.TryParse(message.Headers[HeaderId.MessageId], out var messageId);

        // MimeKit reports Normal both when Importance is absent and when it says normal, so
        // "Importance: normal" with "X-Priority: 1" still comes out High.
        var importance = message.Importance switch
        {
            MessageImportance.High => MailImportance.High,
            MessageImportance.Low => MailImportance.Low,
            // Without Importance, X-Priority may tell.
            _ => message.XPriority switch
            {
                XMessagePriority.Highest or XMessagePriority.High => MailImportance.High,
                XMessagePriority.Low or XMessagePriority.Lowest => MailImportance.Low,
                _ => MailImportance.Normal,
            },
        };

        return new MailEnvelope(new MailDateTime(message.Headers[HeaderId.Date]), message.Subject ?? string.Empty,
            from, sender, replyTo, All(message.To), All(message.Cc), All(message.Bcc),
            inReplyTo, references, messageId, importance);
    }

    /// <summary>
    /// One node of the parsed tree. The header is written back from MimeKit's raw header values,
    /// so it is the header as received.
    /// </summary>
    private sealed class ParsedMimePart : IMimePart
    {
        /// <summary>
        /// The header bytes are fixed at construction. headers, content and encoded are caches
        /// filled on first access.
        /// </summary>
        private readonly MimeEntity entity;
        private readonly byte[] header;
        private MailHeaderDictionary? headers;
        private byte[]? content;
        private byte[]? encoded;

        /// <summary>
        /// topHeaders is passed only for the root. Child parts are built with null, so their header
        /// is just their own fields.
        /// </summary>
        public ParsedMimePart(MimeEntity entity, HeaderList? topHeaders = null)
        {
            this.entity = entity;

            var stream = new MemoryStream();
            // The top part's header is the message header followed by the part's own content
            // fields (MimeKit keeps them apart). Writing ends with the empty line.
            var fields = entity.Headers;
            if (topHeaders != null)
            {
                // The fields are cloned into a new list, so the MimeKit message's own header lists
                // stay unchanged.
                fields = new HeaderList();
                foreach (var field in topHeaders)
                    fields.Add(field.Clone());
                foreach (var field in entity.Headers)
                    fields.Add(field.Clone());
            }

            fields.WriteTo(Dos, stream);
            header = stream.ToArray();

            // The tree is built eagerly and recursively. An attached message is not a Multipart,
            // so it has no Subparts; its content comes through ContentStream.
            Subparts = entity is Multipart multipart
                ? multipart.Select(child => (IMimePart)new ParsedMimePart(child)).ToList()
                : new List<IMimePart>();

            // Parameters are copied by name, so when a name repeats the last value wins.
            ContentType = new ContentType(entity.ContentType.MimeType);
            foreach (var parameter in entity.ContentType.Parameters)
                ContentType.Parameters[parameter.Name] = parameter.Value;

            if (entity.ContentDisposition != null)
            {
                // Any disposition other than attachment counts as inline.
                ContentDisposition = new ContentDisposition { Inline = entity.ContentDisposition.IsAttachment == false };
                foreach (var parameter in entity.ContentDisposition.Parameters)
                    ContentDisposition.Parameters[parameter.Name] = parameter.Value;
            }
        }

        public MailHeaderDictionary Headers => headers ??= new MailHeaderDictionary(HeaderStream);

        /// <summary>
        /// Each call returns a separate stream over the same bytes, so callers may read and dispose
        /// it independently.
        /// </summary>
        public Stream HeaderStream => new MemoryStream(header, false);

        /// <summary>
        /// The decoded content of a leaf; the preamble of a multipart; the whole message of an
        /// attached one.
        /// </summary>
        public Stream ContentStream
        {
            get
            {
                if (content == null)
                {
                    var stream = new MemoryStream();
                    switch (entity)
                    {
                        case MimeKit.MimePart part:
                            // DecodeTo undoes the transfer encoding. A leaf with no content yields
                            // an empty stream.
                            part.Content?.DecodeTo(stream);
                            break;
                        case Multipart multipart:
                            var preamble = multipart.Preamble;
                            if (!string.IsNullOrEmpty(preamble))
                            {
                                // CRLF is first collapsed to LF and every LF then becomes CRLF.
                                // For example, "a\r\nb\nc" becomes "a\r\nb\r\nc" without doubling
                                // the CR.
                                var bytes = Encoding.UTF8.GetBytes(preamble.Replace("\r\n", "\n").Replace("\n", "\r\n"));
                                stream.Write(bytes, 0, bytes.Length);
                            }
                            break;
                        case MessagePart messagePart:
                            messagePart.Message?.WriteTo(Dos, stream);
                            break;
                    }

                    // Any other kind of entity caches an empty array.
                    content = stream.ToArray();
                }

                return new MemoryStream(content, false);
            }
        }

        /// <summary>
        /// The body as it stands in the message, transfer encoding and all.
        /// </summary>
        public Stream EncodedStream
        {
            get
            {
                if (encoded == null)
                {
                    var stream = new MemoryStream();
                    // The final true writes the entity without its header, so the bytes are the
                    // body still under its transfer encoding.
                    entity.WriteTo(Dos, stream, true);
                    encoded = stream.ToArray();
                }

                return new MemoryStream(encoded, false);
            }
        }

        public IList<IMimePart> Subparts { get; }

        public ContentType ContentType { get; }

        public string? ContentId => entity.ContentId;

        public string? ContentDescription => MailHeaderDictionary.DecodeRfc2047Value(Headers["Content-Description"]);

        /// <summary>
        /// Only leaf parts carry an encoding. Multiparts, attached messages and unmapped values
        /// give Unspecified.
        /// </summary>
        public ContentTransferEncoding ContentTransferEncoding => entity is MimeKit.MimePart part
            ? part.ContentTransferEncoding switch
            {
                MimeKit.ContentEncoding.SevenBit => ContentTransferEncoding.SevenBit,
                MimeKit.ContentEncoding.EightBit => ContentTransferEncoding.EightBit,
                MimeKit.ContentEncoding.Binary => ContentTransferEncoding.Binary,
                MimeKit.ContentEncoding.Base64 => ContentTransferEncoding.Base64,
                MimeKit.ContentEncoding.QuotedPrintable => ContentTransferEncoding.QuotedPrintable,
                MimeKit.ContentEncoding.UUEncode => ContentTransferEncoding.UUEncode,
                _ => ContentTransferEncoding.Unspecified,
            }
            : ContentTransferEncoding.Unspecified;

        public string? ContentMD5 => (entity as MimeKit.MimePart)?.ContentMd5;

        public ContentDisposition? ContentDisposition { get; }

        /// <summary>
        /// Null when the field is absent; otherwise the comma-separated entries, each trimmed.
        /// </summary>
        public IList<string>? ContentLanguage => Headers["Content-Language"]?.Split(',').Select(language => language.Trim()).ToList();

        public string? ContentLocation => entity.ContentLocation?.OriginalString;

        public long ContentLength
        {
            get
            {
                // Fills the decoded-content cache if it is empty and reports the decoded byte
                // count, not the encoded size.
                using var stream = ContentStream;
                return stream.Length;
            }
        }
    }
}
