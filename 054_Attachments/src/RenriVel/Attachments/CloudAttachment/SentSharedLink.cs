/*
 * Models a cloud share link sent with a mail and turns it into, or reads it back from, a
 * semicolon-separated mail header value. Each field is percent-escaped on writing, so the plain
 * ';' and '=' splits in FromMailHeaderValue stay unambiguous. The header does not carry
 * PasswordProtected, so a parsed link always reports false.
 */
using System.Text;

namespace RenriVel.Attachments.CloudAttachment;

public class SentSharedLink
{
    public string Provider { get; private set; }
    public string Filename { get; private set; }
    public Uri Link { get; private set; }
    public DateTime? ExpirationDate { get; private set; }
    public bool PasswordProtected { get; private set; }


    public SentSharedLink(string provider, string filename, Uri link, DateTime? expirationDate, bool passwordProtected)
    {
        Provider = provider;
        Filename = filename;
        Link = link;
        ExpirationDate = expirationDate;
        PasswordProtected = passwordProtected;
    }

    /// <summary>
    /// A string representation of this entry to be included in a mail header.
    /// </summary>
    public string ToMailHeaderValue()
    {
        StringBuilder sb = new StringBuilder();
        // The escaped link comes first and has no key, because FromMailHeaderValue reads segment 0
        // as the URI.
        sb.Append(Uri.EscapeDataString(Link.ToString()));
        sb.Append($";FileName={Uri.EscapeDataString(Filename)}");
        sb.Append($";ProviderType=Other");
        sb.Append($";Provider={Uri.EscapeDataString(Provider)}");

        if (ExpirationDate != null)
        {
            // The value is stored as a UTC tick count, and parsing rebuilds it with
            // DateTimeKind.Utc, so local offsets do not shift it.
            sb.Append($";Expiration={Uri.EscapeDataString(ExpirationDate.Value.ToUniversalTime().Ticks.ToString())}");
        }

        return sb.ToString();
    }

    public static SentSharedLink FromMailHeaderValue(string value)
    {
        try
        {
            var segments = value.Split(";");

            var uri = new Uri(Uri.UnescapeDataString(segments[0]));
            string filename = string.Empty;
            string type = string.Empty;
            string provider = string.Empty;
            DateTime? expirationDate = null;

            for (int i = 0; i < segments.Length; i++)
            {
                // Only segments with exactly one '=' are read. The URI segment, whose '=' signs
                // are escaped, falls through.
                var pair = segments[i].Trim().Split("=");
                if (pair.Length == 2)
                {
                    if (pair[0] == "FileName")
                    {
                        filename = Uri.UnescapeDataString(pair[1]);
                    }
                    else if (pair[0] == "ProviderType")
                    {
                        type = Uri.UnescapeDataString(pair[1]);
                    }
                    else if (pair[0] == "Provider")
                    {
                        provider = Uri.UnescapeDataString(pair[1]);
                    }
                    else if (pair[0] == "Expiration")
                    {
                        // If long.Parse throws on a bad number, the catch below returns null.
                        expirationDate = new DateTime(long.Parse(pair[1]), DateTimeKind.Utc);
                    }
                }
            }

            // ToMailHeaderValue always writes ProviderType=Other, so the real name comes from
            // Provider. Any other ProviderType, or an empty one, becomes the provider itself.
            return new SentSharedLink(type.Equals("other", StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrWhiteSpace(provider) ? provider : type,
                filename, uri, expirationDate, false);

        }
        catch 
        {
            // Any failure, such as a null input or a malformed URI, gives null, so callers must
            // check the result.
            return null;
        }
    }
    public SentSharedLink Clone()
    {
        return new SentSharedLink(Provider, Filename, Link, ExpirationDate, PasswordProtected);
    }

}
