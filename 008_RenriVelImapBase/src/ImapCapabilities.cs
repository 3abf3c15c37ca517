/*
 * Maps each capability token an IMAP server can announce to one bit of a long, so a whole set of
 * announced capabilities fits in one value and is tested with a bitwise AND.
 */
namespace RenriVel.Imap.Base;

/// <summary>
/// IMAP server capabilities as bit flags. Field i is bit i, in declaration order, and its wire
/// name is its StringValue or else its own name (matched case-insensitively), as
/// OverridenImapCapabilities reads them; so no zero member, and at most 64 fields.
/// </summary>
[Flags]
public enum ImapCapabilities : long
{
    /// <summary>
    /// Bit 0. A new field takes the next free bit, 43 after SmarterMail19, and goes at the end, so
    /// that declaration order stays equal to bit order.
    /// </summary>
    [StringValue("IMAP4rev1")] Imap4Rev1 = 1L << 0,
    [StringValue("IMAP4rev2")] Imap4Rev2 = 1L << 1,
    [StringValue("STARTTLS")] StartTls = 1L << 2,
    [StringValue("LOGINDISABLED")] LoginDisabled = 1L << 3,
    [StringValue("AUTH=LOGIN")] AuthLogin = 1L << 4,
    [StringValue("SASL-IR")] SaslIR = 1L << 5,
    [StringValue("ID")] Id = 1L << 6,
    [StringValue("X-CLIENT-ID")] ClientId = 1L << 7,
    [StringValue("NAMESPACE")] Namespace = 1L << 8,
    [StringValue("IDLE")] Idle = 1L << 9,
    [StringValue("NOTIFY")] Notify = 1L << 10,
    [StringValue("XLIST")] XList = 1L << 11,
    [StringValue("LIST-STATUS")] ListStatus = 1L << 12,
    [StringValue("SPECIAL-USE")] SpecialUse = 1L << 13,
    [StringValue("ACL")] Acl = 1L << 14,
    [StringValue("LIST-MYRIGHTS")] MyRights = 1L << 15,
    [StringValue("QUOTA")] Quota = 1L << 16,
    [StringValue("CONDSTORE")] CondStore = 1L << 17,
    [StringValue("QRESYNC")] QResync = 1L << 18,
    [StringValue("ESEARCH")] ESearch = 1L << 19,
    [StringValue("MOVE")] Move = 1L << 20,
    [StringValue("UIDPLUS")] UidPlus = 1L << 21,
    [StringValue("UIDONLY")] UidOnly = 1L << 22,
    [StringValue("UNSELECT")] Unselect = 1L << 23,
    [StringValue("MULTIAPPEND")] MultiAppend = 1L << 24,
    /// <summary>
    /// The wire token of this field is BINARY, not anything made from the field name, so a match by
    /// wire text has to go through the attribute.
    /// </summary>
    [StringValue("BINARY")] BinaryAppend = 1L << 25,
    [StringValue("LITERAL+")] LiteralPlus = 1L << 26,
    [StringValue("LITERAL-")] LiteralMinus = 1L << 27,
    [StringValue("ANNOTATE-EXPERIMENT-1")] Annotate = 1L << 28,
    [StringValue("CONTEXT=SEARCH")] Context = 1L << 29,
    [StringValue("URLAUTH")] Url = 1L << 30,
    /// <summary>
    /// 1L &lt;&lt; 31 is 2147483648, past int.MaxValue. The shifts use a long literal so that bit
    /// 31 and every later bit stay positive and distinct.
    /// </summary>
    [StringValue("OBJECTID")] ObjectId = 1L << 31,
    /// <summary>
    /// From here on the values need more than 32 bits (1L &lt;&lt; 32 = 4294967296), which is why
    /// the enum's base type is long.
    /// </summary>
    [StringValue("EMAILTHREADID")] ThreadId = 1L << 32,
    [StringValue("X-GM-EXT-1")] XGmExt1 = 1L << 33,
    [StringValue("XYMHIGHESTMODSEQ")] XYmHighestModSeq = 1L << 34,
    [StringValue("X-ICEWARP-CONDSTORE")] IceWarpCondstore = 1L << 35,
    [StringValue("MULTISEARCH")] MultiSearch = 1L << 36,
    [StringValue("X-ICEWARP-PREVIEW")] VendorIcewarpPreview = 1L << 37,
    [StringValue("X-ICEWARP-SNIPPET")] VendorIcewarpSnippet = 1L << 38,
    [StringValue("SNOOZE")] Snooze = 1L << 39,
    /// <summary>
    /// The token XDOVECOT sets this field. Its name and its wire text differ, so a search by wire
    /// text must read the attribute.
    /// </summary>
    [StringValue("XDOVECOT")] PerFolderAppendLimit = 1L << 40,
    [StringValue("X-SURGEMAIL")] SurgeMail = 1L << 41,
    /// <summary>
    /// Bit 42 is the last one taken; at most 64 fields leave bits 43 to 63 for new capabilities.
    /// </summary>
    [StringValue("X-SMARTERMAIL-1.9")] SmarterMail19 = 1L << 42,
}
