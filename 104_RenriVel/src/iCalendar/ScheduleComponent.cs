/*
 * Maps the properties of an iCalendar scheduling component onto typed C# members by reading and
 * writing them through the inherited Properties collection, so getters reflect the current
 * property set and setters edit it in place. Simple members wrap one named property each.
 * Attendees, attachments, exception dates and organizer details translate between multi-valued
 * properties with parameters and the program's attendee, attachment and recurrence types.
 * Protected and static helpers convert the enumerations to and from their iCalendar text, mapping
 * null input to a standard default and unrecognised text to a custom value. The static time
 * helpers work out the zone of a date-time property from UTC, a VTIMEZONE defined in the calendar,
 * a known zone id or floating time, and convert the value to local time or UTC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Utils;
using RenriVel.Attachments;
using System.IO;
using RenriVel.Contact;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Component under which scheduling is defined in iCalendar.
	/// </summary>
	public abstract class ScheduleComponent : Component
	{
		protected ScheduleComponent(String name)
			:
			base(name)
		{
		}

		protected ScheduleComponent(String name, CalendarStreamReader reader)
			:
			base(name, reader)
		{
		}

		/// <summary>
		/// UID for the component.
		/// </summary>
		public String Uid
		{
			get { return Properties.GetTextValueProperty("UID"); }
			set { Properties.SetTextValueProperty("UID", value); }
		}

		/// <summary>
		/// Whether start member is date or datetime.
		/// </summary>
		public Boolean StartIsDate
		{
			get
			{
				IProperty p = Properties.Find("DTSTART");
				// True only when DTSTART exists, has at least one value, and that first value is a
				// DateValue; a missing DTSTART reads as false rather than throwing.
				return (p != null) && (p.Values.Count > 0) && p.Values[0] is DateValue;
			}
		}

		/// <summary>
		/// UTC start time.
		/// </summary>
		public DateTime Start
		{
			get { return Properties.GetDateTimeValueProperty("DTSTART"); }
			set { Properties.SetDateTimeValueProperty("DTSTART", value); }
		}

		/// <summary>
		/// Local start time as date.
		/// </summary>
		public DateTime StartAsDate
		{
			set { Properties.SetDateValueProperty("DTSTART", value); }
		}

		/// <summary>
		/// Timezone identifier associated with start time.
		/// </summary>
		public String StartTzId
		{
			get
			{
				IProperty p = Properties.Find("DTSTART");
				// Null both when DTSTART is absent and when it has no TZID parameter, so callers
				// cannot tell the two cases apart from this value alone.
				return (p != null) ? p.Parameters.GetParameterValueParameter("TZID") : null;
			}
			set
			{
				IProperty p = Properties.Find("DTSTART");
				// A TZID parameter needs a property to live on, so a missing DTSTART is created
				// with the current UTC time as a placeholder value that the caller is expected to
				// overwrite.
				if (p == null) {
					p = new Property("DTSTART", new IValue[] { new DateTimeValue(DateTime.UtcNow) });
					Properties.Add(p);
				}
				p.Parameters.SetParameterValueParameter("TZID", value, true);
			}
		}

		/// <summary>
		/// UTC recurrence identifier -- should only be used when generating
		/// iCalendar for server and not for client.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Local recurrence id shouldn't be used because if one happen to be
		/// editing recurring event and the recurrence-id may be reseted and thus
		/// the edit would end up as a new local appointment.
		/// </para>
		/// </remarks>
		public DateTime RecurrenceId
		{
			get { return Properties.GetDateTimeValueProperty("RECURRENCE-ID"); }
			set { Properties.SetDateTimeValueProperty("RECURRENCE-ID", value); }
		}

		/// <summary>
		/// Local recurrence identifier as a date.
		/// </summary>
		public DateTime RecurrenceIdAsDate
		{
			set { Properties.SetDateValueProperty("RECURRENCE-ID", value); }
		}

		/// <summary>
		/// Timezone identifier associated with recurrence id.
		/// </summary>
		public String RecurrenceIdTzId
		{
			get
			{
				IProperty p = Properties.Find("RECURRENCE-ID");
				return (p != null) ? p.Parameters.GetParameterValueParameter("TZID") : null;
			}
			set
			{
				IProperty p = Properties.Find("RECURRENCE-ID");
				// Same pattern as StartTzId: when RECURRENCE-ID is missing it is created with the
				// current UTC time so the TZID parameter has a property to attach to.
				if (p == null) {
					p = new Property("RECURRENCE-ID", new IValue[] { new DateTimeValue(DateTime.UtcNow) });
					Properties.Add(p);
				}
				p.Parameters.SetParameterValueParameter("TZID", value, true);
			}
		}

		public int Sequence
		{
			get { return Properties.GetIntegerValueProperty("SEQUENCE"); }
			set { Properties.SetIntegerValueProperty("SEQUENCE", value); }
		}

		public DateTime Stamp
		{
			get { return Properties.GetDateTimeValueProperty("DTSTAMP"); }
			set { Properties.SetDateTimeValueProperty("DTSTAMP", value); }
		}

		public IRecurrenceRule Recurrence
		{
			get
			{
				IProperty p = Properties.Find("RRULE");
				// Casts the first value straight to RecurValue, so an RRULE whose first value is
				// of another type throws InvalidCastException instead of returning null.
				return (p != null && p.Values.Count > 0) ? ((RecurValue)p.Values[0]).Rule : null;
			}
			set
			{
				// A non-null rule replaces the values of the first RRULE in place, keeping that
				// property's parameters; null removes RRULE entirely.
				if (value != null) {
					IProperty p = Properties.Find("RRULE");
					if (p != null) {
						p.Values.Clear();
						p.Values.Add(new RecurValue(value));
					} else
						Properties.Add(new Property("RRULE", new IValue[] { new RecurValue(value) }));
				} else
					Properties.Remove("RRULE");
			}
		}

		/// <summary>
		/// UTC exception dates.
		/// </summary>
		public IEnumerable<KeyValuePair<DateTime, String>> ExceptionDates
		{
			get
			{
				List<KeyValuePair<DateTime, String>> exceptionDates = new List<KeyValuePair<DateTime, string>>();
				// One EXDATE property may carry several dates, and every date from it is paired
				// with that property's TZID, or null when it has none; for example, an EXDATE with
				// TZID=X and two dates yields two pairs, both carrying X.
				foreach (IProperty p in Properties.FindAll("EXDATE")) {
					String tzid = p.Parameters.GetParameterValueParameter("TZID");
					foreach (IValue value in p.Values) {
						// Any value that is not a DateTimeValue is cast to DateValue, so an EXDATE
						// holding some other value type throws here.
						DateTime value2 = (value is DateTimeValue) ? ((DateTimeValue)value).DateTimeData : ((DateValue)value).DateData;
						exceptionDates.Add(new KeyValuePair<DateTime, string>(value2, tzid));
					}
				}
				return exceptionDates;
			}
			set
			{
				// Replaces every existing EXDATE, and writes one property per date rather than
				// grouping dates that share a zone.
				Properties.Remove("EXDATE");
				foreach (KeyValuePair<DateTime, String> exceptionDate in value) {
					IProperty p;
					p = new Property("EXDATE", new IValue[] { new DateTimeValue(exceptionDate.Key) });
					p.Parameters.SetParameterValueParameter("TZID", exceptionDate.Value, true);
					Properties.Add(p);
				}
			}
		}

		/// <summary>
		/// Local exception dates.
		/// </summary>
		public IEnumerable<KeyValuePair<DateTime, String>> ExceptionDatesAsDates
		{
			set
			{
				Properties.Remove("EXDATE");
				foreach (KeyValuePair<DateTime, String> exceptionDate in value) {
					IProperty p;
					p = new Property("EXDATE", new IValue[] { new DateValue(exceptionDate.Key) });
					// VALUE=DATE marks these as date-only values; it is what distinguishes this
					// setter's output from the ExceptionDates setter, which writes date-time
					// values.
					p.Parameters.Add(new Parameter("VALUE", new ParameterValue("DATE")));
					p.Parameters.SetParameterValueParameter("TZID", exceptionDate.Value, true);
					Properties.Add(p);
				}
			}
		}

		public String Summary
		{
			get { return Properties.GetTextValueProperty("SUMMARY"); }
			set { Properties.SetTextValueProperty("SUMMARY", value); }
		}

		public String Description
		{
			get { return Properties.GetTextValueProperty("DESCRIPTION"); }
			set { Properties.SetTextValueProperty("DESCRIPTION", value); }
		}

		public DateTime Created
		{
			get { return Properties.GetDateTimeValueProperty("CREATED"); }
			set { Properties.SetDateTimeValueProperty("CREATED", value); }
		}

		public DateTime LastModified
		{
			get { return Properties.GetDateTimeValueProperty("LAST-MODIFIED"); }
			set { Properties.SetDateTimeValueProperty("LAST-MODIFIED", value); }
		}

		public String Location
		{
			get { return Properties.GetTextValueProperty("LOCATION"); }
			set { Properties.SetTextValueProperty("LOCATION", value); }
		}

		public String[] Categories
		{
			// An empty array stands in for a missing CATEGORIES property, so callers can enumerate
			// the result without a null check.
			get { return Properties.GetAllTextValuesProperty("CATEGORIES") ?? new String[0]; }
			set { Properties.SetAllTextValuesProperty("CATEGORIES", value); }
		}

		/// <summary>
		/// Outlook specific appointment color label.
		/// </summary>
		public String Label
		{
			get { return Properties.GetTextValueProperty("X-OUTLOOK-APPOINTMENT-COLOR"); }
			set { Properties.SetTextValueProperty("X-OUTLOOK-APPOINTMENT-COLOR", value); }
		}

		public ScheduleClass Class
		{
			get { return ScheduleClassFromString(Properties.GetTextValueProperty("CLASS")); }
			set { Properties.SetTextValueProperty("CLASS", ScheduleClassToString(value)); }
		}

		public Uri Organizer
		{
			get
			{
				IProperty p = Properties.Find("ORGANIZER");
				// Reads only the first value of the first ORGANIZER property, and assumes it is a
				// CalAddressValue.
				return (p != null && p.Values.Count > 0) ? ((CalAddressValue)p.Values[0]).CalAddressData : null;
			}
			set
			{
				// Null removes the whole ORGANIZER property, together with its CN and SENT-BY
				// parameters; a non-null address replaces the values in place and keeps those
				// parameters.
				if (value != null) {
					IProperty p = Properties.Find("ORGANIZER");
					if (p != null) {
						p.Values.Clear();
						p.Values.Add(new CalAddressValue(value));
					} else
						Properties.Add(new Property("ORGANIZER", new IValue[] { new CalAddressValue(value) }));
				} else
					Properties.Remove("ORGANIZER");
			}
		}

		public String OrganizerDisplayName
		{
			get
			{
				IProperty p = Properties.Find("ORGANIZER");
				return (p != null) ? p.Parameters.GetParameterValueParameter("CN") : null;
			}
			set
			{
				IProperty p = Properties.Find("ORGANIZER");
				if (p == null) {
					// Clearing the name when there is no organizer is a no-op, so no ORGANIZER
					// property with an empty address is created just to hold nothing.
					if (String.IsNullOrEmpty(value))
						return;
					// Otherwise an ORGANIZER with an empty calendar address is created so the CN
					// parameter can be stored before an address is set.
					p = new Property("ORGANIZER", new IValue[] { new CalAddressValue("") });
					Properties.Add(p);
				}
				p.Parameters.SetParameterValueParameter("CN", value, true);
			}
		}

		public Uri OrganizerSentBy
		{
			get
			{
				IProperty p = Properties.Find("ORGANIZER");
				if (p == null)
					return null;
				String sentBy = p.Parameters.GetParameterValueParameter("SENT-BY");
				if (sentBy == null)
					return null;
				Uri uri;
				// Only an absolute URI is accepted; a relative or malformed SENT-BY leaves uri
				// null, so the getter returns null rather than throwing.
				Uri.TryCreate(sentBy, UriKind.Absolute, out uri);
				return uri;
			}
			set
			{
				IProperty p = Properties.Find("ORGANIZER");
				if (p == null) {
					// Mirrors OrganizerDisplayName: a null value with no organizer does nothing,
					// and any other value creates an ORGANIZER with an empty address to carry
					// SENT-BY.
					if (value == null)
						return;
					p = new Property("ORGANIZER", new IValue[] { new CalAddressValue("") });
					Properties.Add(p);
				}
				// OriginalString writes back the text the Uri was built from rather than a
				// normalised form.
				p.Parameters.SetParameterValueParameter("SENT-BY", (value != null) ? value.OriginalString : null, true);
			}
		}

		public ScheduleStatus Status
		{
			get { return StatusToScheduleStatus(Properties.GetTextValueProperty("STATUS")); }
			// NoStatus converts to null on the way out, the same value the getter's default case
			// reads back as NoStatus.
			set { Properties.SetTextValueProperty("STATUS", ScheduleStatusToStatus(value)); }
		}

		/// <summary>
		/// UTC snooze time.
		/// </summary>
		public DateTime SnoozeTime
		{
			get { return Properties.GetDateTimeValueProperty("X-MOZ-SNOOZE"); }
			set { Properties.SetDateTimeValueProperty("X-MOZ-SNOOZE", value); }
		}

		public IEnumerable<IAttendee> Attendees
		{
			get
			{
				// This is an iterator, so properties with no values are skipped silently, and the
				// FormatExceptions below surface only while the caller enumerates, not when the
				// property is read.
				foreach (IProperty p in Properties.FindAll("ATTENDEE").Where(p => p.Values.Count > 0)) {
					// An ATTENDEE carrying more than one address is rejected rather than being
					// split into several attendees.
					if (p.Values.Count != 1)
						throw new FormatException(RenriVel.Resources.iCalendar_base.TheAttendeePropertyHas);
					Uri attendeeAddress = ((CalAddressValue)p.Values[0]).CalAddressData;
					if (attendeeAddress == null)
						throw new FormatException(RenriVel.Resources.iCalendar_base.TheAttendeePropertyNot);
					
					String commonName = p.Parameters.GetParameterValueParameter("CN");
					AttendeeType type = AttendeeTypeFromString(p.Parameters.GetParameterValueParameter("CUTYPE"));
					AttendeeRole role = AttendeeRoleFromString(p.Parameters.GetParameterValueParameter("ROLE"));
					AttendeePartStatus partStatus = AttendeePartStatusFromString(p.Parameters.GetParameterValueParameter("PARTSTAT"));
					// A missing SCHEDULE-STATUS becomes an empty string, while a missing
					// SCHEDULE-AGENT becomes Server through AttendeeAgentFromString.
					String scheduleStatus = p.Parameters.GetParameterValueParameter("SCHEDULE-STATUS") ?? String.Empty;
					ScheduleAgent scheduleAgent = AttendeeAgentFromString(p.Parameters.GetParameterValueParameter("SCHEDULE-AGENT"));
					// Only the exact text "TRUE" counts; "true" or a missing RSVP both give false.
					bool rsvp = p.Parameters.GetParameterValueParameter("RSVP") == "TRUE";

					List<Uri> delegatedTo = new List<Uri>();
					IParameter parameter;
					if ((parameter = p.Parameters.Find("DELEGATED-TO")) != null) {
						// Each DELEGATED-TO value is cast to CalAddressValue, and values whose
						// address failed to parse (null) are dropped rather than failing the whole
						// attendee.
						foreach (CalAddressValue cav in parameter.Values) {
							if (cav.CalAddressData != null)
								delegatedTo.Add(cav.CalAddressData);
						}
					}
					
					List<Uri> delegatedFrom = new List<Uri>();
					if ((parameter = p.Parameters.Find("DELEGATED-FROM")) != null) {
						foreach (CalAddressValue cav in parameter.Values) {
							if (cav.CalAddressData != null)
								delegatedFrom.Add(cav.CalAddressData);
						}
					}
					
					String sentBy = p.Parameters.GetParameterValueParameter("SENT-BY");
					Uri sentByUri;
					// Uri.TryCreate returns false for a null or non-absolute SENT-BY, leaving
					// sentByUri null.
					Uri.TryCreate(sentBy, UriKind.Absolute, out sentByUri);

					yield return new AttendeeComposer(null, commonName ?? "", attendeeAddress, type, role, partStatus, rsvp, delegatedTo.ToArray(), delegatedFrom.ToArray(), sentByUri, Int32.MinValue, DateTime.MinValue, scheduleStatus, scheduleAgent);
				}
			}
			set
			{
				// Indexes existing ATTENDEE properties by the address's original text, keeping the
				// first when addresses repeat, so a re-written attendee reuses its old property
				// and keeps any parameters this setter does not touch.
				Dictionary<String, IProperty> attendees = new Dictionary<string,IProperty>();
				foreach (IProperty p in Properties.FindAll("ATTENDEE")) {
					// Only properties with exactly one parsable address can be reused; the others
					// are discarded by the removal below like any attendee missing from the new
					// list.
					if (p.Values.Count == 1) {
						Uri uri = ((CalAddressValue)p.Values[0]).CalAddressData;
						if (uri != null && !attendees.ContainsKey(uri.OriginalString))
							attendees.Add(uri.OriginalString, p);
					}
				}

				// Removing first and then re-adding in the order of value makes the new list the
				// complete set: attendees not in it are dropped, and their order follows value.
				Properties.Remove("ATTENDEE");
				foreach (IAttendee attendee in value) {
					IProperty p;
					if (!attendees.TryGetValue(attendee.AttendeeAddress.OriginalString, out p))
						p = new Property("ATTENDEE", new IValue[] { new CalAddressValue(attendee.AttendeeAddress) });

					if (!String.IsNullOrEmpty(attendee.DisplayName))
						p.Parameters.SetParameterValueParameter("CN", attendee.DisplayName, true);
					else
						p.Parameters.SetParameterValueParameter("CN", null, false);
					p.Parameters.SetParameterValueParameter("CUTYPE", AttendeeTypeToString(attendee.Type), false);
					p.Parameters.SetParameterValueParameter("ROLE", AttendeeRoleToString(attendee.Role), false);
					p.Parameters.SetParameterValueParameter("PARTSTAT", AttendeePartStatusToString(attendee.PartStatus), false);
					p.Parameters.SetParameterValueParameter("RSVP", attendee.Rsvp ? "TRUE" : "FALSE", false);
					// An empty schedule status leaves any SCHEDULE-STATUS already on a reused
					// property untouched; the last argument is true only when the status text
					// contains a comma.
					if (!String.IsNullOrEmpty(attendee.ScheduleStatus)) {
						if (attendee.ScheduleStatus.Contains(","))
							p.Parameters.SetParameterValueParameter("SCHEDULE-STATUS", attendee.ScheduleStatus, true);
						else
							p.Parameters.SetParameterValueParameter("SCHEDULE-STATUS", attendee.ScheduleStatus, false);
					}
					// Server is also what the getter assumes when SCHEDULE-AGENT is absent, so
					// Server is written by leaving the parameter out.
					if (attendee.ScheduleAgent != ScheduleAgent.Server)
						p.Parameters.SetParameterValueParameter("SCHEDULE-AGENT", AttendeeAgentToString(attendee.ScheduleAgent), false);
					// With no delegates, the parameter is removed; otherwise the values of an
					// existing DELEGATED-TO parameter are rewritten in place.
					if (attendee.DelegatedTo.Length == 0)
						p.Parameters.Remove("DELEGATED-TO");
					else {
						IParameter parameter;
						if ((parameter = p.Parameters.Find("DELEGATED-TO")) != null) {
							parameter.Values.Clear();
							foreach (Uri delegatedTo in attendee.DelegatedTo)
								parameter.Values.Add(new CalAddressValue(delegatedTo, true));
						}
					}
					
					// Same handling as DELEGATED-TO, applied to the DELEGATED-FROM parameter.
					if (attendee.DelegatedFrom.Length == 0)
						p.Parameters.Remove("DELEGATED-FROM");
					else {
						IParameter parameter;
						if ((parameter = p.Parameters.Find("DELEGATED-FROM")) != null) {
							parameter.Values.Clear();
							foreach (Uri delegatedFrom in attendee.DelegatedFrom)
								parameter.Values.Add(new CalAddressValue(delegatedFrom, true));
						}
					}

					p.Parameters.SetParameterValueParameter("SENT-BY", (attendee.SentBy != null) ? attendee.SentBy.OriginalString : null, true);

					Properties.Add(p);
				}
			}
		}

		public IEnumerable<RenriVel.Attachments.IAttachment> Attachments
		{
			get
			{
				// Counts the attachments that needed a generated name, so each fallback filename
				// differs, e.g. two binary attachments without names are formatted with 0 and 1.
				int unknown = 0;
				foreach (IProperty p in Properties.FindAll("ATTACH").Where(p => p.Values.Count > 0)) {
					// FILENAME takes priority, with X-ORACLE-FILENAME as the fallback; the setter
					// writes both with the same text.
					String filename = p.Parameters.GetParameterValueParameter("FILENAME") ?? p.Parameters.GetParameterValueParameter("X-ORACLE-FILENAME");
					BinaryValue bValue;
					// Inline binary data becomes a Local attachment built on the value's data
					// stream, while a URI value becomes a Reference attachment.
					if ((bValue = p.Values[0] as BinaryValue) != null) {
						if (filename == null)
							filename = String.Format(RenriVel.Resources.iCalendar_base.Attachment, unknown);
						yield return new AttachmentComposer(AttachmentType.Local, filename, "", bValue.BinaryDataStream, null, null);
						// The counter advances after every binary attachment, named or not; in the
						// URI branch it advances only when a generated name is used.
						unknown++;
					} else {
						URIValue uriValue;
						if ((uriValue = p.Values[0] as URIValue) != null) {
							Uri uri;
							// A URI that System.Uri cannot parse, including a relative one, is
							// skipped, so that ATTACH is never returned.
							try { uri = new Uri(uriValue.URIData); } catch (UriFormatException) { continue; }
							if (filename == null) {
								// Without a filename the last path segment is used; for example a
								// path ending in /files/report.pdf has the segments "/", "files/"
								// and "report.pdf", giving report.pdf.
								if (uri.Segments.Length > 0)
									filename = uri.Segments[uri.Segments.Length - 1];
								else
									filename = String.Format(RenriVel.Resources.iCalendar_base.Attachment, unknown++);
							}
							yield return new AttachmentComposer(AttachmentType.Reference, filename, "", uriValue.URIData, null, null);
						}
					}
				}
			}
			set
			{
				List<IProperty> attachmentsToBeRemoved = new List<IProperty>();
				// Selects only the ATTACH properties the getter could return: binary attachments,
				// and URI attachments whose text parses as a Uri.
				foreach (IProperty p in Properties.FindAll("ATTACH").Where(p => p.Values.Count > 0)) {
					URIValue uriValue;
					// A URI that fails to parse stays in the component; the getter never showed
					// it, so the caller had no way to keep it in value.
					if ((uriValue = p.Values[0] as URIValue) != null) {
						try {
							new Uri(uriValue.URIData);
							attachmentsToBeRemoved.Add(p);
						} catch (UriFormatException) { }
					} else
						attachmentsToBeRemoved.Add(p);
				}
				// Removal is deferred to a separate list so the collection is not changed while
				// FindAll's result is being enumerated.
				attachmentsToBeRemoved.ForEach(prop => Properties.Remove(prop));

				foreach (RenriVel.Attachments.IAttachment attachment in value) {
					IProperty prop;
					if (attachment.AttachmentType == AttachmentType.Local) {
						Stream content = attachment.ContentStream;
						byte[] rawValue;
						// Stream.Null is compared by reference and yields an empty attachment
						// without reading anything.
						if (content == System.IO.Stream.Null)
							rawValue = new byte[0];
						else {
							RenriVel.Streams.ScatteredMemoryStream scMs = content as RenriVel.Streams.ScatteredMemoryStream;
							if (scMs == null) {
								// Convert to ScatteredMemoryStream
								scMs = new RenriVel.Streams.ScatteredMemoryStream((content.CanSeek) ? (Int32)content.Length : 0);
								RenriVel.Utils.Utils.CopyStream(content, scMs);
							}
							// Either way the bytes come from ToArray, so the attachment's contents
							// are copied into the new BinaryValue.
							rawValue = scMs.ToArray();
						}
						prop = new Property("ATTACH", new IValue[] { new BinaryValue(rawValue) });
						// VALUE=BINARY and ENCODING=BASE64 mark the property as inline data, as
						// opposed to the Reference branch, which stores only the URI.
						prop.Parameters.Add(new Parameter("VALUE", new ParameterValue("BINARY")));
						prop.Parameters.Add(new Parameter("ENCODING", new ParameterValue("BASE64")));
					} else
						prop = new Property("ATTACH", new IValue[] { new URIValue(attachment.ReferenceUri) });

					// Double quotes are stripped from the name, so a"b.txt is written as ab.txt;
					// the same text goes into both filename parameters.
					prop.Parameters.Add(new Parameter("FILENAME", new ParameterValue(attachment.Filename.Replace("\"", ""))));
					prop.Parameters.Add(new Parameter("X-ORACLE-FILENAME", new ParameterValue(attachment.Filename.Replace("\"", ""))));
					Properties.Add(prop);
				}
			}
		}

		/// <summary>
		/// Parses schedule class from given string.
		/// </summary>
		/// <param name="scheduleClassString">Schedule class as string.</param>
		/// <returns>Schedule class.</returns>
		protected ScheduleClass ScheduleClassFromString(String scheduleClassString)
		{
			// Matching is case-sensitive, so "private" is not recognised here and becomes a custom
			// class.
			switch (scheduleClassString) {
				case "PUBLIC":
					return new ScheduleClass(StandardScheduleClass.Public);
				case "PRIVATE":
					return new ScheduleClass(StandardScheduleClass.Private);
				case "CONFIDENTIAL":
					return new ScheduleClass(StandardScheduleClass.Confidential);
				default:
					break;
			}
			// Unrecognised text is kept as a custom class, and a missing CLASS defaults to Public.
			return (scheduleClassString != null) ? new ScheduleClass(scheduleClassString) : new ScheduleClass(StandardScheduleClass.Public);
		}

		/// <summary>
		/// Generates schedule class string from given schedule class.
		/// </summary>
		/// <param name="scheduleClass">Schedule class.</param>
		/// <returns>Schedule class as string.</returns>
		protected String ScheduleClassToString(ScheduleClass scheduleClass)
		{
			switch (scheduleClass.Class) {
				case StandardScheduleClass.None:
					// A custom class with no text becomes an empty string rather than null.
					return scheduleClass.CustomClass ?? "";
				case StandardScheduleClass.Confidential:
					return "CONFIDENTIAL";
				case StandardScheduleClass.Private:
					return "PRIVATE";
				case StandardScheduleClass.Public:
					return "PUBLIC";
				default:
					break;
			}
			// Reached only for a StandardScheduleClass value not listed above.
			return "";
		}

		/// <summary>
		/// Parses attendee type from given string.
		/// </summary>
		/// <param name="attendeeTypeString">Attendee type as string.</param>
		/// <returns>Attendee type.</returns>
		protected AttendeeType AttendeeTypeFromString(String attendeeTypeString)
		{
			switch (attendeeTypeString) {
				case "INDIVIDUAL":
					return new AttendeeType(StandardAttendeeType.Individual);
				case "GROUP":
					return new AttendeeType(StandardAttendeeType.Group);
				case "RESOURCE":
					return new AttendeeType(StandardAttendeeType.Resource);
				case "ROOM":
					return new AttendeeType(StandardAttendeeType.Room);
				case "UNKNOWN":
					return new AttendeeType(StandardAttendeeType.Unknown);
				default:
					break;
			}
			// Null, meaning no CUTYPE, defaults to Individual; any other unlisted text becomes a
			// custom type.
			return (attendeeTypeString != null) ? new AttendeeType(attendeeTypeString) : new AttendeeType(StandardAttendeeType.Individual);
		}

		/// <summary>
		/// Returns attendee type as string.
		/// </summary>
		/// <param name="attendeeType">Attendee type.</param>
		/// <returns>Attendee type as string.</returns>
		protected String AttendeeTypeToString(AttendeeType attendeeType)
		{
			switch (attendeeType.Type) {
				case StandardAttendeeType.None:
					// Unlike ScheduleClassToString, a null custom type is passed through as null.
					return attendeeType.CustomType;
				case StandardAttendeeType.Individual:
					return "INDIVIDUAL";
				case StandardAttendeeType.Group:
					return "GROUP";
				case StandardAttendeeType.Resource:
					return "RESOURCE";
				case StandardAttendeeType.Room:
					return "ROOM";
				case StandardAttendeeType.Unknown:
					return "UNKNOWN";
				default:
					break;
			}
			// Enum values outside the listed cases throw instead of writing a fallback.
			throw new ArgumentOutOfRangeException("attendeeType");
		}

		/// <summary>
		/// Parses attendee role from given string.
		/// </summary>
		/// <param name="attendeeRoleString">Attendee role as string.</param>
		/// <returns>Attendee role.</returns>
		protected AttendeeRole AttendeeRoleFromString(String attendeeRoleString)
		{
			switch (attendeeRoleString) {
				case "CHAIR":
					return new AttendeeRole(StandardAttendeeRole.Chair);
				case "REQ-PARTICIPANT":
					return new AttendeeRole(StandardAttendeeRole.RequiredParticipant);
				case "OPT-PARTICIPANT":
					return new AttendeeRole(StandardAttendeeRole.OptionalParticipant);
				case "NON-PARTICIPANT":
					return new AttendeeRole(StandardAttendeeRole.NonParticipant);
				default:
					break;
			}
			// Null, meaning no ROLE, defaults to RequiredParticipant; any other unlisted text
			// becomes a custom role.
			return (attendeeRoleString != null) ? new AttendeeRole(attendeeRoleString) : new AttendeeRole(StandardAttendeeRole.RequiredParticipant);
		}

		/// <summary>
		/// Returns attendee role as string.
		/// </summary>
		/// <param name="attendeeRole">Attendee role.</param>
		/// <returns>Attendee role as string.</returns>
		protected String AttendeeRoleToString(AttendeeRole attendeeRole)
		{
			switch (attendeeRole.Role) {
				case StandardAttendeeRole.None:
					return attendeeRole.CustomRole;
				case StandardAttendeeRole.Chair:
					return "CHAIR";
				case StandardAttendeeRole.RequiredParticipant:
					return "REQ-PARTICIPANT";
				case StandardAttendeeRole.OptionalParticipant:
					return "OPT-PARTICIPANT";
				case StandardAttendeeRole.NonParticipant:
					return "NON-PARTICIPANT";
				default:
					break;
			}
			// As with AttendeeTypeToString, an unlisted enum value throws.
			throw new ArgumentOutOfRangeException("attendeeRole");
		}

		/// <summary>
		/// Parses attendee part status from given string.
		/// </summary>
		/// <param name="attendeePartStatusString">Attendee part status as string.</param>
		/// <returns>Attendee part status.</returns>
		protected AttendeePartStatus AttendeePartStatusFromString(String attendeePartStatusString)
		{
			switch (attendeePartStatusString) {
				case "NEEDS-ACTION":
					return new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction);
				case "ACCEPTED":
					return new AttendeePartStatus(StandardAttendeePartStatus.Accepted);
				case "DECLINED":
					return new AttendeePartStatus(StandardAttendeePartStatus.Declined);
				case "TENTATIVE":
					return new AttendeePartStatus(StandardAttendeePartStatus.Tentative);
				case "DELEGATED":
					return new AttendeePartStatus(StandardAttendeePartStatus.Delegated);
				case "IN-PROCESS":
					return new AttendeePartStatus(StandardAttendeePartStatus.InProcess);
				case "COMPLETED":
					return new AttendeePartStatus(StandardAttendeePartStatus.Completed);
				default:
					break;
			}
			// Null, meaning no PARTSTAT, defaults to NeedsAction; any other unlisted text becomes
			// a custom part status.
			return (attendeePartStatusString != null) ? new AttendeePartStatus(attendeePartStatusString) : new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction);
		}

		/// <summary>
		/// Returns attendee part status as string.
		/// </summary>
		/// <param name="attendeePartStatus">Attendee part status.</param>
		/// <returns>Attendee part status as string.</returns>
		protected String AttendeePartStatusToString(AttendeePartStatus attendeePartStatus)
		{
			switch (attendeePartStatus.PartStatus) {
				case StandardAttendeePartStatus.None:
					return attendeePartStatus.CustomPartStatus;
				case StandardAttendeePartStatus.NeedsAction:
					return "NEEDS-ACTION";
				case StandardAttendeePartStatus.Accepted:
					return "ACCEPTED";
				case StandardAttendeePartStatus.Declined:
					return "DECLINED";
				case StandardAttendeePartStatus.Tentative:
					return "TENTATIVE";
				case StandardAttendeePartStatus.Delegated:
					return "DELEGATED";
				case StandardAttendeePartStatus.InProcess:
					return "IN-PROCESS";
				case StandardAttendeePartStatus.Completed:
					return "COMPLETED";
				default:
					break;
			}
			throw new ArgumentOutOfRangeException("attendeePartStatus");
		}

		/// <summary>
		/// Parses agent from given string.
		/// </summary>
		/// <param name="agent">Agent as string.</param>
		/// <returns>Schedule agent.</returns>
		protected ScheduleAgent AttendeeAgentFromString(String agent)
		{
			switch (agent) {
				case "SERVER": return ScheduleAgent.Server;
				case "CLIENT": return ScheduleAgent.Client;
				case "NONE": return ScheduleAgent.None;
			}
			// Null, unknown text and lowercase spellings all map to Server.
			return ScheduleAgent.Server;
		}

		/// <summary>
		/// Returns agent as string.
		/// </summary>
		/// <param name="agent">Schedule agent.</param>
		/// <returns>Agent as string.</returns>
		protected String AttendeeAgentToString(ScheduleAgent agent)
		{
			switch (agent) {
				case ScheduleAgent.Server:
					return "SERVER";
				case ScheduleAgent.Client:
					return "CLIENT";
				case ScheduleAgent.None:
					return "NONE";
				default:
					// An unlisted ScheduleAgent value is also written as SERVER, matching the
					// reading default.
					return "SERVER";
			}
		}

		/// <summary>
		/// Parses schedule status from status string.
		/// </summary>
		/// <param name="status">Status as string.</param>
		/// <returns>Schedule status.</returns>
		public static ScheduleStatus StatusToScheduleStatus(String status)
		{
			// Maps the component's STATUS text; NEEDS-ACTION is read as WaitingOnOthers, and null
			// or unrecognised text gives NoStatus.
			switch (status) {
				case "NEEDS-ACTION":
					return ScheduleStatus.WaitingOnOthers;
				case "COMPLETED":
					return ScheduleStatus.Completed;
				case "IN-PROCESS":
					return ScheduleStatus.InProcess;
				case "CANCELLED":
					return ScheduleStatus.Cancelled;
				case "TENTATIVE":
					return ScheduleStatus.Tentative;
				case "CONFIRMED":
					return ScheduleStatus.Confirmed;
				default:
					break;
			}
			return ScheduleStatus.NoStatus;
		}

		/// <summary>
		/// Returns schedule status as string.
		/// </summary>
		/// <param name="scheduleStatus">Schedule status.</param>
		/// <returns>Schedule status as string.</returns>
		public static String ScheduleStatusToStatus(ScheduleStatus scheduleStatus)
		{
			switch (scheduleStatus) {
				case ScheduleStatus.WaitingOnOthers:
					return "NEEDS-ACTION";
				case ScheduleStatus.Completed:
					return "COMPLETED";
				case ScheduleStatus.InProcess:
					return "IN-PROCESS";
				case ScheduleStatus.Cancelled:
					return "CANCELLED";
				case ScheduleStatus.Tentative:
					return "TENTATIVE";
				case ScheduleStatus.Confirmed:
					return "CONFIRMED";
				case ScheduleStatus.NoStatus:
				default:
					break;
			}
			// Null means the component should carry no STATUS text; every other enum value has its
			// own string above.
			return null;
		}

		/// <summary>
		/// Gets timezone associated with given property.
		/// </summary>
		/// <param name="calendarObject">Calendar object.</param>
		/// <param name="component">Component.</param>
		/// <param name="propertyName">Property name.</param>
		/// <returns>Timezone associated with given property.</returns>
		/// <exception cref="FormatException">If timezone isn't in calendar.</exception>
		public static TimeZoneInfo GetPropertyTimeZone(Calendar calendarObject, ScheduleComponent component, String propertyName)
		{
			// The property is looked up once for its TZID parameter, while the UTC test reads the
			// converted date-time value directly.
			IProperty property = component.Properties.Find(propertyName);
			// A UTC time gets the UTC timezone
			if (component.Properties.GetDateTimeValueProperty(propertyName).Kind == DateTimeKind.Utc)
				return TimeZoneInfo.Utc;

			TimeZoneInfo timeZone;
			if (property != null) {
				String tzId = property.Parameters.GetParameterValueParameter("TZID");
				// A date-time without TZID is floating time, as is a component that lacks the
				// property altogether.
				if (tzId != null) {
					// Lookup order is a time zone defined in the calendar, then an Olson or
					// system time zone id. Only when both fail does it throw.
					TimeZone icalendarTimeZone = calendarObject.GetTimeZone(tzId);
					if (icalendarTimeZone != null)
					{
						// The converter reads the VObject form of the VTIMEZONE, so the zone is composed and read back.
						StringWriter zoneWriter = new StringWriter();
						zoneWriter.WriteLine("BEGIN:VCALENDAR");
						icalendarTimeZone.Compose(zoneWriter);
						zoneWriter.WriteLine("END:VCALENDAR");
						// First throws InvalidOperationException if parsing the composed text
						// produces no time zone component.
						timeZone = RenriVel.Schedule.TimeZone.TimeZoneConvert.FromiCalendar(new RenriVel.VObject.Calendar(new StringReader(zoneWriter.ToString())).Components.FindAll<RenriVel.VObject.CalendarComponents.TimeZone>().First());
					}
					else if (RenriVel.Schedule.TimeZone.TimeZoneConvert.TryGetTimeZoneInfo(tzId, out timeZone))
						{ } // Do nothing, timezone is set
					else
						throw new FormatException(String.Format(RenriVel.Resources.Protocols.CalDav.Synchronizer.TheCalendarDoesntContainATimezone, tzId));
				} else
					timeZone = RenriVel.Schedule.TimeZone.TimeZoneConvert.Floating;
			} else
				// Assuming floating local time
				timeZone = RenriVel.Schedule.TimeZone.TimeZoneConvert.Floating;
			return timeZone;
		}

		/// <summary>
		/// Returns given time as local.
		/// </summary>
		/// <param name="calendarObject">Calendar object.</param>
		/// <param name="component">Component.</param>
		/// <param name="propertyName">Property name.</param>
		/// <returns>Local time.</returns>
		/// <exception cref="FormatException">If timezone isn't in calendar.</exception>
		public static DateTime GetPropertyTimeAsLocal(Calendar calendarObject, ScheduleComponent component, String propertyName)
		{
			TimeZoneInfo timeZone = ScheduleComponent.GetPropertyTimeZone(calendarObject, component, propertyName);

			// The zone rule (UTC, calendar VTIMEZONE, known id or floating) comes from
			// GetPropertyTimeZone, so any FormatException it raises passes through here.
			return RenriVel.Schedule.TimeZone.TimeZoneConvert.ConvertTimeToLocalTimeZone(timeZone, component.Properties.GetDateTimeValueProperty(propertyName));
		}

		/// <summary>
		/// Returns given time as UTC.
		/// </summary>
		/// <param name="calendarObject">Calendar object.</param>
		/// <param name="component">Component.</param>
		/// <param name="propertyName">Property name.</param>
		/// <returns>Local time in UTC.</returns>
		/// <exception cref="FormatException">If timezone isn't in calendar.</exception>
		public static DateTime GetPropertyTimeAsUtc(Calendar calendarObject, ScheduleComponent component, String propertyName)
		{
			TimeZoneInfo timeZone = ScheduleComponent.GetPropertyTimeZone(calendarObject, component, propertyName);

			// Same zone resolution as GetPropertyTimeAsLocal, but converted to UTC instead of
			// local time.
			return RenriVel.Schedule.TimeZone.TimeZoneConvert.ConvertTimeToUtc(component.Properties.GetDateTimeValueProperty(propertyName), timeZone);
		}

		/// <summary>
		/// Gets UTC recurrence id for the component.
		/// </summary>
		/// <param name="calendarObject">Calendar object to which the component belongs.</param>
		/// <param name="component">The component.</param>
		/// <returns>The UTC recurrence id.</returns>
		/// <exception cref="FormatException">If timezone isn't in calendar.</exception>
		public static DateTime GetUtcRecurrenceId(Calendar calendarObject, ScheduleComponent component)
		{
			// Takes RECURRENCE-ID through the same zone resolution, so an id with a TZID absent
			// from both the calendar and the known zones throws FormatException.
			return ScheduleComponent.GetPropertyTimeAsUtc(calendarObject, component, "RECURRENCE-ID");
		}
	}
}
