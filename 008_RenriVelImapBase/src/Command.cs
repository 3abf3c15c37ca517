using System.Globalization;
using System.Linq;

namespace RenriVel.Imap.Base;

/// <summary>
/// One IMAP command (RFC 3501 / RFC 9051): its name ("UID FETCH", ...) and its arguments. The
/// connection gives it a tag and writes "tag name arg arg ... CRLF"; a string argument goes as it
/// is, a number in decimal, a special parameter (quoted string, folder name, list, literal) by its
/// own output. The static members build the commands the callers send.
/// </summary>
public class Command
{
    public Command(string name, params object[] parameters)
    {
        Name = name;
        Parameters = parameters;
    }

    public string Name { get; }

    public object[] Parameters { get; }

    public override string ToString()
        => Parameters.Length == 0 ? Name : Name + " " + string.Join(" ", Parameters.Select(p => p is LiteralParameter ? p.ToString() : p?.ToString() ?? "NIL"));

    /// <summary>
    /// The data items a STATUS command asks for (RFC 3501 6.3.10, RFC 7162, RFC 7889).
    /// </summary>
    [Flags]
    public enum STATUS
    {
        None = 0,
        Messages = 1,
        Recent = 2,
        UidNext = 4,
        UIDVALIDITY = 8,
        Unseen = 16,
        HighestModseq = 32,
        AppendLimit = 64,
        Size = 128,
        Deleted = 256,
        /// <summary>Callers ask for it with HIGHESTMODSEQ; STATUS has no data item of that name, so it is not sent.</summary>
        Noinferiors = 512,
    }

    /// <summary>
    /// The message data item a UID STORE changes (RFC 3501 6.4.6, Gmail's X-GM-LABELS, RFC 5257
    /// ANNOTATION). The names of one item stand under several spellings the callers use.
    /// </summary>
    public enum ItemName
    {
        Flags,
        SilentFlags,
        PLUSFLAGS,
        PLUSFLAGSSILENT,
        MINUSFLAGS,
        MINUSFLAGSSILENT,
        GSMAddFlags,
        GSMAddSilentFlags,
        ReplaceLabels,
        SilentReplaceLabels,
        XGMLABELSPLUS,
        XGMLABELSPLUSSILENT,
        XGMLABELSMINUS,
        XGMLABELSMINUSSILENT,
        XGMLabels,
        XGMLabelsSilent,
        UidStore,
        UidSilentStore,
        Annotation,
    }

    private static string ItemNameText(ItemName item) => item switch
    {
        ItemName.Flags => "FLAGS",
        ItemName.SilentFlags => "FLAGS.SILENT",
        ItemName.PLUSFLAGS or ItemName.GSMAddFlags => "+FLAGS",
        ItemName.PLUSFLAGSSILENT or ItemName.GSMAddSilentFlags => "+FLAGS.SILENT",
        ItemName.MINUSFLAGS => "-FLAGS",
        ItemName.MINUSFLAGSSILENT => "-FLAGS.SILENT",
        ItemName.ReplaceLabels => "X-GM-LABELS",
        ItemName.SilentReplaceLabels => "X-GM-LABELS.SILENT",
        ItemName.XGMLABELSPLUS or ItemName.XGMLabels or ItemName.UidStore => "+X-GM-LABELS",
        ItemName.XGMLABELSPLUSSILENT or ItemName.XGMLabelsSilent or ItemName.UidSilentStore => "+X-GM-LABELS.SILENT",
        ItemName.XGMLABELSMINUS => "-X-GM-LABELS",
        ItemName.XGMLABELSMINUSSILENT => "-X-GM-LABELS.SILENT",
        ItemName.Annotation => "ANNOTATION",
        _ => throw new ArgumentOutOfRangeException(nameof(item)),
    };

    private static string StatusItemsText(STATUS items)
    {
        var names = new List<string>();
        if ((items & STATUS.Messages) != 0) names.Add("MESSAGES");
        if ((items & STATUS.Recent) != 0) names.Add("RECENT");
        if ((items & STATUS.UidNext) != 0) names.Add("UIDNEXT");
        if ((items & STATUS.UIDVALIDITY) != 0) names.Add("UIDVALIDITY");
        if ((items & STATUS.Unseen) != 0) names.Add("UNSEEN");
        if ((items & STATUS.HighestModseq) != 0) names.Add("HIGHESTMODSEQ");
        if ((items & STATUS.AppendLimit) != 0) names.Add("APPENDLIMIT");
        if ((items & STATUS.Size) != 0) names.Add("SIZE");
        if ((items & STATUS.Deleted) != 0) names.Add("DELETED");
        return "(" + string.Join(" ", names) + ")";
    }

