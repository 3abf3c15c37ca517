namespace RenriVel.Accounts;

[Flags]
public enum AddressType
{
    EmailAddress = 1,
    CalendarAddress = 2,
    /// <summary>
    /// 2 &lt;&lt; 1 equals 4, so each member stays a distinct bit.
    /// </summary>
    LocationAddress = 2 << 1,
    // The names the address boxes use: a box that picks the sender (From) looks up the
    // server's addresses only.
    None = 0,
    From = 2 << 2,
    // The contacts of the system's mail app, which only that app's lookup serves.
    MailApp = 2 << 3,
    Bcc = 2 << 4,
    Both = EmailAddress | CalendarAddress,
    All = EmailAddress | CalendarAddress | LocationAddress
}
