/*
 * Converts mail-forwarding settings to and from XML, following the same element-per-property
 * pattern as the auto-responder settings. Two yes/no flags are written as flat child elements, and
 * the forwarding targets are nested as Address children inside an Addresses element. ReadXml
 * appends each address it finds to the existing list rather than replacing it, so reading into an
 * object that already holds addresses keeps the old ones.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RenriVel.Protocols.GarviLix.Classes;

public class Forwarding : IXmlSerializable
{
    public bool Enabled { get; set; }
    public bool RetainMail { get; set; }
    /// <summary>
    /// Starts as an empty list, so ReadXml can add to it and WriteXml can loop over it without a
    /// null check.
    /// </summary>
    public List<string> Addresses { get; set; } = new List<string>();

    public XmlSchema? GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        reader.ReadStartElement();
        while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                switch (reader.LocalName)
                {
                    case nameof(Enabled): Enabled = reader.ReadElementContentAsString().Equals("yes", StringComparison.OrdinalIgnoreCase); break;
                    case nameof(RetainMail): RetainMail = reader.ReadElementContentAsString().Equals("yes", StringComparison.OrdinalIgnoreCase); break;

                    case "Addresses":
                        // An empty list comes as <Addresses/> (as WriteXml writes it), which has no end element.
                        if (reader.IsEmptyElement) { reader.Read(); break; }
                        reader.ReadStartElement();
                        while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
                        {
                            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Address")
                            {
                                Addresses.Add(reader.ReadElementContentAsString());
                                // ReadElementContentAsString has already moved past the Address
                                // element, so an extra Read here would skip the next sibling.
                                continue;
                            }
                            reader.Read();
                        }
                        // Consumes the closing Addresses tag so the outer loop resumes at the next
                        // setting.
                        reader.ReadEndElement();

                        break;

                    default: reader.Skip(); break;
                } // switch
            } else reader.Read();
        } // while
        reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
        writer.WriteStartElement(nameof(Forwarding));

        writer.WriteElementString(nameof(Enabled), this.Enabled ? "yes" : "no");
        writer.WriteElementString(nameof(RetainMail), this.RetainMail ? "yes" : "no");

        // Always written, even with no addresses, which is the empty case ReadXml handles above.
        writer.WriteStartElement("Addresses");
        foreach (string address in Addresses)
        {
            writer.WriteElementString("Address", address);
        }
        writer.WriteEndElement();

        writer.WriteEndElement();
    }
}
