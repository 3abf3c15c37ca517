/*
 * Represents one MIME part of a stored message as a node in a tree, built either from database
 * metadata or by recursively copying another IMimePart. When copying, it writes the header and
 * content bytes into ScatteredMemoryStream buffers and names subparts with dotted paths such as
 * "1.2". A part built from metadata starts with null buffers. Its stream getters call the
 * repository's LoadMimePartContent when messageId is nonzero and a buffer is still null, then
 * check the fields again. ContentStream and EncodedStream convert between decoded and
 * transfer-encoded bytes according to contentIsEncoded. FindPart looks up a part by name anywhere
 * in the tree.
 */
using RenriVel.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Streams;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;

namespace RenriVel.Importers.Version6.Storage
{
  class DbMimePart : IStoredMimePart
  {
    /// <summary>
    /// Repository asked to fill the header and content buffers on demand.
    /// </summary>
    DbMailRepository mailRepository;
    /// <summary>
    /// Set only by the copy constructor, and null for the root part.
    /// </summary>
    internal DbMimePart parent;
    /// <summary>
    /// Zero means there is no database row to load from, so the getters skip lazy loading.
    /// </summary>
    internal UInt64 messageId;
    /// <summary>
    /// Dotted part path, returned by ToString and matched by FindPart.
    /// </summary>
    internal string partName;
    readonly ContentType contentType;
    readonly string contentId;
    private readonly string contentDescription;
    private readonly ContentTransferEncoding contentTransferEncoding;
    private readonly string contentMD5;
    private readonly string[] contentLanguage;
    private readonly string contentLocation;
    /// <summary>
    /// When true, content holds transfer-encoded bytes and ContentStream decodes them; when false,
    /// content holds decoded bytes and EncodedStream re-encodes them.
    /// </summary>
    internal bool contentIsEncoded;
    /// <summary>
    /// Raw header bytes; null until copied in or loaded by the repository.
    /// </summary>
    internal ScatteredMemoryStream header;
    /// <summary>
    /// Content bytes in the form chosen by contentIsEncoded; null until copied in or loaded.
    /// </summary>
    internal ScatteredMemoryStream content;
    private readonly long contentLength;
    private object synchronizationKey;
    private readonly ContentDisposition contentDisposition;
    /// <summary>
    /// Parsed form of the header, built on first access to Headers and then kept.
    /// </summary>
    private MailHeaderDictionary headers;
    /// <summary>
    /// False means the part has no header at all, so HeaderStream returns Stream.Null without
    /// trying to load.
    /// </summary>
    private bool isHeaderDownloaded;
    /// <summary>
    /// False means no content exists, so the content getters return Stream.Null without trying to
    /// load.
    /// </summary>
    private bool isContentDownloaded;
    internal List<IMimePart> subParts;

    /// <summary>
    /// Builds a part from stored metadata alone. The header and content buffers stay null until a
    /// getter loads them, and parent is not set here.
    /// </summary>
    public DbMimePart(DbMailRepository mailRepository, string partName, ContentType contentType,
      string contentId, string contentDescription, ContentTransferEncoding contentTransferEncoding,
      string contentMD5, ContentDisposition contentDisposition, string[] contentLanguage, string contentLocation,
      string synchronizationKey, UInt64 messageId, bool contentIsEncoded, long contentLength,
      bool isHeaderDownloaded, bool isContentDownloaded)
    {
      this.mailRepository = mailRepository;
      this.partName = partName;
      this.contentType = contentType;
      this.contentId = contentId;
      this.contentDescription = contentDescription;
      this.contentTransferEncoding = contentTransferEncoding;
      this.contentMD5 = contentMD5;
      this.contentDisposition = contentDisposition;
      this.contentLanguage = contentLanguage;
      this.contentLocation = contentLocation;
      this.synchronizationKey = synchronizationKey;
      this.messageId = messageId;
      this.contentIsEncoded = contentIsEncoded;
      this.contentLength = contentLength;
      this.isHeaderDownloaded = isHeaderDownloaded;
      this.isContentDownloaded = isContentDownloaded;
      // An empty list, so Subparts and FindPart work on a part that has no children.
      this.subParts = new List<IMimePart>();
    }

