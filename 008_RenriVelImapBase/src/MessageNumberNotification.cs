/*
 * Carries the number from an untagged reply such as EXISTS, RECENT, EXPUNGE or FETCH.
 * Case-insensitive keyword checks tell which reply it was, and that keyword decides what the
 * number means.
 */
namespace RenriVel.Imap.Base;

public class MessageNumberNotification : Notification
{
    public uint MessageNumber { get; }

    internal MessageNumberNotification(uint messageNumber, string keyword)
        : base(keyword)
    {
        MessageNumber = messageNumber;
    }

    public bool IsEXISTS => Keyword.Equals("EXISTS", StringComparison.OrdinalIgnoreCase);

    public bool IsRECENT => Keyword.Equals("RECENT", StringComparison.OrdinalIgnoreCase);

    public bool IsEXPUNGE => Keyword.Equals("EXPUNGE", StringComparison.OrdinalIgnoreCase);

    public bool IsFETCH => Keyword.Equals("FETCH", StringComparison.OrdinalIgnoreCase);

    public bool IsUIDFETCH => Keyword.Equals("UIDFETCH", StringComparison.OrdinalIgnoreCase);
}
