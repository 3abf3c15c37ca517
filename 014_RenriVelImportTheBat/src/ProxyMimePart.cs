/*
 * Decorates a MIME part whose X-Content-File header names an existing file, so that the file
 * serves as the part's body. The header is hidden from the header views. Content and encoded
 * streams are read from that file, and subparts are wrapped the same way, so the whole tree
 * behaves alike. ExternalSize sums the referenced file lengths over the tree for ProxyMail.Size.
 * When the header is missing or the file does not exist, every member passes straight through to
 * the inner part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using RenriVel.Mail;
using RenriVel.Streams;

namespace RenriVel.Import.TheBat;

internal class ProxyMimePart : IMimePart
{
  private const string XContentFile = "X-Content-File";
  private readonly IMimePart innerMimePart;

  public ProxyMimePart(IMimePart innerMimePart)
  {
    this.innerMimePart = innerMimePart;
  }

  public string ContentDescription
  {
    get
    {
      return innerMimePart.ContentDescription;
    }
  }

  public ContentDisposition ContentDisposition
  {
    get
    {
      return innerMimePart.ContentDisposition;
    }
  }

  public string ContentId
  {
    get
    {
      return innerMimePart.ContentId;
    }
  }

  public IList<string> ContentLanguage
  {
    get
    {
      return innerMimePart.ContentLanguage;
    }
  }

  public string ContentLocation
  {
    get
    {
      return innerMimePart.ContentLocation;
    }
  }

  public string ContentMD5
  {
    get
    {
      return innerMimePart.ContentMD5;
    }
  }

  public ContentType ContentType
  {
    get
    {
      return innerMimePart.ContentType;
    }
  }

  public ContentTransferEncoding ContentTransferEncoding
  {
    get
    {
      return innerMimePart.ContentTransferEncoding;
    }
  }

  public long ContentLength
  {
    get
    {
      string contentFile = ContentFile;
      // With a backing file the inner part's length does not describe the body, so -1 is reported
      // instead.
      return contentFile != null ? -1L : innerMimePart.ContentLength;
    }
  }

  public Stream ContentStream
  {
    get
    {
      string contentFile = ContentFile;
      // Each read opens a new stream over the file, and the caller owns it.
      return contentFile != null ? new SharedFileInputStream(contentFile) : innerMimePart.ContentStream;
    }
  }

  public Stream EncodedStream
  {
    get
    {
      string contentFile = ContentFile;
      if (contentFile == null)
        return innerMimePart.EncodedStream;
      SharedFileInputStream sharedFileInputStream = new SharedFileInputStream(contentFile);
      // The file holds decoded content, so it is re-encoded to match the declared transfer
      // encoding. Any other encoding returns the raw file bytes.
      switch (ContentTransferEncoding)
      {
        case ContentTransferEncoding.Base64:
          return (Stream) new Base64EncodeStream((Stream) sharedFileInputStream);
        case ContentTransferEncoding.QuotedPrintable:
          return (Stream) new QuotedPrintableEncodeStream((Stream) sharedFileInputStream);
        default:
          return (Stream) sharedFileInputStream;
      }
    }
  }

  public MailHeaderDictionary Headers
  {
    get
    {
      MailHeaderDictionary mailHeaderDictionary = innerMimePart.Headers;
      if (mailHeaderDictionary.ContainsKey("X-Content-File"))
      {
        // The header is removed from the result of Clone, not from the inner part's dictionary.
        // When the header is absent, the inner dictionary itself is returned.
        mailHeaderDictionary = (MailHeaderDictionary) mailHeaderDictionary.Clone();
        mailHeaderDictionary.Remove("X-Content-File");
      }
      return mailHeaderDictionary;
    }
  }

  public Stream HeaderStream
  {
    get
    {
      MailHeaderDictionary mailHeaderDictionary = innerMimePart.Headers;
      if (mailHeaderDictionary.ContainsKey("X-Content-File"))
      {
        mailHeaderDictionary = (MailHeaderDictionary) mailHeaderDictionary.Clone();
        mailHeaderDictionary.Remove("X-Content-File");
        // Headers are serialized again without X-Content-File, and the position is rewound to 0 so
        // the caller reads from the start.
        ScatteredMemoryStream scatteredMemoryStream = new ScatteredMemoryStream();
        mailHeaderDictionary.Write((Stream) scatteredMemoryStream);
        scatteredMemoryStream.Position = 0L;
        return (Stream) scatteredMemoryStream;
      }
      return innerMimePart.HeaderStream;
    }
  }

  public IList<IMimePart> Subparts
  {
    get
    {
      // A new list of fresh wrappers is built on every access, so the same part in the tree is
      // never the same object twice.
      return innerMimePart.Subparts.Select<IMimePart, IMimePart>((Func<IMimePart, IMimePart>) (p => (IMimePart) new ProxyMimePart(p))).ToList<IMimePart>();
    }
  }

  /// <summary>
  /// Sums the referenced file sizes over this part and all its descendants. For example, a
  /// 1000-byte file here plus two subparts with 200-byte files each gives 1400.
  /// </summary>
  public long ExternalSize
  {
    get
    {
      long externalSize = 0;
      if (ContentFile != null)
        externalSize += new FileInfo(ContentFile).Length;
      foreach (IMimePart subpart in Subparts)
      {
        // The cast holds because Subparts wraps every child in a ProxyMimePart.
        ProxyMimePart proxyMimePart = (ProxyMimePart) subpart;
        externalSize += proxyMimePart.ExternalSize;
      }
      return externalSize;
    }
  }

  private string ContentFile
  {
    get
    {
      string path;
      // The header is looked up and File.Exists is checked on each call. A path to a missing file
      // counts as no file.
      return innerMimePart.Headers.TryGetValue("X-Content-File", out path) && File.Exists(path) ? path : (string) null;
    }
  }
}