    #region IMimePart Members
    /// <summary>
    /// Deep-copies mimePart and all its descendants. contentIsEncoded is inherited from the parent,
    /// so once a part is encoded, every part below it is encoded too.
    /// </summary>
    private DbMimePart(DbMailRepository mailRepository, DbMimePart parent, IMimePart mimePart, string partName, bool contentIsEncoded)
    {
      this.mailRepository = mailRepository;
      this.parent = parent;
      this.partName = partName != null ? partName : "TEXT";
      contentType = mimePart.ContentType;
      contentId = mimePart.ContentId;
      contentDescription = mimePart.ContentDescription;
      contentTransferEncoding = mimePart.ContentTransferEncoding;
      contentMD5 = mimePart.ContentMD5;
      contentDisposition = mimePart.ContentDisposition;
      // Copies the language list, so later changes to the source list do not reach this part.
      contentLanguage = new List<string>(mimePart.ContentLanguage).ToArray();
      contentLocation = mimePart.ContentLocation;
      contentLength = mimePart.ContentLength;
      // Stream.Null is the marker for "no header"; only a real stream is copied and flagged as
      // downloaded.
      if (mimePart.HeaderStream != System.IO.Stream.Null)
      {
        // Sizes the buffer from Length when the stream can seek, and otherwise starts it at 0.
        header = new ScatteredMemoryStream(mimePart.HeaderStream.CanSeek ? (int)mimePart.HeaderStream.Length : 0);
        StreamHelper.CopyStream(mimePart.HeaderStream, header);
        isHeaderDownloaded = true;
      }
      if (mimePart is IStoredMimePart)
      {
        synchronizationKey = ((IStoredMimePart)mimePart).SynchronizationKey;
      }
      if (contentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase))
      {
        this.contentIsEncoded = true;
      }
      else
      {
        this.contentIsEncoded = contentIsEncoded;
      }
      // Subparts are numbered from 1 under this part's name. Under "1", the children become "1.1"
      // and "1.2".
      if (contentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
      {
        subParts = new List<IMimePart>(mimePart.Subparts.Count);
        int n = 1;
        foreach (IMimePart subPart in mimePart.Subparts)
        {
          subParts.Add(new DbMimePart(this.mailRepository, this, subPart, (String.IsNullOrEmpty(partName) ? "" : partName + ".") + n.ToString(CultureInfo.InvariantCulture), this.contentIsEncoded));
          n++;
        }
        // The multipart body itself is also copied when the source provides one.
        if (mimePart.ContentStream != System.IO.Stream.Null)
        {
          content = new ScatteredMemoryStream(mimePart.ContentStream.CanSeek ? (int)mimePart.ContentStream.Length : 0);
          StreamHelper.CopyStream(mimePart.ContentStream, content);
          isContentDownloaded = true;
        }
      }
      else
      {
        // A leaf has no children. Its bytes come from whichever stream matches contentIsEncoded.
        subParts = new List<IMimePart>(0);
        System.IO.Stream sourceStream;
        if (this.contentIsEncoded)
        {
          sourceStream = mimePart.EncodedStream;
        }
        else
        {
          sourceStream = mimePart.ContentStream;
        }
        if (sourceStream != System.IO.Stream.Null)
        {
          content = new ScatteredMemoryStream(sourceStream.CanSeek ? (int)sourceStream.Length : 0);
          StreamHelper.CopyStream(sourceStream, content);
          isContentDownloaded = true;
        }
      }
    }

    /// <summary>
    /// Copies a whole message as a root part: no parent, no name (so "TEXT"), and decoded storage
    /// unless the type is multipart/signed.
    /// </summary>
    public DbMimePart(DbMailRepository mailRepository, IMimePart mimePart)
      : this(mailRepository, null, mimePart, null, false)
    {
      this.mailRepository = mailRepository;
    }

    public string ContentDescription
    {
      get
      {
        return contentDescription;
      }
    }

    public ContentDisposition ContentDisposition
    {
      get
      {
        return contentDisposition;
      }
    }

    public string ContentId
    {
      get
      {
        return contentId;
      }
    }

    /// <summary>
    /// Wraps the stored array in a new read-only collection on each call.
    /// </summary>
    public IList<string> ContentLanguage
    {
      get
      {
        return new ReadOnlyCollection<string>(contentLanguage);
      }
    }

    public string ContentLocation
    {
      get
      {
        return contentLocation;
      }
    }

    public string ContentMD5
    {
      get
      {
        return contentMD5;
      }
    }

    public ContentTransferEncoding ContentTransferEncoding
    {
      get
      {
        return contentTransferEncoding;
      }
    }

    /// <summary>
    /// Falls back to text/plain when no content type was stored.
    /// </summary>
    public ContentType ContentType
    {
      get
      {
        return contentType ?? new ContentType("text/plain");
      }
    }

