/*
 * Maps a task's ApplicationData element for XmlSerializer, with task fields in the Tasks:
 * namespace and a second Body in AirSyncBase:. The DateTime fields are marked XmlIgnore and are
 * carried instead by string properties that format and parse them. The matching ShouldSerialize
 * methods, which XmlSerializer finds by name, leave an element out while its field still holds
 * default(DateTime) or, for Sensitivity, null. Parsing with AssumeUniversal and AdjustToUniversal
 * yields values of Kind Utc.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;

namespace RenriVel.Protocols.AirSync.ApplicationData
{
	[XmlRootAttribute(ElementName="ApplicationData", Namespace="AirSync:")]
	public class Task
	{
		/// <summary>
		/// Never serialized directly; XmlUtcStartDate writes and reads it, and default(DateTime)
		/// stands for no start date.
		/// </summary>
		[XmlIgnore]
		public DateTime StartDate;
		[XmlIgnore]
		public DateTime LocalStartDate;
		[XmlIgnore]
		public DateTime DueDate;
		[XmlIgnore]
		public DateTime LocalDueDate;
		[XmlElement(ElementName="Subject", Namespace="Tasks:")]
		public string Subject;
		[XmlElement(ElementName="Sensitivity", Namespace="Tasks:")]
		public byte? Sensitivity;
		[XmlElement(ElementName="Categories", Namespace="Tasks:")]
		public TaskCategories Categories;
		[XmlIgnore]
		public DateTime DateCompleted;
		[XmlElement(ElementName="Body", Namespace="Tasks:")]
		public string BodyOld;
		[XmlElement(ElementName="Body", Namespace="AirSyncBase:")]
		public Body Body;
		[XmlElement(ElementName="Complete", Namespace="Tasks:")]
		public byte Complete;

		[XmlElement(ElementName="UTCStartDate", Namespace="Tasks:")]
		public string XmlUtcStartDate
		{
			// ToUniversalTime treats Kind Local or Unspecified as local time, so a value parsed
			// from XML (Kind Utc) comes back unchanged. ParseExact throws FormatException unless
			// the text has exactly three fractional digits and a trailing Z.
			get { return StartDate.ToUniversalTime().ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'"); }
			set { StartDate = DateTime.ParseExact(value, "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal); }
		}

		[XmlElement(ElementName="StartDate", Namespace="Tasks:")]
		public string XmlLocalStartDate
		{
			// Unlike XmlUtcStartDate, this skips ToUniversalTime, so the stored clock time is
			// written as is, still followed by a literal Z.
			get { return LocalStartDate.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'"); }
			set { LocalStartDate = DateTime.ParseExact(value, "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal); }
		}

		/// <summary>
		/// XmlSerializer pairs this with XmlUtcStartDate only through the name, so renaming either
		/// one makes the element always written.
		/// </summary>
		public bool ShouldSerializeXmlUtcStartDate()
		{
			return StartDate != default(DateTime);
		}

		public bool ShouldSerializeXmlLocalStartDate()
		{
			return LocalStartDate != default(DateTime);
		}

		[XmlElement(ElementName="UTCDueDate", Namespace="Tasks:")]
		public string XmlUtcDueDate
		{
			get { return DueDate.ToUniversalTime().ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'"); }
			set { DueDate = DateTime.ParseExact(value, "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal); }
		}

		[XmlElement(ElementName="DueDate", Namespace="Tasks:")]
		public string XmlLocalDueDate
		{
			get { return LocalDueDate.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'"); }
			set { LocalDueDate = DateTime.ParseExact(value, "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal); }
		}

		public bool ShouldSerializeXmlUtcDueDate()
		{
			return DueDate != default(DateTime);
		}

		public bool ShouldSerializeXmlLocalDueDate()
		{
			return LocalDueDate != default(DateTime);
		}

		public bool ShouldSerializeSensitivity()
		{
			return Sensitivity.HasValue;
		}

		[XmlElement(ElementName="DateCompleted", Namespace="Tasks:")]
		public string XmlDateCompleted
		{
			// This format has no fractional seconds, and the setter's DateTime.Parse accepts any
			// readable form rather than one exact pattern.
			get { return DateCompleted.ToUniversalTime().ToString("yyyy'-'MM'-'ddTHH':'mm':'ss'Z'"); }
			set { DateCompleted = DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal); }
		}

		public bool ShouldSerializeXmlDateCompleted()
		{
			return DateCompleted != default(DateTime);
		}
	}

	[XmlRootAttribute(ElementName="Categories", Namespace="Tasks:")]
	public class TaskCategories
	{
		[XmlElement(ElementName="Category", Namespace="Tasks:")]
		public string[] Categories;
	}
}
