namespace RenriVel.Mail;

/// <summary>
/// An envelope given field by field: for messages composed here, converted from another
/// service, or read from a parsed header.
/// </summary>
public class MailEnvelope : IMailEnvelope
{
    /// <summary>
    /// A placeholder: the current time, an empty subject, no addresses and a new message id.
    /// </summary>
    public MailEnvelope()
        : this(DateTime.UtcNow, string.Empty, MailAddress.Invalid, MailAddress.Invalid, MailAddress.Invalid,
            new MailAddressCollection(), new MailAddressCollection(), new MailAddressCollection(),
            new MessageIdCollection(), new MessageIdCollection(), MessageId.Random)
    {
    }

    /// <summary>
    /// The envelope read from a message header: Date, Subject, From, Sender, Reply-To, To, Cc, Bcc, In-Reply-To,
    /// References, Message-ID and Importance (or X-Priority). Missing or unreadable fields are left empty.
    /// </summary>
    public MailEnvelope(MailHeaderDictionary headers)
        : this(headers.TryGetValue("Date", out var date) ? new MailDateTime(date) : DateTime.UtcNow,
            MailHeaderDictionary.DecodeRfc2047Value(headers.GetFirstValue("Subject")) ?? string.Empty,
            Address(headers, "From"), Address(headers, "Sender"), Address(headers, "Reply-To"),
            Addresses(headers, "To"), Addresses(headers, "Cc"), Addresses(headers, "Bcc"),
            MessageIds(headers, "In-Reply-To"), MessageIds(headers, "References"),
            MessageId.TryParse(headers.GetFirstValue("Message-ID") ?? string.Empty, out var messageId) ? messageId : MessageId.Random,
            ImportanceOf(headers))
    {
    }

    private static MailAddress Address(MailHeaderDictionary headers, string name)
        => MailAddress.TryParse(headers.GetFirstValue(name), out var address) ? address : null!;

    private static MailAddressCollection Addresses(MailHeaderDictionary headers, string name)
        => MailAddressCollection.TryParse(headers.GetFirstValue(name), out var addresses) ? addresses : new MailAddressCollection();

    private static MessageIdCollection MessageIds(MailHeaderDictionary headers, string name)
        => MessageIdCollection.TryParse(headers.GetFirstValue(name) ?? string.Empty, out var ids) ? ids : new MessageIdCollection();

    private static MailImportance ImportanceOf(MailHeaderDictionary headers)
    {
        var importance = headers.GetFirstValue("Importance")?.Trim();
        if (string.Equals(importance, "high", StringComparison.OrdinalIgnoreCase))
            return MailImportance.High;
        if (string.Equals(importance, "low", StringComparison.OrdinalIgnoreCase))
            return MailImportance.Low;
        // Without Importance, X-Priority may tell: 1 and 2 are high, 4 and 5 low.
        var priority = headers.GetFirstValue("X-Priority")?.Trim();
        return priority is { Length: > 0 } && (priority[0] == '1' || priority[0] == '2') ? MailImportance.High
            : priority is { Length: > 0 } && (priority[0] == '4' || priority[0] == '5') ? MailImportance.Low
            : MailImportance.Normal;
    }

    public MailEnvelope(DateTime originationDate, string subject, MailAddress from, MailAddress sender, MailAddress replyTo,
        MailAddressCollection to, MailAddressCollection cc, MailAddressCollection bcc,
        MessageIdCollection inReplyTo, MessageIdCollection references, MessageId messageId,
        MailImportance importance = MailImportance.Normal)
    {
        OriginationDate = originationDate;
        Subject = subject;
        From = from ?? MailAddress.Invalid;
        Sender = sender ?? From;
        ReplyTo = replyTo ?? From;
        To = to;
        CC = cc;
        Bcc = bcc;
        InReplyTo = inReplyTo;
        References = references;
        MessageId = messageId;
        Importance = importance;
    }

    public DateTime OriginationDate { get; }

    public string Subject { get; }

    public MailAddress From { get; }

    public MailAddress Sender { get; }

    public MailAddress ReplyTo { get; }

    public MailAddressCollection To { get; }

    public MailAddressCollection CC { get; }

    public MailAddressCollection Bcc { get; }

    public MessageIdCollection InReplyTo { get; }

    public MessageIdCollection References { get; }

    public MessageId MessageId { get; }

    public MailImportance Importance { get; }

    /// <summary>The name the program shows for an importance.</summary>
    public static string MailImportanceToString(MailImportance importance) => importance switch
    {
        MailImportance.Low => RenriVel.Resources.UI.Controls_base.Low,
        MailImportance.High => RenriVel.Resources.UI.Controls_base.High,
        _ => RenriVel.Resources.UI.Controls_base.Normal,
    };
}
