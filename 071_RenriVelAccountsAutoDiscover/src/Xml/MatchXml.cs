/*
 * Reads a Match element into arrays of Domain and DNS strings, one entry per child in document
 * order. ProviderXml fills a MatchXml when a provider has a Match section.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenriVel.Accounts.AutoDiscover.Xml
{
	[XmlRoot(ElementName = "Match", Namespace = "http://zaltavik.com/ns/autodiscover/2009")]
	public class MatchXml : IXmlSerializable
	{
		public string[] Domain;
		public string[] DNS;

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement("Match", "http://zaltavik.com/ns/autodiscover/2009");
			if (!isEmptyElement)
			{
				List<string> domains = null;
				List<string> dns = null;
				// Loops while the reader sits on a start element. Each branch either reads or
				// skips a whole child, which keeps the reader advancing, and the loop stops at the
				// closing Match tag.
				while (reader.IsStartElement())
				{
					if (reader.NamespaceURI == "http://zaltavik.com/ns/autodiscover/2009")
					{
						switch (reader.LocalName)
						{
							case "Domain":
								if (domains == null)
								{
									domains = new List<string>();
								}
								domains.Add(reader.ReadElementContentAsString());
								break;
							case "DNS":
								if (dns == null)
								{
									dns = new List<string>();
								}
								dns.Add(reader.ReadElementContentAsString());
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
				// Either field stays null when no such child appeared, and both stay null for a
				// self-closing Match.
				this.Domain = domains?.ToArray();
				this.DNS = dns?.ToArray();
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
