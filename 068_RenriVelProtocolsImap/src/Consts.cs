using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts.AccessControl;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// Constants the IMAP synchronizers share: the repository fields a change saves, the FETCH data
/// items of the small follow-up fetches, and the IMAP ACL rights (RFC 4314, and the older RFC 2086
/// set) as privileges.
/// </summary>
internal static class Consts
{
    public static readonly string[] MODIFIED_FLAGS = ["flags"];
    public static readonly string[] MODIFIED_UNIQUEID = ["uniqueId"];
    public static readonly string[] MODIFIED_CATEGORYNAMES = ["categoryNames"];
    public static readonly string[] CATEGORY_NAMES_PROPS = ["categoryNames"];
    public static readonly string[] CONVERSATION_ID_PROPS = ["conversationId"];
    public static readonly string[] FIELDS_delimiter = ["delimiter"];

    public static readonly string[] UID = ["UID"];
    public static readonly string[] MODSEQ = ["UID", "MODSEQ"];
    public static readonly string[] OBJECTID_THRID = ["UID", "THREADID"];
    public static readonly string[] OBJECTID_THRID_MODSEQ = ["UID", "THREADID", "MODSEQ"];
    public static readonly string[] GMAIL_THRID = ["UID", "X-GM-THRID"];

    /// <summary>Local labels that stand for the Gmail categories (see GMailCategory).</summary>
    public static readonly string[] GMAIL_CATEGORIES_AS_LABELS = ["Personal", "Social", "Promotions", "Updates", "Forums"];

    /// <summary>
    /// Part "0" is the whole message, whose header section is HEADER; other part numbers have
    /// no common name and take a .MIME suffix.
    /// </summary>
    public static bool TryGetCommonMimePartName(string partName, out string? mimePartName)
    {
        mimePartName = partName == "0" ? "HEADER" : null;
        return mimePartName != null;
    }

    private const string AclNamespace = "urn:ietf:params:imap:acl";

    private static Privilege Right(char right, string description, params Privilege[] aggregated) =>
        new Privilege(AclNamespace, right.ToString(), new PrivilegeDescription("en", description), false, aggregated);

    private static readonly Privilege lookup = Right('l', "Can see the folder");
    private static readonly Privilege read = Right('r', "Can read messages");
    private static readonly Privilege seen = Right('s', "Can keep the seen state");
    private static readonly Privilege write = Right('w', "Can change flags other than seen and deleted");
    private static readonly Privilege insert = Right('i', "Can add messages");
    private static readonly Privilege post = Right('p', "Can post messages");
    private static readonly Privilege createMailbox = Right('k', "Can create subfolders");
    private static readonly Privilege deleteMailbox = Right('x', "Can delete the folder");
    private static readonly Privilege deleteMessage = Right('t', "Can mark messages deleted");
    private static readonly Privilege expunge = Right('e', "Can expunge messages");
    private static readonly Privilege administer = Right('a', "Can change the access rights");
    private static readonly Privilege createOld = Right('c', "Can create and delete subfolders");
    private static readonly Privilege deleteOld = Right('d', "Can delete and expunge messages");

    /// <summary>The rights of RFC 4314.</summary>
    public static readonly PrivilegeMap privilegeMap = new PrivilegeMap(lookup, read, seen, write, insert, post, createMailbox, deleteMailbox, deleteMessage, expunge, administer);

    /// <summary>The rights of RFC 2086, for servers that do not report RIGHTS=.</summary>
    public static readonly PrivilegeMap privilegeMapOld = new PrivilegeMap(lookup, read, seen, write, insert, post, createOld, deleteOld, administer);

    public static readonly PrivilegeMap privilegeMapEmpty = new PrivilegeMap();

    /// <summary>Each ACL right letter to its privilege, both sets together.</summary>
    public static readonly IReadOnlyDictionary<char, Privilege> ImapAclToPriviledgeMap =
        new[] { lookup, read, seen, write, insert, post, createMailbox, deleteMailbox, deleteMessage, expunge, administer, createOld, deleteOld }
            .ToDictionary(p => p.Name[0]);
}
