/*
 * Maps a PST mail message onto MessageDto. The Mappers table pairs property tags, some given only
 * as raw numbers, with setters that cast each value into a sender, time, header, body or flag
 * field. Time stamps are handled unevenly: ClientSubmitTime is shifted to local time, while
 * MessageDeliveryTime is stored as read. The plain body passes through SetBody, which can drop one
 * trailing CRLF when the constructor flag asks for it.
 */
using System;
using XstReader;

namespace RenriVel.Import.Pst.Dto
{
    public class MessageDto : PstItem
    {
        private readonly bool stripNewLineOnBodyEnd;

        internal static readonly PropertyGetters<MessageDto> Mappers = new PropertyGetters<MessageDto>
        {
            { EpropertyTag.MessageClass, (m, val) => m.MessageClass = (string)val },
            { EpropertyTag.Subject, (m, val) => m.Subject = NormalizeSubject((string)val) },
            { EpropertyTag.InternetCodePage, (m, val) => m.InternetCodePage = (uint)val },
            { EpropertyTag.Flags, (m, val) => m.Flags = (MessageFlags)(uint)val },
            { (EpropertyTag)0x0042, (m, val) => m.FromName = (string)val },
            { (EpropertyTag)0x0065, (m, val) => m.FromAddress = (string)val },
            { (EpropertyTag)0x0064, (m, val) => m.FromAddressType = (string)val },
            { EpropertyTag.SenderSmtpAddress, (m, val) => m.SmtpFromAddress = (string)val },
            { EpropertyTag.ClientSubmitTime, (m, val) => m.ClientSubmitTime = GetLocalTime((DateTime)val) },
            { EpropertyTag.MessageDeliveryTime, (m, val) => m.MessageDeliveryTime = (DateTime)val },
            { EpropertyTag.TransportMessageHeaders, (m, val) => m.MessageHeaders = (string)val },
            { EpropertyTag.HtmlBody, (m, val) =>
                {
                    // The HTML body may arrive as bytes or as a string; as keeps whichever type
                    // matches and leaves the other field null.
                    m.BodyHtml = val as byte[];
                    m.BodyHtmlString = val as string;
                }
            },
            { EpropertyTag.RtfCompressed, (m, val) => m.BodyRtf = val as byte[] },
            { EpropertyTag.Body, (m,val) => m.SetBody(val) },
            { EpropertyTag.Categories, (m,val) => m.Categories = (string[])val },
            { EpropertyTag.FlagStatus, (m,val) => m.FlagStatus = (FlagStatus)(uint)val },
            { (EpropertyTag)0x3FFD, (m, val) => m.MessageCodepage = (uint)val },
            { EpropertyTag.InternetReferences, (m,val) => m.InternetReferences = (string)val },
            { EpropertyTag.InternetMessageId, (m, val) => m.InternetMessageId = (string)val },
            { (EpropertyTag)0x3A00, (m,val) => m.Account = (string)val },
            { EpropertyTag.ProtocolTag, (m,val) => m.ProtocolTag = (string)val }
        };

        /// <summary>
        /// When isAttachment is true, the base constructor skips copying the source item's
        /// attachments, recipients and properties. stripNewLineOnBodyEnd is kept for SetBody.
        /// </summary>
        public MessageDto(MapiItem item, XstFile file, bool isAttachment = false, bool stripNewLineOnBodyEnd = false) : base(item, file, isAttachment)
        {
            this.stripNewLineOnBodyEnd = stripNewLineOnBodyEnd;
        }

        public string MessageHeaders { get; set; }

        public string FromName { get; set; }

        public string FromAddress { get; set; }

        public string SmtpFromAddress { get; set; }

        public string FromAddressType { get; set; }

        public string ReplyTo { get; set; }

        public string InReplyTo { get; set; }

        public string InternetReferences { get; set; }

        public string InternetMessageId { get; set; }

        public DateTime ClientSubmitTime { get; set; }

        public string ProtocolTag { get; set; }

        public string Account { get; set; }

        public DateTime MessageDeliveryTime { get; set; }

        public FlagStatus FlagStatus { get; set; }

        /// <summary>
        /// With the flag set and a string value, removes one trailing CRLF. Otherwise it stores the
        /// value as a string, or null for any other type. Example: "Hi\r\n\r\n" becomes "Hi\r\n".
        /// </summary>
        private void SetBody(object value)
            => Body = stripNewLineOnBodyEnd && value is string bodyString
                ? StripNewLine(bodyString)
                : value as string;

        /// <summary>
        /// Removes only a single final "\r\n"; a body ending in a lone "\n" or "\r" is returned
        /// unchanged.
        /// </summary>
        private static string StripNewLine(string from)
        {
            if (from.Length >= 2 && from.EndsWith("\r\n"))
            {
                return from.Substring(0, from.Length - 2);
            }
            return from;
        }
    }
}
