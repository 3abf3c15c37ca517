namespace RenriVel.Imap.Base;

/// <summary>
/// The bytes that delimit IMAP response syntax (RFC 3501, 9), for <c>using static</c>.
/// </summary>
internal static class ImapSyntax
{
    public const byte WSP = (byte)' ';

    public const byte LPAREN = (byte)'(';

    public const byte RPAREN = (byte)')';
}
