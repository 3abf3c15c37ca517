/*
 * Converts a task between its public fields and the XML ApplicationData element in the AirSync:
 * namespace, whose children sit in the Tasks: or AirSyncBase: namespaces. ReadXml fills fields
 * from child elements in any order and passes the Categories, Recurrence and AirSyncBase: Body
 * children to those types' own ReadXml. WriteXml emits children in a fixed order, leaves out unset
 * values, and calls the same child types' WriteXml.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RenriVel.Protocols.AirSync.ApplicationData {
	public class Task : IXmlSerializable {
		/// <summary>
		/// An unset DateTime field holds default(DateTime), and WriteXml skips it, so a parsed date
		/// equal to DateTime.MinValue is not written back.
		/// </summary>
		public DateTime StartDate;
		public DateTime LocalStartDate;
		public DateTime DueDate;
		public DateTime LocalDueDate;
		public byte ReminderSet;
		public DateTime ReminderTime;
		public string Subject;
		/// <summary>
		/// Nullable so an absent value can be told apart from zero; only a non-null value is
		/// written.
		/// </summary>
		public byte? Sensitivity;
		public TaskCategories Categories;
		public DateTime DateCompleted;
		/// <summary>
		/// Holds the plain-text Body of the Tasks: namespace, while Body holds the AirSyncBase:
		/// Body; both are written if both are set.
		/// </summary>
		public string BodyOld;
		public Body Body;
		public byte Complete;
		public TaskRecurrence Recurrence;

		public XmlSchema GetSchema() {
			return null;
		}

		public void ReadXml(XmlReader reader) {
			reader.MoveToContent();
			// Captured before ReadStartElement consumes the start tag; an empty element has no end
			// tag, so ReadEndElement runs only when this is false.
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement("ApplicationData", "AirSync:");

			if (!isEmptyElement) {
				while (reader.IsStartElement()) {
					if (reader.NamespaceURI == "Tasks:") {
						switch (reader.LocalName) {
							case "UTCStartDate":
								// Exact format with three fraction digits, so text ending in
								// :30.5Z throws FormatException; AssumeUniversal with
								// AdjustToUniversal keeps the digits as written and gives Kind
								// Utc.
								StartDate = DateTime.ParseExact(reader.ReadElementContentAsString(), "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
								break;
							case "StartDate":
								// The Z is a quoted literal, so AssumeLocal gives Kind Local with
								// the digits unchanged, and WriteXml prints them back without any
								// zone shift.
								LocalStartDate = DateTime.ParseExact(reader.ReadElementContentAsString(), "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
								break;
							case "UTCDueDate":
								DueDate = DateTime.ParseExact(reader.ReadElementContentAsString(), "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
								break;
							case "DueDate":
								LocalDueDate = DateTime.ParseExact(reader.ReadElementContentAsString(), "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
								break;
							case "ReminderSet":
								// ReadElementContentAsInt returns an int; in an unchecked context
								// the byte cast keeps the low eight bits, so 300 becomes 44.
								ReminderSet = (byte) reader.ReadElementContentAsInt();
								break;
							case "ReminderTime":
								ReminderTime = DateTime.ParseExact(reader.ReadElementContentAsString(), "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
								break;
							case "Subject":
								Subject = reader.ReadElementContentAsString();
								break;
							case "Sensitivity":
								Sensitivity = (byte) reader.ReadElementContentAsInt();
								break;
							case "Categories":
								Categories = new TaskCategories();
								Categories.ReadXml(reader);
								break;
							case "DateCompleted":
								DateCompleted = DateTime.ParseExact(reader.ReadElementContentAsString(), "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
								break;
							case "Body":
								BodyOld = reader.ReadElementContentAsString();
								break;
							case "Complete":
								Complete = (byte) reader.ReadElementContentAsInt();
								break;
							case "Recurrence":
								Recurrence = new TaskRecurrence();
								Recurrence.ReadXml(reader);
								break;
							// Unrecognized Tasks: children are skipped together with their
							// content.
							default:
								reader.Skip();
								break;
						}
					} else if (reader.NamespaceURI == "AirSyncBase:") {
						if (reader.LocalName == "Body") {
							Body = new Body();
							Body.ReadXml(reader);
						} else {
							reader.Skip();
						}
					} else {
						// Any child outside the Tasks: and AirSyncBase: namespaces aborts the
						// read.
						throw new XmlException("Invalid namespace " + reader.NamespaceURI);
					}
				}

				reader.ReadEndElement();
			}
		}

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("ApplicationData", "AirSync:");

			if (StartDate != default(DateTime))
				writer.WriteElementString("UTCStartDate", "Tasks:", StartDate.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture));

			if (LocalStartDate != default(DateTime))
				writer.WriteElementString("StartDate", "Tasks:", LocalStartDate.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture));

			if (DueDate != default(DateTime))
				writer.WriteElementString("UTCDueDate", "Tasks:", DueDate.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture));

			if (LocalDueDate != default(DateTime))
				writer.WriteElementString("DueDate", "Tasks:", LocalDueDate.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture));

			// ReminderSet and Complete are always written, even when zero, unlike the optional
			// fields around them.
			writer.WriteElementString("ReminderSet", "Tasks:", XmlConvert.ToString(ReminderSet));

			if (ReminderTime != default(DateTime))
				writer.WriteElementString("ReminderTime", "Tasks:", ReminderTime.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture));

			if (Subject != null)
				writer.WriteElementString("Subject", "Tasks:", Subject);

			if (Sensitivity != null)
				writer.WriteElementString("Sensitivity", "Tasks:", XmlConvert.ToString(Sensitivity.Value));

			if (Categories != null)
				Categories.WriteXml(writer);

			if (BodyOld != null)
				writer.WriteElementString("Body", "Tasks:", BodyOld);

			if (Body != null)
				Body.WriteXml(writer);

			writer.WriteElementString("Complete", "Tasks:", XmlConvert.ToString(Complete));

			if (DateCompleted != default(DateTime))
				writer.WriteElementString("DateCompleted", "Tasks:", DateCompleted.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture));

			if (Recurrence != null)
				Recurrence.WriteXml(writer);

			writer.WriteEndElement();
		}
	}
}
