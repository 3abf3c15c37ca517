/*
 * Removes the spellcheck attribute from elements in place when the reader is an SgmlReader. With
 * any other reader the attribute stays. The method writes nothing and always returns false.
 */
using RenriVel.HtmlOperations;
using System.Xml;
using Sgml;

namespace RenriVel.Utils;

public class RemoveSpellcheckAttributeRewriterHandler : IHtmlRewriterHandler
{
	public bool Rewrite(System.Xml.XmlReader reader, System.Xml.XmlWriter Writer)
	{
		if (reader.NodeType == XmlNodeType.Element && reader.GetAttribute("spellcheck") != null)
		{
			if (reader is SgmlReader sgmlReader)
			{
				sgmlReader.RemoveAttribute("spellcheck");
			}
		}

		return false;
	}
}
