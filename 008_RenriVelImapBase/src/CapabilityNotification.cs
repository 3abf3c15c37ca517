/*
 * Parses the tokens of a CAPABILITY line into capability data that callers can query. The
 * constructor splits the line on spaces and takes values from the AUTH=, RIGHTS=, APPENDLIMIT= and
 * MESSAGELIMIT= tokens. It sets the IceWarp and Oracle markers and collects the tokens nothing
 * recognizes. Finally it turns all tokens into one ImapCapabilities bit set, which the Has and Can
 * properties test. WithOverride and Clone pass the parsed values to an OverridenImapCapabilities,
 * so this object is never changed.
 */
using System.Buffers;
using System.Globalization;

namespace RenriVel.Imap.Base;

/// <summary>
/// The server's capability list ("* CAPABILITY ..." or the [CAPABILITY ...] response code,
/// RFC 3501 7.2.1): the known capabilities as flags, the SASL mechanisms (AUTH=), the ACL rights
/// (RIGHTS=, RFC 4314), the limits (APPENDLIMIT=, RFC 7889; MESSAGELIMIT=, RFC 9738), and what is
/// left over.
/// </summary>
public sealed class CapabilityNotification : Notification, IImapCapabilities
{
    /// <summary>
    /// Bit set built from every token of the line; HasCapability and all the Has and Can properties
    /// read it.
    /// </summary>
    private readonly ImapCapabilities capabilityFlags;

    public CapabilityNotification(ReadOnlySequence<byte> line)
        : base("CAPABILITY")
    {
        var names = new List<string>();
        var authenticationSchemes = new List<string>();
        var unknown = new List<string>();
        // A server that names no APPENDLIMIT sets none: a negative limit (0 means APPEND is refused).
        AppendLimit = -1;

        // Empty entries are dropped, so runs of spaces yield no empty tokens; tokens keep their
        // case, but the prefix checks ignore it.
        foreach (var token in line.GetUtf8String().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
            // Every token goes into this list, the AUTH= and other valued ones included, so the
            // final bit set sees them all.
            names.Add(token);
            // Only the first matching branch applies. "AUTH=PLAIN" adds "PLAIN", and
            // "APPENDLIMIT=35651584" sets 35651584. "APPENDLIMIT=" or "APPENDLIMIT=-1" gives 0,
            // since NumberStyles.None allows no sign. A repeated RIGHTS= keeps its last value, and
            // MessageLimit stays 0 when absent. A token joins the unknown list only when no branch
            // matches and it maps to no flag on its own.
            if (token.StartsWith("AUTH=", StringComparison.OrdinalIgnoreCase))
                authenticationSchemes.Add(token.Substring(5));
            else if (token.StartsWith("RIGHTS=", StringComparison.OrdinalIgnoreCase))
                Rights = token.Substring(7);
            else if (token.StartsWith("APPENDLIMIT=", StringComparison.OrdinalIgnoreCase))
                AppendLimit = long.TryParse(token.Substring(12), NumberStyles.None, CultureInfo.InvariantCulture, out long appendLimit) ? appendLimit : 0;
            else if (token.StartsWith("MESSAGELIMIT=", StringComparison.OrdinalIgnoreCase))
                MessageLimit = int.TryParse(token.Substring(13), NumberStyles.None, CultureInfo.InvariantCulture, out int messageLimit) ? messageLimit : 0;
            else if (token.Equals("X-ICEWARP-SERVER", StringComparison.OrdinalIgnoreCase))
                IsIceWarp = true;
            else if (token.StartsWith("X-SUN-", StringComparison.OrdinalIgnoreCase) || token.StartsWith("X-ORACLE", StringComparison.OrdinalIgnoreCase))
                // Oracle's (formerly Sun's) messaging server names its extensions this way.
                IsOracle = true;
            else if (OverridenImapCapabilities.ReadCapabilities(new[] { token }) == 0)
                unknown.Add(token);
        }

        capabilityFlags = OverridenImapCapabilities.ReadCapabilities(names);
        // SurgeMail is read from the bit set, while IceWarp and Oracle come from the token checks
        // above.
        IsSurgeMail = HasCapability(ImapCapabilities.SurgeMail);
        AuthenticationSchemes = authenticationSchemes;
        UnknownCapabilities = unknown;
    }

    public ImapCapabilities Capabilities => capabilityFlags;
    public IReadOnlyList<string> AuthenticationSchemes { get; }
    public IReadOnlyList<string> UnknownCapabilities { get; }
    public string? Rights { get; }
    public long AppendLimit { get; }
    public int MessageLimit { get; }

    /// <summary>
    /// Any one bit of the mask suffices, so a server naming only QRESYNC also counts here.
    /// </summary>
    public bool HasCondStore => HasCapability(ImapCapabilities.CondStore | ImapCapabilities.QResync);
    /// <summary>
    /// Requires both flags, hence two separate checks rather than one combined mask.
    /// </summary>
    public bool HasIWCondStore => HasCapability(ImapCapabilities.IceWarpCondstore) && HasCapability(ImapCapabilities.MultiSearch);
    public bool HasSpecialUse => HasCapability(ImapCapabilities.SpecialUse);
    public bool CanStartTls => HasCapability(ImapCapabilities.StartTls);
    public bool CanId => HasCapability(ImapCapabilities.Id);
    public bool CanNamespace => HasCapability(ImapCapabilities.Namespace);
    public bool CanIdle => HasCapability(ImapCapabilities.Idle);
    public bool CanXList => HasCapability(ImapCapabilities.XList);
    public bool CanListStatus => HasCapability(ImapCapabilities.ListStatus);
    public bool CanESearch => HasCapability(ImapCapabilities.ESearch);
    public bool CanMove => HasCapability(ImapCapabilities.Move);
    public bool HasPerFolderAppendLimit => HasCapability(ImapCapabilities.PerFolderAppendLimit);
    public bool IsIceWarp { get; }
    public bool IsSurgeMail { get; }
    public bool IsOracle { get; }

    /// <summary>
    /// True when the mask shares at least one bit with the parsed set, e.g. a two-flag mask matches
    /// if either flag is present.
    /// </summary>
    public bool HasCapability(in ImapCapabilities capability) => (capabilityFlags & capability) != 0;

    /// <summary>
    /// Applies the overrides to a clone, so this parsed notification keeps its values.
    /// </summary>
    public IImapCapabilities WithOverride(IReadOnlyList<string> forcedCapabilities, IReadOnlyList<string> disabledCapabilities, long? appendLimit = null)
        => Clone().WithOverride(forcedCapabilities, disabledCapabilities, appendLimit);

    public IImapCapabilities Clone()
        => new OverridenImapCapabilities(capabilityFlags, AuthenticationSchemes, UnknownCapabilities, Rights, AppendLimit, MessageLimit, IsIceWarp, IsSurgeMail, IsOracle);
}
