// Replacement for the OutlookStorage library (a reader of Outlook .msg files, namespace OutlookStorage),
// with only the members MsgParser calls. The reading is done by the MsgReader package
// (MsgReader.Outlook.Storage.Message over OpenMcdf).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MsgStorage = MsgReader.Outlook.Storage;

namespace OutlookStorage
{
    public enum RecipientType
    {
        Unknown,
        To,
        CC,
        BCC,
    }

    /// <summary>
    /// An Outlook message read from a .msg file (or embedded in one).
    /// </summary>
    public sealed class Message : IDisposable
    {
        private readonly MsgStorage.Message message;

        public Message(Stream stream)
            : this(new MsgStorage.Message(stream, FileAccess.Read))
        {
        }

        private Message(MsgStorage.Message message)
        {
            this.message = message;
            List<object> attachments = message.Attachments ?? new List<object>();
            Attachments = attachments.OfType<MsgStorage.Attachment>().Select(a => new Attachment(a)).ToList();
            Messages = attachments.OfType<MsgStorage.Message>().Select(m => new Message(m)).ToList();
            Recipients = (message.Recipients ?? new List<MsgStorage.Recipient>()).Select(r => new Recipient(r)).ToList();
        }

        /// <summary>The file attachments (embedded messages are in <see cref="Messages"/>).</summary>
        public List<Attachment> Attachments { get; }

        /// <summary>The messages attached to this one.</summary>
        public List<Message> Messages { get; }

        public List<Recipient> Recipients { get; }

        public string Subject => message.Subject;

        public string BodyText => message.BodyText;

        public string BodyRTF => message.BodyRtf;

        /// <summary>The sender's display name.</summary>
        public string From => message.Sender?.DisplayName;

        public string FromEmail => message.Sender?.Email;

        /// <summary>
        /// A date-time MAPI property of the message, given as its hexadecimal property id;
        /// DateTime.MinValue when the message does not have it.
        /// </summary>
        public DateTime GetMapiPropertyDateTime(string propIdentifier)
        {
            DateTimeOffset? value = propIdentifier.ToUpperInvariant() switch
            {
                "0E06" => message.ReceivedOn, // PR_MESSAGE_DELIVERY_TIME
                _ => throw new NotSupportedException($"MAPI date-time property {propIdentifier} is not read."),
            };
            return value?.UtcDateTime ?? DateTime.MinValue;
        }

        /// <summary>Writes the message as a .msg file.</summary>
        public void Save(Stream stream) => message.Save(stream);

        public void Dispose() => message.Dispose();
    }

    public sealed class Attachment
    {
        private readonly MsgStorage.Attachment attachment;

        internal Attachment(MsgStorage.Attachment attachment)
        {
            this.attachment = attachment;
        }

        public byte[] Data => attachment.Data;

        public string ContentId => attachment.ContentId;

        public string Filename => attachment.FileName;

        /// <summary>
        /// A string MAPI property of the attachment, given as its hexadecimal property id; null
        /// when the attachment does not have it.
        /// </summary>
        public string GetMapiPropertyString(string propIdentifier) => propIdentifier.ToUpperInvariant() switch
        {
            "370E" => attachment.MimeType, // PR_ATTACH_MIME_TAG
            _ => throw new NotSupportedException($"MAPI string property {propIdentifier} is not read."),
        };
    }

    public sealed class Recipient
    {
        internal Recipient(MsgStorage.Recipient recipient)
        {
            Email = recipient.Email;
            DisplayName = recipient.DisplayName;
            Type = recipient.Type switch
            {
                MsgReader.Outlook.RecipientType.To => RecipientType.To,
                MsgReader.Outlook.RecipientType.Cc => RecipientType.CC,
                MsgReader.Outlook.RecipientType.Bcc => RecipientType.BCC,
                _ => RecipientType.Unknown,
            };
        }

        public string Email { get; }

        public string DisplayName { get; }

        public RecipientType Type { get; }
    }
}
