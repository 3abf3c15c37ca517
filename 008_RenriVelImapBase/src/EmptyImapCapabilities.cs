namespace RenriVel.Imap.Base;

/// <summary>
/// The capabilities of a server not asked yet: none, with no authentication schemes, rights or
/// limits.
/// </summary>
internal static class EmptyImapCapabilities
{
    public static readonly IImapCapabilities Instance =
        new OverridenImapCapabilities(default, [], null, null, 0, 0, false, false, false);
}
