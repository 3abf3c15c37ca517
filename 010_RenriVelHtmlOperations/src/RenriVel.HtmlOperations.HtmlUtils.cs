using System;
using System.Xml;

namespace RenriVel.HtmlOperations;

/// <summary>
/// Helpers for the HTML the editors insert.
/// </summary>
public static class HtmlUtils
{
	/// <summary>
	/// A new id for an element that scopes inserted styles (used as a CSS #id selector, so it starts
	/// with a letter).
	/// </summary>
	public static string GetRandomTagId()
	{
		return "id" + Guid.NewGuid().ToString("N");
	}

	/// <summary>
	/// Writes the start tag of the reader's current element; its attributes only when asked.
	/// </summary>
	public static void WriteElementStart(XmlReader reader, XmlWriter writer, bool writeAttributes = false)
	{
		writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
		if (writeAttributes)
			WriteAttributes(reader, writer, null);
	}

	/// <summary>
	/// Copies the attributes of the reader's current element, those the filter (when given) accepts;
	/// the filter looks at the reader positioned on each attribute.
	/// </summary>
	public static void WriteAttributes(XmlReader reader, XmlWriter writer, Func<bool> filter)
	{
		if (reader.MoveToFirstAttribute())
		{
			do
			{
				if (filter == null || filter())
					writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, reader.Value);
			}
			while (reader.MoveToNextAttribute());
			reader.MoveToElement();
		}
	}

	/// <summary>
	/// Writes the reader's current node alone (an element's start tag with its attributes, not its
	/// content). With allowHtmlProcessing the html, head and body tags become div, so the
	/// document can be embedded into another one.
	/// </summary>
	public static void WriteShallowNode(XmlReader reader, XmlWriter writer, bool allowHtmlProcessing)
	{
		switch (reader.NodeType)
		{
			case XmlNodeType.Element:
				writer.WriteStartElement(allowHtmlProcessing && IsDocumentTag(reader.LocalName) ? "div" : reader.LocalName);
				WriteAttributes(reader, writer, null);
				if (reader.IsEmptyElement)
					writer.WriteEndElement();
				break;
			case XmlNodeType.EndElement:
				writer.WriteFullEndElement();
				break;
			case XmlNodeType.Text:
				writer.WriteString(reader.Value);
				break;
			case XmlNodeType.Whitespace:
			case XmlNodeType.SignificantWhitespace:
				writer.WriteWhitespace(reader.Value);
				break;
			case XmlNodeType.CDATA:
				// Script and style content is HTML's own raw text, not escaped.
				writer.WriteRaw(reader.Value);
				break;
			case XmlNodeType.Comment:
				writer.WriteRaw("<!--" + reader.Value + "-->");
				break;
			case XmlNodeType.DocumentType:
				writer.WriteRaw("<!DOCTYPE " + reader.Name + ">");
				break;
			case XmlNodeType.EntityReference:
				writer.WriteEntityRef(reader.Name);
				break;
			case XmlNodeType.ProcessingInstruction:
				writer.WriteProcessingInstruction(reader.Name, reader.Value);
				break;
		}
	}

	private static bool IsDocumentTag(string name)
	{
		return name.Equals("html", StringComparison.OrdinalIgnoreCase) ||
			name.Equals("head", StringComparison.OrdinalIgnoreCase) ||
			name.Equals("body", StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Keeps runs of spaces in HTML text: every second space of a run becomes &amp;nbsp;, so the
	/// browser does not fold them into one.
	/// </summary>
	public static string ReplaceMultipleSpaces(string html)
	{
		return html.Replace("  ", " &nbsp;");
	}

	/// <summary>
	/// The HTML laid out for reading (an element a line, indented by nesting), as the source editor
	/// shows it.
	/// </summary>
	public static string FormatHtml(string html)
	{
		var document = new AngleSharp.Html.Parser.HtmlParser().ParseDocument("<body>" + html + "</body>");
		var formatter = new AngleSharp.Html.PrettyMarkupFormatter();
		var builder = new System.Text.StringBuilder();
		foreach (var node in document.Body!.ChildNodes)
		{
			builder.Append(AngleSharp.FormatExtensions.ToHtml(node, formatter));
		}
		return builder.ToString().Trim();
	}

	/// <summary>
	/// The whole document with css put first in its head, as a style element of the given id, so the
	/// document's own styles still win over it.
	/// </summary>
	public static string WriteDefaultStyleToHtml(string html, string css, string styleId)
	{
		var document = new AngleSharp.Html.Parser.HtmlParser().ParseDocument(html);
		var style = document.CreateElement("style");
		style.Id = styleId;
		style.TextContent = css;
		document.Head!.InsertBefore(style, document.Head.FirstChild);
		return AngleSharp.FormatExtensions.ToHtml(document);
	}

	/// <summary>
	/// The HTML document without its scripts and style sheets (script, style and stylesheet link
	/// elements), as a new UTF-8 stream at its start; the given stream is read, not closed.
	/// </summary>
	public static System.IO.Stream RemoveCleanupStyles(System.IO.Stream html)
	{
		var document = new AngleSharp.Html.Parser.HtmlParser().ParseDocument(html);
		foreach (var element in document.QuerySelectorAll("script, style, link[rel~=stylesheet]").ToArray())
			element.Remove();
		return new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(document.DocumentElement.OuterHtml));
	}
}
