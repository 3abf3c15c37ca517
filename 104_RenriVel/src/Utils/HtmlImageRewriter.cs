/*
 * Rewrites image addresses in HTML through one virtual hook, OnProcessImage, which the base class
 * answers with no change. RewriteHtml streams nodes through HtmlRewriter. img elements supply src
 * plus width and height, body elements supply a background-image from their style attribute, and
 * text, CDATA or comment nodes inside a style element have their url() terms rewritten. When the
 * hook reports a change, the element start or the style text is written anew and the node goes to
 * Handled.
 */
using ExCSS;
using RenriVel.HtmlOperations;
using Sgml;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace RenriVel.Utils
{
	public class HtmlImageRewriter
	{
		#region HtmlImageRewriter()

		private string html;

		public HtmlImageRewriter(string html)
		{
			this.html = html;
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Rewrites current html (image addresses are replaced by those returned from OnProcessImage).
		/// </summary>
		/// <returns>Rewritten html. In case of error while parsing original html is returned.</returns>
		public string RewriteHtml()
		{
			HtmlRewriter rewriter = new HtmlRewriter(html);
			try
			{
				bool isStyleHtmlElement = false;
				while (rewriter.Read())
				{
					bool write = true;
					if (rewriter.Reader.NodeType == XmlNodeType.Element)
					{
						if (rewriter.Reader.Name.Equals("style", StringComparison.InvariantCultureIgnoreCase))
						{
							isStyleHtmlElement = true;
						}
						// The style element itself also goes through ProcessHtmlElement, which
						// returns false for anything other than img and body.
						write = !ProcessHtmlElement(rewriter.Reader, rewriter.Writer);
					}
					else if (rewriter.Reader.NodeType == XmlNodeType.EndElement
						&& rewriter.Reader.Name.Equals("style", StringComparison.InvariantCultureIgnoreCase))
					{
						isStyleHtmlElement = false;
					}
					else if (isStyleHtmlElement)
					{
						if (rewriter.Reader.NodeType == XmlNodeType.CDATA
							|| rewriter.Reader.NodeType == XmlNodeType.Text
							|| rewriter.Reader.NodeType == XmlNodeType.Comment)
						{
							write = !ProcessStyles(rewriter.Reader, rewriter.Writer);
						}
					}

					if (!write)
					{
						rewriter.Handled();
					}
				}
			}
			catch (SgmlParseException)
			{
				// No image rewriting, original html is returned
				return html;
			}
			rewriter.Close();
			return rewriter.GetRewrittenHtml();
		}
		#endregion

		#region Private methods

		private bool ProcessHtmlElement(XmlReader reader, XmlWriter writer)
		{
			string src = null;
			Size size = Size.Empty;
			bool isBackgroundImage = false;
			string style = null;
			if (reader.Name.Equals("img", StringComparison.InvariantCultureIgnoreCase))
			{
				src = reader.GetAttribute("src");
				string widthString = reader.GetAttribute("width");
				string heightString = reader.GetAttribute("height");
				// A missing or non-numeric value leaves 0, so width="120" with height="auto" gives
				// Size(120, 0).
				int.TryParse(widthString, out int width);
				int.TryParse(heightString, out int height);
				size = new Size(width, height);
			}
			else if (reader.Name.Equals("body", StringComparison.InvariantCultureIgnoreCase))
			{
				style = reader.GetAttribute("style");
				try
				{
					Parser styleParser = new Parser();
					// The inline declarations are wrapped in braces so the CSS parser reads them
					// as one rule. A null style yields empty braces.
					StyleSheet htmlStyle = styleParser.Parse("{ " + style + " }");
					foreach (StyleRule rule in htmlStyle.StyleRules)
					{
						foreach (Property prop in rule.Declarations)
						{
							if (prop.Name.Equals("background-image", StringComparison.InvariantCultureIgnoreCase)
								&& prop.Term is PrimitiveTerm)
							{
								src = ((PrimitiveTerm)prop.Term).Value as string;
								break;
							}
						}
					}
				}
				catch
				{
					// Parsing errors are ignored
				}
				isBackgroundImage = true;
			}
			if (!string.IsNullOrEmpty(src) && OnProcessImage(src, size, out string newSrc))
			{
				// Copy and modify the element
				HtmlUtils.WriteElementStart(reader, writer, false);
				if (isBackgroundImage)
				{
					if (!string.IsNullOrEmpty(style))
					{
						// This is a plain text replacement of every occurrence of src in the
						// style. For example, if src is a.png and newSrc is b.png, url(a.png)
						// becomes url(b.png).
						writer.WriteAttributeString("style", style.Replace(src, newSrc));
					}
				}
				else
				{
					writer.WriteAttributeString("src", newSrc);
				}

				// Copy other attributes
				var namespaces = new Dictionary<string, string>();
				// Copies the remaining attributes, leaving out the one already rewritten and any
				// xmlns-prefixed attribute with an empty value.
				while (reader.MoveToNextAttribute())
				{
					if (reader.Prefix.ToLower() == "xmlns" && string.IsNullOrEmpty(reader.Value))
					{
						// Skip wrongly formatted attributes
						continue;
					}
					if (isBackgroundImage && reader.Name.Equals("style", StringComparison.InvariantCultureIgnoreCase))
					{
						continue;
					}
					if (!isBackgroundImage && reader.Name.Equals("src", StringComparison.InvariantCultureIgnoreCase))
					{
						continue;
					}
					// namespaces maps each local name to the namespace it was last written with. A
					// repeat with the same namespace is written again without a namespace URI when
					// that URI is non-empty, and is dropped otherwise.
					if (namespaces.ContainsKey(reader.LocalName) && namespaces[reader.LocalName] == reader.NamespaceURI)
					{
						if (!string.IsNullOrEmpty(reader.NamespaceURI))
						{
							writer.WriteAttributeString(reader.Prefix, reader.LocalName, null, reader.Value);
						}
						continue;
					}
					writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, reader.Value);
					namespaces[reader.LocalName] = reader.NamespaceURI;
				}
				reader.MoveToElement();
				// An empty element has no end-tag node of its own, so it is closed here; other
				// elements stay open for their end tag.
				if (reader.IsEmptyElement)
				{
					writer.WriteEndElement();
				}
				return true;
			}
			return false;
		}

		private bool ProcessStyles(XmlReader reader, XmlWriter writer)
		{
			string text = reader.Value;
			// The check is case-sensitive. Returning false leaves the text to be copied as read.
			if (!text.Contains("url(")) // Fast fail
			{
				return false;
			}

			Parser parser = new Parser();
			StyleSheet sheet;
			try
			{
				sheet = parser.Parse(text);
			}
			catch
			{
				// Error while parsing, we write original text
				return false;
			}

			try
			{
				bool processed = false;
				foreach (StyleRule rule in sheet.StyleRules)
				{
					foreach (Property prop in rule.Declarations)
					{
						if (ProcessCssTerm(prop.Term, out Term newTerm))
						{
							prop.Term = newTerm;
							processed = true;
						}
					}
				}
				// The stylesheet is re-serialised, one rule per line, only when a term changed.
				// Returning true then keeps the original text from also being written.
				if (processed)
				{
					foreach (StyleRule rule in sheet.StyleRules)
					{
						writer.WriteValue(rule.ToString());
						writer.WriteWhitespace(Environment.NewLine);
					}
				}
				return processed;
			}
			catch
			{
				// Parsing errors are ignored and no changes are written
			}
			return false;
		}

		/// <summary>
		/// Recurses into term lists, rebuilding them item by item with the original separators
		/// between items but not after the last. A list with no changed item is returned as the
		/// original object.
		/// </summary>
		private bool ProcessCssTerm(Term term, out Term newTerm)
		{
			if (term is TermList tl)
			{
				// Create new term list
				TermList newTermList = new TermList();
				bool processed = false;
				for (int i = 0; i < tl.Length; i++)
				{
					if (ProcessCssTerm(tl.ListItems[i], out Term newListItem))
					{
						processed = true;
					}
					newTermList.AddTerm(newListItem);
					if (i != tl.Length - 1)
					{
						newTermList.AddSeparator(tl.Separator(i));
					}
				}
				newTerm = processed ? (Term)newTermList : term;
				return processed;
			}
			if (term is PrimitiveTerm pt && pt.PrimitiveType == UnitType.Uri)
			{
				string uri = ((PrimitiveTerm)term).Value as string ?? string.Empty;
				// CSS urls carry no size, so Size.Empty is passed. A changed address is wrapped in
				// double quotes, so b.png becomes the value "b.png".
				if (OnProcessImage(uri, Size.Empty, out string newUri))
				{
					newTerm = new PrimitiveTerm(UnitType.Uri, ("\"" + newUri + "\""));
					return true;
				}
			}
			newTerm = term;
			return false;
		}

		#endregion

		#region OnProcessImage

		/// <summary>
		/// Called for every image address to determine if image should be processed or not.
		/// </summary>
		/// <param name="url">The image address.</param>
		/// <param name="size">The image size, empty if unknown.</param>
		/// <param name="newUrl">The address to be written.</param>
		/// <returns>true if image was processed, false otherwise</returns>
		protected virtual bool OnProcessImage(string url, Size size, out string newUrl)
		{
			// Because this returns false, an instance of this class itself leaves every element
			// and style text as read; changes come only from overrides.
			newUrl = url;
			return false;
		}
		#endregion
	}
}
