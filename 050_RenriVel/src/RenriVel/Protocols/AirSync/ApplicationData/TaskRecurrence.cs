/*
 * Reads and writes the Tasks: Recurrence element, mapping each Recurrence_ child to a numeric or
 * date field. ReadXml accepts children in any order, skips unknown names and rejects any child
 * outside the Tasks: namespace. WriteXml always writes Recurrence_Type and Recurrence_Start, and
 * writes every other field only when it differs from zero or default(DateTime). Task creates one
 * instance per Recurrence element it reads and delegates to it.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;

namespace RenriVel.Protocols.AirSync.ApplicationData {
	public class TaskRecurrence : IXmlSerializable {
		/// <summary>
		/// Zero doubles as "not present": a field read as 0 is omitted on write, the same as one
		/// never read.
		/// </summary>
		public byte Regenerate;
		public byte DeadOccur;
		public byte Type;
		public DateTime StartDate;
		public DateTime Until;
		/// <summary>
		/// ushort holds up to 65535; the cast from ReadElementContentAsInt keeps the low 16 bits in
		/// an unchecked context, so 65536 becomes 0 and is then left out on write.
		/// </summary>
		public ushort Occurrences;
		public ushort Interval;
		public byte DayOfWeek;
		public byte DayOfMonth;
		public byte WeekOfMonth;
		public byte MonthOfYear;
		public byte CalendarType;
		public byte IsLeapMonth;
		public byte FirstDayOfWeek;

		public XmlSchema GetSchema() {
			return null;
		}

		public void ReadXml(XmlReader reader) {
			reader.MoveToContent();
			// Read before the start tag is consumed, because an empty Recurrence has no end tag to
			// read.
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement("Recurrence", "Tasks:");

			if (!isEmptyElement) {
				while (reader.IsStartElement()) {
					// Checked before the switch, so a foreign element throws even when its local
					// name matches a known case.
					if (reader.NamespaceURI != "Tasks:") {
						throw new XmlException("Invalid namespace " + reader.NamespaceURI);
					}

					switch (reader.LocalName) {
						case "Recurrence_Regenerate":
							Regenerate = (byte) reader.ReadElementContentAsInt();
							break;
						case "Recurrence_DeadOccur":
							DeadOccur = (byte) reader.ReadElementContentAsInt();
							break;
						case "Recurrence_Type":
							Type = (byte) reader.ReadElementContentAsInt();
							break;
						case "Recurrence_Start":
							// Same exact format as the Task dates: three fraction digits and a
							// literal Z, parsed as UTC with Kind Utc.
							StartDate = DateTime.ParseExact(reader.ReadElementContentAsString(), "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
							break;
						case "Recurrence_Until":
							Until = DateTime.ParseExact(reader.ReadElementContentAsString(), "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
							break;
						case "Recurrence_Occurrences":
							Occurrences = (ushort) reader.ReadElementContentAsInt();
							break;
						case "Recurrence_Interval":
							Interval = (ushort) reader.ReadElementContentAsInt();
							break;
						case "Recurrence_DayOfWeek":
							DayOfWeek = (byte) reader.ReadElementContentAsInt();
							break;
						case "Recurrence_DayOfMonth":
							DayOfMonth = (byte) reader.ReadElementContentAsInt();
							break;
						case "Recurrence_WeekOfMonth":
							WeekOfMonth = (byte) reader.ReadElementContentAsInt();
							break;
						case "Recurrence_MonthOfYear":
							MonthOfYear = (byte) reader.ReadElementContentAsInt();
							break;
						case "Recurrence_CalendarType":
							CalendarType = (byte) reader.ReadElementContentAsInt();
							break;
						case "Recurrence_IsLeapMonth":
							IsLeapMonth = (byte) reader.ReadElementContentAsInt();
							break;
						case "Recurrence_FirstDayOfWeek":
							FirstDayOfWeek = (byte) reader.ReadElementContentAsInt();
							break;
						default:
							// Unrecognized Tasks: children are skipped with their content.
							reader.Skip();
							break;
					}
				}

				reader.ReadEndElement();
			}
		}

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("Recurrence", "Tasks:");

			if (Regenerate != 0)
				writer.WriteElementString("Recurrence_Regenerate", "Tasks:", XmlConvert.ToString(Regenerate));

			if (DeadOccur != 0)
				writer.WriteElementString("Recurrence_DeadOccur", "Tasks:", XmlConvert.ToString(DeadOccur));

			// Type is written even when 0, so a zero type survives a round trip while the other
			// zero fields vanish.
			writer.WriteElementString("Recurrence_Type", "Tasks:", XmlConvert.ToString(Type));
			// Written unconditionally, so an unset StartDate goes out as DateTime.MinValue in this
			// format.
			writer.WriteElementString("Recurrence_Start", "Tasks:", StartDate.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture));

			if (Until != default(DateTime))
				writer.WriteElementString("Recurrence_Until", "Tasks:", Until.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture));

			if (Occurrences != 0)
				writer.WriteElementString("Recurrence_Occurrences", "Tasks:", XmlConvert.ToString(Occurrences));

			if (Interval != 0)
				writer.WriteElementString("Recurrence_Interval", "Tasks:", XmlConvert.ToString(Interval));

			if (DayOfWeek != 0)
				writer.WriteElementString("Recurrence_DayOfWeek", "Tasks:", XmlConvert.ToString(DayOfWeek));

			if (DayOfMonth != 0)
				writer.WriteElementString("Recurrence_DayOfMonth", "Tasks:", XmlConvert.ToString(DayOfMonth));

			if (WeekOfMonth != 0)
				writer.WriteElementString("Recurrence_WeekOfMonth", "Tasks:", XmlConvert.ToString(WeekOfMonth));

			if (MonthOfYear != 0)
				writer.WriteElementString("Recurrence_MonthOfYear", "Tasks:", XmlConvert.ToString(MonthOfYear));

			if (CalendarType != 0)
				writer.WriteElementString("Recurrence_CalendarType", "Tasks:", XmlConvert.ToString(CalendarType));

			if (IsLeapMonth != 0)
				writer.WriteElementString("Recurrence_IsLeapMonth", "Tasks:", XmlConvert.ToString(IsLeapMonth));

			if (FirstDayOfWeek != 0)
				writer.WriteElementString("Recurrence_FirstDayOfWeek", "Tasks:", XmlConvert.ToString(FirstDayOfWeek));

			writer.WriteEndElement();
		}
	}
}
