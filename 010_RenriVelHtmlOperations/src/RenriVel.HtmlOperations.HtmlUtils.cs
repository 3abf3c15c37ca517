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
}