    private static string Number(long value) => value.ToString(CultureInfo.InvariantCulture);

    private static object[] Args(params object?[] args) => args.Where(a => a is not null).ToArray()!;

    /// <summary>The search return options of RFC 4731 when the answer is to come as ESEARCH.</summary>
    private static string? Return(bool extended) => extended ? "RETURN (ALL)" : null;

    #region Plain commands

    public static Command CAPABILITY => new("CAPABILITY");

    public static Command NAMESPACE => new("NAMESPACE");

    public static Command NOOP => new("NOOP");

    public static Command UNSELECT => new("UNSELECT");

    /// <summary>ID with no client fields (RFC 2971).</summary>
    public static Command ID_NIL => new("ID", "NIL");

    public static Command EnableQRESYNC => Enable("QRESYNC");

    public static Command Enable(string capability) => new("ENABLE", capability);

    /// <summary>ID telling the client's name and version (RFC 2971).</summary>
    public static Command Id(string name, string version)
        => new("ID", new ListParameter(new QuotedParameter("name"), new QuotedParameter(name), new QuotedParameter("version"), new QuotedParameter(version)));

    /// <summary>CLIENTID (a client identifier of the given type, sent before authentication).</summary>
    public static Command ClientId(string type, string id) => new("CLIENTID", type, new QuotedParameter(id));

    /// <summary>NOTIFY SET for the selected mailbox's message events and the mailbox list (RFC 5465).</summary>
    public static Command Notify()
        => new("NOTIFY", "SET (SELECTED (MessageNew MessageExpunge FlagChange)) (PERSONAL (MailboxName SubscriptionChange))");

    #endregion

    #region Folders

    public static Command Examine(string path) => new("EXAMINE", new FolderNameParameter(path));

    public static Command Delete(string path) => new("DELETE", new FolderNameParameter(path));

    public static Command Rename(string oldPath, string newPath) => new("RENAME", new FolderNameParameter(oldPath), new FolderNameParameter(newPath));

    public static Command Subscribe(string path) => new("SUBSCRIBE", new FolderNameParameter(path));

    public static Command Unsubscribe(string path) => new("UNSUBSCRIBE", new FolderNameParameter(path));

    /// <summary>LIST (or Gmail's XLIST) of the folders matching folderName under the empty reference; extra goes after (selection or return options).</summary>
    public static Command List(bool xlist, string folderName, string? extra)
        => new(xlist ? "XLIST" : "LIST", Args(new QuotedParameter(""), new FolderNameParameter(folderName), string.IsNullOrEmpty(extra) ? null : extra));

    public static Command Status(string path, STATUS items) => new("STATUS", new FolderNameParameter(path), StatusItemsText(items));

    public static Command MyRights(string path) => new("MYRIGHTS", new FolderNameParameter(path));

    public static Command SetAcl(string path, string identifier, string rights) => new("SETACL", new FolderNameParameter(path), new QuotedParameter(identifier), new QuotedParameter(rights));

    public static Command DeleteAcl(string path, string identifier) => new("DELETEACL", new FolderNameParameter(path), new QuotedParameter(identifier));

    public static Command GetQuota(string path) => new("GETQUOTAROOT", new FolderNameParameter(path));

    /// <summary>
    /// APPEND with CATENATE (RFC 4469): flags, internal date, optional annotation (RFC 5257), and
    /// the parts to join into the new message.
    /// </summary>
    public static Command Append(string path, IEnumerable<string> flags, DateTime internalDate, ListParameter? annotation, ListParameter parts)
        => new("APPEND", Args(
            new FolderNameParameter(path),
            "(" + string.Join(" ", flags) + ")",
            new QuotedParameter(internalDate.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " +0000"),
            annotation is null ? null : "ANNOTATION",
            annotation,
            "CATENATE",
            parts));

