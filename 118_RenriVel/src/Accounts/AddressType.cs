namespace RenriVel.Accounts;

[Flags]
public enum AddressType
{
    EmailAddress = 1,
    CalendarAddress = 2,
    /// <summary>
    /// 2 &lt;&lt; 1 equals 4, so each member stays a distinct bit.
    /// </summary>
    LocationAddress = 2 << 1
}
