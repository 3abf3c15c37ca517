/*
 * Stores where a message lives on different mail back ends, as a flat string-to-string map: IMAP
 * mailbox and UIDs, object IDs, Google, EWS and Graph identifiers, and the Internet Message-ID.
 * Typed properties read and write fixed keys through shared helpers that delete a key rather than
 * store a null or blank value, so absent and empty mean the same. The map's JSON form round-trips
 * through ToString and the string constructor, and GetIdFor hashes whatever keys are present
 * together with a recipient address.
 */
using System.Collections;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Security.Cryptography;
using RenriVel.Push.Extensions;

namespace RenriVel.Push.Api.Contracts;

public class MessagePath : Dictionary<string, string>
{
    /// <summary>
    /// These key strings appear verbatim in the JSON and, lower-cased, in the GetIdFor hash input,
    /// so renaming one leaves serialized paths unread by its property and changes every derived id.
    /// </summary>
    private const string KeyImapMailbox = "Mailbox";
    private const string KeyImapUidValidity = "UIDVALIDITY";
    private const string KeyImapUid = "UID";
    private const string KeyObjectIdMailboxId = "MAILBOXID";
    private const string KeyObjectIdEmailId = "EMAILID";
    private const string KeyObjectIdThreadId = "THREADID";
    private const string KeyGoogleMessageId = "X-GM-MSGID";
    private const string KeyEwsItemId = "ItemId";
    private const string KeyMessageId = "Message-ID";
    private const string KeyGraphFolderId = "GraphFolderId";
    private const string KeyGraphConversationId = "GraphConversationId";
    private const string KeyGraphId = "GraphId";

    public string? ImapMailbox
    {
        get => GetString(KeyImapMailbox);
        set => SetString(KeyImapMailbox, value);
    }

    public uint? ImapUidValidity
    {
        get => GetUint(KeyImapUidValidity);
        set => this.SetValue(KeyImapUidValidity, value);
    }

    public uint? ImapUid
    {
        get => GetUint(KeyImapUid);
        set => this.SetValue(KeyImapUid, value);
    }

    /// <summary>
    /// Widens the unsigned IMAP values to long; a missing or unparsable entry gives null in that
    /// slot.
    /// </summary>
    public (string? mailbox, long? uidValidity, long? uid) Imap => (
        ImapMailbox,
        ImapUidValidity is { } uidValidity ? uidValidity : null,
        ImapUid is { } uid ? uid : null);

    public string? ObjectIdMailboxId
    {
        get => GetString(KeyObjectIdMailboxId);
        set => SetString(KeyObjectIdMailboxId, value);
    }

    public string? ObjectIdThreadId
    {
        get => GetString(KeyObjectIdThreadId);
        set => SetString(KeyObjectIdThreadId, value);
    }

    public string? ObjectIdEmailId
    {
        get => GetString(KeyObjectIdEmailId);
        set => SetString(KeyObjectIdEmailId, value);
    }

    public (string? mailboxId, string? threadId, string? emailId) ObjectId => (ObjectIdMailboxId, ObjectIdThreadId, ObjectIdEmailId);

    public string? GraphFolderId
    {
        get => GetString(KeyGraphFolderId);
        set => SetString(KeyGraphFolderId, value);
    }

    public string? GraphConversationId
    {
        get => GetString(KeyGraphConversationId);
        set => SetString(KeyGraphConversationId, value);
    }

    public string? GraphId
    {
        get => GetString(KeyGraphId);
        set => SetString(KeyGraphId, value);
    }

    public (string? folderId, string? conversationId, string? graphId) Graph =>
        (GraphFolderId, GraphConversationId, GraphId);

    public string? GoogleMessageId
    {
        get => GetString(KeyGoogleMessageId);
        set => SetString(KeyGoogleMessageId, value);
    }

    public string? EwsItemId
    {
        get => GetString(KeyEwsItemId);
        set => SetString(KeyEwsItemId, value);
    }

    public string? MessageId
    {
        get => GetString(KeyMessageId);
        set => SetString(KeyMessageId, value);
    }

