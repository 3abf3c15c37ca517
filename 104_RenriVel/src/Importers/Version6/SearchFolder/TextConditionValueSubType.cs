/*
 * Text condition subtypes: bit zero marks plain text, and bit eight marks a mail-address field,
 * ORed with its MailAddressType bit, so MailFrom is 0x102.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
    [Flags]
    public enum TextConditionValueSubType
    {
        Text = 1 << 0,
        MailFrom = 1 << 8 | (int)MailAddressType.From,
        MailSender = 1 << 8 | (int)MailAddressType.Sender,
        MailReplyTo = 1 << 8 | (int)MailAddressType.ReplyTo,
        MailTo = 1 << 8 | (int)MailAddressType.To,
        MailCc = 1 << 8 | (int)MailAddressType.Cc,
        MailBcc = 1 << 8 | (int)MailAddressType.Bcc,
        /// <summary>
        /// ORs all six address subtypes, giving 0x100 | 0x7E = 0x17E.
        /// </summary>
        MailAny = MailFrom | MailSender | MailReplyTo | MailTo | MailCc | MailBcc,
    }
}
