using System.Xml;
using System.Xml.Serialization;

namespace RenriVel.Protocols.AirSync.ApplicationData
{
    /// <summary>
    /// Message body.
    /// </summary>
    public class Body : IXmlSerializable
    {
        /// <summary>
        /// The Data element is a child element of the Body element (section 2.2.2.10).
        /// Its value is the message data associated with the format type specified by the Type element.
        /// It is a string data type that has no additional SAX markup other than the Unicode Byte Order Mark
        /// that indicates the endianness of the data.
        /// </summary>
        public string Data;

        /// <summary>
        /// Message body type.
        /// </summary>
        public int Type;

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Handles both &lt;Body/&gt; and a full element, because ReadStartElement consumes the tag
        /// and IsEmptyElement must be read first.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            bool isEmptyElement = reader.IsEmptyElement;
            reader.ReadStartElement("Body", "AirSyncBase:");
            if (!isEmptyElement)
            {
                while (reader.IsStartElement())
                {
                    // Any child outside AirSyncBase: aborts the read rather than being skipped.
                    if (reader.NamespaceURI != "AirSyncBase:")
                    {
                        throw new XmlException("Invalid namespace " + reader.NamespaceURI);
                    }

                    switch (reader.LocalName)
                    {
                        case "Type":
                            Type = reader.ReadElementContentAsInt();
                            break;
                        case "Data":
                            Data = reader.ReadElementContentAsString();
                            break;
                        // Unknown AirSyncBase: children are skipped so newer server elements do
                        // not break parsing.
                        default:
                            reader.Skip();
                            break;
                    }
                }
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Type is always written, even when zero; Data is left out when null.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Body", "AirSyncBase:");
            writer.WriteElementString("Type", "AirSyncBase:", XmlConvert.ToString(Type));
            if (Data != null)
            {
                writer.WriteElementString("Data", "AirSyncBase:", Data);
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
