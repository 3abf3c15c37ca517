/*
 * Fills ErrorCode, Message and DebugData from the child elements of an error response in the
 * Exchange autodiscover response namespace. The class supports reading only, since WriteXml
 * throws.
 */
using System;
using System.Xml;
using System.Linq;
using System.Xml.Serialization;

namespace RenriVel.Accounts.AutoDiscover.Xml
{
	[XmlRoot(ElementName = "Error", Namespace = "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006")]
	public class ErrorXml : IXmlSerializable
	{
		public string ErrorCode;
		public string Message;
		public string DebugData;

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			// Taken before the opening tag is consumed, so a self-closing element skips both the
			// child loop and ReadEndElement.
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement("Account", "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006");
			if (!isEmptyElement)
			{
				while (reader.IsStartElement())
				{
					if (reader.NamespaceURI != "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006")
					{
						reader.Skip();
						continue;
					}
					switch (reader.LocalName)
					{
						case "ErrorCode":
							// A repeated child overwrites the earlier value, so only the last
							// ErrorCode, Message or DebugData is kept.
							this.ErrorCode = reader.ReadElementContentAsString();
							break;
						case "Message":
							this.Message = reader.ReadElementContentAsString();
							break;
						case "DebugData":
							this.DebugData = reader.ReadElementContentAsString();
							break;
						default:
							reader.Skip();
							break;
					}
				}
				reader.ReadEndElement();
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
