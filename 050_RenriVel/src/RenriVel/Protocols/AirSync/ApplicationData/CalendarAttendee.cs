/*
 * Maps one Attendee element in the Calendar namespace to four fields and back. ReadXml fills
 * Email, Name, AttendeeStatus and AttendeeType from the matching child elements, and WriteXml
 * emits only the fields that are not null. On a freshly created instance, any child absent from
 * the input stays null, so WriteXml leaves it out again.
 */
using System.Xml;
using System.Xml.Serialization;

namespace RenriVel.Protocols.AirSync.ApplicationData
{
    public class CalendarAttendee : IXmlSerializable
    {
        public string Email;
        public string Name;
        public byte? AttendeeStatus;
        public byte? AttendeeType;

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            // Captured before ReadStartElement moves past the start tag, because a self-closing
            // <Attendee/> has no children and no end tag, so ReadEndElement must not be called for
            // it.
            bool isEmptyElement = reader.IsEmptyElement;
            reader.ReadStartElement("Attendee", "Calendar:");
            if (!isEmptyElement)
            {
                while (reader.IsStartElement())
                {
                    // Children may also come from the MeetingResponse namespace, but WriteXml
                    // always writes them under Calendar:. Any other namespace aborts the read with
                    // an XmlException.
                    if (reader.NamespaceURI != "Calendar:" && reader.NamespaceURI != "MeetingResponse:")
                    {
                        throw new XmlException("Invalid namespace " + reader.NamespaceURI);
                    }
                    switch (reader.LocalName)
                    {
                        case "Email":
                            Email = reader.ReadElementContentAsString();
                            break;
                        case "Name":
                            Name = reader.ReadElementContentAsString();
                            break;
                        case "AttendeeStatus":
                            AttendeeStatus = (byte)reader.ReadElementContentAsInt();
                            break;
                        case "AttendeeType":
                            AttendeeType = (byte)reader.ReadElementContentAsInt();
                            break;
                        // Unknown children are consumed whole, so the loop moves on to the next
                        // sibling or the closing tag instead of looping on the same node.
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
            writer.WriteStartElement("Attendee", "Calendar:");
            if (Email != null)
            {
                writer.WriteElementString("Email", "Calendar:", Email);
            }
            if (Name != null)
            {
                writer.WriteElementString("Name", "Calendar:", Name);
            }
            if (AttendeeStatus != null)
            {
                writer.WriteElementString("AttendeeStatus", "Calendar:", XmlConvert.ToString(AttendeeStatus.Value));
            }
            if (AttendeeType != null)
            {
                writer.WriteElementString("AttendeeType", "Calendar:", XmlConvert.ToString(AttendeeType.Value));
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
