using System;
using System.Linq;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Mail;

namespace RenriVel.Importers.Dbx
{
  internal class MailItem : IMail
  {
    /// <summary>
    /// Information about this message
    /// </summary>
    private readonly MessageInfo messageInfo;
    private readonly Message message;
    private readonly MailParser realMail;

    /// <summary>
    /// Flags of this message
    /// </summary>
    public MailFlags Flags
    {
      get
      {
        return
          (new MailView(this).Attachments.Count > 0 ? MailFlags.HasAttachments : MailFlags.None) |
          ((messageInfo.Flags & MessageInfo.MessageFlags.Read) != 0 ? MailFlags.Read : MailFlags.None) |
          ((messageInfo.Flags & MessageInfo.MessageFlags.Flagged) != 0 ? MailFlags.Flagged : MailFlags.None);
      }
    }

    /// <summary>
    /// Is this mail marked deleted?
    /// </summary>
    public bool Deleted
    {
      get { return (messageInfo.Flags & MessageInfo.MessageFlags.Present) == 0; }
    }

    /// <summary>
    /// MIME structure of message
    /// </summary>
    public IMimePart MimeStructure
    {
      get
      {
        return realMail.MimeStructure;
      }
    }

    public IMailEnvelope Envelope
    {
      get
      {
        return realMail.Envelope;
      }
    }

    /// <summary>
    /// Headers of message
    /// </summary>
    public MailHeaderDictionary Headers
    {
      get
      {
        return realMail.Headers;
      }
    }

    /// <summary>
    /// Size of letter in bytes
    /// </summary>
    public long Size
    {
      get { return realMail.Size; }
    }

    /// <summary>
    /// Date message is received
    /// </summary>
    public DateTime ReceivedDate
    {
      get { return messageInfo.ReceivedDate; }
    }

    /// <summary>
    /// Creates a new MailItem
    /// </summary>
    /// <param name="folder">Folder in input file stream to get message from</param>
    /// <param name="offset">Offset in <paramref name="folder"/> where message starts</param>
    internal MailItem(MailFolder folder, long offset)
    {
      messageInfo = new MessageInfo(folder.stream, offset);
      message = new Message(folder.stream, messageInfo.MessagePtr);
      realMail = new MailParser(message.Body);
    }
  }
}
