/*
 * Reads a single Note element, taking its lang attribute and its text content.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace RenriVel.Accounts.AutoDiscover.Xml
{
	[XmlRoot(ElementName = "Note", Namespace = "http://zaltavik.com/ns/autodiscover/2009")]
	public class NoteXml : IXmlSerializable
	{
		public string Lang;
		public string Text;


		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			// Read before ReadStartElement, since attributes can only be reached while the reader
			// is on the start tag. A missing attribute leaves Lang null.
			Lang = reader.GetAttribute("lang");
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement("Note", "http://zaltavik.com/ns/autodiscover/2009");
			if (!isEmptyElement)
			{
				Text = reader.ReadContentAsString();
				reader.ReadEndElement();
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
