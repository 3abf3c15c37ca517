/*
 * Bit flags for a message status value; because of the Flags attribute, statuses combine with
 * bitwise OR and are tested with AND, so HasBeenRead together with RepliedTo gives 0x03.
 */
using System;

namespace RenriVel.Importers.Eml {
    [Flags()]
    enum MozillaStatus {
        HasBeenRead = 0x01,
        RepliedTo = 0x02,
        Flagged = 0x04,
        Expunged = 0x08,
        HasRe = 0x10,
        Elided = 0x20,
        Offline = 0x80,
        Watched = 0x0100,
        SenderAuthenticated = 0x0200,
        Partial = 0x0400,
        Queued = 0x0800,
        Forwarded = 0x1000,
        New = 0x00010000,
        Ignored = 0x00040000,
        ImapDeleted = 0x00200000,
        MdnReportNeeded = 0x00400000,
        MdnReportSent = 0x00800000,
        Template = 0x01000000,
        HasAttachments = 0x10000000,
    }
}
