using System.Globalization;
using MimeKit;

namespace RenriVel.Mail;

/// <summary>
/// One mailbox: an optional display name and an addr-spec (RFC 5322). Parsing goes through
/// MimeKit's address parser; the display form is what a user types ("Name &lt;a@b&gt;"), the
/// encoded form is what goes into a header (RFC 2047 encoded words for non-ASCII names).
/// </summary>
[Serializable]
[System.Text.Json.Serialization.JsonConverter(typeof(Json.MailAddressJsonConverter))]
public sealed class MailAddress : IEquatable<MailAddress>
{
    private readonly string name = string.Empty;
    private readonly string address = string.Empty;

    /// <summary>
    /// The empty address: stands for "no address" wherever one is required.
    /// </summary>
    public static readonly MailAddress Invalid = new MailAddress(string.Empty, string.Empty);

    private static readonly IdnMapping idnMapping = new();

    public MailAddress(string address)
        : this(string.Empty, address)
    {
    }

    public MailAddress(string? name, string? address)
    {
        this.name = name?.Trim() ?? string.Empty;
        this.address = address?.Trim() ?? string.Empty;
    }

    public string Name => name;

    public string Address => address;

    /// <summary>
    /// The local part: everything before the last '@'.
    /// </summary>
    public string User
    {
        get
        {
            int at = address.LastIndexOf('@');
            return at < 0 ? address : address.Substring(0, at);
        }
    }

    /// <summary>
    /// The domain: everything after the last '@' (empty when there is none).
    /// </summary>
    public string Host
    {
        get
        {
            int at = address.LastIndexOf('@');
            return at < 0 ? string.Empty : address.Substring(at + 1);
        }
    }

    /// <summary>
    /// The domain in its ASCII (punycode) form.
    /// </summary>
    public string IdnHost
    {
        get
        {
            try
            {
                return idnMapping.GetAscii(Host);
            }
            catch (ArgumentException)
            {
                return Host;
            }
        }
    }

    /// <summary>
    /// The address with its domain in ASCII (punycode) form, as the SMTP envelope needs it.
    /// </summary>
    public string IdnAddress => Host.Length == 0 ? address : User + "@" + IdnHost;

    /// <summary>
    /// Checks the address for a valid addr-spec and throws <see cref="FormatException"/> if it is
    /// not one. An empty address is taken as no address.
    /// </summary>
    public static MailAddress Create(string? name, string address)
    {
        if (TryCreate(name, address, out MailAddress mailAddress))
            return mailAddress;

        throw new FormatException("Invalid mail address: " + address);
    }

    public static MailAddress Create(string address) => Create(null, address);

    public static bool TryCreate(string? address, out MailAddress mailAddress) => TryCreate(null, address, out mailAddress);

    public static bool TryCreate(string? name, string? address, out MailAddress mailAddress)
    {
        address = address?.Trim() ?? string.Empty;
        if (address.Length == 0)
        {
            mailAddress = new MailAddress(name, address);
            return true;
        }

        if (IsValidAddressSpec(address))
        {
            mailAddress = new MailAddress(name, address);
            return true;
        }

        mailAddress = Invalid;
        return false;
    }

    /// <summary>
    /// Takes the values as they are, without checking: for addresses known to be valid.
    /// </summary>
    public static MailAddress CreateFromValid(string? name, string address) => new MailAddress(name, address);

    /// <summary>
    /// Parses the display form typed by a user: "Name &lt;a@b&gt;", "\"Last, First\" &lt;a@b&gt;" or a bare
    /// "a@b".
    /// </summary>
    public static MailAddress CreateFromDisplay(string display)
    {
        if (TryCreateFromDisplay(display, out MailAddress mailAddress))
            return mailAddress;

        throw new FormatException("Invalid mail address: " + display);
    }

    public static bool TryCreateFromDisplay(string? display, out MailAddress mailAddress)
    {
        if (display != null && MailboxAddress.TryParse(ParserOptions.Default, display.Trim(), out MailboxAddress mailbox)
            && IsValidAddressSpec(mailbox.Address))
        {
            mailAddress = FromMailbox(mailbox);
            return true;
        }

        mailAddress = Invalid;
        return false;
    }

    public static MailAddress FromString(string display) => CreateFromDisplay(display);

    /// <summary>
    /// Parses a header value (RFC 5322 mailbox with RFC 2047 encoded words in the name).
    /// </summary>
    public static bool TryParse(string? encoded, out MailAddress mailAddress)
    {
        if (encoded != null && MailboxAddress.TryParse(ParserOptions.Default, encoded.Trim(), out MailboxAddress mailbox))
        {
            mailAddress = FromMailbox(mailbox);
            return true;
        }

        mailAddress = Invalid;
        return false;
    }

    public static MailAddress Parse(string encoded)
    {
        if (TryParse(encoded, out MailAddress mailAddress))
            return mailAddress;

        throw new FormatException("Invalid mail address: " + encoded);
    }

    internal static MailAddress FromMailbox(MailboxAddress mailbox)
    {
        string addr = mailbox.Address;
        int at = addr.LastIndexOf('@');
        // Internationalized domains are kept in their readable form.
        if (at >= 0 && addr.IndexOf("xn--", at, StringComparison.OrdinalIgnoreCase) >= 0)
        {
            try
            {
                addr = addr.Substring(0, at + 1) + idnMapping.GetUnicode(addr.Substring(at + 1));
            }
            catch (ArgumentException)
            {
            }
        }

        return new MailAddress(mailbox.Name, addr);
    }

    internal static bool IsValidAddressSpec(string? address)
    {
        if (string.IsNullOrEmpty(address) || address!.IndexOf('@') <= 0 || address.EndsWith("@", StringComparison.Ordinal))
            return false;

        return MailboxAddress.TryParse(ParserOptions.Default, address, out MailboxAddress mailbox)
            && string.IsNullOrEmpty(mailbox.Name)
            && string.Equals(mailbox.Address, address, StringComparison.OrdinalIgnoreCase);
    }

    private MailboxAddress ToMailbox() => new MailboxAddress(name, address);

    /// <summary>
    /// Same mailbox, whatever the display names and the letter case.
    /// </summary>
    public bool EqualAddress(MailAddress? other) => other != null && string.Equals(address, other.address, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The name when there is one, else the address.
    /// </summary>
    public string ToShortString() => name.Length > 0 ? name : address;

    /// <summary>
    /// "Name &lt;address&gt;" (the name quoted where it must be) or the bare address.
    /// </summary>
    public string ToDisplayString()
    {
        if (name.Length == 0)
            return address;
        if (address.Length == 0)
            return name;
        // The name is quoted only where it holds characters with a meaning in an address.
        if (name.IndexOfAny(Specials) < 0)
            return name + " <" + address + ">";
        return "\"" + name.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\" <" + address + ">";
    }

    private static readonly char[] Specials = "()<>[]:;@\\,.\"".ToCharArray();

    /// <summary>
    /// The header form, non-ASCII names as RFC 2047 encoded words.
    /// </summary>
    public string ToEncodedString()
    {
        if (name.Length == 0)
            return address;
        return ToMailbox().ToString(true);
    }

    public override string ToString() => ToDisplayString();

    public bool Equals(MailAddress? other) => other != null && EqualAddress(other) && string.Equals(name, other.name, StringComparison.Ordinal);

    public override bool Equals(object? obj) => obj is MailAddress other && Equals(other);

    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(address);
}
