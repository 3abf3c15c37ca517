using System.Text;
using MimeKit.Encodings;
using RenriVel.Streams;

namespace RenriVel.Mail;

/// <summary>
/// A message put together here: an envelope, a MIME tree and any further header fields. The
/// header of the message is written from the envelope (RFC 5322 fields), the further fields and
/// the content fields of the top part.
/// </summary>
public class MailComposer : IMail
{
    /// <summary>
    /// The fields the envelope and the top part write; given ones of these names give way.
    /// </summary>
    private static readonly HashSet<string> ComposedFields = new(StringComparer.OrdinalIgnoreCase)
    {
        "Date", "Subject", "From", "Sender", "Reply-To", "To", "Cc", "Bcc", "Message-ID", "In-Reply-To", "References",
        "Importance", "X-Priority", "MIME-Version",
        "Content-Type", "Content-Transfer-Encoding", "Content-Description", "Content-Disposition", "Content-Id", "Content-Location",
    };

    private MailHeaderDictionary? headers;
    private long size = -1;
    private readonly MailHeaderDictionary? otherHeaders;

    public MailComposer(IMailEnvelope envelope, IMimePart mimePart)
        : this(envelope, null, mimePart)
    {
    }

    public MailComposer(IMailEnvelope envelope, MailHeaderDictionary? headers, IMimePart mimePart)
    {
        Envelope = envelope;
        otherHeaders = headers;
        MimeStructure = mimePart;
    }

    public IMailEnvelope Envelope { get; }

    public IMimePart MimeStructure { get; }

    public MailHeaderDictionary Headers => headers ??= ComposeHeaders();

    /// <summary>
    /// The size of the whole message in bytes.
    /// </summary>
    public long Size
    {
        get
        {
            if (size < 0)
            {
                using var stream = new MailView(this).Stream;
                size = stream.Length;
            }

            return size;
        }
    }

    private MailHeaderDictionary ComposeHeaders()
    {
        var result = new MailHeaderDictionary();
        void AddAddress(string name, MailAddress? address)
        {
            if (address != null && address.Address.Length > 0)
                result.Add(name, address.ToEncodedString());
        }

        void AddAddresses(string name, MailAddressCollection? addresses)
        {
            if (addresses != null && addresses.Count > 0)
                result.Add(name, addresses.ToEncodedString());
        }

        result.Add("Date", new MailDateTime(Envelope.OriginationDate).ToEncodedString());
        AddAddress("From", Envelope.From);
        if (Envelope.Sender != null && !Envelope.Sender.EqualAddress(Envelope.From))
            AddAddress("Sender", Envelope.Sender);
        if (Envelope.ReplyTo != null && !Envelope.ReplyTo.EqualAddress(Envelope.From))
            AddAddress("Reply-To", Envelope.ReplyTo);
        AddAddresses("To", Envelope.To);
        AddAddresses("Cc", Envelope.CC);
        AddAddresses("Bcc", Envelope.Bcc);
        result.Add("Subject", MailHeaderDictionary.EncodeRfc2047Value(Envelope.Subject));
        if (Envelope.MessageId?.ToEncodedString() is { } messageId)
            result.Add("Message-ID", messageId);
        if (Envelope.InReplyTo != null && Envelope.InReplyTo.Count > 0)
            result.Add("In-Reply-To", Envelope.InReplyTo.ToEncodedString());
        if (Envelope.References != null && Envelope.References.Count > 0)
            result.Add("References", Envelope.References.ToEncodedString());
        if (Envelope.Importance == MailImportance.High)
        {
            result.Add("Importance", "high");
            result.Add("X-Priority", "1");
        }
        else if (Envelope.Importance == MailImportance.Low)
        {
            result.Add("Importance", "low");
            result.Add("X-Priority", "5");
        }

        if (otherHeaders != null)
        {
            foreach (var field in otherHeaders)
            {
                if (!ComposedFields.Contains(field.Key))
                    result.Add(field.Key, field.Value);
            }
        }

        result.Add("MIME-Version", "1.0");
        MimePart.EnsureBoundaries(MimeStructure);
        MimeStructure.WriteToHeaders(result);
        return result;
    }

    /// <summary>
    /// A MIME part built here from its content (the decoded bytes; for a multipart, the preamble,
    /// usually empty) and its fields. The encoded form follows ContentTransferEncoding; a
    /// multipart is written from its subparts between boundary lines.
    /// </summary>
    public class MimePart : IMimePart
    {
        /// <summary>
        /// An empty text/plain part: stands for a part that is not there.
        /// </summary>
        public static readonly MimePart Empty = new(Stream.Null);

        private Stream? source;
        private byte[]? content;

        public MimePart(Stream content)
        {
            source = content;
        }

        public MimePart(byte[] content)
        {
            this.content = content;
        }

