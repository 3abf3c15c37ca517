/*
 * Holds a server's capabilities as ImapCapabilities flag bits, along with its auth schemes,
 * unrecognized capabilities, rights, size limits and server-kind flags. The static constructor
 * lists each public static field of ImapCapabilities with its StringValue text or its field name.
 * ReadCapabilities then turns capability strings into bits by position in that list, so bit i
 * stands for field i. WithOverride builds a new instance from forced and disabled capability
 * lists, and the Has and Can properties test bits.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;


namespace RenriVel.Imap.Base;

class OverridenImapCapabilities : IImapCapabilities
{
    #region Feature mapping

    private static readonly string[] CAPABILITIES;

    static OverridenImapCapabilities()
    {
        var attrType = typeof(StringValueAttribute);
        // Index i in CAPABILITIES becomes bit i in ReadCapabilities, so the mapping follows the
        // order in which these fields are returned.
        var fields = typeof(ImapCapabilities).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
        CAPABILITIES = new string[fields.Length];

        for (int i = 0; i < fields.Length; ++i)
        {
            var field = fields[i];
            var attributes = field.GetCustomAttributes(attrType, false);

            if (attributes.Length > 0)
            {
                // A StringValue attribute supplies the capability text when it differs from the
                // field name.
                CAPABILITIES[i] = ((StringValueAttribute)attributes[0]).Value!;
            }
            else
            {
                CAPABILITIES[i] = field.Name;
            }
        }
    }

    #endregion

    private readonly ImapCapabilities capabilityFlags;

    public OverridenImapCapabilities(
        ImapCapabilities capabilityFlags,
        IReadOnlyList<string> authenticationSchemes,
        IReadOnlyList<string>? unknownCapabilities,
        string? rights,
        long appendLimit,
        int messageLimit,
        bool isIceWarp,
        bool isSurgeMail,
        bool isOracle)
    {
        this.capabilityFlags = capabilityFlags;
        // Copies the lists, so later changes to the caller's lists do not reach this instance.
        AuthenticationSchemes = [.. authenticationSchemes];
        UnknownCapabilities = unknownCapabilities is not null ? [.. unknownCapabilities] : null;
        Rights = rights;
        AppendLimit = appendLimit;
        MessageLimit = messageLimit;
        IsIceWarp = isIceWarp;
        IsSurgeMail = isSurgeMail;
        IsOracle = isOracle;
    }

    public ImapCapabilities Capabilities => capabilityFlags;
    public IReadOnlyList<string> AuthenticationSchemes { get; private set; }
    public IReadOnlyList<string>? UnknownCapabilities { get; private set; }
    public string? Rights { get; private set; }
    public long AppendLimit { get; private set; }
    public int MessageLimit { get; }

    /// <summary>
    /// True when either CondStore or QResync is present, because the mask matches on any shared
    /// bit.
    /// </summary>
    public bool HasCondStore => HasCapability(ImapCapabilities.CondStore | ImapCapabilities.QResync);
    /// <summary>
    /// Requires both bits, unlike the combined mask above.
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
    public bool IsIceWarp { get; private set; }
    public bool IsSurgeMail { get; private set; }
    public bool IsOracle { get; private set; }

    public static ImapCapabilities ReadCapabilities(IReadOnlyList<string> capabilities)
    {
        long result = 0;

        foreach (var name in capabilities)
        {
            for (int i = 0; i < CAPABILITIES.Length; ++i)
            {
                // Names are compared case-insensitively. For example, a name matching
                // CAPABILITIES[3] sets 1L << 3 = 8, and a name that matches nothing adds no bit.
                if (name.Equals(CAPABILITIES[i], System.StringComparison.OrdinalIgnoreCase))
                {
                    result |= 1L << i;
                }
            }
        }

        return (ImapCapabilities)result;
    }

    public bool HasCapability(in ImapCapabilities capability)
    {
        // Any overlap counts, so a mask with several bits works as an OR test.
        return (capabilityFlags & capability) != 0;
    }

    public IImapCapabilities WithOverride(IReadOnlyList<string> forcedCapabilities, IReadOnlyList<string> disabledCapabilities, long? appendLimit = null)
    {
        // With both lists empty the current instance is returned as is, and appendLimit is not
        // applied.
        if (forcedCapabilities.Count == 0 && disabledCapabilities.Count == 0)
        {
            return this;
        }

        var flags = capabilityFlags;
        var isIceWarp = IsIceWarp;

        var d_isSurgeMail = IsSurgeMail;
        var d_isOracle = IsOracle;
        var d_rights = Rights;


        if (forcedCapabilities.Count > 0)
        {
            flags |= ReadCapabilities(forcedCapabilities);

            if (!isIceWarp)
            {
                if (forcedCapabilities.Contains("X-ICEWARP-SERVER", System.StringComparer.OrdinalIgnoreCase))
                {
                    isIceWarp = true;
                }
            }

            // The last RIGHTS= entry wins, and its text after the 7-character prefix becomes
            // Rights; for example, RIGHTS=texk gives texk.
            var rightsCapability = forcedCapabilities.LastOrDefault(c => c.StartsWith("RIGHTS=", System.StringComparison.OrdinalIgnoreCase));
            if (rightsCapability is not null)
            {
                d_rights = rightsCapability.Substring(7);
            }
        }

        if (disabledCapabilities.Count > 0)
        {
            //             forced: 10101
            // AND NOT(disabled    11100)
            //            forced: 10101
            // AND        d_naot: 00011
            // = 00001
            flags &= ~ReadCapabilities(disabledCapabilities);

            // Disabling runs after forcing, so a capability named in both lists ends up off.
            if (isIceWarp && disabledCapabilities.Contains("X-ICEWARP-SERVER", System.StringComparer.OrdinalIgnoreCase))
            {
                isIceWarp = false;
            }

            // this could be optimized to fail only when "RIGHTS=" is specified without "=<rights>"
            if (disabledCapabilities.Contains("RIGHTS=", System.StringComparer.OrdinalIgnoreCase))
            {
                // Only the exact entry "RIGHTS=" clears Rights; an entry such as "RIGHTS=texk" in
                // the disabled list leaves it unchanged.
                d_rights = null;
            }
        }

        // Auth schemes, unknown capabilities, the message limit and the SurgeMail and Oracle flags
        // carry over unchanged. AppendLimit is replaced only when a value is given.
        return new OverridenImapCapabilities(flags, AuthenticationSchemes, UnknownCapabilities, d_rights, appendLimit ?? AppendLimit, MessageLimit, isIceWarp, d_isSurgeMail, d_isOracle);
    }

    public IImapCapabilities Clone()
    {
        // Goes through the constructor, so the copy gets its own copies of the lists.
        return new OverridenImapCapabilities(capabilityFlags, AuthenticationSchemes, UnknownCapabilities, Rights, AppendLimit, MessageLimit, IsIceWarp, IsSurgeMail, IsOracle);
    }

    /// <summary>
    /// The explicit interface member forwards to the public HasCapability.
    /// </summary>
    bool IImapCapabilities.HasCapability(in ImapCapabilities capability) => HasCapability(in capability);
}
