using System.Text;
using RenriVel.Streams;

namespace RenriVel.Mail;

/// <summary>
/// A reading view of a message: its bodies, its attachments and inline resources, and the
/// message as a byte stream (header block and encoded body). The lists are worked out on first
/// use, under the given lock (any object; a Lock too) when there is one.
/// </summary>
public class MailView
{
    private readonly IMail? mail;
    private readonly IMimePart mimeStructure;
    private readonly object? syncLock;
    private IList<IBody>? bodies;
    private List<Attachment>? attachments;
    private List<MimePartAttachment>? linkedResources;

    public MailView(IMail mail) : this(mail, null)
    {
    }

    public MailView(IMail mail, object? syncLock)
    {
        this.mail = mail;
        mimeStructure = mail.MimeStructure;
        this.syncLock = syncLock;
    }

    public MailView(IMimePart mimeStructure) : this(mimeStructure, null)
    {
    }

    public MailView(IMimePart mimeStructure, object? syncLock)
    {
        this.mimeStructure = mimeStructure;
        this.syncLock = syncLock;
    }

    public IMail? Mail => mail;

    public IMimePart MimeStructure => mimeStructure;

    /// <summary>
    /// The readable bodies, in order (see <see cref="MimePartExtensions.FindBodies"/>).
    /// </summary>
    public IList<IBody> Bodies
    {
        get
        {
            if (bodies == null)
            {
                using (Enter())
                    bodies = mimeStructure.FindBodies();
            }

            return bodies;
        }
    }

    /// <summary>
    /// The attachments a user sees, without the resources a body refers to.
    /// </summary>
    public IList<Attachment> Attachments
    {
        get
        {
            Traverse();
            return attachments!;
        }
    }

    /// <summary>
    /// The inline resources (images and the like) a body refers to by Content-ID or location.
    /// </summary>
    public IList<MimePartAttachment> LinkedResources
    {
        get
        {
            Traverse();
            return linkedResources!;
        }
    }

    private void Traverse()
    {
        if (attachments != null)
            return;

        using (Enter())
        {
            var found = new List<Attachment>();
            var resources = new List<MimePartAttachment>();
            mimeStructure.TraverseAttachments("root", null, (path, part, root, isLinkedResource) =>
            {
                var attachment = Attachment.Create(part, root, path);
                if (isLinkedResource)
                    resources.Add(attachment);
                else
                    found.Add(attachment);
            }, null, mimeStructure);
            linkedResources = resources;
            attachments = found;
        }
    }

    private IDisposable Enter() => new Held(syncLock);

    private sealed class Held : IDisposable
    {
        private readonly object? heldLock;

        // Monitor-based, as the Lock the callers hand in is on this framework.
        public Held(object? heldLock)
        {
            this.heldLock = heldLock;
            if (heldLock != null)
                Monitor.Enter(heldLock);
        }

        public void Dispose()
        {
            if (heldLock != null)
                Monitor.Exit(heldLock);
        }
    }

    /// <summary>
    /// The whole message: header block, then the encoded body.
    /// </summary>
    public Stream Stream => GetStream(0);

    /// <summary>
    /// The header block, ending with its empty line.
    /// </summary>
    public Stream HeaderStream => GetHeaderStream(0);

    /// <summary>
    /// The encoded body, without the header.
    /// </summary>
    public Stream BodyStream
    {
        get
        {
            using (Enter())
                return mimeStructure.GetSeekableEncodedStream();
        }
    }

    /// <summary>
    /// The message as bytes. FilterBcc leaves the Bcc field out of the header (for sending);
    /// ContentOnly gives the body alone.
    /// </summary>
    public Stream GetStream(StreamOptions options)
    {
        if ((options & StreamOptions.ContentOnly) != 0)
            return BodyStream;

        var stream = new AggregatedStream();
        stream.AddStream(GetHeaderStream(options));
        stream.AddStream(BodyStream);
        return stream;
    }

