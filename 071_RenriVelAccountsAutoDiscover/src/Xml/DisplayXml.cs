/*
 * Reads a Display element into three string arrays collected from its Yes, No and Type children.
 * Each repeated child adds one entry, so two Type elements yield a two-entry Type array. Unknown
 * or foreign-namespace children are skipped.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenriVel.Accounts.AutoDiscover.Xml
{
	[XmlRoot(ElementName = "Display", Namespace = "http://zaltavik.com/ns/autodiscover/2009")]
	public class DisplayXml : IXmlSerializable
	{
		public string[] Yes;
		public string[] No;
		public string[] Type;

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			// Captured before ReadStartElement because the reader moves on after it. A
			// self-closing Display has no end tag, so ReadEndElement must not be reached.
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement("Display", "http://zaltavik.com/ns/autodiscover/2009");
			if (!isEmptyElement)
			{
				List<string> yes = null;
				List<string> no = null;
				List<string> type = null;
				while (reader.IsStartElement())
				{
					if (reader.NamespaceURI == "http://zaltavik.com/ns/autodiscover/2009")
					{
						switch (reader.LocalName)
						{
							case "Yes":
								if (yes == null)
								{
									yes = new List<string>();
								}
								yes.Add(reader.ReadElementContentAsString());
								break;
							case "No":
								if (no == null)
								{
									no = new List<string>();
								}
								no.Add(reader.ReadElementContentAsString());
								break;
							case "Type":
								if (type == null)
								{
									type = new List<string>();
								}
								type.Add(reader.ReadElementContentAsString());
								break;
							default:
								reader.Skip();
								break;
						}
					}
					else
					{
						reader.Skip();
					}
				}
				reader.ReadEndElement();
				// A list is created only when its first child is seen, so a kind with no children
				// leaves its field null rather than an empty array.
				this.Yes = yes?.ToArray();
				this.No = no?.ToArray();
				this.Type = type?.ToArray();
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
