using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Mail;

/// <summary>
/// Reads a mailto link (RFC 6068): the addresses before the query and its to, cc, bcc, subject,
/// body and in-reply-to fields, percent-decoded. The link may be given with or without its
/// "mailto:" prefix.
/// </summary>
public sealed class MailtoUriParser
{
    private static readonly char[] addressSeparators = { ',', ';' };

    public MailtoUriParser(string mailto)
    {
        if (mailto == null)
            throw new UriFormatException("The mailto link is missing.");

        if (mailto.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            mailto = mailto.Substring(7);

        int queryStart = mailto.IndexOf('?');
        string addresses = queryStart >= 0 ? mailto.Substring(0, queryStart) : mailto;
        addAddresses(To, addresses);

        if (queryStart < 0)
            return;

        foreach (string field in mailto.Substring(queryStart + 1).Split('&'))
        {
            if (field.Length == 0)
                continue;

            int equals = field.IndexOf('=');
            string name = Uri.UnescapeDataString(equals >= 0 ? field.Substring(0, equals) : field).ToLowerInvariant();
            string value = equals >= 0 ? field.Substring(equals + 1) : string.Empty;

            switch (name)
            {
                case "to":
                    addAddresses(To, value);
                    break;
                case "cc":
                    addAddresses(CC, value);
                    break;
                case "bcc":
                    addAddresses(BCC, value);
                    break;
                case "subject":
                    Subject = Uri.UnescapeDataString(value);
                    break;
                case "body":
                    Body = Uri.UnescapeDataString(value);
                    break;
                case "in-reply-to":
                    InReplyTo.AddRange(Uri.UnescapeDataString(value)
                        .Split(new[] { ' ', '\t', '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries));
                    break;
            }
        }
    }

    /// <summary>The recipients, as written in the link (each may hold a display name).</summary>
    public List<string> To { get; } = new List<string>();

    public List<string> CC { get; } = new List<string>();

    public List<string> BCC { get; } = new List<string>();

    public string Subject { get; private set; } = string.Empty;

    public string Body { get; private set; } = string.Empty;

    /// <summary>The message ids the new message replies to.</summary>
    public List<string> InReplyTo { get; } = new List<string>();

    /// <summary>The recipients that are valid mail addresses.</summary>
    public List<MailAddress> GetValidToAddresses()
    {
        var result = new List<MailAddress>();
        foreach (string to in To)
        {
            if (MailAddress.TryCreateFromDisplay(to, out MailAddress address) && !string.IsNullOrEmpty(address.Address))
                result.Add(address);
        }
        return result;
    }

    private static void addAddresses(List<string> list, string encoded)
    {
        list.AddRange(Uri.UnescapeDataString(encoded)
            .Split(addressSeparators, StringSplitOptions.RemoveEmptyEntries)
            .Select(a => a.Trim())
            .Where(a => a.Length > 0));
    }
}
