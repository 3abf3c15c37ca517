/*
 * Reads a Services element into an array of ProviderXml, one per Provider child, each parsed by
 * ProviderXml.ReadXml. Any other child is skipped.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenriVel.Accounts.AutoDiscover.Xml
{
	[XmlRoot(ElementName = "Services", Namespace = "http://zaltavik.com/ns/autodiscover/2009")]
	public class ServiceProvidersXml : IXmlSerializable
	{
		public ProviderXml[] Provider;

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement("Services", "http://zaltavik.com/ns/autodiscover/2009");
			if (!isEmptyElement)
			{
				List<ProviderXml> providerList = null;
				while (reader.IsStartElement())
				{
					if (reader.NamespaceURI == "http://zaltavik.com/ns/autodiscover/2009" && reader.LocalName == "Provider")
					{
						if (providerList == null)
						{
							providerList = new List<ProviderXml>();
						}
						ProviderXml provider = new ProviderXml();
						// ProviderXml.ReadXml consumes the full Provider element up to and
						// including its closing tag, so the next loop check sees the following
						// sibling.
						provider.ReadXml(reader);
						providerList.Add(provider);
					}
					else
					{
						reader.Skip();
					}
				}
				reader.ReadEndElement();
				// A non-empty Services element with no Provider child gives an empty array. A
				// self-closing Services never reaches this line and leaves Provider null.
				this.Provider = providerList?.ToArray() ?? [];
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
