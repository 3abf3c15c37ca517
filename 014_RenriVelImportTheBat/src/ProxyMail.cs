/*
 * Wraps a mail so that its MIME tree is seen through ProxyMimePart wrappers. Its Size adds the
 * bytes of files named by X-Content-File headers to the inner mail's own size.
 */
using RenriVel.Mail;
using RenriVel.Streams;

namespace RenriVel.Import.TheBat;

public class ProxyMail : IMail
{
  private IMail mail;
  /// <summary>
  /// Holds the external byte count once computed; -1 means it has not been computed yet.
  /// </summary>
  private long externalSize = -1L;

  public ProxyMail(IMail mail)
  {
    this.mail = mail;
  }

  public IMailEnvelope Envelope
  {
    get
    {
      return mail.Envelope;
    }
  }

  public MailHeaderDictionary Headers
  {
    get
    {
      return MimeStructure.Headers;
    }
  }

  public IMimePart MimeStructure
  {
    get
    {
      return new ProxyMimePart(mail.MimeStructure);
    }
  }

  public long Size
  {
    get
    {
      long externalSize = mail.Size;
      long num;
      // The first read walks the whole MIME tree and caches the result, so later reads only add it
      // to the current inner size.
      if (this.externalSize < 0L)
      {
        ProxyMimePart mimeStructure = (ProxyMimePart) MimeStructure;
        num = this.externalSize = mimeStructure.ExternalSize;
      }
      else
        num = this.externalSize;
      return externalSize + num;
    }
  }
}
