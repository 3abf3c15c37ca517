/*
 * Serializes a calendar item into AirSync ApplicationData XML and supports writing only, since
 * reading throws. WriteXml emits one Calendar-namespace child element per set property of the
 * inherited Calendar state, in a fixed sequence. Scalar values go through WriteElementString,
 * while body, recurrence, categories and attendees are handed to static XmlSerializer instances
 * that write their own elements. Any exceptions are written last by WriteXmlExceptions, which
 * repeats the same pattern for each exception entry. Optional values are gated either by null
 * checks or by the inherited ShouldSerialize methods.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RenriVel.Protocols.AirSync.ApplicationData
{
    /// <summary>
    /// When XmlSerializer handles this IXmlSerializable type at top level, it writes this root
    /// element itself and calls WriteXml only for the content inside it.
    /// </summary>
    [XmlRoot(ElementName = "ApplicationData", Namespace = "AirSync:")]
    public class CalendarWritable : Calendar, IXmlSerializable
    {
        /// <summary>
        /// Each serializer is built once per nested type and then shared by all instances and
        /// calls, so the construction cost is not paid again on every write.
        /// </summary>
        private static readonly XmlSerializer CalendarRecurrenceXmlSerializer =
            new XmlSerializer(typeof(CalendarRecurrence));

        private static readonly XmlSerializer CalendarCategoriesXmlSerializer =
            new XmlSerializer(typeof(CalendarCategories));

        private static readonly XmlSerializer CalendarAttendeesXmlSerializer =
            new XmlSerializer(typeof(CalendarAttendees));

        /// <summary>
        /// Serves both the item's own Body and the Body of each exception.
        /// </summary>
        private static readonly XmlSerializer CalendarBodyXmlSerializer = new XmlSerializer(typeof(Body));

        /// <summary>
        /// No schema is supplied, so null is returned.
        /// </summary>
        public XmlSchema? GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Deserializing into this type always fails, so input has to be read through some other
        /// type.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException("CalendarWritable can only be written.");
        }

        /// <summary>
        /// Writes a single Exceptions element with one Exception child per entry. A null Exceptions
        /// array still produces an empty Exceptions element. Shared fields keep the same relative
        /// order as in WriteXml, but Timezone, OrganizerEmail, Recurrence, UID, OrganizerName and
        /// ResponseRequested are never written for an exception.
        /// </summary>
        private void WriteXmlExceptions(XmlWriter writer, CalendarExceptions exceptions)
        {
            writer.WriteStartElement("Exceptions", "Calendar:");
            foreach (var e in exceptions.Exceptions ?? System.Array.Empty<CalendarException>())
            {
                writer.WriteStartElement("Exception", "Calendar:");

                // Deleted and ExceptionStartTime are written for every exception without any
                // check. All later fields appear only when set.
                writer.WriteElementString("Deleted", "Calendar:", e.Deleted.ToString());

                // A null value here still produces an element, but an empty one.
                writer.WriteElementString("ExceptionStartTime", "Calendar:", e.XmlExceptionStartTime);

                if (e.ShouldSerializeAllDayEvent())
                {
                    writer.WriteElementString("AllDayEvent", "Calendar:", e.AllDayEvent?.ToString());
                }

                if (e.ShouldSerializeXmlStartTime())
                {
                    writer.WriteElementString("StartTime", "Calendar:", e.XmlStartTime);
                }

                if (e.ShouldSerializeXmlEndTime())
                {
                    writer.WriteElementString("EndTime", "Calendar:", e.XmlEndTime);
                }

                if (e.ShouldSerializeXmlDtStamp())
                {
                    writer.WriteElementString("DtStamp", "Calendar:", e.XmlDtStamp);
                }

                if (e.Location is not null)
                {
                    writer.WriteElementString("Location", "Calendar:", e.Location);
                }

                if (e.Subject is not null)
                {
                    writer.WriteElementString("Subject", "Calendar:", e.Subject);
                }

                if (e.ShouldSerializeSensitivity())
                {
                    writer.WriteElementString("Sensitivity", "Calendar:", e.Sensitivity?.ToString());
                }

                // The plain-text body and the structured Body are checked independently, so both
                // can appear for the same exception.
                if (e.BodyOld is not null)
                {
                    writer.WriteElementString("Body", "Calendar:", e.BodyOld);
                }

                if (e.Body is not null)
                {
                    CalendarBodyXmlSerializer.Serialize(writer, e.Body);
                }

                if (e.Categories is not null)
                {
                    CalendarCategoriesXmlSerializer.Serialize(writer, e.Categories);
                }

                if (e.Reminder is not null)
                {
                    writer.WriteElementString("Reminder", "Calendar:", e.Reminder);
                }

                if (e.Attendees is not null)
                {
                    CalendarAttendeesXmlSerializer.Serialize(writer, e.Attendees);
                }

                if (e.ShouldSerializeBusyStatus())
                {
                    writer.WriteElementString("BusyStatus", "Calendar:", e.BusyStatus?.ToString());
                }

                if (e.ShouldSerializeMeetingStatus())
                {
                    writer.WriteElementString("MeetingStatus", "Calendar:", e.MeetingStatus?.ToString());
                }

                // Closes the current Exception element so the next entry becomes a sibling and is
                // not nested inside it.
                writer.WriteEndElement();
            }

            // Closes the Exceptions wrapper. This runs even when no entries were written.
            writer.WriteEndElement();
        }

        /// <summary>
        /// The writer is already inside the root element, so only child elements are written here.
        /// Elements appear in the same order as these checks, so moving a block changes the output
        /// order.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            if (Timezone is not null)
            {
                writer.WriteElementString("Timezone", "Calendar:", Timezone);
            }

            if (ShouldSerializeAllDayEvent())
            {
                writer.WriteElementString("AllDayEvent", "Calendar:", AllDayEvent?.ToString());
            }

            if (ShouldSerializeXmlStartTime())
            {
                writer.WriteElementString("StartTime", "Calendar:", XmlStartTime);
            }

            if (ShouldSerializeXmlEndTime())
            {
                writer.WriteElementString("EndTime", "Calendar:", XmlEndTime);
            }

            if (ShouldSerializeXmlDtStamp())
            {
                writer.WriteElementString("DtStamp", "Calendar:", XmlDtStamp);
            }

            if (Location is not null)
            {
                writer.WriteElementString("Location", "Calendar:", Location);
            }

            if (Subject is not null)
            {
                writer.WriteElementString("Subject", "Calendar:", Subject);
            }

            if (ShouldSerializeSensitivity())
            {
                writer.WriteElementString("Sensitivity", "Calendar:", Sensitivity?.ToString());
            }

            if (BodyOld is not null)
            {
                writer.WriteElementString("Body", "Calendar:", BodyOld);
            }

            // The Body serializer writes its own element, named by the Body type's XML mapping and
            // not by this method.
            if (Body is not null)
            {
                CalendarBodyXmlSerializer.Serialize(writer, Body);
            }

            if (OrganizerEmail is not null)
            {
                writer.WriteElementString("OrganizerEmail", "Calendar:", OrganizerEmail);
            }

            if (Recurrence is not null)
            {
                CalendarRecurrenceXmlSerializer.Serialize(writer, Recurrence);
            }

            if (Categories is not null)
            {
                CalendarCategoriesXmlSerializer.Serialize(writer, Categories);
            }

            if (Reminder is not null)
            {
                writer.WriteElementString("Reminder", "Calendar:", Reminder);
            }

            if (Uid is not null)
            {
                writer.WriteElementString("UID", "Calendar:", Uid);
            }

            if (Attendees is not null)
            {
                CalendarAttendeesXmlSerializer.Serialize(writer, Attendees);
            }

            if (ShouldSerializeBusyStatus())
            {
                writer.WriteElementString("BusyStatus", "Calendar:", BusyStatus?.ToString());
            }

            if (ShouldSerializeMeetingStatus())
            {
                writer.WriteElementString("MeetingStatus", "Calendar:", MeetingStatus?.ToString());
            }

            if (OrganizerName is not null)
            {
                writer.WriteElementString("OrganizerName", "Calendar:", OrganizerName);
            }

            if (ShouldSerializeResponseRequested())
            {
                // The value is written as a digit instead of through ToString. True becomes "1",
                // and anything else, including null if the gate lets it through, becomes "0".
                writer.WriteElementString("ResponseRequested", "Calendar:",
                    ResponseRequested == true ? "1" : "0");
            }

            // For exceptions at the bottom
            if (Exceptions is not null)
            {
                // Passes the whole container. The wrapper element is written even if the container
                // holds no entries.
                WriteXmlExceptions(writer, Exceptions);
            }
        }
    }
}