    public MessagePath() { }
    public MessagePath(string? json) : base(Load(json)) { }
    /// <summary>
    /// A later pair overwrites an earlier one with the same key; a blank value is skipped or
    /// removes the earlier entry.
    /// </summary>
    public MessagePath(IEnumerable<(string key, string val)> values) : this()
    {
        foreach (var (key, value) in values)
        {
            SetString(key, value);
        }
    }

    public override string ToString() =>
        JsonSerializer.Serialize(this, PushApiContractsJsonContext.Default.DictionaryStringString);

    public static MessagePath FromEwsItemId(string itemId) =>
        new([(KeyEwsItemId, itemId)]);

    /// <summary>
    /// Null arguments pass through under the null-forgiving operator and SetString drops them, so
    /// only supplied ids become keys.
    /// </summary>
    public static MessagePath FromGraph(string? folderId, string? conversationId, string? graphId,
        string? internetMessageId) =>
        new (
        [
            (KeyGraphFolderId, folderId!), (KeyGraphConversationId, conversationId!), (KeyGraphId, graphId!), (KeyMessageId, internetMessageId!)
        ]);

    /// <summary>
    /// A null long? formats as an empty string, which SetString treats as absent, so
    /// FromImap("INBOX", null, 7) stores only Mailbox and UID.
    /// </summary>
    public static MessagePath FromImap(string mailbox, long? uidValidity, long? uid) =>
        new([(KeyImapMailbox, mailbox), (KeyImapUidValidity, uidValidity.ToString()), (KeyImapUid, uid.ToString())]);

    /// <summary>
    /// Returns null for a blank email; otherwise returns 40 lowercase hex characters of a SHA-1
    /// over the text form of the lower-cased path plus the email, so letter case in keys, values or
    /// the address does not change the id.
    /// </summary>
    public string? GetIdFor(string? email)
    {
        if (string.IsNullOrWhiteSpace(email))
            return null;

        // The base dictionary compares keys case-sensitively, so two keys differing only by case
        // collide here and make ToDictionary throw.
        var normalized = this
            .ToDictionary(kv => kv.Key.ToLowerInvariant(), kv => kv.Value.ToLowerInvariant());
        normalized["email"] = email.ToLowerInvariant();

        var text = normalized.ToText();
        if (string.IsNullOrWhiteSpace(text))
            return null;

        var bytes = Encoding.UTF8.GetBytes(text);
        return Convert.ToHexString(SHA1.HashData(bytes)).ToLowerInvariant();
    }

    /// <summary>
    /// Null, empty or the JSON literal null give an empty map; malformed JSON throws from the
    /// deserializer.
    /// </summary>
    private static IDictionary<string, string> Load(string? json)
    {
        if (!string.IsNullOrEmpty(json))
        {
            var result = JsonSerializer.Deserialize(json, PushApiContractsJsonContext.Default.DictionaryStringString);
            if (result != null)
                return result;
        }
            
        return new Dictionary<string, string>();
    }

    private string? GetString(string name)
        => !TryGetValue(name, out var value) ? null : value;

    /// <summary>
    /// A missing entry and text that is not an unsigned 32-bit number, such as "-1" or
    /// "5000000000", both read as null.
    /// </summary>
    private uint? GetUint(string name)
    {
        if (!TryGetValue(name, out var value))
            return null;

        if (!uint.TryParse(value, out var result))
            return null;

        return result;
    }

    /// <summary>
    /// Null, empty and whitespace-only values delete the key instead of storing it, so the string
    /// setters never leave blank entries.
    /// </summary>
    private void SetString(string name, string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            this.Remove(name);
            return;
        }

        this[name] = value;
    }

    /// <summary>
    /// A null value, such as an unset uint?, removes the key; unlike SetString, whitespace text
    /// would be stored.
    /// </summary>
    private void SetValue<T>(string name, T value)
    {
        if (value?.ToString() is not { } text)
        {
            this.Remove(name);
            return;
        }

        this[name] = text;
    }
}
