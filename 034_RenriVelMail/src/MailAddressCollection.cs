using System.Collections.ObjectModel;
using MimeKit;

namespace RenriVel.Mail;

/// <summary>
/// A list of mailboxes, as in To, Cc or Bcc. Groups in a parsed header are flattened into their
/// members. As with <see cref="MessageIdCollection"/>, a read-only copy blocks every change.
/// </summary>
[Serializable]
public sealed class MailAddressCollection : Collection<MailAddress>
{
    bool readOnly;

    public MailAddressCollection()
    {
    }

    public MailAddressCollection(IEnumerable<MailAddress> collection)
    {
        foreach (var item in collection)
            Add(item);
    }

    public MailAddressCollection(MailAddress item)
    {
        Add(item);
    }

    private MailAddressCollection(IList<MailAddress> list, bool readOnly) : base(list)
    {
        this.readOnly = readOnly;
    }

    protected override void ClearItems()
    {
        if (readOnly)
            throw new InvalidOperationException();

        base.ClearItems();
    }

    protected override void InsertItem(int index, MailAddress item)
    {
        if (readOnly)
            throw new InvalidOperationException();

        base.InsertItem(index, item);
    }

    protected override void SetItem(int index, MailAddress item)
    {
        if (readOnly)
            throw new InvalidOperationException();

        base.SetItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
        if (readOnly)
            throw new InvalidOperationException();

        base.RemoveItem(index);
    }

    public void AddRange(IEnumerable<MailAddress> addresses)
    {
        foreach (var address in addresses)
            Add(address);
    }

    public bool IsReadOnly() => readOnly;

    public MailAddressCollection AsReadOnly() => readOnly ? this : new MailAddressCollection(Items, true);

    /// <summary>
    /// The display forms, comma separated: what <see cref="FromDisplay"/> reads back.
    /// </summary>
    public override string ToString() => string.Join(", ", this.Select(address => address.ToDisplayString()));

    public string ToEncodedString() => string.Join(", ", this.Select(address => address.ToEncodedString()));

    /// <summary>The addresses by their short form (the name, else the address), joined with ", ".</summary>
    public string ToShortString() => string.Join(", ", this.Select(address => address.ToShortString()));

    /// <summary>
    /// Parses a header value. A null or empty value is an empty list.
    /// </summary>
    public static bool TryParse(string? encoded, out MailAddressCollection collection)
    {
        collection = new MailAddressCollection();
        if (string.IsNullOrWhiteSpace(encoded))
            return true;

        if (!InternetAddressList.TryParse(ParserOptions.Default, encoded, out InternetAddressList list))
            return false;

        foreach (var mailbox in list.Mailboxes)
            collection.Add(MailAddress.FromMailbox(mailbox));

        return true;
    }

    public static MailAddressCollection Parse(string encoded)
    {
        if (TryParse(encoded, out var collection))
            return collection;

        throw new FormatException("Invalid address list: " + encoded);
    }

    /// <summary>
    /// Parses what a user typed: addresses separated by ',' or ';', each in display form. Fails
    /// when any entry is not a valid address.
    /// </summary>
    public static bool TryParseFromDisplay(string? display, out MailAddressCollection collection)
    {
        collection = new MailAddressCollection();
        if (string.IsNullOrWhiteSpace(display))
            return true;

        // ';' is not a separator in RFC 5322 outside groups, users type it anyway.
        var text = ReplaceUnquoted(display!, ';', ',');
        if (!InternetAddressList.TryParse(ParserOptions.Default, text, out InternetAddressList list))
            return false;

        foreach (var mailbox in list.Mailboxes)
        {
            if (!MailAddress.IsValidAddressSpec(mailbox.Address))
                return false;
            collection.Add(MailAddress.FromMailbox(mailbox));
        }

        return true;
    }

    public static MailAddressCollection FromDisplay(string display)
    {
        if (TryParseFromDisplay(display, out var collection))
            return collection;

        throw new FormatException("Invalid address list: " + display);
    }

    private static string ReplaceUnquoted(string text, char from, char to)
    {
        var chars = text.ToCharArray();
        bool quoted = false;
        int angle = 0;
        for (int i = 0; i < chars.Length; i++)
        {
            char c = chars[i];
            if (c == '\\' && quoted)
                i++;
            else if (c == '"')
                quoted = !quoted;
            else if (!quoted && c == '<')
                angle++;
            else if (!quoted && c == '>' && angle > 0)
                angle--;
            else if (!quoted && angle == 0 && c == from)
                chars[i] = to;
        }

        return new string(chars);
    }
}
