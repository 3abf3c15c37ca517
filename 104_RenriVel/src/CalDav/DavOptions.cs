/*
 * Records the DAV compliance levels and the calendar, addressbook and search extensions a server
 * advertises, as one bit set with one bit per feature.
 */
namespace RenriVel.CalDav
{
    using System;

    /// <summary>
    /// DAV-related options seen in HTTP &lt;DAV&gt; header
    /// </summary>
    [Flags]
    public enum DavOptions
    {
        Level1 = 0x01,
        Level2 = 0x02,
        Level3 = 0x04,

        /// <summary>
        /// The extension bits start at 0x08, right after the three levels.
        /// ICalDavAccountConfiguration keeps a DavOptionsMask of this same type.
        /// </summary>
        AccessControl = 0x08,
        CalendarAccess = 0x10,
        CalendarSchedule = 0x20,
        CalendarAutoSchedule = 0x40,
        CalendarAvailablity = 0x80,
        InboxAvailability = 0x100,
        CalendarProxy = 0x200,
        CalendarServerPrivateEvents = 0x400,
        CalendarServerPrivateComments = 0x800,
        CalendarServerPrincipalPropertySearch = 0x1000,
        Addressbook = 0x2000,

        ExtendedMkcol = 0x4000,
        DaslBasicSearch = 0x8000,
    }
}
