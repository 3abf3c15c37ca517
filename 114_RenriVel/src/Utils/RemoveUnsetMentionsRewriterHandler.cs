/*
 * Replaces an a element whose class holds the whole token "em-mention" with a span start tag that
 * keeps only the original style. Anchors with a non-blank href are left as they are, whatever
 * their class.
 */
using RenriVel.HtmlOperations;
using System;
using System.Xml;
using System.Collections.Generic;

namespace RenriVel.Utils;

public class RemoveUnsetMentionsRewriterHandler : IHtmlRewriterHandler
{
	public bool Rewrite(XmlReader reader, XmlWriter writer)
	{
		string attributeName;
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

					if(IsAttr("href") && !String.IsNullOrWhiteSpace(value))
					{
						// if href exist is this tag will not be transformed to span
						reader.MoveToElement();
						return false;
					}
					if (IsAttr("class"))
					{
						// The match must be bounded by a space or the string edge on both sides,
						// and only the first occurrence is tested. Example: "x em-mention"
						// matches, while "em-mentions" does not.
						int mentionStartIndex = value.IndexOf("em-mention");
						if (mentionStartIndex >= 0)
						{
							if(mentionStartIndex == 0 || value[mentionStartIndex - 1] == ' ')
							{
								if(mentionStartIndex + "em-mention".Length == value.Length || value[mentionStartIndex + "em-mention".Length] == ' ')
								{
									found = true;
								}
							}
						}
					}

					// The style is only captured if the loop reaches it before returning early on
					// a non-blank href.
					if (IsAttr("style"))
					{
						styleAttribute = value;
					}
				} while (reader.MoveToNextAttribute());
			}

			if (!found)
			{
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
			if (reader.ReadAttributeValue())
			{
				return reader.Value;
			}

			return null;
		}
	}
}
