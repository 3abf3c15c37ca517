using System;

namespace RenriVel.Storage.Query.TextConversion;

/// <summary>
/// Bit-based flag representing the target string when a value is converted to a string (in KeyTranslator)
/// </summary>
[Flags]
public enum TextConditionValueSubType
{
    /// <summary>
    /// Mail address bits share 0x100, so one test of 0x100 catches any mail field.
    /// </summary>
    Text = 0x1,

    MailFrom = 0x100 | 0x2, // 0x102
    MailSender = 0x100 | 0x4, // 0x104
    MailReplyTo = 0x100 | 0x8, // 0x108
    MailTo = 0x100 | 0x10, // 0x110
    MailCc = 0x100 | 0x20, // 0x120
    MailBcc = 0x100 | 0x40, // 0x140
    
    /// <summary>
    /// Chat bits sit above the mail range and never overlap it.
    /// </summary>
    ChatContact = 0x800, // 0x800
    ChatChannel = 0x1000, // 0x1000

    /// <summary>
    /// OR of the six mail values: 0x100 | 0x7E = 0x17E.
    /// </summary>
    MailAny = MailFrom | MailSender | MailReplyTo | MailTo | MailCc | MailBcc, // 0x17E
}
