/*
 * Gathers the Protocol children of a provider's Account element into an array of ProtocolXml, a
 * type brought in from XmlProvider.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using static RenriVel.Accounts.AutoDiscover.XmlProvider;

namespace RenriVel.Accounts.AutoDiscover.Xml
{
	[XmlRoot(ElementName = "Account", Namespace = "http://zaltavik.com/ns/autodiscover/2009")]
	public class ProviderAccountXml : IXmlSerializable
	{
		public ProtocolXml[] Protocol;

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement("Account", "http://zaltavik.com/ns/autodiscover/2009");
			if (!isEmptyElement)
			{
				List<ProtocolXml> protocols = null;
				while (reader.IsStartElement())
				{
					// Protocol elements are matched in the Exchange outlook response schema
					// namespace, not in the namespace of Account itself. Any other child is
					// skipped.
					if (reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a" && reader.LocalName == "Protocol")
					{
						if (protocols == null)
						{
							protocols = new List<ProtocolXml>();
						}
						// A new XmlSerializer deserializes each Protocol from the current
						// position, moving the reader past that element before the loop checks
						// again.
						ProtocolXml protocol = (ProtocolXml)new XmlSerializer(typeof(ProtocolXml)).Deserialize(reader);
						protocols.Add(protocol);
					}
					else
					{
						reader.Skip();
					}
				}
				reader.ReadEndElement();
				this.Protocol = protocols?.ToArray();
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