    /// <summary>
    /// APPEND of a whole message sent as a literal: flags, internal date, optional annotation (RFC 5257).
    /// </summary>
    public static Command Append(string path, IEnumerable<string> flags, DateTime internalDate, ListParameter? annotation, Stream message, long messageLength)
        => new("APPEND", Args(
            new FolderNameParameter(path),
            "(" + string.Join(" ", flags) + ")",
            new QuotedParameter(internalDate.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " +0000"),
            annotation is null ? null : "ANNOTATION",
            annotation,
            new LiteralParameter(message, messageLength)));

    #endregion

    #region Messages

    public static Command UidCopy(SequenceSet uids, string targetPath) => new("UID COPY", uids, new FolderNameParameter(targetPath));

    public static Command UidMove(SequenceSet uids, string targetPath) => new("UID MOVE", uids, new FolderNameParameter(targetPath));

    /// <summary>UID FETCH of the given data items; with changedSince above 0 only messages changed after that mod-sequence (RFC 7162).</summary>
    public static Command UidFetch(SequenceSet uids, IEnumerable<string> parts, long changedSince = 0)
        => new("UID FETCH", Args(uids, "(" + string.Join(" ", parts) + ")", changedSince > 0 ? "(CHANGEDSINCE " + Number(changedSince) + ")" : null));

    public static Command UidFetch(uint uid, IEnumerable<string> parts, long changedSince = 0)
        => UidFetch(new SequenceSet(uid, uid), parts, changedSince);

    public static Command UidFetchBodyPart(SequenceSet uids, string part)
        => new("UID FETCH", uids, new ListParameter("UID", new BodyPeekParameter(part)));

    public static Command UidFetchBodyPart(SequenceSet uids, string part, int offset, int size)
        => new("UID FETCH", uids, new ListParameter("UID", new BodyPeekParameter(part, offset, size)));

    public static Command UidFetchBodyPart(uint uid, string part) => UidFetchBodyPart(new SequenceSet(uid, uid), part);

    public static Command UidFetchBodyPart(uint uid, string part, int offset, int size) => UidFetchBodyPart(new SequenceSet(uid, uid), part, offset, size);

    /// <summary>Fetches a part's header and the part itself in one command.</summary>
    public static Command UidFetchBodyPart(uint uid, string headerPart, string part)
        => new("UID FETCH", new SequenceSet(uid, uid), new ListParameter("UID", new BodyPeekParameter(headerPart), new BodyPeekParameter(part)));

    /// <summary>UID STORE of the item with the values as a parenthesized list.</summary>
    public static Command UidStore(SequenceSet uids, ItemName item, IEnumerable<object> values)
        => new("UID STORE", uids, ItemNameText(item), new ListParameter(values));

    public static Command UidStore(uint uid, ItemName item, IEnumerable<object> values)
        => UidStore(new SequenceSet(uid, uid), item, values);

    #endregion

    #region Searches

    public static Command Search(string query, bool extended) => new("SEARCH", Args(Return(extended), query));

    public static Command UidSearch(string query, bool extended) => new("UID SEARCH", Args(Return(extended), query));

    public static Command UidSearch(IImapSearchQuery query, bool extended)
        => new("UID SEARCH", Args(new object?[] { Return(extended) }.Concat(query.ToQueries()).ToArray()));

    /// <summary>SEARCH (message numbers) of the messages with the given UIDs.</summary>
    public static Command SearchUID(SequenceSet uidSet, bool extended) => new("SEARCH", Args(Return(extended), "UID", uidSet));

    public static Command UidSearchUID(SequenceSet uidSet, bool extended) => new("UID SEARCH", Args(Return(extended), "UID", uidSet));

    public static Command UidSearchUID(SequenceSet uidSet, string query, bool extended) => new("UID SEARCH", Args(Return(extended), "UID", uidSet, query));

    /// <summary>The messages of the set whose mod-sequence is above changedSince (RFC 7162 MODSEQ search key).</summary>
    public static Command UidSearchUID(SequenceSet uidSet, long changedSince, bool extended)
        => new("UID SEARCH", Args(Return(extended), "UID", uidSet, "MODSEQ", Number(changedSince + 1)));

    public static Command UidSearchUidNotDeleted(SequenceSet uidSet, bool extended) => new("UID SEARCH", Args(Return(extended), "UID", uidSet, "UNDELETED"));

    public static Command UidSearchUIDUndeletedSmaller(SequenceSet uidSet, long smaller, bool extended)
        => new("UID SEARCH", Args(Return(extended), "UID", uidSet, "UNDELETED SMALLER", Number(smaller)));

