/*
 * Collects every Note child of a Notes element into an array of NoteXml, each parsed by
 * NoteXml.ReadXml. ProviderXml.LocalizedNote later picks one of them by UI culture.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenriVel.Accounts.AutoDiscover.Xml
{
	[XmlRoot(ElementName = "Notes", Namespace = "http://zaltavik.com/ns/autodiscover/2009")]
	public class NotesXml : IXmlSerializable
	{
		public NoteXml[] Note;

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement("Notes", "http://zaltavik.com/ns/autodiscover/2009");
			if (!isEmptyElement)
			{
				List<NoteXml> noteList = null;
				while (reader.IsStartElement())
				{
					if (reader.NamespaceURI == "http://zaltavik.com/ns/autodiscover/2009" && reader.LocalName == "Note")
					{
						if (noteList == null)
						{
							noteList = new List<NoteXml>();
						}
						NoteXml note = new NoteXml();
						// NoteXml.ReadXml consumes the whole Note element, including its end tag,
						// so the loop resumes at the next sibling.
						note.ReadXml(reader);
						noteList.Add(note);
					}
					else
					{
						reader.Skip();
					}
				}
				reader.ReadEndElement();
				// Null when no Note child exists, not an empty array.
				this.Note = noteList?.ToArray();
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
