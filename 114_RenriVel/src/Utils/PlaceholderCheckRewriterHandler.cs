/*
 * Counts start tags whose class attribute contains "_em_placeholder" as a substring. It never
 * alters output, and the count keeps growing for as long as the instance is reused.
 */
using RenriVel.HtmlOperations;
using System;
using System.Xml;

namespace RenriVel.Utils;

public class PlaceholderCheckRewriterHandler : IHtmlRewriterHandler
{
	public int PlaceholderCount { get; private set; }

	public bool Rewrite(XmlReader reader, XmlWriter Writer)
	{
		if (reader.NodeType == XmlNodeType.Element && reader.IsStartElement())
		{
			if (reader.GetAttribute("class")?.Contains("_em_placeholder") ?? false)
				PlaceholderCount++;
		}

		return false;
	}
}