    public static Command UidSearchUIDUndeletedLargerSmaller(SequenceSet uidSet, long larger, long smaller, bool extended)
        => new("UID SEARCH", Args(Return(extended), "UID", uidSet, "UNDELETED LARGER", Number(larger), "SMALLER", Number(smaller)));

    public static Command UidSearchUIDUndeletedLargerSmallerSince(SequenceSet uidSet, long larger, long smaller, string since, bool extended)
        => new("UID SEARCH", Args(Return(extended), "UID", uidSet, "UNDELETED LARGER", Number(larger), "SMALLER", Number(smaller), "SINCE", since));

    public static Command UidSearchSince(string date, bool extended) => new("UID SEARCH", Args(Return(extended), "SINCE", date));

    public static Command UidSearchSinceNotDeleted(string date, bool extended) => new("UID SEARCH", Args(Return(extended), "SINCE", date, "UNDELETED"));

    public static Command UidSearchSinceBefore(string since, string before, bool extended) => new("UID SEARCH", Args(Return(extended), "SINCE", since, "BEFORE", before));

    public static Command UidSearchSinceBeforeNotDeleted(string since, string before, bool extended)
        => new("UID SEARCH", Args(Return(extended), "SINCE", since, "BEFORE", before, "UNDELETED"));

    public static Command UidSearchUidSince(SequenceSet uidSet, string date, bool extended) => new("UID SEARCH", Args(Return(extended), "UID", uidSet, "SINCE", date));

    public static Command UidSearchUidSinceNotDeleted(SequenceSet uidSet, string date, bool extended)
        => new("UID SEARCH", Args(Return(extended), "UID", uidSet, "SINCE", date, "UNDELETED"));

    public static Command UidSearchUidSinceBefore(SequenceSet uidSet, string since, string before, bool extended)
        => new("UID SEARCH", Args(Return(extended), "UID", uidSet, "SINCE", since, "BEFORE", before));

    public static Command UidSearchUidSinceBeforeNotDeleted(SequenceSet uidSet, string since, string before, bool extended)
        => new("UID SEARCH", Args(Return(extended), "UID", uidSet, "SINCE", since, "BEFORE", before, "UNDELETED"));

    /// <summary>The undeleted messages of a Gmail thread (X-GM-THRID) but those with the given UIDs.</summary>
    public static Command UidSearchThreadIdNotUidNotDeleted(ulong threadId, SequenceSet exceptUids, bool extended)
        => UidSearchThreadIdNotUidNotDeleted(threadId.ToString(CultureInfo.InvariantCulture), exceptUids, extended);

    public static Command UidSearchThreadIdNotUidNotDeleted(string threadId, SequenceSet exceptUids, bool extended)
        => new("UID SEARCH", Args(Return(extended), "X-GM-THRID", threadId, exceptUids.IsEmpty ? null : "NOT UID", exceptUids.IsEmpty ? null : exceptUids, "UNDELETED"));

    /// <summary>A header search limited to three days (ON), e.g. the day of a date and the days around it.</summary>
    public static Command UidSearchHeader(string headerName, string headerValue, string date0, string date1, string date2)
        => new("UID SEARCH", "HEADER", new QuotedParameter(headerName), new QuotedParameter(headerValue), "OR ON", date0, "OR ON", date1, "ON", date2);

    public static Command UidSearchHeader(string headerName, string headerValue)
        => new("UID SEARCH", "HEADER", new QuotedParameter(headerName), new QuotedParameter(headerValue));

    public static Command UidSearchHeader(SequenceSet uids, string headerName, string headerValue)
        => new("UID SEARCH", "UID", uids, "HEADER", new QuotedParameter(headerName), new QuotedParameter(headerValue));

    public static Command UidSearchLabelNotDeleted(string label)
        => new("UID SEARCH", "X-GM-LABELS", new FolderNameParameter(label), "UNDELETED");

    /// <summary>Gmail's search syntax (X-GM-RAW) within the given UIDs; with unchangedSince above 0 only messages changed since.</summary>
    public static Command UidSearchGmail(string query, SequenceSet uids, long unchangedSince)
        => new("UID SEARCH", Args(Return(true), "UID", uids, unchangedSince > 0 ? "MODSEQ" : null, unchangedSince > 0 ? Number(unchangedSince) : null, "X-GM-RAW", new QuotedParameter(query)));

