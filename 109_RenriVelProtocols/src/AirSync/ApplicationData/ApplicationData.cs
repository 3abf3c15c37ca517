/*
 * Models calendar items as AirSync ApplicationData XML. CalendarBase holds the fields an item
 * shares with its exceptions, Calendar adds organizer, identifiers, recurrence and exceptions, and
 * CalendarRecurrence describes the repeat pattern. With XmlSerializer, string properties parse
 * compact UTC timestamps into DateTime fields, and ShouldSerialize methods drop values that were
 * never set. CalendarWritable writes the same data by hand in a fixed element order, including
 * each exception's elements, and hands the recurrence to a cached serializer.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;

namespace RenriVel.Protocols.AirSync.ApplicationData {

    /// <summary>
    /// Fields missing from the XML keep their defaults. The ShouldSerialize methods treat those
    /// defaults (null, no value, or DateTime's default) as unset, so they are not written back.
    /// </summary>
    public class CalendarBase {
        /// <summary>
        /// The serializer does not map StartTime directly; XmlStartTime carries it in the wire
        /// format. Code should set this field and let the property convert it.
        /// </summary>
        [XmlIgnore]
        public DateTime StartTime;

        [XmlElement(ElementName="StartTime", Namespace="Calendar:")]
        public string XmlStartTime {
            // Parses the compact form: year, month and day digits, a literal T, hour, minute and
            // second digits, and a trailing Z. AssumeUniversal with AdjustToUniversal yields a
            // DateTime of kind Utc. ParseExact throws FormatException on anything else, including
            // text without the Z.
            set {
                StartTime = DateTime.ParseExact(
                    value, "yyyyMMddTHHmmss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal
                );
            }
            // ToUniversalTime leaves a Utc value unchanged but treats a Local or Unspecified value
            // as local time. So an Unspecified StartTime is shifted by the machine's UTC offset
            // before it is formatted.
            get {
                return StartTime.ToUniversalTime().ToString("yyyyMMddTHHmmss'Z'");
            }
        }

        /// <summary>
        /// XmlSerializer finds this method by the name ShouldSerialize plus the member name. It
        /// must therefore match the property XmlStartTime, not the field. Returning false omits the
        /// element while StartTime is at its default.
        /// </summary>
        public bool ShouldSerializeXmlStartTime() {
            return StartTime != default(DateTime);
        }

        [XmlIgnore]
        public DateTime EndTime;

        [XmlElement(ElementName="EndTime", Namespace="Calendar:")]
        public string XmlEndTime {
            // Uses the same format, kind and failure rules as XmlStartTime.
            set {
                EndTime = DateTime.ParseExact(
                    value, "yyyyMMddTHHmmss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal
                );
            }
            get {
                return EndTime.ToUniversalTime().ToString("yyyyMMddTHHmmss'Z'");
            }
        }

        public bool ShouldSerializeXmlEndTime() {
            return EndTime != default(DateTime);
        }

        [XmlElement(ElementName="Subject", Namespace="Calendar:")]
        public string Subject;

        /// <summary>
        /// Location and LocationBase have the same element name in different namespaces. The
        /// serializer sends plain-text Calendar:Location to this field and structured
        /// AirSyncBase:Location to LocationBase.
        /// </summary>
        [XmlElement(ElementName="Location", Namespace="Calendar:")]
        public string Location;

        /// <summary>The structured location of protocol 16 and later.</summary>
        [XmlElement(ElementName="Location", Namespace="AirSyncBase:")]
        public Location LocationBase;

        [XmlElement(ElementName="Reminder", Namespace="Calendar:")]
        public string Reminder;

        /// <summary>
        /// The field is nullable, so an absent element stays null. The matching ShouldSerialize
        /// method then leaves it out on output.
        /// </summary>
        [XmlElement(ElementName="AllDayEvent", Namespace="Calendar:")]
        public byte? AllDayEvent;

        public bool ShouldSerializeAllDayEvent() {
            return AllDayEvent.HasValue;
        }

        [XmlElement(ElementName="BusyStatus", Namespace="Calendar:")]
        public byte? BusyStatus;

        public bool ShouldSerializeBusyStatus() {
            return BusyStatus.HasValue;
        }

        [XmlElement(ElementName="Sensitivity", Namespace="Calendar:")]
        public byte? Sensitivity;

        public bool ShouldSerializeSensitivity() {
            return Sensitivity.HasValue;
        }

        [XmlIgnore]
        public DateTime DtStamp;

        [XmlElement(ElementName="DtStamp", Namespace="Calendar:")]
        public string XmlDtStamp {
            // Unlike the start and end times, DtStamp also accepts the form without the trailing
            // Z. AssumeUniversal reads that form as UTC too, so both forms give the same instant.
            // The getter always writes the Z.
            set {
                DtStamp = DateTime.ParseExact(
                    value, 
                    new[]  {"yyyyMMddTHHmmss'Z'", "yyyyMMddTHHmmss"},
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal
                );
            }
            get {
                return DtStamp.ToUniversalTime().ToString("yyyyMMddTHHmmss'Z'");
            }
        }

        public bool ShouldSerializeXmlDtStamp() {
            return DtStamp != default(DateTime);
        }

        [XmlElement(ElementName="Attendees", Namespace="Calendar:")]
        public CalendarAttendees Attendees;

        [XmlElement(ElementName="Categories", Namespace="Calendar:")]
        public CalendarCategories Categories;

        [XmlElement(ElementName="MeetingStatus", Namespace="Calendar:")]
        public byte? MeetingStatus;

        public bool ShouldSerializeMeetingStatus() {
            return MeetingStatus.HasValue;
        }


        /// <summary>
        /// BodyOld and Body split the same way as Location: plain text in the Calendar namespace,
        /// and a structured element in AirSyncBase.
        /// </summary>
        [XmlElement(ElementName="Body", Namespace="Calendar:")]
        public string BodyOld;
        [XmlElement(ElementName="Body", Namespace="AirSyncBase:")]
        public Body Body;

        /// <summary>
        /// Unlike the other times, this DateTime is mapped directly. XmlSerializer writes it in its
        /// own xs:dateTime form, not the compact format, and leaves it out while it is at its
        /// default.
        /// </summary>
        [XmlElement(ElementName="AppointmentReplyTime", Namespace="Calendar:")]
        public DateTime AppointmentReplyTime;

        public bool ShouldSerializeAppointmentReplyTime() {
            return AppointmentReplyTime != default(DateTime);
        }

        [XmlElement(ElementName="ResponseRequested", Namespace="Calendar:")]
        public bool? ResponseRequested;

        public bool ShouldSerializeResponseRequested() {
            return ResponseRequested.HasValue;
        }

        [XmlElement(ElementName="ResponseType", Namespace="Calendar:")]
        public byte? ResponseType;

        public bool ShouldSerializeResponseType() {
            return ResponseType.HasValue;
        }
    }

    /// <summary>
    /// XmlRoot makes Calendar serialize as an ApplicationData element in the AirSync: namespace.
    /// Its fields appear as child elements in the Calendar: namespace.
    /// </summary>
    [XmlRoot(ElementName="ApplicationData", Namespace="AirSync:")]
    public class Calendar : CalendarBase {
        [XmlElement(ElementName="Timezone", Namespace="Calendar:")]
        public string Timezone;

        [XmlElement(ElementName="OrganizerName", Namespace="Calendar:")]
        public string OrganizerName;

        [XmlElement(ElementName="OrganizerEmail", Namespace="Calendar:")]
        public string OrganizerEmail;

        [XmlElement(ElementName="UID", Namespace="Calendar:")]
        public string Uid;

        [XmlElement(ElementName="ClientUid", Namespace="Calendar:")]
        public string ClientUid;

        [XmlElement(ElementName="Recurrence", Namespace="Calendar:")]
        public CalendarRecurrence Recurrence;

        [XmlElement(ElementName="Exceptions", Namespace="Calendar:")]
        public CalendarExceptions Exceptions;
    }

    /// <summary>
    /// Through IXmlSerializable, WriteXml sets the element order instead of the field declaration
    /// order. XmlSerializer writes the ApplicationData start and end tags around whatever WriteXml
    /// produces.
    /// </summary>
    [XmlRoot(ElementName="ApplicationData", Namespace="AirSync:")]
    public class CalendarWritable : Calendar, IXmlSerializable {
        /// <summary>
        /// Building an XmlSerializer is expensive, so the recurrence's is kept for the lifetime of
        /// the class; it writes the Recurrence element as a child of the current element, without
        /// prefix declarations. Body, categories, attendees and location write their own elements.
        /// </summary>
        private static readonly XmlSerializer CalendarRecurrenceXmlSerializer = new XmlSerializer(typeof(CalendarRecurrence));
        private static readonly XmlSerializerNamespaces NoPrefixNamespaces = new XmlSerializerNamespaces(new[] { new XmlQualifiedName("", "") });

        public CalendarWritable() {
        }

        #region IXmlSerializable Members

        /// <summary>
        /// Returning null is the usual IXmlSerializable answer; no schema is supplied for this
        /// type.
        /// </summary>
        public XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// This type only writes. Deserializing into CalendarWritable throws. Calendar's attribute
        /// mapping describes the same ApplicationData element for input.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes an Exceptions wrapper and one Exception element per entry, in enumeration order.
        /// Deleted and ExceptionStartTime are written for every entry. The other fields are written
        /// only when set, using the same checks and the same relative order as WriteXml. An empty
        /// collection produces an empty Exceptions element.
        /// </summary>
        private void WriteXmlExceptions(XmlWriter writer, CalendarExceptions exceptions) {
            writer.WriteStartElement("Exceptions", "Calendar:");
            foreach (CalendarException exception in exceptions.Exceptions) {
                writer.WriteStartElement("Exception", "Calendar:");
                // Deleted is written as whatever its ToString returns. It does not use the
                // explicit 1/0 mapping that WriteXml applies to ResponseRequested.
                writer.WriteElementString("Deleted", "Calendar:", exception.Deleted.ToString());
                writer.WriteElementString("ExceptionStartTime", "Calendar:", exception.XmlExceptionStartTime);
                if (exception.ShouldSerializeAllDayEvent()) {
                    writer.WriteElementString("AllDayEvent", "Calendar:", exception.AllDayEvent.Value.ToString());
                }
                if (exception.ShouldSerializeXmlStartTime()) {
                    writer.WriteElementString("StartTime", "Calendar:", exception.XmlStartTime);
                }
                if (exception.ShouldSerializeXmlEndTime()) {
                    writer.WriteElementString("EndTime", "Calendar:", exception.XmlEndTime);
                }
                if (exception.ShouldSerializeXmlDtStamp()) {
                    writer.WriteElementString("DtStamp", "Calendar:", exception.XmlDtStamp);
                }
                if (exception.Location != null) {
                    writer.WriteElementString("Location", "Calendar:", exception.Location);
                }
                if (exception.LocationBase != null) {
                    exception.LocationBase.WriteXml(writer);
                }
                if (exception.Subject != null) {
                    writer.WriteElementString("Subject", "Calendar:", exception.Subject);
                }
                if (exception.ShouldSerializeSensitivity()) {
                    writer.WriteElementString("Sensitivity", "Calendar:", exception.Sensitivity.Value.ToString());
                }
                if (exception.BodyOld != null) {
                    writer.WriteElementString("Body", "Calendar:", exception.BodyOld);
                }
                if (exception.Body != null) {
                    exception.Body.WriteXml(writer);
                }
                if (exception.Categories != null) {
                    exception.Categories.WriteXml(writer);
                }
                if (exception.Reminder != null) {
                    writer.WriteElementString("Reminder", "Calendar:", exception.Reminder);
                }
                if (exception.Attendees != null) {
                    exception.Attendees.WriteXml(writer);
                }
                if (exception.ShouldSerializeBusyStatus()) {
                    writer.WriteElementString("BusyStatus", "Calendar:", exception.BusyStatus.Value.ToString());
                }
                if (exception.ShouldSerializeMeetingStatus()) {
                    writer.WriteElementString("MeetingStatus", "Calendar:", exception.MeetingStatus.Value.ToString());
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// The writer is already inside the ApplicationData element, so only child elements are
        /// written here. Each block writes a field only when it is set: a non-null reference, a
        /// nullable with a value, or a non-default date. The sequence of these blocks is the output
        /// order, so moving one moves its element. Reusing the ShouldSerialize methods keeps the
        /// omissions in line with the attribute-based mapping.
        /// </summary>
        public void WriteXml(XmlWriter writer) {
            if (Timezone != null) {
                writer.WriteElementString("Timezone", "Calendar:", Timezone);
            }
            if (ShouldSerializeAllDayEvent()) {
                // The guard ensures HasValue, so .Value cannot throw. The byte is written as
                // decimal digits, so an AllDayEvent of 1 becomes "1".
                writer.WriteElementString("AllDayEvent", "Calendar:", AllDayEvent.Value.ToString());
            }
            if (ShouldSerializeXmlStartTime()) {
                // XmlStartTime is read only after its guard, so an unset StartTime is never
                // formatted.
                writer.WriteElementString("StartTime", "Calendar:", XmlStartTime);
            }
            if (ShouldSerializeXmlEndTime()) {
                writer.WriteElementString("EndTime", "Calendar:", XmlEndTime);
            }
            if (ShouldSerializeXmlDtStamp()) {
                writer.WriteElementString("DtStamp", "Calendar:", XmlDtStamp);
            }
            if (Location != null) {
                writer.WriteElementString("Location", "Calendar:", Location);
            }
            if (LocationBase != null) {
                LocationBase.WriteXml(writer);
            }
            if (Subject != null) {
                writer.WriteElementString("Subject", "Calendar:", Subject);
            }
            if (ShouldSerializeSensitivity()) {
                writer.WriteElementString("Sensitivity", "Calendar:", Sensitivity.Value.ToString());
            }
            if (BodyOld != null) {
                writer.WriteElementString("Body", "Calendar:", BodyOld);
            }
            if (Body != null) {
                Body.WriteXml(writer);
            }
            if (OrganizerEmail != null) {
                writer.WriteElementString("OrganizerEmail", "Calendar:", OrganizerEmail);
            }
            if (Recurrence != null) {
                // The cached serializer writes a complete Recurrence element in the Calendar:
                // namespace, taken from CalendarRecurrence's XmlRoot, as a child of
                // ApplicationData. That class's own ShouldSerialize rules decide which of its
                // children appear.
                CalendarRecurrenceXmlSerializer.Serialize(writer, Recurrence, NoPrefixNamespaces);
            }
            if (Categories != null) {
                Categories.WriteXml(writer);
            }
            if (Reminder != null) {
                writer.WriteElementString("Reminder", "Calendar:", Reminder);
            }
            if (Uid != null) {
                writer.WriteElementString("UID", "Calendar:", Uid);
            }
            if (ClientUid != null) {
                writer.WriteElementString("ClientUid", "Calendar:", ClientUid);
            }
            if (Attendees != null) {
                Attendees.WriteXml(writer);
            }
            if (ShouldSerializeBusyStatus()) {
                writer.WriteElementString("BusyStatus", "Calendar:", BusyStatus.Value.ToString());
            }
            if (ShouldSerializeMeetingStatus()) {
                writer.WriteElementString("MeetingStatus", "Calendar:", MeetingStatus.Value.ToString());
            }
            if (OrganizerName != null) {
                writer.WriteElementString("OrganizerName", "Calendar:", OrganizerName);
            }
            if (ShouldSerializeResponseRequested()) {
                // Writes 1 or 0 explicitly. bool.ToString would give True or False, and the
                // attribute mapping would write true or false.
                writer.WriteElementString("ResponseRequested", "Calendar:", this.ResponseRequested.Value ? "1" : "0");
            }
            if (Exceptions != null) {
                // Exceptions come last, after every top-level field.
                WriteXmlExceptions(writer, Exceptions);
            }
        }

        #endregion
    }




    /// <summary>
    /// Type and Interval have no ShouldSerialize method, so they are always written, even as 0.
    /// Every other numeric field is left out when it is 0, which means a zero cannot be sent for
    /// those fields. Until is left out while it is at its default.
    /// </summary>
    [XmlRoot(ElementName="Recurrence", Namespace="Calendar:")]
    public class CalendarRecurrence {
        [XmlElement(ElementName="Type", Namespace="Calendar:")]
        public byte Type;
        /// <summary>
        /// ushort limits Occurrences and Interval to 0 through 65535. A larger or negative value in
        /// the XML fails to deserialize.
        /// </summary>
        [XmlElement(ElementName="Occurrences", Namespace="Calendar:")]
        public ushort Occurrences;

        public bool ShouldSerializeOccurrences() {
            return Occurrences != 0;
        }

        [XmlElement(ElementName="Interval", Namespace="Calendar:")]
        public ushort Interval;
        [XmlElement(ElementName="WeekOfMonth", Namespace="Calendar:")]
        public byte WeekOfMonth;

        public bool ShouldSerializeWeekOfMonth() {
            return WeekOfMonth != 0;
        }

        [XmlElement(ElementName="DayOfWeek", Namespace="Calendar:")]
        public byte DayOfWeek;

        public bool ShouldSerializeDayOfWeek() {
            return DayOfWeek != 0;
        }

        [XmlElement(ElementName="MonthOfYear", Namespace="Calendar:")]
        public byte MonthOfYear;

        public bool ShouldSerializeMonthOfYear() {
            return MonthOfYear != 0;
        }

        [XmlIgnore]
        public DateTime Until;

        [XmlElement(ElementName="Until", Namespace="Calendar:")]
        public string XmlUntil {
            // Uses the same compact UTC format, Utc kind and FormatException behavior as
            // CalendarBase.XmlStartTime.
            set {
                Until = DateTime.ParseExact(
                    value, "yyyyMMddTHHmmss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal
                );
            }
            get {
                return Until.ToUniversalTime().ToString("yyyyMMddTHHmmss'Z'");
            }
        }

        public bool ShouldSerializeXmlUntil() {
            return Until != default(DateTime);
        }

        [XmlElement(ElementName="DayOfMonth", Namespace="Calendar:")]
        public byte DayOfMonth;

        public bool ShouldSerializeDayOfMonth() {
            return DayOfMonth != 0;
        }

        [XmlElement(ElementName="CalendarType", Namespace="Calendar:")]
        public byte CalendarType;

        public bool ShouldSerializeCalendarType() {
            return CalendarType != 0;
        }

        [XmlElement(ElementName="IsLeapMonth", Namespace="Calendar:")]
        public byte IsLeapMonth;

        /// <summary>
        /// Always returns false, so IsLeapMonth is never written whatever its value. The field can
        /// still be filled when XML is read.
        /// </summary>
        public bool ShouldSerializeIsLeapMonth() {
            return false;
        }

        [XmlElement(ElementName="FirstDayOfWeek", Namespace="Calendar:")]
        public byte FirstDayOfWeek;

        public bool ShouldSerializeFirstDayOfWeek() {
            return FirstDayOfWeek != 0;
        }
    }





}
