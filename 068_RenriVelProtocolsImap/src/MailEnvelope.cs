/*
 * Builds a mail envelope from the parsed list of an IMAP ENVELOPE response. The list holds date,
 * subject, from, sender, reply-to, to, cc, bcc, in-reply-to and message-id in fixed positions, and
 * a missing position reads as null. ParseAddressList turns each address structure into a
 * MailAddress and converts ACE-encoded domains to Unicode. The header fields fall back on each
 * other when they are empty. The parameterless constructor gives an empty envelope with the
 * current UTC time and a random message id.
 */
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using RenriVel.Imap.Base;

namespace RenriVel.Protocols.Imap;

internal class MailEnvelope: IMailEnvelope
{
    private readonly MailAddressCollection to;
    private readonly MailAddressCollection cc;
    private readonly MailAddressCollection bcc;
    private readonly MessageIdCollection inReplyTo;
    private readonly MessageId messageId;

    public MailEnvelope()
    {
        OriginationDate = DateTime.UtcNow;
        Subject = string.Empty;
        From = Sender = ReplyTo = MailAddress.Invalid;
        // to, cc and bcc share one empty read-only collection, and so do inReplyTo and References.
        to = cc = bcc = new MailAddressCollection().AsReadOnly();
        inReplyTo = References = new MessageIdCollection().AsReadOnly();
        messageId = RenriVel.Mail.MessageId.Random;
    }

    public MailEnvelope(IReadOnlyList<object> list, MessageIdCollection references, MailImportance importance, string? originalMessageId)
    {
        OriginationDate = new MailDateTime(list.ElementAtOrDefault(0).AsImapString());

        Subject = MailHeaderDictionary.DecodeRfc2047Value(list.ElementAtOrDefault(1).AsImapString()) ?? string.Empty;
        
        From = ParseAddressList(list.ElementAtOrDefault(2), true).FirstOrDefault() ?? MailAddress.Create(string.Empty);
        Sender = ParseAddressList(list.ElementAtOrDefault(3), true).FirstOrDefault() ?? From;
        if (string.IsNullOrEmpty(From.Address)) {
            From = Sender;
        }

        ReplyTo = ParseAddressList(list.ElementAtOrDefault(4), true).FirstOrDefault() ?? From;

        // The recipient lists keep every parsed address, while the single-address fields above
        // take only the first.
        to = ParseAddressList(list.ElementAtOrDefault(5), false);
        cc = ParseAddressList(list.ElementAtOrDefault(6), false);
        bcc = ParseAddressList(list.ElementAtOrDefault(7), false);

        // If the in-reply-to text does not parse, an empty collection is used instead.
        if (!MessageIdCollection.TryParse(list.ElementAtOrDefault(8)!.AsImapString(), out inReplyTo)) {
            inReplyTo = new MessageIdCollection();
        }
        
        References = references;

        // A caller-supplied message id wins when it parses; otherwise the id comes from position 9
        // of the envelope.
        if (string.IsNullOrWhiteSpace(originalMessageId) ||
            !RenriVel.Mail.MessageId.TryParse(originalMessageId, out messageId)) {
            RenriVel.Mail.MessageId.TryParse(list.ElementAtOrDefault(9).AsImapString(), out messageId);
        }

        Importance = importance;
    }


    public DateTime OriginationDate { get; }

    public string Subject { get; }

    public MailAddress From { get; }

    public MailAddress Sender { get; }

    public MailAddress ReplyTo { get; }

    public MailAddressCollection To => to.AsReadOnly();

    public MailAddressCollection CC => cc.AsReadOnly();

    public MailAddressCollection Bcc => bcc.AsReadOnly();

    public MessageIdCollection InReplyTo => inReplyTo;

    public MessageIdCollection References { get; }

    public MessageId MessageId => messageId;

    public MailImportance Importance { get; }

    private static readonly IdnMapping idnMapping = new();

    internal static MailAddressCollection ParseAddressList(object? addressList, bool onlyOne)
    {
        // Each address is an IMAP list of name, route, mailbox and host; entries that are not
        // lists are skipped by OfType.
        if (addressList is IReadOnlyList<object> list) {
            MailAddressCollection addresses = new();
            foreach (
                IReadOnlyList<object> item in
                list.OfType<IReadOnlyList<object>>()) {
                // A list holding a single NIL is skipped.
                if (item.Count == 1 && item[0] == null) {
                    continue;
                }
                
                string? comment = MailHeaderDictionary.DecodeRfc2047Value(item[0].AsImapString());
                if (item.ElementAtOrDefault(3) == null) {
                    if (onlyOne) {
                        if (item.Count >= 3) {
                            if (item[2].AsImapString() is {} value) {
                                if (IsValidEmailAddress(comment) &&
                                    MailAddress.TryCreateFromDisplay(value + " " + comment,
                                        out MailAddress recipientAddress)) {
                                    addresses.Add(recipientAddress);
                                }
                                else if (IsValidEmailAddress(value) &&
                                         MailAddress.TryCreateFromDisplay(comment + " " + value,
                                             out recipientAddress)) {
                                    addresses.Add(recipientAddress);
                                }
                            }
                        }
                    }
                }
                else {
                    // Produces mailbox@host, with the host converted from ACE form to Unicode. If
                    // GetUnicode rejects the host with an ArgumentException, the raw host is kept.
                    var domainName = item[3].AsImapString(nilAsNull: false);
                    var address = item[2].AsImapString(nilAsNull: false) + "@";
                    try {
                        address += idnMapping.GetUnicode(domainName);
                    } catch (ArgumentException) {
                        address += domainName;
                    }

                    // An address that MailAddress.Create rejects with a FormatException is
                    // dropped, and parsing goes on with the next entry.
                    try {
                        MailAddress recipientAddress = MailAddress.Create(comment,
                            address.Trim());
                        addresses.Add(recipientAddress);
                    } catch (FormatException) {
                        //ignore invalid addresses during parsing
                    }
                }
            }

            return addresses;
        }

        // A NIL list gives an empty collection. Any other value that is not a list throws a
        // FormatException, with its type recorded in Data.
        if (addressList == null) {
            return new MailAddressCollection();
        }

        throw new FormatException("Unparsable address list: " + addressList.AsImapString())
            { Data = { { "addressListType", addressList.GetType().ToString() } } };
    }

    internal static bool IsValidEmailAddress(string? s)
    {
        if (s == null) {
            return false;
        }

        int f = s.IndexOf('<');
        int f2 = s.IndexOf('>');
        return f >= 0 && f < f2 + 5;
    }
}
