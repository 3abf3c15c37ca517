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
}
