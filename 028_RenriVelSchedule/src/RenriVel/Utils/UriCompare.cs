/*
 * Decides whether two URIs are equal: relative, mailto and urn URIs by case-insensitive original
 * text, other absolute URIs by a scheme check and then Uri equality.
 */
namespace RenriVel.Utils;

using System;

public static class UriCompare
{
    public static bool UriEquals(Uri uri1, Uri uri2)
    {
        // This also covers both being null, so the next check only sees exactly one null.
        if (ReferenceEquals(uri1, uri2))
            return true;

        if (uri1 == null || uri2 == null)
            return false;

        // A relative URI never equals an absolute one.
        if (uri1.IsAbsoluteUri != uri2.IsAbsoluteUri)
            return false;

        if (!uri1.IsAbsoluteUri)
            return uri1.OriginalString.Equals(uri2.OriginalString, StringComparison.InvariantCultureIgnoreCase);

        if (!uri1.Scheme.Equals(uri2.Scheme, StringComparison.OrdinalIgnoreCase))
            return false;

        if (uri1.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase) || uri1.Scheme.Equals("urn", StringComparison.OrdinalIgnoreCase))
            return uri1.OriginalString.Equals(uri2.OriginalString, StringComparison.InvariantCultureIgnoreCase);

        return Equals(uri1, uri2);
    }
}
