using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace RenriVel.UI.Controls.Chat;

/// <summary>
/// Turns the images that stand for referenced emails in a composed message back into the
/// references they stand for.
/// </summary>
internal static class EmailReferenceHelper
{
    private static readonly Regex ImageRegex = new Regex(@"<img\b[^>]*?\bsrc\s*=\s*(?:""(?<src>[^""]*)""|'(?<src>[^']*)')[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Compiled);

    /// <summary>
    /// The HTML with each image whose source is a key of <paramref name="inlineImages"/> replaced
    /// by that key's reference text; other images stay.
    /// </summary>
    public static string ConvertInlineImagesToReferences(IReadOnlyDictionary<string, string> inlineImages, string html)
    {
        return ImageRegex.Replace(html, match => inlineImages.TryGetValue(WebUtility.HtmlDecode(match.Groups["src"].Value), out string reference)
            ? WebUtility.HtmlEncode(reference)
            : match.Value);
    }
}