    public static Command UidSearchGmail(string query, uint uid)
        => new("UID SEARCH", "UID", new SequenceSet(uid, uid), "X-GM-RAW", new QuotedParameter(query));

    /// <summary>Gmail's search syntax among the messages with one of the given Gmail message ids (X-GM-MSGID).</summary>
    public static Command UidSearchGmailWithMsgId(string query, IReadOnlyList<string> msgIds)
    {
        var args = new List<object?> { Return(true) };
        for (int i = 0; i < msgIds.Count; i++)
        {
            if (i < msgIds.Count - 1)
                args.Add("OR");
            args.Add("X-GM-MSGID");
            args.Add(msgIds[i]);
        }
        args.Add("X-GM-RAW");
        args.Add(new QuotedParameter(query));
        return new("UID SEARCH", Args(args.ToArray()));
    }

    public static Command UidSearchGmailWithMsgId(string query, string msgId, long unchangedSince)
        => new("UID SEARCH", Args("X-GM-MSGID", msgId, unchangedSince > 0 ? "MODSEQ" : null, unchangedSince > 0 ? Number(unchangedSince) : null, "X-GM-RAW", new QuotedParameter(query)));

    /// <summary>
    /// ESEARCH over several mailboxes (RFC 7377); the results carry UIDs. A limit above 0 asks
    /// for no more than that many results per mailbox (RFC 9394 PARTIAL).
    /// </summary>
    public static Command UidMultiSearch(IEnumerable<string> paths, IImapSearchQuery query, int limit)
        => MultiSearch(new ListParameter(new object[] { "mailboxes" }.Concat(paths.Select(p => (object)new FolderNameParameter(p)))), query, limit);

    public static Command UidMultiSearch(string path, bool subtree, IImapSearchQuery query, int limit)
        => MultiSearch(new ListParameter(subtree ? "subtree" : "mailboxes", new FolderNameParameter(path)), query, limit);

    public static Command UidMultiSearch(IImapSearchQuery query, int limit)
        => MultiSearch(new ListParameter("personal"), query, limit);

    private static Command MultiSearch(ListParameter sources, IImapSearchQuery query, int limit)
        => new("ESEARCH", new object[] { "IN", sources, limit > 0 ? "RETURN (PARTIAL 1:" + Number(limit) + ")" : "RETURN (ALL)" }.Concat(query.ToQueries()).ToArray());

    #endregion

    #region Counts (RFC 4731 COUNT, MIN and MAX)

    private const string CountMinMax = "RETURN (COUNT MIN MAX)";

    public static Command CountMinMaxUidSearchNotDeleted() => new("UID SEARCH", CountMinMax, "UNDELETED");

    public static Command CountMinMaxUidSearchNotDeletedLabel(string label)
        => new("UID SEARCH", CountMinMax, "UNDELETED X-GM-LABELS", new FolderNameParameter(label));

    public static Command CountMinMaxUidSearchBeforeNotDeleted(string before) => new("UID SEARCH", CountMinMax, "BEFORE", before, "UNDELETED");

    public static Command CountMinMaxUidSearchBeforeNotDeletedLabel(string before, string label)
        => new("UID SEARCH", CountMinMax, "BEFORE", before, "UNDELETED X-GM-LABELS", new FolderNameParameter(label));

    public static Command CountMinMaxUidSearchSinceBeforeNotDeleted(string since, string before)
        => new("UID SEARCH", CountMinMax, "SINCE", since, "BEFORE", before, "UNDELETED");

    public static Command CountMinMaxUidSearchUidSinceBeforeNotDeletedLabel(string since, string before, string label)
        => new("UID SEARCH", CountMinMax, "SINCE", since, "BEFORE", before, "UNDELETED X-GM-LABELS", new FolderNameParameter(label));

    public static Command CountUidSearchUidSinceNotDeleted(SequenceSet uids, string since)
        => new("UID SEARCH", "RETURN (COUNT)", "UID", uids, "SINCE", since, "UNDELETED");

    public static Command CountUidSearchUidSinceNotDeletedLabel(SequenceSet uids, string since, string label)
        => new("UID SEARCH", "RETURN (COUNT)", "UID", uids, "SINCE", since, "UNDELETED X-GM-LABELS", new FolderNameParameter(label));

    #endregion
}
