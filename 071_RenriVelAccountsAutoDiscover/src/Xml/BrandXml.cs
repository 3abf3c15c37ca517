/*
 * Reads a Brand element into two string arrays, one entry per Yes or No child in document order.
 * Children with other names or from other namespaces are skipped, and WriteXml throws, so the
 * class is only ever read.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenriVel.Accounts.AutoDiscover.Xml
{
	[XmlRoot(ElementName = "Brand", Namespace = "http://zaltavik.com/ns/autodiscover/2009")]
	public class BrandXml : IXmlSerializable
	{
		public string[] Yes;
		public string[] No;

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			// The empty flag must be taken before ReadStartElement moves past the tag. For a
			// self-closing Brand there is no end tag, so the body and ReadEndElement are skipped
			// and both arrays stay null.
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement("Brand", "http://zaltavik.com/ns/autodiscover/2009");
			if (!isEmptyElement)
			{
				List<string> yes = null;
				List<string> no = null;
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
				this.Yes = yes?.ToArray();
				this.No = no?.ToArray();
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
