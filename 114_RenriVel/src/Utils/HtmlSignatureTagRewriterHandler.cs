/*
 * Replaces the start tag of a div whose id is exactly "signature" with one whose id is
 * "signature_old", carrying over only the style attribute. It returns true for that node and false
 * for every other node.
 */
using System;
using System.Xml;
using RenriVel.HtmlOperations;

namespace RenriVel.Utils;

public class HtmlSignatureTagRewriterHandler : IHtmlRewriterHandler
{
	public HtmlSignatureTagRewriterHandler()
	{
	}

	public bool Rewrite(XmlReader reader, XmlWriter writer)
	{
		if (reader.NodeType == XmlNodeType.Element &&
			reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase) &&
			reader.GetAttribute("id") == "signature")
		{
			writer.WriteStartElement(reader.Name);
			writer.WriteAttributeString("id", "signature_old");
			string styleValue = reader.GetAttribute("style");

			if (!string.IsNullOrEmpty(styleValue))
			{
				writer.WriteAttributeString("style", styleValue);
			}

			return true;
		}
		else
		{
			return false;
		}
	}
}
