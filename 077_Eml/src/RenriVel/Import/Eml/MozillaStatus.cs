/*
 * Bit flags parsed as hex from the X-Mozilla-Status and X-Mozilla-Status2 headers by
 * EmlImport.ParseMailItem and turned into MailFlags by MozillaStatusToFlags.
 */
using System;

namespace RenriVel.Import.Eml
{
    // https://dxr.mozilla.org/comm-central/source/mailnews/base/src/nsMsgMessageFlags.h#6
    [Flags]
    public enum MozillaStatus : int
    {
        /// <summary>
        /// MozillaStatusToFlags reads only HasBeenRead, RepliedTo, Flagged, Forwarded and
        /// MdnReportSent; the other members have no effect there.
        /// </summary>
        HasBeenRead                 = 1 << 0,           // 0x0001
        RepliedTo                   = 1 << 1,           // 0x0002
        Flagged                     = 1 << 2,           // 0x0004
        Expunged                    = 1 << 3,           // 0x0008
        HasRe                       = 1 << 4,           // 0x0010
        Elided                      = 1 << 5,           // 0x0020
        /// <summary>
        /// Bit 6 and several higher bits have no member, so a header carrying them still parses,
        /// but those bits match no name.
        /// </summary>
        Offline                     = 1 << 7,           // 0x0080
        Watched                     = 1 << 8,           // 0x0100
        SenderAuthenticated         = 1 << 9,           // 0x0200
        Partial                     = 1 << 10,          // 0x0400
        Queued                      = 1 << 11,          // 0x0800
        Forwarded                   = 1 << 12,          // 0x1000
        New                         = 1 << 16,          // 0x10000
        Ignored                     = 1 << 18,          // 0x40000
        ImapDeleted                 = 1 << 21,          // 0x200000
        MdnReportNeeded             = 1 << 22,          // 0x400000
        MdnReportSent               = 1 << 23,          // 0x800000
        Template                    = 1 << 24,          // 0x1000000
        HasAttachments              = 1 << 28,          // 0x10000000
    }
}
