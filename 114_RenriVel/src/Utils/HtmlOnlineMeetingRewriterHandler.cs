/*
 * Flags the online-meeting div, which carries the marker attribute, as rewritten, together with
 * every node after its start tag up to a div end tag with that attribute. inOnlineMeetingDiv
 * persists between calls, so one instance follows one document in order. The node right after body
 * gets the same test through the body flag.
 */
using RenriVel.HtmlOperations;
using System;
using System.Xml;

namespace RenriVel.Utils;

public class HtmlOnlineMeetingRewriterHandler : IHtmlRewriterHandler
{
	private const string OnlineMeetingNodeName = "x-em-onlineMeetingInfo";

	private bool inBody;
	private bool inOnlineMeetingDiv;

	public bool Rewrite(XmlReader Reader, XmlWriter Writer)
	{
		bool rewriteCurrentNode = false;

		// This is set before the node tests so that each node inside the div, and the closing tag,
		// is flagged.
		if (inOnlineMeetingDiv)
			rewriteCurrentNode = true;

		if (Reader.NodeType == XmlNodeType.Element && Reader.Name.Equals("body", StringComparison.InvariantCultureIgnoreCase))
			inBody = true;
		else if (inBody)
		{
			inBody = false;

			if (Reader.NodeType == XmlNodeType.Element && Reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase)
				&& Reader.GetAttribute(OnlineMeetingNodeName) != null)
			{
				inOnlineMeetingDiv = true;
				rewriteCurrentNode = true;
			}
		}
		else if (Reader.NodeType == XmlNodeType.Element && Reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase)
						 && Reader.GetAttribute(OnlineMeetingNodeName) != null)
		{
			inOnlineMeetingDiv = true;
			rewriteCurrentNode = true;
		}
		else if (Reader.NodeType == XmlNodeType.EndElement && Reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase)
						 && Reader.GetAttribute(OnlineMeetingNodeName) != null)
		{
			inOnlineMeetingDiv = false;
			rewriteCurrentNode = true;
		}

		return rewriteCurrentNode;
	}
}