    private Stream GetHeaderStream(StreamOptions options)
    {
        if (mail == null && (options & StreamOptions.FilterBcc) == 0)
            return mimeStructure.HeaderStream;

        var headers = new MailHeaderDictionary();
        var source = mail != null ? mail.Headers : new MailHeaderDictionary(mimeStructure.HeaderStream);
        foreach (var field in source)
        {
            if ((options & StreamOptions.FilterBcc) != 0 && field.Key.Equals("Bcc", StringComparison.OrdinalIgnoreCase))
                continue;
            headers.Add(field.Key, field.Value);
        }

        // The content fields always describe the structure the body is written from.
        mimeStructure.WriteToHeaders(headers);
        var stream = new ScatteredMemoryStream();
        headers.Write(stream);
        stream.Position = 0;
        return stream;
    }

    /// <summary>
    /// The parts shown for every body, in order, each body choosing by the preferred media types.
    /// </summary>
    public IReadOnlyList<IMimePart> GetDisplayParts(string[] preferredMediaTypes) => Bodies.SelectMany(b => b.GetDisplayParts(preferredMediaTypes)).ToList();

    /// <summary>
    /// The part with the given Content-ID (without angle brackets), searched in the whole tree.
    /// </summary>
    public IMimePart? GetMimePartByContentId(string contentId)
    {
        contentId = contentId.Trim().TrimStart('<').TrimEnd('>');
        return Find(mimeStructure);

        IMimePart? Find(IMimePart part)
        {
            if (string.Equals(part.ContentId?.Trim('<', '>'), contentId, StringComparison.OrdinalIgnoreCase))
                return part;

            foreach (var subpart in part.Subparts)
            {
                if (Find(subpart) is { } found)
                    return found;
            }

            return null;
        }
    }

    /// <summary>
    /// The text of the plain-text body, null when the message has none.
    /// </summary>
    /// <summary>
    /// Resolves a "cid:" or "attachment:" resource URI (as made by TryGetResourceUri) to its part.
    /// </summary>
    public bool TryResolveResourceUri(string uri, out IMimePart part)
    {
        if (uri.StartsWith("cid:", StringComparison.OrdinalIgnoreCase))
            part = GetMimePartByContentId(uri.Substring(4))!;
        else if (uri.StartsWith("attachment:", StringComparison.OrdinalIgnoreCase))
            part = LinkedResources.Concat(Attachments.OfType<MimePartAttachment>()).FirstOrDefault(a => a.Path == uri.Substring(11))?.MimePart!;
        else
            part = null!;
        return part != null;
    }

    /// <summary>
    /// Gives the resource URI of a part: "cid:" and its content id, else "attachment:" and its path.
    /// </summary>
    public bool TryGetResourceUri(IMimePart part, out string uri)
    {
        if (!string.IsNullOrEmpty(part.ContentId))
            uri = "cid:" + part.ContentId!.Trim().TrimStart('<').TrimEnd('>');
        else
            uri = LinkedResources.Concat(Attachments.OfType<MimePartAttachment>()).FirstOrDefault(a => a.MimePart == part && a.Path != null) is { } a ? "attachment:" + a.Path : null!;
        return uri != null;
    }

    public Task<string?> ReadEmailTextAsync() => ReadBodyAsync("text/plain");

    /// <summary>
    /// The HTML of the HTML body, null when the message has none.
    /// </summary>
    public Task<string?> ReadEmailHtmlAsync() => ReadBodyAsync("text/html");

    private async Task<string?> ReadBodyAsync(string mediaType)
    {
        string[] preferred = [mediaType];
        var texts = new List<string>();
        foreach (var body in Bodies)
        {
            foreach (var part in body.GetDisplayParts(preferred))
            {
                if (!part.ContentType.MediaType.Equals(mediaType, StringComparison.OrdinalIgnoreCase))
                    continue;

                using var reader = new StreamReader(part.ContentStream, GetEncoding(part.ContentType.CharSet));
                texts.Add(await reader.ReadToEndAsync().ConfigureAwait(false));
            }
        }

        return texts.Count == 0 ? null : string.Join(Environment.NewLine, texts);
    }

    private static Encoding GetEncoding(string? charset)
    {
        if (!string.IsNullOrEmpty(charset))
        {
            try
            {
                return Encoding.GetEncoding(charset!.Trim('"'));
            }
            catch (ArgumentException)
            {
            }
        }

        return Encoding.UTF8;
    }
}
