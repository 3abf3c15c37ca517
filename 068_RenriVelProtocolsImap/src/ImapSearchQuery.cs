using System.Collections.Generic;
using System.Linq;
using RenriVel.Imap.Base;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// A storage search condition as IMAP SEARCH keys (RFC 3501 6.4.4): text fields become SUBJECT,
/// BODY or TEXT, address conditions FROM, TO, CC or BCC; all-of groups are listed in parentheses,
/// any-of groups chained with OR. A condition with no text gives ALL.
/// </summary>
internal sealed class ImapSearchQuery : IImapSearchQuery
{
    private readonly IReadOnlyList<object> queries;

    public ImapSearchQuery(QueryCondition condition)
    {
        var keys = Build(condition);
        HasKeys = keys.Count > 0;
        queries = HasKeys ? keys : new object[] { "ALL" };
    }

    /// <summary>False when the condition holds nothing the server can search.</summary>
    public bool HasKeys { get; }

    public IReadOnlyList<object> ToQueries() => queries;

    public override string ToString() => string.Join(" ", queries);

    private static List<object> Build(QueryCondition condition)
    {
        var keys = new List<object>();
        switch (condition)
        {
            case BooleanQuery booleanQuery:
                var parts = booleanQuery.Conditions.Select(Build).Where(p => p.Count > 0).ToList();
                if (parts.Count == 0)
                    break;
                if (booleanQuery.IsMatchAll)
                {
                    foreach (var part in parts)
                        keys.AddRange(part);
                }
                else
                {
                    // OR takes two keys: "OR a OR b c" for three.
                    for (int i = 0; i < parts.Count - 1; i++)
                    {
                        keys.Add("OR");
                        keys.Add(AsOneKey(parts[i]));
                    }
                    keys.Add(AsOneKey(parts[parts.Count - 1]));
                }
                break;
            case FieldQuery<string> fieldQuery when !string.IsNullOrWhiteSpace(fieldQuery.Value) && TextKey(fieldQuery.Name) is { } textKey:
                keys.Add(textKey);
                keys.Add(new QuotedParameter(fieldQuery.Value));
                break;
            case RenriVel.Storage.Mail.Query.MailAddressQuery addressQuery when !string.IsNullOrWhiteSpace(addressQuery.Address ?? addressQuery.DisplayName):
                keys.Add(AddressKey(addressQuery.Type));
                keys.Add(new QuotedParameter(addressQuery.Address ?? addressQuery.DisplayName));
                break;
            case FuzzyMailAddressQuery fuzzyQuery when !string.IsNullOrWhiteSpace(fuzzyQuery.DisplayNameOrAddress):
                keys.Add(AddressKey(fuzzyQuery.Type));
                keys.Add(new QuotedParameter(fuzzyQuery.DisplayNameOrAddress));
                break;
        }
        return keys;
    }

    private static object AsOneKey(List<object> keys) => keys.Count == 1 ? keys[0] : new ListParameter(keys);

    /// <summary>
    /// The key of a text field the server can search: the subject, the body, and the attachment
    /// names and contents through the whole message text; null for fields kept only locally.
    /// </summary>
    private static string? TextKey(string fieldName) => fieldName switch
    {
        "subject" => "SUBJECT",
        "body" => "BODY",
        "name" or "attachmentContent" => "TEXT",
        _ => null,
    };

    private static string AddressKey(MailAddressType type)
    {
        if ((type & (MailAddressType.From | MailAddressType.Sender | MailAddressType.ReplyTo)) != 0)
            return "FROM";
        if ((type & MailAddressType.To) != 0)
            return "TO";
        if ((type & MailAddressType.Cc) != 0)
            return "CC";
        if ((type & MailAddressType.Bcc) != 0)
            return "BCC";
        return "TEXT";
    }
}
