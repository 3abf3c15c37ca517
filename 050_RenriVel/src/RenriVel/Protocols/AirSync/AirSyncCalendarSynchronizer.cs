/*
 * Converts calendar events between the local schedule model and AirSync "Calendar" application
 * data in both directions, and sends meeting responses after an upload. On upload,
 * ConvertApplicationData builds a Calendar element from an EventItem and picks its fields by
 * protocol major version (below 14, 14–15, and 16 and above). GetUploadServerId and
 * WriteAdditionalUploadCommands address items that already exist on the server, along with their
 * occurrences. On download, the other ConvertApplicationData overload yields the master EventItem
 * and then one item per modified exception; each exception's server id joins the master id and the
 * exception time with a '\0', which GetUploadServerId later splits off. Small private mappers
 * translate the byte codes for status, sensitivity, busy state and recurrence into the model's
 * enums and back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Protocols;
using RenriVel.Accounts;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.AirSync.ApplicationData;
using RenriVel.Protocols.AirSync.Protocol;
using RenriVel.Attachments;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.Data;
using Calendar = RenriVel.Protocols.AirSync.ApplicationData.Calendar;

namespace RenriVel.Protocols.AirSync
{
	/// <summary>
	/// Synchronizes calendar between local and remote stores.
	/// </summary>
	class AirSyncCalendarSynchronizer : AirSyncItemSynchronizer<EventItem, IScheduleRepositoryItem>
	{
		/// <summary>
		/// Creates a new instance of <see cref="AirSyncCalendarSynchronizer"/>.
		/// </summary>
		/// <param name="account">The <see cref="AirSyncAccount" /> to synchronize.</param>
		public AirSyncCalendarSynchronizer(AirSyncAccount account)
			: base(account)
		{
		}

		///<inheritdoc/>
		protected override string ApplicationDataClass => "Calendar";

		///<inheritdoc/>
		protected override IXmlCommandRequest CreateASRequest(string command)
		{
			// Delegates unchanged to the base factory; SendMeetingResponse builds its
			// MeetingResponse command through this method.
			return base.CreateASRequest(command);
		}

		///<inheritdoc/>
		protected override IXmlSerializable CreateApplicationData()
		{
			return new SerializedApplicationData(typeof(Calendar));
		}


		///<inheritdoc/>
		protected override bool ChildrenAreSeparateItems =>
			Version.TryParse(((AirSyncAccount) account).ProtocolVersion, out Version version) && version.Major >= 16;

		///<inheritdoc/>
		protected override (string, string) GetUploadServerId(EventItem item)
		{
			// Occurrences have no server id of their own, so they borrow the parent's id and send
			// their recurrence id as the instance id, in UTC in the compact pattern ending in 'Z'.
			if(item.Type == RecurringItemType.Occurrence) {
				return (GetUploadServerId(item.ParentItem as EventItem).Item1,
					item.RecurrenceIdUtc.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture));
			} else if(item.DataObject.UniqueId != null) {
				// Exception items created on download store their id as master id, '\0', exception
				// time, so cutting at the first '\0' gives back the master's server id; an id
				// without '\0' is returned whole.
				string s = (string) item.DataObject.UniqueId;
				int index = s.IndexOf('\0');
				if(index < 0) {
					return (s, null);
				} else {
					return (s.Substring(0, index), null);
				}
			}

			// Items with no stored id are not on the server yet, so (null, null) tells callers
			// there is nothing to address.
			return (null, null);
		}

		///<inheritdoc/>
		protected override void WriteAdditionalUploadCommands(EventItem item, XmlWriter xmlWriter, Version version)
		{
			// From version 16 on, deleted occurrences of an item that already exists are not put
			// in its Exceptions element (see ConvertApplicationData), so each one gets its own
			// Delete command here.
			if(version.Major < 16)
				return;
			if(item.Type != RecurringItemType.Recurring)
				return;
			// A recurring item with no stored id is still new, and its deletions go out inside its
			// Exceptions element instead.
			if(item.DataObject.UniqueId == null)
				return;

			string serverId = GetUploadServerId(item).Item1;

			foreach(DateTime exception in item.Recurrence.ExceptionRecurrenceIds) {
				// Exception ids are held in the event's start zone; the instance id must be UTC,
				// in the same pattern GetUploadServerId uses for occurrences.
				DateTime exceptionUtc = TimeZoneConvert.ConvertTimeToUtc(exception, item.StartTimeZone);

				xmlWriter.WriteStartElement("Delete");
				xmlWriter.WriteElementString("ServerId", serverId);
				xmlWriter.WriteElementString("InstanceId", "AirSyncBase:", exceptionUtc.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture));
				xmlWriter.WriteEndElement();
			}
		}

		/// <summary>
		/// Treats null and "" alike, so a blank subject, organizer name or description is handled
		/// the same way as a missing one.
		/// </summary>
		private static string NullIfEmpty(string a)
		{
			if(a == null || a.Length == 0)
				return null;
			return a;
		}

		private byte ConvertAttendeeStatus(AttendeePartStatus status)
		{
			// Gives the AttendeeStatus bytes sent for versions 14 and 15; NeedsAction and any
			// other status both give 5. AttendeeStatusToAttendeePartStatus maps the same codes
			// back.
			switch(status.PartStatus) {
			case StandardAttendeePartStatus.Tentative:
				return 2;
			case StandardAttendeePartStatus.Accepted:
				return 3;
			case StandardAttendeePartStatus.Declined:
				return 4;
			case StandardAttendeePartStatus.NeedsAction:
				return 5;
			default:
				return 5;
			}
		}

		private byte ConvertAttendeeType(AttendeeType type, AttendeeRole role)
		{
			// The resource type wins over the role, so an optional resource still gives 3; any
			// role other than optional gives 1.
			if(type.Type == StandardAttendeeType.Resource) {
				return 3;
			} else if(role.Role == StandardAttendeeRole.OptionalParticipant) {
				return 2;
			} else if(role.Role == StandardAttendeeRole.RequiredParticipant) {
				return 1;
			}

			return 1;
		}

		/// <summary>
		/// This method checks if the UID matches the known Outlook signature, and if so, returns the UID part.
		/// </summary>
		protected string OutlookUidToUid(string uid)
		{
			const string signature = "040000008200E00074C5B7101A82E0080000000000000000000000000000000000000000";

			// The value must be longer than 104 hex characters, i.e. more than 52 bytes, so at
			// least one UID byte follows the 52-byte header read below.
			if(uid.StartsWith(signature) && uid.Length > 104) {
				byte[] bytes = HexConvert.FromHex(uid);
				// The header is accepted only if the uint at byte 36 equals the byte count after
				// offset 40, bytes 40–47 read "vCal-Uid" and the uint at byte 48 is 1; the UID is
				// then the UTF-8 text from byte 52 on. Any mismatch returns the input unchanged.
				uint dataLength = BitConverter.ToUInt32(bytes, 36);
				string text = Encoding.ASCII.GetString(bytes, 40, 8);
				uint data20 = BitConverter.ToUInt32(bytes, 48);
				if(dataLength == bytes.Length - 40 && text == "vCal-Uid" && data20 == 0x00000001)
					return Encoding.UTF8.GetString(bytes, 52, bytes.Length - 52);
			}

			return uid;
		}

		private T OverriddenValueOrDefault<T>(T overriddenValue, T originalValue)
		{
			// Exception fields are sent only where they differ from the master; equal values give
			// default (null for references and byte?), so an exception whose subject matches the
			// master's leaves Subject unset. object.Equals also compares nulls.
			if(!object.Equals(overriddenValue, originalValue))
				return overriddenValue;
			return default;
		}

		private string ConvertReminder(IScheduleObject item)
		{
			// Sends the advance of the primary relative display reminder as minutes, e.g. 15
			// minutes gives "15"; an event with no such reminder gives null.
			ScheduleReminder reminder = item.ScheduleReminders.GetPrimaryRelativeDisplayReminder();
			if(reminder == null)
				return null;
			return reminder.ReminderAdvance.TotalMinutes.ToString();
		}

		private CalendarCategories ConvertCategories(ISynchronizedSet<string> categoryNames)
		{
			// An empty category set gives null instead of an empty Categories element.
			if(categoryNames.Count > 0) {
				return new CalendarCategories() {
					Categories = categoryNames.ToArray()
				};
			}

			return null;
		}

		///<inheritdoc/>
		protected override IXmlSerializable ConvertApplicationData(EventItem item,
			Func<EventItem, IEnumerable<EventItem>> getChildren, Version version)
		{
			// The written fields depend on version.Major: AttendeeStatus only for 14–15,
			// AttendeeType from 14 on, and from 16 on structured locations, ClientUid, no DtStamp
			// and no organizer.
			Calendar result = new CalendarWritable();

			// Only the returned role is used below, to choose the MeetingStatus code.
			ScheduleUserRole userRole = AccountScheduleRole.GetRoleForAddress(item, ((AirSyncAccount) Account).UserAddresses, out Attendee ownAttendee);

			bool isAllDay = ScheduleUtils.IsAllDay(item);
			// Below 16, all-day events are sent as local dates with the time dropped; otherwise
			// the UTC instants are sent.
			result.StartTime = isAllDay && version.Major < 16 ? item.Start.Date : item.StartUtc;
			result.EndTime = isAllDay && version.Major < 16 ? item.End.Date : item.EndUtc;
			result.Subject = NullIfEmpty(item.Summary);
			if(version.Major < 16) {
				// Below 16 the location is a plain string; from 16 on it is a structured
				// LocationBase, or null when the location is empty.
				result.Location = item.Location;
			} else {
				result.LocationBase = !string.IsNullOrEmpty(item.Location) ? Location.FromDisplayString(item.Location) : null;
			}

			result.Reminder = ConvertReminder(item);
			// If the event has an UID, but is not part of the recurrence rule, it's an overridden instance
			// and its state should be preserved. Exception reminders are unsupported, therefore empty element is needed
			// (remove default reminder on server).
			if(result.Reminder == null && version.Major >= 16 && GetUploadServerId(item).Item1 != null) {
				result.Reminder = string.Empty;
			}

			result.AllDayEvent = (byte) (isAllDay ? 1 : 0);
			result.BusyStatus = ScheduleTransparencyToBusyStatus(item.Transparency);
			result.Sensitivity = ScheduleClassToSensitivity(item.Class);
			if(version.Major < 16) {
				result.DtStamp = item.ComponentDtStamp;
			}
			// Only attendees with a mailto: address are sent, and Substring(7) drops the seven
			// characters of "mailto:". If none of a non-empty list use mailto:, the array is
			// empty, not null.
			result.Attendees = item.Attendees.Count != 0 ? new CalendarAttendees {
				Attendees = item.Attendees.Where(a =>
					a.AttendeeAddress.OriginalString.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase)).Select(a => {
						CalendarAttendee attendee = new CalendarAttendee() {
							Name = a.DisplayName,
							Email = a.AttendeeAddress.OriginalString.Substring(7),
							AttendeeStatus = version.Major >= 14 && version.Major < 16 ? (byte?) ConvertAttendeeStatus(a.PartStatus) : null,
							AttendeeType = version.Major >= 14 ? ConvertAttendeeType(a.Type, a.Role) : null
						};
						return attendee;
					}).ToArray()
			} : null;

			result.Categories = ConvertCategories(item.CategoryNames);

			// The code depends on whether an organizer is set and whether the user is that
			// organizer; see ScheduleStatusToMeetingStatus.
			result.MeetingStatus = ScheduleStatusToMeetingStatus(item.Status, item.OrganizerAddress, userRole);

			SetBody(NullIfEmpty(item.Description), version, ref result.Body, ref result.BodyOld, 2);

			// Occurrences carry no Timezone. Masters and single events send their start zone's
			// rules for the year of their start, base64 encoded.
			if(item.Type != RecurringItemType.Occurrence) {
				int year = item.Start.Year;

				// Floating events send the machine's local zone below 16 and no Timezone from 16
				// on.
				if(object.Equals(item.StartTimeZone, TimeZoneConvert.Floating)) {
					result.Timezone = version.Major >= 16 ?
						null :
						Convert.ToBase64String(TimeZoneConvert.ToTimeZoneInformation(TimeZoneInfo.Local, year));
				} else {
					result.Timezone = Convert.ToBase64String(TimeZoneConvert.ToTimeZoneInformation(item.StartTimeZone, year));
				}
			}

			// The organizer is sent only below 16, only for items not yet on the server, and only
			// for an absolute mailto URI; Substring(7) drops "mailto:".
			if(version.Major < 16 && item.OrganizerAddress != null && item.DataObject.UniqueId == null
				&& item.OrganizerAddress.IsAbsoluteUri
				&& item.OrganizerAddress.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase)) {
				result.OrganizerName = NullIfEmpty(item.OrganizerDisplayName);
				result.OrganizerEmail = item.OrganizerAddress.OriginalString.Substring(7);
			}

			// From 16 on, only a new non-occurrence item sends its component UID as ClientUid;
			// below 16 every item sends Uid, passed through the account's conversion.
			if(version.Major >= 16) {
				if(item.DataObject.UniqueId == null && item.Type != RecurringItemType.Occurrence) {
					result.ClientUid = NullIfEmpty(item.ComponentUid);
				}
			} else {
				result.Uid = AirSyncAccount.UidToOutlookUid(item.ComponentUid);
			}

			// For recurring events, a recurrence is included only for the master event.
			// Exceptions are supplied separately.
			if(item.Type == RecurringItemType.Recurring) {
				// Only the first ByMonthDay and ByMonth values are sent, and 0 when there are
				// none; Interval and Count are cast to ushort, and the day mask and week come from
				// the helpers below.
				result.Recurrence = new CalendarRecurrence() {
					Type = RecurrenceFrequencyToType(item.Recurrence),
					Interval = (ushort) item.Recurrence.Interval,
					Until = item.Recurrence.Until,
					Occurrences = (ushort) item.Recurrence.Count,
					DayOfWeek = ByDayToDayOfWeek(item.Recurrence.ByDay),
					DayOfMonth = (byte) item.Recurrence.ByMonthDay.FirstOrDefault(),
					MonthOfYear = (byte) item.Recurrence.ByMonth.FirstOrDefault(),
					WeekOfMonth = ByWeekOfMonth(item)
				};

				// The recurrence boundaries are not affected by the time-zones.
				if(isAllDay && version.Major < 16) {
					result.StartTime = item.Recurrence.RecurrenceStart.Date;
				} else {
					// RecurrenceStart is held in the start zone, so it is converted to UTC and
					// replaces the StartTime set earlier.
					result.StartTime = TimeZoneConvert.ConvertTimeToUtc(item.Recurrence.RecurrenceStart, item.StartTimeZone);
				}

				// Setting the end time is not required, but is added for clarity, since otherwise many servers
				// would not be able to compute the end time.
				result.EndTime = result.StartTime + item.Recurrence.RecurrenceDuration;

				// Below 16, or for a master not yet on the server, exceptions are embedded here.
				// Existing masters on 16 and above send modified occurrences as separate child
				// items and deletions through WriteAdditionalUploadCommands.
				if(version.Major < 16 || item.DataObject.UniqueId == null) {
					var exceptions = new List<CalendarException>();

					foreach(EventItem exception in getChildren(item)) {
						// Floating exception times are read as machine-local and converted to UTC.
						// Reminders are compared as strings with null folded to "", so a missing
						// reminder on both sides counts as unchanged.
						CalendarException e = new CalendarException() {
							Deleted = 0,
							StartTime = object.Equals(exception.StartTimeZone, TimeZoneConvert.Floating)
								? TimeZoneConvert.ConvertTimeToTimeZone(TimeZoneInfo.Local, exception.StartLocal, TimeZoneInfo.Utc)
								: exception.StartUtc,
							EndTime = object.Equals(exception.EndTimeZone, TimeZoneConvert.Floating)
								? TimeZoneConvert.ConvertTimeToTimeZone(TimeZoneInfo.Local, exception.EndLocal, TimeZoneInfo.Utc)
								: exception.EndUtc,
							Subject = OverriddenValueOrDefault(exception.Summary, item.Summary),
							Reminder = OverriddenValueOrDefault(ConvertReminder(exception) ?? string.Empty, result.Reminder ?? string.Empty),
							AllDayEvent = OverriddenValueOrDefault<byte?>((byte) (ScheduleUtils.IsAllDay(exception) ? 1 : 0), result.AllDayEvent),
							BusyStatus = OverriddenValueOrDefault<byte?>(ScheduleTransparencyToBusyStatus(exception.Transparency), result.BusyStatus),
							Sensitivity = OverriddenValueOrDefault<byte?>(ScheduleClassToSensitivity(exception.Class), result.Sensitivity),
							DtStamp = OverriddenValueOrDefault(exception.ComponentDtStamp, item.ComponentDtStamp),
							Categories = OverriddenValueOrDefault(ConvertCategories(exception.CategoryNames), result.Categories),
							BodyOld = OverriddenValueOrDefault(exception.Description, item.Description)
						};

						// The exception is keyed by its original recurrence id in UTC, not by its
						// start, which may have moved.
						e.SetExceptionId(exception.RecurrenceIdUtc, version);

						// Location is written only when it differs from the master's, in the
						// version-specific form used for the master.
						if(exception.Location != item.Location) {
							if(version.Major >= 16) {
								e.LocationBase = !string.IsNullOrEmpty(exception.Location) ? Location.FromDisplayString(exception.Location) : null;
							} else {
								e.Location = exception.Location;
							}
						}

						exceptions.Add(e);
					}

					// Each excluded occurrence becomes a Deleted = 1 entry that carries only its
					// id, converted from the start zone to UTC.
					foreach(DateTime exceptionId in item.Recurrence.ExceptionRecurrenceIds) {
						DateTime exceptionIdUtc = TimeZoneConvert.ConvertTimeToUtc(exceptionId, item.StartTimeZone);

						CalendarException e = new CalendarException() {
							Deleted = 1
						};

						e.SetExceptionId(exceptionIdUtc, version);

						exceptions.Add(e);
					}

					// When there is nothing to report, no Exceptions element is written.
					if(exceptions.Count > 0) {
						result.Exceptions = new CalendarExceptions() {
							Exceptions = exceptions.ToArray()
						};
					}
				}
			}

			return new SerializedApplicationData(result);
		}

		private RecurrenceFrequency TypeToRecurrenceFrequency(byte type)
		{
			// Types 2 and 3 are both monthly and 5 and 6 both yearly; the day-of-month, by-day and
			// month fields tell them apart.
			switch(type) {
			case 0:
				return RecurrenceFrequency.Daily;
			case 1:
				return RecurrenceFrequency.Weekly;
			case 2:
			case 3:
				return RecurrenceFrequency.Monthly;
			case 5:
			case 6:
				return RecurrenceFrequency.Yearly;
			default:
				// Type 4 and any unknown code throw FormatException; on download this surfaces
				// while the result sequence is enumerated.
				throw new FormatException();
			}
		}

		private byte RecurrenceFrequencyToType(IRecurrenceRule rule)
		{
			// A monthly or yearly rule on week days (the nth Tuesday) is the relative type 3 or 6,
			// one on a day of the month type 2 or 5.
			switch(rule.Frequency) {
			case RecurrenceFrequency.Daily:
				return 0;
			case RecurrenceFrequency.Weekly:
				return 1;
			case RecurrenceFrequency.Monthly:
				// For example, a monthly rule on the second Tuesday has ByDay and gives 3, while a
				// monthly rule on the 15th has none and gives 2. Frequencies other than the four
				// listed here throw.
				return (byte) (rule.ByDay.Length > 0 ? 3 : 2);
			case RecurrenceFrequency.Yearly:
				return (byte) (rule.ByDay.Length > 0 ? 6 : 5);
			default:
				throw new FormatException();
			}
		}

		/// <summary>
		/// The days of the DayOfWeek mask (bit 0 Sunday) and, for a week of the month, the set
		/// position that picks it; week 5 is the last week.
		/// </summary>
		private (WeekDayNum[], int[]) DayOfWeekToByDay(byte dayOfWeek, int weekOfMonth)
		{
			// Each set bit i adds weekday i with order 0; for example, mask 0x22 (bits 1 and 5)
			// gives Monday and Friday.
			WeekDayNum[] byDay = Enumerable.Range(0, 7)
				.Where(i => (dayOfWeek & (1 << i)) != 0)
				.Select(i => new WeekDayNum(0, (DayOfWeek) i))
				.ToArray();
			// Week 0 gives no set position, week 5 gives -1 (last) and week 2 gives 2.
			int[] bySetPos = weekOfMonth != 0 ? new int[] { weekOfMonth == 5 ? -1 : weekOfMonth } : null;
			return (byDay, bySetPos);
		}

		/// <summary>
		/// The DayOfWeek mask of the rule's days, bit 0 Sunday; week orders are dropped.
		/// </summary>
		private byte ByDayToDayOfWeek(WeekDayNum[] weekDayNums)
		{
			// Assumes DayOfWeek numbers Sunday as 0; for example, Monday (1) and Wednesday (3)
			// give 2 | 8 = 10.
			return (byte) weekDayNums.Aggregate(0, (mask, w) => mask | (1 << (int) w.Day));
		}

		/// <summary>
		/// The WeekOfMonth of a recurring item: its set position, or else the order of its first
		/// week day; the last week (-1) is 5 and no week is 0.
		/// </summary>
		private byte ByWeekOfMonth(EventItem item)
		{
			// BySetpos [-1] gives 5; with no BySetpos, ByDay [3WE] gives 3; with neither, the
			// result is 0. Any negative week, e.g. -2, also becomes 5.
			int week = item.Recurrence.BySetpos.Length > 0 ? item.Recurrence.BySetpos[0] :
				item.Recurrence.ByDay.Select(d => d.OrderWeek).FirstOrDefault();
			return (byte) (week < 0 ? 5 : week);
		}

		private ScheduleTransparency BusyStatusToScheduleTransparency(byte busyStatus)
		{
			// Codes outside 0–3 give None, which ScheduleTransparencyToBusyStatus sends back as 2.
			switch(busyStatus) {
			case 0:
				return ScheduleTransparency.Transparent;
			case 1:
				return ScheduleTransparency.Tentative;
			case 2:
				return ScheduleTransparency.Opaque;
			case 3:
				return ScheduleTransparency.OutOfOffice;
			default:
				return ScheduleTransparency.None;
			}
		}

		private byte ScheduleTransparencyToBusyStatus(ScheduleTransparency transparency)
		{
			// None and any unlisted value are sent as 2, the same as Opaque.
			switch(transparency) {
			case ScheduleTransparency.Transparent:
				return 0;
			case ScheduleTransparency.Tentative:
				return 1;
			case ScheduleTransparency.Opaque:
				return 2;
			case ScheduleTransparency.OutOfOffice:
				return 3;
			default:
				return 2;
			}
		}

		private ScheduleClass SensitivityToScheduleClass(byte sensitivity)
		{
			// Codes 1 and 2 both map to Private, and Private is sent back as 2, so a downloaded 1
			// returns to the server as 2; unknown codes give None.
			switch(sensitivity) {
			case 0:
				return new ScheduleClass(StandardScheduleClass.Public);
			case 1:
				return new ScheduleClass(StandardScheduleClass.Private);
			case 2:
				return new ScheduleClass(StandardScheduleClass.Private);
			case 3:
				return new ScheduleClass(StandardScheduleClass.Confidential);
			default:
				return new ScheduleClass(StandardScheduleClass.None);
			}
		}

		private byte ScheduleClassToSensitivity(ScheduleClass scheduleClass)
		{
			// None is sent as 0, the same as Public.
			switch(scheduleClass.Class) {
			case StandardScheduleClass.None:
			case StandardScheduleClass.Public:
				return 0;
			case StandardScheduleClass.Private:
				return 2;
			case StandardScheduleClass.Confidential:
				return 3;
			default:
				return 0;
			}
		}

		private AttendeeType AttendeeTypeToAttendeeType(byte? attendeeType)
		{
			// Only code 3 is a resource; null and every other code give an individual.
			switch(attendeeType) {
			case 3:
				return new AttendeeType(StandardAttendeeType.Resource);
			default:
				return new AttendeeType(StandardAttendeeType.Individual);
			}
		}

		private AttendeeRole AttendeeTypeToAttendeeRole(byte? attendeeType)
		{
			// Resources (3) also count as required; null or any other code gives no role.
			if(attendeeType == 3 || attendeeType == 1)
				return new AttendeeRole(StandardAttendeeRole.RequiredParticipant);
			if(attendeeType == 2)
				return new AttendeeRole(StandardAttendeeRole.OptionalParticipant);
			return new AttendeeRole(StandardAttendeeRole.None);
		}

		private AttendeePartStatus AttendeeStatusToAttendeePartStatus(byte? attendeeStatus)
		{
			// Null and unknown codes give a None status, unlike ResponseTypeToAttendeePartStatus,
			// which returns null for them.
			switch(attendeeStatus) {
			case 2:
				return new AttendeePartStatus(StandardAttendeePartStatus.Tentative);
			case 3:
				return new AttendeePartStatus(StandardAttendeePartStatus.Accepted);
			case 4:
				return new AttendeePartStatus(StandardAttendeePartStatus.Declined);
			case 5:
				return new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction);
			default:
				return new AttendeePartStatus(StandardAttendeePartStatus.None);
			}
		}

		private static AttendeePartStatus ResponseTypeToAttendeePartStatus(byte? responseType)
		{
			// Returning null for missing or unknown codes lets the download path leave the user's
			// own status alone.
			switch(responseType) {
			case 2:
				return new AttendeePartStatus(StandardAttendeePartStatus.Tentative);
			case 3:
				return new AttendeePartStatus(StandardAttendeePartStatus.Accepted);
			case 4:
				return new AttendeePartStatus(StandardAttendeePartStatus.Declined);
			case 5:
				return new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction);
			default:
				return null;
			}
		}

		private ScheduleStatus MeetingStatusToScheduleStatus(byte meetingStatus)
		{
			// Only 5, 7, 13 and 15 count as cancelled; every other code, including 0 for a missing
			// status, becomes Tentative.
			switch(meetingStatus) {
			case 5:
			case 7:
			case 13:
			case 15:
				return ScheduleStatus.Cancelled;
			default:
				return ScheduleStatus.Tentative;
			}
		}

		private byte ScheduleStatusToMeetingStatus(ScheduleStatus scheduleStatus, Uri organizerAddress, ScheduleUserRole userRole)
		{
			// An event with no organizer is sent as 0. The organizer gets 1, or 5 when cancelled;
			// anyone else gets 3, or 7 when cancelled. Both 5 and 7 download back as Cancelled.
			if(organizerAddress == null)
				return 0;
			if(userRole == ScheduleUserRole.Organizer) {
				return scheduleStatus == ScheduleStatus.Cancelled ? (byte) 5 : (byte) 1;
			} else {
				return scheduleStatus == ScheduleStatus.Cancelled ? (byte) 7 : (byte) 3;
			}
		}

		private Attendee TryCreateAttendee(CalendarAttendee a)
		{
			try {
				// The email is prefixed with "mailto:" and parsed, and a missing name becomes "".
				// An invalid address is logged and gives null, which the caller filters out.
				return new Attendee(a.Name ?? "", new Uri("mailto:" + a.Email), AttendeeTypeToAttendeeType(a.AttendeeType),
					AttendeeTypeToAttendeeRole(a.AttendeeType), AttendeeStatusToAttendeePartStatus(a.AttendeeStatus), true,
					Array.Empty<Uri>(), Array.Empty<Uri>(), null, int.MinValue, DateTime.MinValue);
			} catch (UriFormatException) {
				((AirSyncAccount) account).LoggingWriter?.WriteLine($"Invalid attendee email: {a.Email}");
				return null;
			}
		}

		///<inheritdoc/>
		protected override IEnumerable<EventItem> ConvertApplicationData(string serverId, object applicationData,
			CancellationToken cancellationToken)
		{
			// As an iterator, this body runs only while results are enumerated, so a
			// FormatException or int.Parse error surfaces then, and the master is yielded before
			// its exceptions.
			Calendar calendar = (Calendar) applicationData;

			TimeZoneInfo timeZoneOfDateTimes;
			// Times are read in the sent Timezone if there is one; otherwise all-day events are
			// floating and all others UTC.
			if(calendar.Timezone != null) {
				timeZoneOfDateTimes = TimeZoneConvert.FromTimeZoneInformation(Convert.FromBase64String(calendar.Timezone));
			} else if(calendar.AllDayEvent == 1) {
				timeZoneOfDateTimes = TimeZoneConvert.Floating;
			} else {
				timeZoneOfDateTimes = TimeZoneInfo.Utc;
			}
			// All-day events get a floating zone even when a Timezone is sent; that Timezone is
			// still used to convert the incoming times.
			TimeZoneInfo recurrenceTimeZone = calendar.AllDayEvent == 1 ?
				TimeZoneConvert.Floating :
				timeZoneOfDateTimes;

			RecurrenceRuleComposer recurrenceRule = null;

			ICollection<Attendee> attendees = null;
			List<string> categories = new List<string>();
			Uri organizer = null;

			if(calendar.Recurrence != null) {
				// The first array, built from deleted entries (Deleted != 0), feeds
				// exceptionRecurrenceIds. The second, built from kept entries, feeds
				// overriddenRecurrenceIds. Both are converted from UTC into the data's zone.
				DateTime[] exceptions = calendar.Exceptions == null || calendar.Exceptions.Exceptions == null ?
					Array.Empty<DateTime>() :
					calendar.Exceptions.Exceptions.Where(e => e.Deleted != 0).Select(e => TimeZoneConvert.ConvertTimeFromUtc(timeZoneOfDateTimes, e.ExceptionId)).ToArray();
				DateTime[] deleteExceptions = calendar.Exceptions == null || calendar.Exceptions.Exceptions == null ?
					Array.Empty<DateTime>() :
					calendar.Exceptions.Exceptions.Where(e => e.Deleted == 0).Select(e => TimeZoneConvert.ConvertTimeFromUtc(timeZoneOfDateTimes, e.ExceptionId)).ToArray();
				var recurrence = DayOfWeekToByDay(calendar.Recurrence.DayOfWeek, calendar.Recurrence.WeekOfMonth);
				WeekDayNum[] byDay = recurrence.Item1;
				int[] bySetPos = recurrence.Item2;
				// A DayOfMonth of 0 means no by-month-day; MonthOfYear 0 is treated the same way
				// below.
				int[] byMonthDay = calendar.Recurrence.DayOfMonth != 0 ? new int[] { calendar.Recurrence.DayOfMonth } : null;

				// FirstDayOfWeek is cast directly to DayOfWeek, so 0 is Sunday, and WeekOfMonth 5
				// always becomes set position -1.
				recurrenceRule = new RecurrenceRuleComposer(
					TypeToRecurrenceFrequency(calendar.Recurrence.Type),
					calendar.Recurrence.Until, (int) calendar.Recurrence.Occurrences, (int) calendar.Recurrence.Interval,
					bySecond: null, byMinute: null, byHour: null,
					byDay: byDay,
					byMonthDay: byMonthDay, byYearDay: null, byWeekNo: null,
					byMonth: calendar.Recurrence.MonthOfYear != 0 ? new int[] { calendar.Recurrence.MonthOfYear } : null,
					bySetpos: calendar.Recurrence.WeekOfMonth != 5 ? bySetPos : new int[] { -1 },
					overriddenRecurrenceIds: deleteExceptions, exceptionRecurrenceIds: exceptions, nextRemindedOccurrence: DateTime.MaxValue,
					weekStart: (DayOfWeek) calendar.Recurrence.FirstDayOfWeek);

				// The duration of the first instance comes from the master's times;
				// RecurrenceStart is that start in the data's zone, with Kind Unspecified.
				recurrenceRule.RecurrenceDuration = calendar.EndTime - calendar.StartTime;
				recurrenceRule.RecurrenceStart = DateTime.SpecifyKind(
					TimeZoneConvert.ConvertTimeFromUtc(timeZoneOfDateTimes, calendar.StartTime), DateTimeKind.Unspecified);
			}

			// Attendees with invalid emails are dropped; when there is no Attendees element, the
			// list stays null instead of empty.
			if(calendar.Attendees != null && calendar.Attendees.Attendees != null) {
				attendees = calendar.Attendees.Attendees.Select(TryCreateAttendee).Where(a => a != null).Cast<Attendee>().ToList();
			}

			if(calendar.Categories != null && calendar.Categories.Categories != null) {
				categories.AddRange(calendar.Categories.Categories);
			}

			if(calendar.OrganizerEmail != null) {
				// An organizer email that does not form an absolute URI leaves organizer null.
				Uri.TryCreate("mailto:" + calendar.OrganizerEmail, UriKind.Absolute, out organizer);
			}

			IRecurrenceRule recurrenceRuleWr = recurrenceRule;
			DateTime dtStamp = calendar.DtStamp;
			DateTime startUtc = TimeZoneConvert.ConvertTimeFromUtc(timeZoneOfDateTimes, calendar.StartTime);
			DateTime start = calendar.StartTime;
			TimeZoneInfo startTimeZone = recurrenceTimeZone;
			DateTime endUtc = TimeZoneConvert.ConvertTimeFromUtc(timeZoneOfDateTimes, calendar.EndTime);
			DateTime end = calendar.EndTime;
			TimeZoneInfo endTimeZone = recurrenceTimeZone;
			// A missing MeetingStatus counts as 0 and gives Tentative.
			ScheduleStatus calendarItemStatus = MeetingStatusToScheduleStatus(calendar.MeetingStatus ?? 0);
			string summary = calendar.Subject ?? string.Empty;
			string description = GetBody(calendar.Body, calendar.BodyOld) ?? string.Empty;
			// The plain Location is preferred, then LocationBase, then "".
			string location = calendar.Location ?? calendar.LocationBase?.ToDisplayString() ?? string.Empty;
			ICollection<string> categories1 = categories;
			ICollection<Attendee> attendees1 = attendees;
			string organizerDisplayName = calendar.OrganizerName;
			Uri organizerAddress = organizer;
			ScheduleClass scheduleClass = SensitivityToScheduleClass(calendar.Sensitivity ?? 0);
			ScheduleTransparency scheduleTransparency = BusyStatusToScheduleTransparency(calendar.BusyStatus ?? 0);
			// The reminder is a count of minutes; when it is absent or empty the advance is -1
			// tick. Non-integer text makes int.Parse throw.
			TimeSpan reminder = !string.IsNullOrEmpty(calendar.Reminder) ? TimeSpan.FromMinutes(int.Parse(calendar.Reminder)) : new TimeSpan(-1);
			DateTime recurrenceId = DateTime.MinValue;
			DateTime lastModified = DateTime.MinValue;
			DateTime sequenceTimeStamp = DateTime.MinValue;
			TimeZoneInfo uploadedTimeZone = TimeZoneInfo.Utc;
			string uid = calendar.Uid != null ? OutlookUidToUid(calendar.Uid) : default(Guid).ToString();
			EventComposer eventComposer = new EventComposer(null, recurrenceRuleWr, dtStamp,
				startUtc, start, startTimeZone, endUtc, end, endTimeZone,
				calendarItemStatus, summary, description, location, null, categories1,
				attendees1, organizerDisplayName, organizerAddress, scheduleClass,
				scheduleTransparency, reminder, recurrenceId, lastModified,
				sequenceTimeStamp, uploadedTimeZone, null,
				uid, 0, calendar.DtStamp, calendar.DtStamp);

			// If the description contains an online meeting link, that link is set on the event.
			Uri onlineMeetingUri = ScheduleConvert.ExtractOnlineMeetingUriFromDescription(eventComposer.Description);
			if(onlineMeetingUri != null) {
				eventComposer.OnlineMeetingUri = onlineMeetingUri;
			}

			if(calendar.Recurrence != null) {
				// Rule boundaries are computed only for recurring events, after the composer holds
				// the start and the rule.
				eventComposer.Recurrence.CalculateRuleBoundaries();
			}

			EventItem item = new EventItem(eventComposer, serverId, "", false);

			Attendee ownAttendee;
			AccountScheduleRole.GetRoleForAddress(item, ((AirSyncAccount) Account).UserAddresses, out ownAttendee);

			AttendeePartStatus ownAttendeeStatus = ResponseTypeToAttendeePartStatus(calendar.ResponseType);
			// The server's ResponseType fills in the user's status only where the local attendee
			// has None. Attendees are replaced by new values via WithPartStatusAndRsvp, and the
			// RSVP block below starts from the already updated attendee, so both changes can
			// apply.
			if(ownAttendeeStatus != null && ownAttendee != null && ownAttendee.PartStatus.PartStatus == StandardAttendeePartStatus.None) {
				item.Attendees.Remove(ownAttendee);
				ownAttendee = ownAttendee.WithPartStatusAndRsvp(ownAttendeeStatus, ownAttendee.Rsvp);
				item.Attendees.Add(ownAttendee);
			}

			// A ResponseRequested flag that differs from the attendee's RSVP replaces it.
			if(calendar.ResponseRequested != null && ownAttendee != null && ownAttendee.Rsvp != (calendar.ResponseRequested.Value)) {
				item.Attendees.Remove(ownAttendee);
				item.Attendees.Add(ownAttendee.WithPartStatusAndRsvp(ownAttendee.PartStatus, calendar.ResponseRequested.Value));
			}

			yield return item;

			// Only modified exceptions become items; deleted ones were folded into the master's
			// rule above.
			if(calendar.Recurrence != null && calendar.Exceptions != null && calendar.Exceptions.Exceptions != null) {
				// Modified occurrences are returned as separate items based on the master event.
				foreach(CalendarException exception in calendar.Exceptions.Exceptions.Where(e => e.Deleted == 0)) {
					DateTime exceptionId = exception.ExceptionId;
					// A missing start falls back to the original occurrence time; a missing end
					// becomes start plus the master's duration, e.g. a one-hour master gives a
					// one-hour exception.
					DateTime exceptionStart = exception.StartTime != default(DateTime) ? exception.StartTime : exceptionId;
					DateTime exceptionEnd = exception.EndTime != default(DateTime) ?
						exception.EndTime :
						exceptionStart + item.Recurrence.RecurrenceDuration;
					// A missing reminder inherits the master's, an empty one gives -1 tick, and a
					// number gives that many minutes.
					TimeSpan exceptionReminder = exception.Reminder == null ?
						item.ReminderAdvance :
						!string.IsNullOrEmpty(exception.Reminder) ? TimeSpan.FromMinutes(int.Parse(exception.Reminder)) : new TimeSpan(-1);

					// The master is the parent. Subject, body, location, status, sensitivity and
					// busy state fall back to the master's when the exception omits them, and the
					// recurrence id is the exception id converted into the data's zone.
					EventComposer exceptionComposer = new EventComposer(item, null, exception.DtStamp,
						TimeZoneConvert.ConvertTimeFromUtc(timeZoneOfDateTimes, exceptionStart), exceptionStart, recurrenceTimeZone,
						TimeZoneConvert.ConvertTimeFromUtc(timeZoneOfDateTimes, exceptionEnd), exceptionEnd, recurrenceTimeZone,
						MeetingStatusToScheduleStatus(exception.MeetingStatus ?? calendar.MeetingStatus ?? 0),
						exception.Subject ?? eventComposer.Summary,
						exception.BodyOld ?? eventComposer.Description,
						exception.Location ?? exception.LocationBase?.ToDisplayString() ?? eventComposer.Location,
						null, null, null, null, null,
						SensitivityToScheduleClass(exception.Sensitivity ?? calendar.Sensitivity ?? 0),
						BusyStatusToScheduleTransparency(exception.BusyStatus ?? calendar.BusyStatus ?? 0),
						exceptionReminder, DateTime.MinValue, TimeZoneConvert.ConvertTimeFromUtc(timeZoneOfDateTimes, exceptionId),
						exceptionId, recurrenceTimeZone, null, string.Empty, 0, exception.DtStamp, exception.DtStamp);

					// This '\0'-joined id is what GetUploadServerId splits back into the master id
					// on upload.
					string exceptionServerId = serverId + "\0" + exceptionId.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
					yield return new EventItem(exceptionComposer, exceptionServerId, "", false);
				}
			}
		}

		/// <include file='IActiveSyncItemSynchronizer.xml' path='IActiveSyncItemSynchronizer/Upload/*'/>
		protected override void Upload(IItemUploadContext<EventItem> uploadContext, Folder folder, IEnumerable<EventItem> items,
			CancellationToken cancellationToken)
		{
			// The items are materialized once so that the base upload and the response loop below
			// see the same list.
			List<EventItem> itemsList = items.ToList();
			base.Upload(uploadContext, folder, itemsList, cancellationToken);

			// Meeting responses are sent only for protocol 16 and above.
			if(Version.Parse(((AirSyncAccount) account).ProtocolVersion).Major < 16)
				return;

			// Send meeting responses as result of calendar item flags setting.
			// Custom flag is used to indicate that a response has not been sent yet.
			foreach(EventItem item in itemsList) {
				IScheduleRepositoryItem scheduleObject = item.DataObject;

				// Bit 2 of the synchronization flags marks a response that has not been sent yet.
				if((scheduleObject.SynchronizationFlags & 2ul) != 0) {
					if(scheduleObject.UniqueId == null) {
						// If the stored UID is null, the item has not been synchronized yet, and the item most
						// likely has just been added to server.
						continue;
					}

					// Failures other than CommandAbortedException are logged and skipped, and the
					// flag stays set, so the response is tried again on a later upload; an abort
					// propagates.
					try {
						SendMeetingResponse(item, folder, cancellationToken);
					} catch(Exception ex) when(!(ex is CommandAbortedException)) {
						((AirSyncAccount) account).LoggingWriter?.WriteLine($"MeetingResponse failed: {ex.Message}");
						continue;
					}

					// reset the previously used flag...
					scheduleObject.SynchronizationFlags &= ~2ul;

					// The commit is reached only after a successful response with the flag
					// cleared.
					uploadContext.Commit(item, null);
				}
			}
		}

		private void SendMeetingResponse(EventItem item, Folder folder, CancellationToken cancellationToken)
		{
			Attendee attendee;
			// Nothing is sent when the account's user is not among the attendees.
			AccountScheduleRole.GetRoleForAddress(item, ((AirSyncAccount) Account).UserAddresses, out attendee);
			if(attendee == null)
				return;

			byte response;
			// UserResponse codes are 1 accept, 2 tentative and 3 decline, unlike the attendee
			// status codes; any other status sends nothing.
			switch(attendee.PartStatus.PartStatus) {
			case StandardAttendeePartStatus.Accepted:
				response = 1;
				break;
			case StandardAttendeePartStatus.Tentative:
				response = 2;
				break;
			case StandardAttendeePartStatus.Declined:
				response = 3;
				break;
			default:
				return;
			}

			(string serverId, string instanceId) = GetUploadServerId(item);
			// An item with no server id is not on the server yet, so there is nothing to respond
			// to.
			if(serverId == null)
				return;

			IXmlCommandRequest command = CreateASRequest("MeetingResponse");
			using(XmlWriter writer = command.GetXmlWriter(cancellationToken)) {
				writer.WriteStartDocument();
				writer.WriteStartElement("MeetingResponse", "MeetingResponse:");
				writer.WriteStartElement("Request", "MeetingResponse:");

				writer.WriteElementString("UserResponse", "MeetingResponse:", response.ToString());
				// CollectionId is the folder's stored id and RequestId the item's server id; for
				// an occurrence, InstanceId picks the instance.
				writer.WriteElementString("CollectionId", "MeetingResponse:", (string) folder.dataObject.UniqueId);
				writer.WriteElementString("RequestId", "MeetingResponse:", serverId);

				if(instanceId != null) {
					writer.WriteElementString("InstanceId", "MeetingResponse:", instanceId);
				}

				writer.WriteStartElement("SendResponse", "MeetingResponse:");
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}

			using(IXmlCommandResponse response2 = command.GetResponse(cancellationToken)) {
				// An empty reply ends the call without a status check; otherwise the first Status
				// value goes to ThrowIfVersionNotSupported.
				if(response2.IsEmpty)
					return;

				using(XmlReader reader = response2.GetXmlReader()) {
					reader.ReadStartElement("MeetingResponse", "MeetingResponse:");

					if(reader.ReadToFollowing("Status", "MeetingResponse:")) {
						VersionNotSupportedException.ThrowIfVersionNotSupported(reader.ReadElementContentAsInt(), response2);
					}
				}
			}
		}
	}
}
