/*
 * Rewrites HTML img elements whose cid attribute names a known inline attachment, replacing src
 * with a cid: reference and keeping the old URL. Rewrite returns true after writing the element's
 * start tag itself, false otherwise; UrlToCidMap collects old-URL-to-cid pairs across calls.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using RenriVel.HtmlOperations;

namespace RenriVel.Protocols.RalroVan.Mail;

/// <summary>
/// HTML Rewriter Handler for rewriting image sources with CID.
/// </summary>
/// <param name="inlineAttachmentCIDs">Inline attachment CIDs.</param>
internal class HtmlImageCidRewriteHandler(List<string> inlineAttachmentCIDs) : IHtmlRewriterHandler
{
    private readonly List<string> contentIDs = inlineAttachmentCIDs;

    internal Dictionary<string, string> UrlToCidMap = [];
    public bool Rewrite(XmlReader reader, XmlWriter writer)
    {
        if (reader.NodeType == XmlNodeType.Element &&
            reader.Name.Equals("img", StringComparison.InvariantCultureIgnoreCase))
        {
            var cid = reader.GetAttribute("cid");
            // Matches the cid as given or with its first and last characters dropped, so "<a@b>"
            // matches a listed "a@b".
            if (!string.IsNullOrWhiteSpace(cid) && (contentIDs.Contains(cid) || contentIDs.Contains(cid[1..^1])))
            {
                writer.WriteStartElement(reader.Name);
                // The cid attribute found above guarantees a first attribute exists.
                reader.MoveToFirstAttribute();
                do
                {
                    if (reader.Name == "src")
                    {
                        var contentID = cid;
                        if (cid.StartsWith('<') && cid.EndsWith('>'))
                        {
                            // Angle brackets are stripped, so "<a@b>" gives "cid:a@b".
                            contentID = contentID[1..^1];
                        }

                        // A repeated source URL overwrites its earlier mapping.
                        UrlToCidMap[reader.Value] = $"cid:{contentID}";
                        writer.WriteAttributeString(reader.Name, $"cid:{contentID}");
                        // The old URL stays on the element under ralrovan-src-link.
                        writer.WriteAttributeString("ralrovan-src-link", reader.Value);
                    }
                    else
                    {
                        // Other attributes, cid included, are copied unchanged.
                        writer.WriteAttributeString(reader.Name, reader.Value);
                    }
                }
                while (reader.MoveToNextAttribute());

                return true;
            }
        }

        return false;
    }
}
