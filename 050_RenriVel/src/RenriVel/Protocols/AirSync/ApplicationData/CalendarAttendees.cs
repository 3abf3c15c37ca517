/*
 * Wraps the Attendees container element. ReadXml creates a new CalendarAttendee for each child and
 * passes it the shared reader. WriteXml writes one Attendees element and has each array entry
 * write itself inside it.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace RenriVel.Protocols.AirSync.ApplicationData
{
    public class CalendarAttendees : IXmlSerializable
    {
        /// <summary>
        /// A Container for attendee, and can have a minimum value of 0 elements and a maximum value of unbounded elements.
        /// </summary>
        [XmlElement(ElementName = "Attendee", Namespace = "Calendar:")]
        public CalendarAttendee[] Attendees;

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            bool isEmptyElement = reader.IsEmptyElement;
            reader.ReadStartElement("Attendees", "Calendar:");
            // For an empty <Attendees/> the field keeps its prior value (null on a new instance)
            // and does not become an empty array.
            if (!isEmptyElement)
            {
                List<CalendarAttendee> attendees = new List<CalendarAttendee>();
                while (reader.IsStartElement())
                {
                    // CalendarAttendee.ReadXml requires an Attendee start tag in Calendar:, so any
                    // other child makes ReadStartElement throw. On success it leaves the reader
                    // just past that child.
                    CalendarAttendee attendee = new CalendarAttendee();
                    attendee.ReadXml(reader);
                    attendees.Add(attendee);
                }
                Attendees = attendees.ToArray();
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Attendees", "Calendar:");
            if (Attendees != null)
            {
                foreach (CalendarAttendee attendee in Attendees)
                {
                    attendee.WriteXml(writer);
                }
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
