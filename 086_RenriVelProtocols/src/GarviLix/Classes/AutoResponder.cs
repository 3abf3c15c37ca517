/*
 * Converts auto-reply settings (an on/off flag, an optional start and end time and the reply text)
 * to and from XML. WriteXml emits a wrapper element holding Enabled as "yes" or "no", Start and
 * End as UTC timestamps with milliseconds, and Response. ReadXml walks the children of the current
 * element in any order and skips unknown ones. An absent date is written as the all-zero timestamp
 * and read back as null.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RenriVel.Protocols.GarviLix.Classes;

public class AutoResponder : IXmlSerializable
{
    public string Response { get; set; } = string.Empty;
    public bool Enabled { get; set; }
    public DateTime? Start { get; set; }
    public DateTime? End { get; set; }


    public XmlSchema? GetSchema()
    {
        return null;
    }


    public void ReadXml(XmlReader reader)
    {
        reader.ReadStartElement();
        // The loop stops at the wrapper's end element, or at end of input if the document is cut
        // short.
        while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                switch (reader.LocalName)
                {
                    // Only "yes" in any letter case gives true, so "Yes" is true while "true" or
                    // "1" is false.
                    case nameof(Enabled): Enabled = reader.ReadElementContentAsString().Equals("yes", StringComparison.OrdinalIgnoreCase); break;

                    case nameof(Start):
                        string? startStr = reader.ReadElementContentAsString();
                        if (startStr == null || startStr == "0000-00-00T00:00:00.000Z")
                        {
                            Start = null;
                            break;
                        }
                        // Text that does not match this exact pattern, for example a timestamp
                        // without milliseconds, makes ParseExact throw a FormatException.
                        Start = DateTime.ParseExact(startStr, "yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case nameof(End):
                        string? endStr = reader.ReadElementContentAsString();
                        if (endStr == null || endStr == "0000-00-00T00:00:00.000Z")
                        {
                            End = null;
                            break;
                        }
                        End = DateTime.ParseExact(endStr, "yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case nameof(Response): Response = reader.ReadElementContentAsString(); break;
                    // Skip moves past the whole unknown element, including its children, so the
                    // loop resumes at the next sibling.
                    default: reader.Skip(); break;
                } // switch
            } else reader.Read();
        } // while

        reader.ReadEndElement();
    }


    public void WriteXml(XmlWriter writer)
    {
        // ReadStartElement above takes the outer element under any name, but the writer always
        // names it AutoResponder.
        writer.WriteStartElement(nameof(AutoResponder));

        writer.WriteElementString(nameof(Enabled), this.Enabled ? "yes" : "no");
        // The value is converted to UTC first so that the literal Z suffix matches the clock time
        // written.
        writer.WriteElementString(nameof(Start),
            Start?.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture) ?? "0000-00-00T00:00:00.000Z");
        writer.WriteElementString(nameof(End),     
            End?.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture) ?? "0000-00-00T00:00:00.000Z");
        writer.WriteElementString(nameof(Response), this.Response);

        writer.WriteEndElement();
    }
}