        /// <summary>
        /// A copy of the given part: its content, its fields (the content fields through the
        /// properties) and its subparts, which are shared.
        /// </summary>
        public MimePart(IMimePart part)
            : this(part.ContentStream)
        {
            foreach (var field in part.Headers)
            {
                if (!field.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    Headers.Add(field.Key, field.Value);
            }

            ContentType = part.ContentType;
            ContentId = part.ContentId;
            ContentDescription = part.ContentDescription;
            ContentTransferEncoding = part.ContentTransferEncoding;
            ContentMD5 = part.ContentMD5;
            ContentDisposition = part.ContentDisposition;
            ContentLanguage = part.ContentLanguage;
            ContentLocation = part.ContentLocation;
            Subparts = new List<IMimePart>(part.Subparts);
        }

        /// <summary>
        /// Fields of the part other than the content fields, which come from the properties.
        /// </summary>
        public MailHeaderDictionary Headers { get; set; } = new();

        public ContentType ContentType { get; set; } = new();

        /// <summary>
        /// The name parameter of the Content-Type (a file name).
        /// </summary>
        public string? Name
        {
            get => ContentType.Name;
            set => ContentType.Name = value;
        }

        /// <summary>
        /// The media type of the Content-Type ("text/plain").
        /// </summary>
        public string MediaType
        {
            get => ContentType.MediaType;
            set => ContentType.MediaType = value;
        }

        /// <summary>
        /// The charset parameter of the Content-Type.
        /// </summary>
        public string? CharSet
        {
            get => ContentType.CharSet;
            set => ContentType.CharSet = value;
        }

        public string? ContentId { get; set; }

        public string? ContentDescription { get; set; }

        public ContentTransferEncoding ContentTransferEncoding { get; set; } = ContentTransferEncoding.Unspecified;

        public string? ContentMD5 { get; set; }

        public ContentDisposition? ContentDisposition { get; set; }

        public IList<string>? ContentLanguage { get; set; }

        public string? ContentLocation { get; set; }

        public IList<IMimePart> Subparts { get; set; } = new List<IMimePart>();

        private byte[] Content
        {
            get
            {
                if (content == null)
                {
                    var buffer = new MemoryStream();
                    if (source!.CanSeek)
                        source.Position = 0;
                    source.CopyTo(buffer);
                    content = buffer.ToArray();
                    source = null;
                }

                return content;
            }
        }

        public Stream ContentStream => new MemoryStream(Content, false);

        public long ContentLength => Content.LongLength;

        /// <summary>
        /// The header block of the part: its fields and the content fields, then the empty line.
        /// </summary>
        public Stream HeaderStream
        {
            get
            {
                var fields = new MailHeaderDictionary();
                foreach (var entry in Headers)
                    fields.Add(entry.Key, entry.Value);
                EnsureBoundaries(this);
                this.WriteToHeaders(fields);

                var stream = new ScatteredMemoryStream();
                fields.Write(stream);
                stream.Position = 0;
                return stream;
            }
        }

        public Stream EncodedStream
        {
            get
            {
                if (ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
                    return GetMultipartStream(this);

                switch (ContentTransferEncoding)
                {
                    case ContentTransferEncoding.Base64:
                    {
                        var text = System.Convert.ToBase64String(Content, Base64FormattingOptions.InsertLineBreaks);
                        return new MemoryStream(Encoding.ASCII.GetBytes(text.Length > 0 ? text + "\r\n" : text), false);
                    }
                    case ContentTransferEncoding.QuotedPrintable:
                    {
                        var encoder = new QuotedPrintableEncoder();
                        var output = new byte[encoder.EstimateOutputLength(Content.Length)];
                        int length = encoder.Flush(Content, 0, Content.Length, output);
                        // The encoder ends lines with LF alone; on the wire it is CRLF.
                        var lines = Encoding.ASCII.GetString(output, 0, length).Replace("\n", "\r\n");
                        return new MemoryStream(Encoding.ASCII.GetBytes(lines), false);
                    }
                    default:
                        return ContentStream;
                }
            }
        }

        /// <summary>
        /// Gives each multipart composed here that has no boundary yet a new one, so the
        /// Content-Type written and the boundary lines agree.
        /// </summary>
        internal static void EnsureBoundaries(IMimePart part)
        {
            if (part is MimePart composed && composed.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase)
                && composed.ContentType.Boundary == null)
                composed.ContentType.Boundary = "=_" + Guid.NewGuid().ToString("N");

            foreach (var subpart in part.Subparts)
                EnsureBoundaries(subpart);
        }

        /// <summary>
        /// The body of a multipart (RFC 2046, 5.1.1): the preamble, each subpart's header and
        /// encoded body after a boundary line, and the closing boundary line.
        /// </summary>
        public static Stream GetMultipartStream(IMimePart part)
        {
            EnsureBoundaries(part);
            var boundary = part.ContentType.Boundary;

            var stream = new AggregatedStream();
            stream.AddStream(part.ContentStream);
            foreach (var subpart in part.Subparts)
            {
                stream.AddStream(new MemoryStream(Encoding.ASCII.GetBytes("--" + boundary + "\r\n"), false));
                stream.AddStream(subpart.HeaderStream);
                stream.AddStream(subpart.EncodedStream);
                stream.AddStream(new NewlineStream());
            }

            stream.AddStream(new MemoryStream(Encoding.ASCII.GetBytes("--" + boundary + "--\r\n"), false));
            return stream;
        }
    }
}
