/*
 * Address-field flags run from bit one (From is 2) to bit six (Bcc is 64).
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
    [Flags]
    public enum MailAddressType
    {
        From = 1 << 1,
        Sender = 1 << 2,
        ReplyTo = 1 << 3,
        To = 1 << 4,
        Cc = 1 << 5,
        Bcc = 1 << 6,
    }
}