    /// <summary>
    /// Returns the transfer-encoded bytes. An encoded leaf returns its stored buffer directly. Any
    /// other part is encoded on the fly from ContentStream.
    /// </summary>
    public Stream EncodedStream
    {
      get
      {
        // This branch answers from content without calling ContentStream. That is why
        // ContentStream, which calls EncodedStream in the same case, does not loop.
        if (contentIsEncoded && !ContentType.MediaType.StartsWith("multipart/", StringComparison.InvariantCultureIgnoreCase))
        {
          if (!isContentDownloaded)
            return Stream.Null;
          if (messageId != 0 && content == null)
          {
            mailRepository.LoadMimePartContent(this);
          }
          // Hands out a new stream built from content on every call, never the field itself.
          if (content != null)
            return new ScatteredMemoryStream(content);
          return Stream.Null;
        }

        // Base64 and quoted-printable are re-encoded from the decoded stream. For example, a
        // Base64 leaf stored decoded is wrapped in Base64EncodeStream with line breaks.
        switch (contentTransferEncoding)
        {
          case RenriVel.Mail.ContentTransferEncoding.Base64:
            return new Base64EncodeStream(ContentStream, Base64FormattingOptions.InsertLineBreaks);
          case RenriVel.Mail.ContentTransferEncoding.QuotedPrintable:
            return new QuotedPrintableEncodeStream(ContentStream);
        }
        // A multipart part with any other encoding is assembled by MimePart.GetMultipartStream.
        if (ContentType.MediaType.StartsWith("multipart/", StringComparison.InvariantCultureIgnoreCase))
        {
          return MimePart.GetMultipartStream(this);
        }
        return ContentStream;
      }
    }

    /// <summary>
    /// Returns the decoded bytes. It decodes an encoded leaf through EncodedStream, and otherwise
    /// returns the stored buffer, loading it first if needed.
    /// </summary>
    public Stream ContentStream
    {
      get
      {
        if (!isContentDownloaded)
          return Stream.Null;

        if (contentIsEncoded && !contentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
        {
          var encodedStream = EncodedStream;

          if (encodedStream == Stream.Null)
            return Stream.Null;

          // Any transfer encoding other than Base64 or quoted-printable is returned unchanged.
          switch (contentTransferEncoding)
          {
            case RenriVel.Mail.ContentTransferEncoding.Base64:
              return new Base64DecodeStream(encodedStream);
            case RenriVel.Mail.ContentTransferEncoding.QuotedPrintable:
              return new QuotedPrintableDecodeStream(encodedStream);
            default:
              return encodedStream;
          }
        }

        // The same lazy-load rule as in EncodedStream: nonzero messageId and content still null.
        if (messageId != 0 && content == null)
        {
          mailRepository.LoadMimePartContent(this);
        }

        if (content != null)
          return new ScatteredMemoryStream(content);
        return Stream.Null;
      }
    }

    public Stream HeaderStream
    {
      get
      {
        if (!isHeaderDownloaded)
          return Stream.Null;
        // The header is loaded through the same repository call as the content.
        if (messageId != 0 && header == null)
        {
          mailRepository.LoadMimePartContent(this);
        }

        if (header != null)
          return new ScatteredMemoryStream(header);
        return Stream.Null;
      }
    }

    public MailHeaderDictionary Headers
    {
      get
      {
        // Parsed once. Later changes to the header buffer do not show up in the cached dictionary.
        if (headers == null)
        {
          headers = new MailHeaderDictionary(HeaderStream);
        }
        return headers;
      }
    }

    public IList<IMimePart> Subparts
    {
      get
      {
        return subParts.AsReadOnly();
      }
    }

    public object SynchronizationKey
    {
      get
      {
        return synchronizationKey;
      }
      set
      {
        synchronizationKey = value;
      }
    }

    public bool IsHeaderDownloaded
    {
      get { return isHeaderDownloaded; }
    }

    public bool IsContentDownloaded
    {
      get
      {
        return isContentDownloaded;
      }
    }

    public long ContentLength
    {
      get
      {
        return contentLength;
      }
    }
    #endregion

    #region Utility method
    /// <summary>
    /// Depth-first, preorder search comparing each partName with ordinal equality. From a "TEXT"
    /// root, FindPart("1.2") checks "TEXT", "1", then 1's children, and returns null if nothing
    /// matches. The cast assumes every subpart is a DbMimePart, as the copy constructor creates.
    /// </summary>
    public DbMimePart FindPart(string name)
    {
      if (ToString().Equals(name))
        return this;
      foreach (DbMimePart subPart in this.Subparts)
      {
        DbMimePart part;
        if ((part = subPart.FindPart(name)) != null)
          return part;
      }
      return null;
    }
    #endregion

    public override string ToString()
    {
      return partName;
    }
  }
}
