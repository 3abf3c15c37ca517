using System;
using System.Collections.Generic;

namespace WbXml;

/// <summary>
/// One WBXML code page: the XML namespace its tags belong to, the prefix used for it, and the map between the
/// page's tag tokens (the low six bits of a tag byte) and the tag names.
/// </summary>
public sealed class WbXmlCodePage
{
    readonly Dictionary<byte, string> tagsByToken = new Dictionary<byte, string>();
    readonly Dictionary<string, byte> tokensByTag = new Dictionary<string, byte>(StringComparer.Ordinal);

    public WbXmlCodePage(string @namespace, string xmlns, IEnumerable<KeyValuePair<byte, string>> tags)
    {
        Namespace = @namespace;
        Xmlns = xmlns;
        foreach (var tag in tags)
        {
            tagsByToken.Add(tag.Key, tag.Value);
            tokensByTag.Add(tag.Value, tag.Key);
        }
    }

    /// <summary>The XML namespace of the page's tags.</summary>
    public string Namespace { get; }

    /// <summary>The prefix used for the page's namespace.</summary>
    public string Xmlns { get; }

    /// <summary>The tag name of a token of this page, or null when the page has no such token.</summary>
    public string? GetTag(byte token) => tagsByToken.TryGetValue(token, out var tag) ? tag : null;

    /// <summary>The token of a tag name of this page.</summary>
    public byte GetToken(string tag) =>
        tokensByTag.TryGetValue(tag, out var token) ? token : throw new ArgumentException($"Tag {tag} is not in the code page of {Namespace}.", nameof(tag));
}
