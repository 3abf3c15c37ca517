/*
 * Helpers that turn URIs into comparable strings and parse without throwing.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.CalDav;

internal static class UriUtils
{
    public static string ToCanonicalString(this Uri uri)
    {
        // Absolute URIs are rebuilt with escapes decoded, so "%20" and a literal space give the
        // same string; relative URIs keep their original text.
        if (uri.IsAbsoluteUri)
        {
            return uri.GetComponents(UriComponents.AbsoluteUri, UriFormat.Unescaped);
        }

        return uri.OriginalString;
    }

    public static string ToCanonicalUriString(string uri)
    {
        // Throws on text that is not an absolute URI.
        Uri parsed = new Uri(uri);
        return parsed.ToCanonicalString();
    }

    public static bool TryCreate(string uriString, UriKind kind, [NotNullWhen(true)] out Uri? uri)
    {
        if (Uri.TryCreate(uriString, kind, out Uri? result))
        {
            uri = result;
            return true;
        }

        uri = null;
        return false;
    }
}
