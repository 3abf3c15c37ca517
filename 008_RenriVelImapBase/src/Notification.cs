namespace RenriVel.Imap.Base;

/// <summary>
/// An untagged server response ("* KEYWORD ..."), named by its keyword (RFC 3501, 7). Each kind
/// of response is a subclass that parses its own data.
/// </summary>
public class Notification
{
    protected Notification(string keyword)
    {
        Keyword = keyword;
    }

    public string Keyword { get; }

    public override string ToString() => Keyword;
}
