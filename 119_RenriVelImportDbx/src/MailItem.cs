/*
 * Presents one stored message as an IMail. The constructor reads the message record at an offset
 * in the folder stream, follows its pointer to the segmented body and parses that body, so each
 * instance costs a full read of the body.
 */
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Mail;
using System;


namespace RenriVel.Import.Dbx;

internal class MailItem : IMail
{
    private readonly MessageInfo messageInfo;
    private readonly Message message;
    private readonly MailParser realMail;

    public MailFlags Flags
    {
        get
        {
            // Bit 131072 is set when the parsed message has attachments, 2 when it is read and 4
            // when it is flagged; read and flagged with no attachments gives 6. Each call builds a
            // new MailView.
            return (MailFlags)((new MailView(this).Attachments.Count <= 0 ? 0 : 131072) | (((messageInfo.Flags & MessageInfo.MessageFlags.Read) == 0) ? 0 : 2) | (((messageInfo.Flags & MessageInfo.MessageFlags.Flagged) == 0) ? 0 : 4));
        }
    }

    public bool Deleted
    {
        get
        {
            return (messageInfo.Flags & MessageInfo.MessageFlags.Present) == 0;
        }
    }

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

    public MailHeaderDictionary Headers
    {
        get
        {
            return realMail.Headers;
        }
    }

    public long Size
    {
        get
        {
            return realMail.Size;
        }
    }

    public DateTime ReceivedDate
    {
        get
        {
            return messageInfo.ReceivedDate;
        }
    }

    internal MailItem(MailFolder folder, long offset)
    {
        messageInfo = new MessageInfo(folder.stream, offset);
        message = new Message(folder.stream, messageInfo.MessagePtr);
        realMail = new MailParser(message.Body);
    }
}
