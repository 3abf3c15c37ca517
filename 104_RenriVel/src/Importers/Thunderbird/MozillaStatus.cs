/*
 * Status bits of a Thunderbird message; the Flags attribute lets several be combined and shown as
 * a list.
 */
using System;

namespace RenriVel.Importers.Thunderbird
{
    [Flags]
    public enum MozillaStatus : int
    {
        HasBeenRead = 0x0001,
        RepliedTo = 0x0002,
        Flagged = 0x0004,
        Expunged = 0x0008,
        HasRe = 0x0010,
        Elided = 0x0020, 
        Offline = 0x0080,
        Watched = 0x0100,
        SenderAuthenticated = 0x0200,
        Partial = 0x0400,
        Queued = 0x0800,
        Forwarded = 0x1000,
        /// <summary>
        /// From New onward the values exceed 0xFFFF; Flagged with New gives 0x10004.
        /// </summary>
        New = 0x10000,
        Ignored = 0x40000,
        ImapDeleted = 0x200000,
        MdnReportNeeded = 0x400000,
        MdnReportSent = 0x800000,
        Template = 0x1000000,
        HasAttachments = 0x10000000
    }
}
