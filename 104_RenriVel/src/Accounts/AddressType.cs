namespace RenriVel.Accounts
{
    using System;

    /// <summary>
    ///     Represents the type of the searched address.
    /// </summary>
    [Flags]
    public enum AddressType
    {
        /// <summary>
        ///     E-mail address.
        /// </summary>
        EmailAddress = 0x01,
        /// <summary>
        ///     Calendar address (e.g. freebusy or caldav servers).
        /// </summary>
        CalendarAddress = 0x02,
        /// <summary>
        ///     Location address (e.g. locations of meetings)
        /// </summary>
        LocationAddress = 0x04,
        // The names the address boxes use: a box that picks the sender (From) looks up the
        // server's addresses only.
        None = 0,
        Email = EmailAddress,
        To = EmailAddress,
        From = 0x08,
        Both = EmailAddress | CalendarAddress,
        All = EmailAddress | CalendarAddress | LocationAddress,
    }
}
