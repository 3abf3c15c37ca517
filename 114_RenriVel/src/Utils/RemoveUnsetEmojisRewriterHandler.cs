/*
 * Replaces an a element whose class holds the whole token "em-emoji" with a span start tag that
 * keeps only the original style. Other anchors return false with the reader moved back to the
 * element.
 */
using RenriVel.HtmlOperations;
using System;
using System.Xml;
using System.Collections.Generic;

namespace RenriVel.Utils;

public class RemoveUnsetEmojisRewriterHandler : IHtmlRewriterHandler
{
	public bool Rewrite(XmlReader reader, XmlWriter writer)
	{
		string attributeName;
		int emojiStartIndex, emojiLen = "em-emoji".Length;
		if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("a", StringComparison.OrdinalIgnoreCase))
		{
			bool found = false;
			string styleAttribute = null;
			var attributes = new Dictionary<string, string>();

			// Get Attributes
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					// Get Name
					attributeName = reader.Name;

					// Value
					string value = GetAttributeValue(reader);
					attributes[attributeName] = value;

					if (IsAttr("class"))
					{
						// The match must be bounded by a space or the string edge on both sides,
						// and only the first occurrence is tested. Example: "big em-emoji" matches
						// at index 4, while "em-emojis" does not.
						emojiStartIndex = value.IndexOf("em-emoji");
						if (emojiStartIndex >= 0)
						{
							if(emojiStartIndex == 0 || value[emojiStartIndex - 1] == ' ')
							{
								if(emojiStartIndex + emojiLen == value.Length || value[emojiStartIndex + emojiLen] == ' ')
								{
									found = true;
								}
							}
						}
					}

					if (IsAttr("style"))
					{
						styleAttribute = value;
					}
				} while (reader.MoveToNextAttribute());
			}

			if (!found)
			{
				// Puts the reader back on the element after the walk through its attributes.
				reader.MoveToElement();
				return false;
			}

			writer.WriteStartElement("span");

			if (!String.IsNullOrEmpty(styleAttribute))
			{
				writer.WriteAttributeString("style", styleAttribute);
			}

			return true;
		}

		return false;

		bool IsAttr(string name)
		{
			return attributeName.Equals(name, StringComparison.OrdinalIgnoreCase);
		}

		string GetAttributeValue(XmlReader reader)
		{
			// Returns null for an attribute with no value node.
			if (reader.ReadAttributeValue())
			{
				return reader.Value;
			}

			return null;
		}
	}
}
