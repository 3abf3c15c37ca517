/*
 * Converts calendar events in both directions between the application's IEvent model and the
 * Google Calendar v3 Event data type. The outbound ConvertEvent maps fields directly. It chooses
 * all-day date form when start and end fall on UTC midnight, writes recurrence as RRULE and EXDATE
 * lines, and packs iCalendar X- properties it cannot map into chunked private extended properties.
 * The inbound ConvertEvent reverses this, collecting everything without a model field into an
 * unknown-data Calendar holding one event. Small helpers translate dates, time zones, statuses,
 * visibility and attendee replies. Both directions use the same keys and property names, so each
 * can read what the other wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.IO;

using RenriVel.Categories;
using RenriVel.iCalendar;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.TimeZone;

using Event = Google.Apis.Calendar.v3.Data.Event;
using EventReminder = Google.Apis.Calendar.v3.Data.EventReminder;
using EventAttendee = Google.Apis.Calendar.v3.Data.EventAttendee;
using EventDateTime = Google.Apis.Calendar.v3.Data.EventDateTime;
using Calendar = RenriVel.iCalendar.Calendar;
using CalendarEvent = RenriVel.iCalendar.Event;

namespace RenriVel.Protocols.Gdata
{
	/// <summary>
	/// Stateless: every member is static and works only on its arguments and the TimeZoneConvert,
	/// ScheduleConvert and CategoriesManager helpers.
	/// </summary>
	internal static class EventConvert
	{
        /// <summary>
        /// Recognizes an occurrence id by the length of the suffix after its last underscore. A
        /// 16-character suffix fits the yyyyMMdd'T'HHmmss'Z' form and an 8-character suffix fits
        /// yyyyMMdd; these are the two formats parsed in the cancelled-occurrence branch of the
        /// inbound ConvertEvent. With no underscore pos is -1, which matches only when the whole id
        /// is exactly 16 or 8 characters long.
        /// </summary>
        public static bool IsOccurrenceId(string id) {
            var pos = id.LastIndexOf('_');
            if (pos == id.Length - 17) return true;
            if (pos == id.Length - 9) return true;
            return false;
        }

		/// <summary>
		/// Builds a Google event from a model event. The folder supplies the default reminder
		/// advance that decides between default and override reminders. Fields without a direct
		/// counterpart go into extended properties, which the other ConvertEvent reads back.
		/// </summary>
		public static Event ConvertEvent(Folder folder, IEvent evnt)
		{
			Event result = new Event()
			{
				Summary = evnt.Summary,
				Description = evnt.Description,
				Location = evnt.Location,
				Sequence = evnt.ComponentSequence,
				ICalUID = evnt.ComponentUid,
				Visibility = ScheduleClassToVisibility(evnt.Class.Class),
				Transparency = evnt.Transparency == ScheduleTransparency.Transparent ? "transparent" : evnt.Transparency == ScheduleTransparency.Opaque ? "opaque" : null,
			};
			result.Status = ScheduleStatusToStatus(evnt.Status);
			result.ExtendedProperties = new Event.ExtendedPropertiesData();
			result.ExtendedProperties.Private = new Event.ExtendedPropertiesData.PrivateData();
			// The organizer is set only for an absolute URI. With the mailto scheme, Substring(7)
			// drops the seven-character "mailto:" prefix. With the 24-character profile prefix,
			// the remainder becomes the Id. Any other address leaves Organizer null.
			if (evnt.OrganizerAddress != null && evnt.OrganizerAddress.IsAbsoluteUri) {
				if (evnt.OrganizerAddress.Scheme == "mailto") {
					result.Organizer = new Event.OrganizerData()
					{
						Email = evnt.OrganizerAddress.OriginalString.Substring(7),
						DisplayName = evnt.OrganizerDisplayName,
					};
				} else if (evnt.OrganizerAddress.OriginalString.StartsWith("https://plus.google.com/")) {
					result.Organizer = new Event.OrganizerData()
					{
						Id = evnt.OrganizerAddress.OriginalString.Substring(24),
						DisplayName = evnt.OrganizerDisplayName,
					};
				}
			}
			// Attendees follow the same address rules. One whose address is relative or fits
			// neither form is skipped, so the list can be shorter than evnt.Attendees or even
			// empty.
			if (evnt.Attendees.Count > 0) {
				result.Attendees = new List<EventAttendee>();
				foreach (IAttendee attendee in evnt.Attendees) {
					if (!attendee.AttendeeAddress.IsAbsoluteUri) continue;
					EventAttendee eventAttendee = new EventAttendee()
					{
						DisplayName = attendee.DisplayName,
						Resource = (attendee.Type.Type == StandardAttendeeType.Resource),
						Optional = (attendee.Role.Role == StandardAttendeeRole.OptionalParticipant),
						ResponseStatus = PartStatusToResponseStatus(attendee.PartStatus.PartStatus),
					};
					if (attendee.AttendeeAddress.Scheme == "mailto") {
						eventAttendee.Email = attendee.AttendeeAddress.OriginalString.Substring(7);
						result.Attendees.Add(eventAttendee);
					} else if (attendee.AttendeeAddress.OriginalString.StartsWith("https://plus.google.com/")) {
						eventAttendee.Id = attendee.AttendeeAddress.OriginalString.Substring(24);
						result.Attendees.Add(eventAttendee);
					}
				}
			}
			DateTime dateTime;
			bool useDate;
			if (evnt.Type == RecurringItemType.Recurring)
			{
				// The series start and end come from the recurrence, each converted to UTC in its
				// own zone; the end is the start plus RecurrenceDuration.
				dateTime = TimeZoneConvert.ConvertTimeToUtc(evnt.Recurrence.RecurrenceStart, evnt.StartTimeZone);
				DateTime endTime = TimeZoneConvert.ConvertTimeToUtc(evnt.Recurrence.RecurrenceStart + evnt.Recurrence.RecurrenceDuration, evnt.EndTimeZone);
				// Date form is chosen only when both UTC times fall exactly on midnight. For
				// example, a series starting at 00:00 in a UTC+2 zone becomes 22:00 UTC the day
				// before and is written as a timed event.
				useDate = (dateTime.TimeOfDay == TimeSpan.Zero && endTime.TimeOfDay == TimeSpan.Zero);
				result.Start = ConvertDateTime(dateTime, evnt.StartTimeZone, useDate);
				result.End = ConvertDateTime(endTime, evnt.EndTimeZone, useDate);
				// In date form, the zone name resolved by ConvertDateTime is replaced by Etc/UTC
				// on both ends.
				if (useDate) {
					result.Start.TimeZone = "Etc/UTC";
					result.End.TimeZone = "Etc/UTC";
				}
				result.Recurrence = new List<string>();
				// The rule becomes one composed RRULE line, and each exception id then adds one
				// EXDATE line.
				Property property = new Property("RRULE", new RecurValue(evnt.Recurrence));
				result.Recurrence.Add(property.Compose());
				foreach (DateTime recurrenceExceptionId in evnt.Recurrence.ExceptionRecurrenceIds) {
					// All-day series write exceptions as plain dates. Timed series write a
					// date-time with a TZID equal to the Olson name already on result.Start, so
					// this loop must run after Start is set.
					if (useDate) {
						Property exdate = new Property("EXDATE", new DateValue(recurrenceExceptionId));
						result.Recurrence.Add(exdate.Compose());
					} else {
						Property exdate = new Property("EXDATE", new DateTimeValue(recurrenceExceptionId));
						exdate.Parameters.SetParameterValueParameter("TZID", result.Start.TimeZone, true);
						result.Recurrence.Add(exdate.Compose());
					}
				}
			}
			else
			{
				// Non-recurring events use the stored UTC times, and the same both-at-midnight
				// test decides date form.
				dateTime = evnt.StartUtc;
				if (!(dateTime.TimeOfDay == TimeSpan.Zero && evnt.EndUtc.TimeOfDay == TimeSpan.Zero)) {
					useDate = false;
				} else {
					useDate = true;
				}
				result.Start = ConvertDateTime(evnt.StartUtc, evnt.StartTimeZone, useDate);
				result.End = ConvertDateTime(evnt.EndUtc, evnt.EndTimeZone, useDate);
				// An overridden occurrence points at its parent series: OriginalStartTime comes
				// from its own recurrence id, and RecurringEventId comes from the parent item's
				// unique id.
				if (evnt.Type == RecurringItemType.Overridden) {
					result.OriginalStartTime = ConvertDateTime(evnt.RecurrenceIdUtc, evnt.RecurrenceIdTimeZone, useDate);
					result.RecurringEventId = (string)((EventItem)evnt.ParentItem).DataObject.UniqueId;
				} else if (evnt.RecurrenceId != DateTime.MinValue && evnt is EventItem) {
					string recurringEventId = ((EventItem)evnt).DataObject.UniqueId as string;
					if (recurringEventId != null) {
						int recurrenceIdPos = recurringEventId.LastIndexOf("_", StringComparison.OrdinalIgnoreCase);
						result.OriginalStartTime = ConvertDateTime(evnt.RecurrenceIdUtc, evnt.RecurrenceIdTimeZone, useDate);
						result.RecurringEventId = recurringEventId.Substring(0, recurrenceIdPos);
					}
				}
			}

			// Only advances from zero up to 40320 minutes (60 × 24 × 28, four weeks) produce
			// reminders; a negative advance means none.
			if (evnt.ReminderAdvance >= TimeSpan.Zero && evnt.ReminderAdvance.TotalMinutes <= 60 * 24 * 28)
			{
				result.Reminders = new Event.RemindersData();
				// An advance equal to the folder default is sent as UseDefault. Any other advance
				// becomes a single popup override; for example, 90 minutes gives one popup with
				// Minutes 90.
				if (evnt.ReminderAdvance == folder.DefaultReminderAdvance) {
					result.Reminders.UseDefault = true;
				} else {
					result.Reminders.UseDefault = false;
					result.Reminders.Overrides = new List<EventReminder>();
					result.Reminders.Overrides.Add(new EventReminder() {
						Method = "popup",
						Minutes = (long)evnt.ReminderAdvance.TotalMinutes,
					});
				}
				// The acknowledge stamp is written one minute before NextReminder. The inbound
				// ConvertEvent reads it back under the same key to recompute the next reminder.
				result.ExtendedProperties.Private["X-MOZ-LASTACK"] = new DateTimeValue(evnt.NextReminder.AddMinutes(-1)).Compose();
			}

			// Category names are composed into one iCalendar value-list string, which the inbound
			// side re-parses as a CATEGORIES property.
			if (evnt.Categories.Count > 0) {
				ValueCollection valueCollection = new ValueCollection();
				valueCollection.AddRange(evnt.Categories.Select(category => new TextValue(category.Name, false)).Cast<IValue>());
				result.ExtendedProperties.Private["X-MOZ-CATEGORIES"] = valueCollection.Compose();
			}
			// Properties of the first schedule component in the event's source calendar are
			// scanned for data that has no model field.
			ScheduleComponent mainComponent = evnt.Calendar.GetFirstScheduleComponent();
			bool isGoogleSourceEvent = false;
			var unknownProperties = new PropertyCollection();
			foreach (IProperty property in mainComponent.Properties) {
				// X-GOOGLE-CALENDAR-CONTENT-* properties are consumed by the first branch and
				// never copied out. Each flag below is taken only with exactly one value of the
				// expected type. A matching name with any other shape fails its test and falls
				// through to the generic X- branch, so it is kept as an unknown property instead.
				if (property.Name.StartsWith("X-GOOGLE-CALENDAR-CONTENT-", StringComparison.OrdinalIgnoreCase)) {
					isGoogleSourceEvent = true;
				} else if (property.Name.Equals("X-GOOGLE-CALENDAR-GUESTS-CAN-INVITE-OTHERS", StringComparison.OrdinalIgnoreCase) && property.Values.Count == 1 && property.Values[0] is BooleanValue) {
					result.GuestsCanInviteOthers = ((BooleanValue)property.Values[0]).BooleanData;
				} else if (property.Name.Equals("X-GOOGLE-CALENDAR-GUESTS-CAN-MODIFY", StringComparison.OrdinalIgnoreCase) && property.Values.Count == 1 && property.Values[0] is BooleanValue) {
					result.GuestsCanModify = ((BooleanValue)property.Values[0]).BooleanData;
				} else if (property.Name.Equals("X-GOOGLE-CALENDAR-GUESTS-CAN-SEE-OTHER-GUESTS", StringComparison.OrdinalIgnoreCase) && property.Values.Count == 1 && property.Values[0] is BooleanValue) {
					result.GuestsCanSeeOtherGuests = ((BooleanValue)property.Values[0]).BooleanData;
				} else if (property.Name.Equals("X-GOOGLE-CALENDAR-ANYONE-CAN-ADD-SELF", StringComparison.OrdinalIgnoreCase) && property.Values.Count == 1 && property.Values[0] is BooleanValue) {
					result.AnyoneCanAddSelf = ((BooleanValue)property.Values[0]).BooleanData;
				} else if (property.Name.Equals("X-GOOGLE-CALENDAR-COLOR-ID", StringComparison.OrdinalIgnoreCase) && property.Values.Count == 1 && property.Values[0] is TextValue) {
					result.ColorId = ((TextValue)property.Values[0]).TextData;
				} else if (property.Name.Equals("X-GOOGLE-EXTPROP", StringComparison.OrdinalIgnoreCase) && property.Values.Count == 1 && property.Values[0] is TextValue) {
					// NAME and TYPE parameters count only with exactly one value. TYPE is
					// upper-cased, so SHARED in any case routes the value to the shared
					// dictionary, which is created on first use. Any other or missing type goes to
					// private.
					string extendedPropertyName = null, extendedPropertyType = null;
					foreach (IParameter parameter in property.Parameters) {
						if (parameter.Name.Equals("NAME", StringComparison.OrdinalIgnoreCase) && parameter.Values.Count == 1) {
							extendedPropertyName = parameter.Values[0].Data;
						} else if (parameter.Name.Equals("TYPE", StringComparison.OrdinalIgnoreCase) && parameter.Values.Count == 1) {
							extendedPropertyType = parameter.Values[0].Data.ToUpper();
						}
					}
					if (extendedPropertyType == "SHARED") {
						if (result.ExtendedProperties.Shared == null) {
							result.ExtendedProperties.Shared = new Event.ExtendedPropertiesData.SharedData();
						}
						result.ExtendedProperties.Shared[extendedPropertyName] = ((TextValue)property.Values[0]).TextData;
					} else {
						result.ExtendedProperties.Private[extendedPropertyName] = ((TextValue)property.Values[0]).TextData;
					}
				} else if (property.Name.StartsWith("X-", StringComparison.OrdinalIgnoreCase) &&
				           !(property.Name.Equals("X-MICROSOFT-CDO-ALLDAYEVENT", StringComparison.OrdinalIgnoreCase) || property.Name.Equals("X-MICROSOFT-CDO-BUSYSTATUS", StringComparison.OrdinalIgnoreCase) || property.Name.Equals("X-MICROSOFT-CDO-BUSY-STATUS", StringComparison.OrdinalIgnoreCase))) {
					// Any remaining X- property, apart from the three excluded CDO names, is kept
					// for serialization below; non-X properties are not carried over.
					unknownProperties.Add(property);
				}
			}
			// The kept properties are composed as iCalendar text and split into 1024-character
			// pieces. The first piece goes under the base key, and later pieces under the base key
			// suffixed 1, 2 and so on. A 2500-character text gives the base key 1024 characters,
			// key 1 another 1024 and key 2 the last 452; the inbound side joins them back in that
			// order.
			if (unknownProperties.Count > 0) {
				StringWriter stringWriter = new StringWriter();
				unknownProperties.Compose(stringWriter);
				string extProp = stringWriter.ToString();
				int extPropSplit = 0;
				for (int pos = 0; pos < extProp.Length; pos += 1024) {
					string key = "http://zaltavik.com/ns/#calendar";
					if (extPropSplit > 0) key += extPropSplit.ToString(CultureInfo.InvariantCulture);
					result.ExtendedProperties.Private[key] = extProp.Substring(pos, Math.Min(1024, extProp.Length - pos));
					extPropSplit++;
				}
			}

				// Extra alarms become reminder overrides only when Reminders is absent or not
				// using defaults. The first VALARM is skipped. An alarm is taken only if its
				// trigger is relative, not after the start, and no more than 40320 minutes before
				// it.
				if (result.Reminders == null || (!result.Reminders.UseDefault.GetValueOrDefault(false))) {
					foreach (Alarm alarm in mainComponent.Components.FindAll("VALARM").Skip(1)) {
						if (alarm.TriggerDateTime != DateTime.MinValue) continue;
						if (alarm.TriggerDuration.Ticks > 0) continue;
						if (alarm.TriggerDuration.TotalMinutes < -(60 * 24 * 28)) continue;
						// If no reminder was built above, a Reminders object with an empty
						// override list is created here, leaving UseDefault unset.
						if (result.Reminders == null) {
							result.Reminders = new Event.RemindersData();
							result.Reminders.Overrides = new List<EventReminder>();
						}
						EventReminder reminder = new EventReminder();
						// Triggers before the start are negative, so a -15 minute trigger becomes
						// Minutes 15.
						reminder.Minutes = -(long)(alarm.TriggerDuration.TotalMinutes);
						// Only DISPLAY, X-GOOGLE-SMS and X-GOOGLE-EMAIL actions are added; alarms
						// with other actions are dropped.
						switch (alarm.Action) {
						case "DISPLAY":
							reminder.Method = "popup";
							result.Reminders.Overrides.Add(reminder);
							break;
						case "X-GOOGLE-SMS":
							reminder.Method = "sms";
							result.Reminders.Overrides.Add(reminder);
							break;
						case "X-GOOGLE-EMAIL":
							reminder.Method = "email";
							result.Reminders.Overrides.Add(reminder);
							break;
						}
					}
				}
			return result;
		}

		/// <summary>
		/// DateTime cannot represent year 0, so a leading 0000 is rewritten to 0001 before parsing;
		/// the result is adjusted to UTC.
		/// </summary>
		private static DateTime ParseDateTime(string dateTime) {
			if (dateTime.StartsWith("0000")) dateTime = "0001" + dateTime.Substring(4);
			return DateTime.Parse(dateTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
		}

		/// <summary>
		/// Looks the name up in TimeZoneConvert's mapping and returns the matching system zone. A
		/// null name, an unmapped name or a TimeZoneNotFoundException all yield null, which callers
		/// replace with their default zone.
		/// </summary>
		public static System.TimeZoneInfo ParseTimeZone(string timezoneName) {
			try {
				string[] tzNames;
				if (timezoneName != null && TimeZoneConvert.TryGetSystemName(timezoneName, out tzNames)) {
					return TimeZoneConvert.FindSystemTimeZoneByIds(tzNames);
				}
			} catch (TimeZoneNotFoundException) {
			}
			return null;
		}

		/// <summary>
		/// Two null rules count as equal, and one null as unequal. Otherwise rules match on
		/// daylight delta and transition times alone, ignoring the date ranges they apply to.
		/// </summary>
		private static bool FuzzyEqualsAdjustmentRule(TimeZoneInfo.AdjustmentRule rule1, TimeZoneInfo.AdjustmentRule rule2) {
			if (rule1 == null) return (rule2 == null);
			if (rule2 == null) return (rule1 == null);
			return (
				rule1.DaylightDelta == rule2.DaylightDelta &&
				rule1.DaylightTransitionStart == rule2.DaylightTransitionStart &&
				rule1.DaylightTransitionEnd == rule2.DaylightTransitionEnd);
		}

		/// <summary>
		/// Finds an Olson name in three passes. First it tries a direct mapping. Next it takes the
		/// first system zone with the same base offset, the same DST support, a fuzzily equal last
		/// adjustment rule and a mapped name. Last it tries the same match without the rule test.
		/// Etc/UTC is returned when all three fail.
		/// </summary>
		private static string GetOlsonTimeZone(TimeZoneInfo timeZone) {
			string result;
			if (TimeZoneConvert.TryGetOlsonName(timeZone, out result)) return result;
			foreach (TimeZoneInfo tz in TimeZoneInfo.GetSystemTimeZones()) {
				if (
					tz.BaseUtcOffset == timeZone.BaseUtcOffset &&
					tz.SupportsDaylightSavingTime == timeZone.SupportsDaylightSavingTime &&
					FuzzyEqualsAdjustmentRule(tz.GetAdjustmentRules().LastOrDefault(), timeZone.GetAdjustmentRules().LastOrDefault()) &&
					TimeZoneConvert.TryGetOlsonName(tz, out result)
				) return result;
			}
			foreach (TimeZoneInfo tz in TimeZoneInfo.GetSystemTimeZones()) {
				if (
					tz.BaseUtcOffset == timeZone.BaseUtcOffset &&
					tz.SupportsDaylightSavingTime == timeZone.SupportsDaylightSavingTime &&
					TimeZoneConvert.TryGetOlsonName(tz, out result)
				) return result;
			}
			return "Etc/UTC";
		}

		/// <summary>
		/// Formats a UTC instant as an API date or date-time. A floating zone on a timed value is
		/// replaced by the local zone so that a zone name can be sent; a floating all-day value
		/// gets no TimeZone at all.
		/// </summary>
		private static EventDateTime ConvertDateTime(DateTime dateTimeUtc, TimeZoneInfo timeZone, bool useDate) {
			EventDateTime result = new EventDateTime();
			if (Equals(timeZone, TimeZoneConvert.Floating) && !useDate) {
				timeZone = TimeZoneInfo.Local;
			}
			// Date form drops the time part entirely. Timed values always end in Z because the
			// input is already UTC.
			if (useDate) result.Date = dateTimeUtc.ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture);
			else result.DateTime = dateTimeUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture);
			if (!Equals(timeZone, TimeZoneConvert.Floating)) result.TimeZone = GetOlsonTimeZone(timeZone);
			return result;
		}

		/// <summary>
		/// Inverse of the formatter above: a Date yields a floating zone, otherwise the zone is
		/// resolved from its name and may come back null.
		/// </summary>
		public static DateTime ConvertDateTime(EventDateTime dateTime, out TimeZoneInfo timeZone) {
			if (dateTime.Date != null) {
				timeZone = TimeZoneConvert.Floating;
				return ParseDateTime(dateTime.Date);
			} else {
				timeZone = ParseTimeZone(dateTime.TimeZone);
				return ParseDateTime(dateTime.DateTime);
			}
		}

		/// <summary>
		/// Statuses other than the four listed map to null, leaving the attendee's response unset.
		/// </summary>
		private static string PartStatusToResponseStatus(StandardAttendeePartStatus partStatus) {
			switch (partStatus) {
			case StandardAttendeePartStatus.NeedsAction: return "needsAction";
			case StandardAttendeePartStatus.Tentative: return "tentative";
			case StandardAttendeePartStatus.Declined: return "declined";
			case StandardAttendeePartStatus.Accepted: return "accepted";
			default: return null;
			}
		}

		/// <summary>
		/// Unknown or null strings fall back to None.
		/// </summary>
		private static StandardAttendeePartStatus ResponseStatusToPartStatus(string partStatus) {
			switch (partStatus) {
			case "needsAction": return StandardAttendeePartStatus.NeedsAction;
			case "tentative": return StandardAttendeePartStatus.Tentative;
			case "declined": return StandardAttendeePartStatus.Declined;
			case "accepted": return StandardAttendeePartStatus.Accepted;
			default: return StandardAttendeePartStatus.None;
			}
		}

		/// <summary>
		/// Classes other than the three listed map to null, leaving Visibility unset.
		/// </summary>
		private static string ScheduleClassToVisibility(StandardScheduleClass scheduleClass) {
			switch (scheduleClass) {
			case StandardScheduleClass.Public: return "public";
			case StandardScheduleClass.Private: return "private";
			case StandardScheduleClass.Confidential: return "confidential";
			default: return null;
			}
		}

		/// <summary>
		/// Unknown or missing visibility becomes None.
		/// </summary>
		private static StandardScheduleClass VisibilityToScheduleClass(string visibility) {
			switch (visibility) {
			case "public": return StandardScheduleClass.Public;
			case "private": return StandardScheduleClass.Private;
			case "confidential": return StandardScheduleClass.Confidential;
			default: return StandardScheduleClass.None;
			}
		}

		/// <summary>
		/// Unknown or missing status becomes NoStatus; the reverse mapping below sends NoStatus and
		/// Confirmed alike as confirmed.
		/// </summary>
		private static ScheduleStatus StatusToScheduleStatus(string status) {
			switch (status) {
			case "confirmed": return ScheduleStatus.Confirmed;
			case "tentative": return ScheduleStatus.Tentative;
			case "cancelled": return ScheduleStatus.Cancelled;
			default: return ScheduleStatus.NoStatus;
			}
		}

		private static string ScheduleStatusToStatus(ScheduleStatus scheduleStatus) {
			switch (scheduleStatus) {
			case ScheduleStatus.Tentative: return "tentative";
			case ScheduleStatus.Cancelled: return "cancelled";
			default: return "confirmed";
			}
		}

		/// <summary>
		/// Email is preferred; without it, the profile prefix plus Id is used, the same two forms
		/// the outbound side strips.
		/// </summary>
		public static Uri GetAttendeeUri(EventAttendee attendee) {
			if (attendee.Email != null) return new Uri("mailto:" + attendee.Email);
			return new Uri("https://plus.google.com/" + attendee.Id);
		}

		/// <summary>
		/// Builds a model event from a Google event. defaultTimezone stands in wherever the API
		/// gives no usable zone. Data without a model field is collected into a lazily created
		/// Calendar holding one event, which is handed to EventComposer as its unknown properties.
		/// </summary>
		public static IEvent ConvertEvent(Folder folder, Event evnt, TimeZoneInfo defaultTimezone)
		{
			TimeZoneInfo startTimezone = null, endTimezone = null;
			DateTime start = evnt.Start == null ? DateTime.MinValue : ConvertDateTime(evnt.Start, out startTimezone);
			// An unspecified end collapses to the start. A missing End becomes DateTime.MaxValue,
			// and a missing Start becomes DateTime.MinValue.
			DateTime end = (evnt.EndTimeUnspecified.GetValueOrDefault(false)) ? start : (evnt.End == null ? DateTime.MaxValue : ConvertDateTime(evnt.End, out endTimezone));
			if (startTimezone == null) startTimezone = defaultTimezone;
			if (endTimezone == null) endTimezone = defaultTimezone;

			List<IAttendee> attendees = new List<IAttendee>();
			List<ICategory> categories = new List<ICategory>();
			// A span of -1 tick marks that there is no reminder; the check near the end tests for
			// exactly -1 ticks.
			TimeSpan reminderAdvance = new TimeSpan(-1);
			ScheduleStatus scheduleStatus = StatusToScheduleStatus(evnt.Status);
			Calendar unknownData = null;
			CalendarEvent unknownEvent = null;

			if (evnt.Attendees != null) {
				foreach (EventAttendee attendee in evnt.Attendees) {
					attendees.Add(new AttendeeComposer(
						null,
						attendee.DisplayName ?? "",
						GetAttendeeUri(attendee),
						new AttendeeType((attendee.Resource ?? false) ? StandardAttendeeType.Resource : StandardAttendeeType.Required),
						new AttendeeRole((attendee.Optional ?? false) ? StandardAttendeeRole.OptionalParticipant : StandardAttendeeRole.RequiredParticipant),
						new AttendeePartStatus(ResponseStatusToPartStatus(attendee.ResponseStatus)),
						true, new Uri[0], new Uri[0], null,
						Int32.MinValue,
						DateTime.MinValue));
				}
			}
			if (evnt.Reminders != null) {
				// The unknown-data calendar is created whenever Reminders is present, even if no
				// alarm ends up in it.
				if (unknownData == null) {
					unknownData = new Calendar();
					unknownEvent = new CalendarEvent();
					unknownData.Components.Add(unknownEvent);
				}
				// UseDefault takes the folder's default advance. Otherwise the first popup
				// override sets the advance and becomes a DISPLAY alarm. Every other override,
				// including later popups, is added as its own alarm.
				if (evnt.Reminders.UseDefault ?? false) {
					reminderAdvance = folder.DefaultReminderAdvance;
				} else if (evnt.Reminders.Overrides != null) {
					EventReminder popupReminder = evnt.Reminders.Overrides.FirstOrDefault(r => r.Method == "popup");
					if (popupReminder != null) {
						reminderAdvance = new TimeSpan(popupReminder.Minutes.Value * TimeSpan.TicksPerMinute);
						Alarm alarm = new Alarm() {
							Action = "DISPLAY",
							TriggerDuration = -reminderAdvance,
						};
						unknownEvent.Components.Add(alarm);
					}
					foreach (EventReminder reminder in evnt.Reminders.Overrides) {
						if (reminder == popupReminder) continue;
						Alarm alarm = new Alarm();
						// A method outside email, sms and popup gets no Action from this switch
						// but is still added with its trigger.
						switch (reminder.Method) {
						case "email":
							alarm.Action = "X-GOOGLE-EMAIL";
							break;
						case "sms":
							alarm.Action = "X-GOOGLE-SMS";
							break;
						case "popup":
							alarm.Action = "DISPLAY";
							break;
						}
						alarm.TriggerDuration = TimeSpan.FromMinutes(-(reminder.Minutes.Value));
						unknownEvent.Components.Add(alarm);
					}
				}
			}
			DateTime recurrenceId = DateTime.MinValue;
			TimeZoneInfo recurrenceIdTimeZone = null;
			// An exception instance takes its recurrence id from OriginalStartTime. A cancelled
			// instance without one falls back to parsing the id suffix. Only the eight-character
			// date form is marked floating; the timed form keeps a null zone, which becomes
			// defaultTimezone below.
			if (evnt.RecurringEventId != null && evnt.OriginalStartTime != null) {
				recurrenceId = ConvertDateTime(evnt.OriginalStartTime, out recurrenceIdTimeZone);
			} else if (EventConvert.IsOccurrenceId(evnt.Id) && evnt.Status == "cancelled") {
				int recurrenceIdPos = evnt.Id.LastIndexOf("_", StringComparison.OrdinalIgnoreCase);
				if (DateTime.TryParseExact(evnt.Id.Substring(recurrenceIdPos + 1), new string[] { "yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd" }, null, DateTimeStyles.AdjustToUniversal, out recurrenceId) && recurrenceIdPos == evnt.Id.Length - 9) {
					recurrenceIdTimeZone = TimeZoneConvert.Floating;
				}
			}
			if (recurrenceIdTimeZone == null) recurrenceIdTimeZone = defaultTimezone;
			DateTime clientLastAck = DateTime.MinValue;
			DateTime clientSnoozeTime = DateTime.MinValue;
			if (evnt.ExtendedProperties != null) {
				bool hasPrivate = (evnt.ExtendedProperties.Private != null);
				bool hasShared = (evnt.ExtendedProperties.Shared != null);
				{
					string lastAckString;
					// Each key is looked up in the private dictionary first and in shared only if
					// it is absent there. An unparsable value is ignored and leaves MinValue.
					if ((hasPrivate && evnt.ExtendedProperties.Private.TryGetValue("X-MOZ-LASTACK", out lastAckString)) || (hasShared && evnt.ExtendedProperties.Shared.TryGetValue("X-MOZ-LASTACK", out lastAckString))) {
						try {
							clientLastAck = new DateTimeValue(lastAckString).DateTimeData;
						} catch (FormatException) {
						}
					}
				}
				{
					string snoozeTime;
					if ((hasPrivate && evnt.ExtendedProperties.Private.TryGetValue("X-MOZ-SNOOZE-TIME", out snoozeTime)) || (hasShared && evnt.ExtendedProperties.Shared.TryGetValue("X-MOZ-SNOOZE-TIME", out snoozeTime))) {
						try {
							clientSnoozeTime = new DateTimeValue(snoozeTime).DateTimeData;
						} catch (FormatException) {
						}
					}
				}
				{
					string categoriesString;
					if ((hasPrivate && evnt.ExtendedProperties.Private.TryGetValue("X-MOZ-CATEGORIES", out categoriesString)) || (hasShared && evnt.ExtendedProperties.Shared.TryGetValue("X-MOZ-CATEGORIES", out categoriesString))) {
						// The stored string is parsed by prefixing a CATEGORIES name, and
						// Stream.Null gives the parser no further lines to read. Each text value
						// becomes a category from the shared manager.
						Property categoriesProperty = new Property("CATEGORIES:" + categoriesString, new CalendarStreamReader(Stream.Null));
						foreach (Value value in categoriesProperty.Values) {
							TextValue textValue = value as TextValue;
							if (textValue != null) {
								categories.Add(CategoriesManager.Instance.GetCategory(textValue.TextData, CategoryParentTypes.Calendar));
							}
						}
					}
				}
				string extPropData;
				// The base key may be in either dictionary, but numbered continuation parts are
				// read from private only, starting at 1 and stopping at the first missing number.
				if ((hasPrivate && evnt.ExtendedProperties.Private.TryGetValue("http://zaltavik.com/ns/#calendar", out extPropData)) || (hasShared && evnt.ExtendedProperties.Shared.TryGetValue("http://zaltavik.com/ns/#calendar", out extPropData))) {
					if (unknownData == null) {
						unknownData = new Calendar();
						unknownEvent = new CalendarEvent();
						unknownData.Components.Add(unknownEvent);
					}
					if (hasPrivate) {
						int i = 1;
						while (true) {
							string key = "http://zaltavik.com/ns/#calendar" + i.ToString(CultureInfo.InvariantCulture);
							string extPropPart;
							if (!evnt.ExtendedProperties.Private.TryGetValue(key, out extPropPart))
								break;
							extPropData += extPropPart;
							++i;
						}
					}

					// The joined text is read line by line as iCalendar properties of the unknown
					// event; a line with neither ';' nor ':' ends the read.
					CalendarStreamReader reader = new CalendarStreamReader(new MemoryStream(Encoding.UTF8.GetBytes(extPropData)));
					string propertyLine;
					while ((propertyLine = reader.ReadLine()) != null) {
						if (propertyLine.IndexOfAny(new char[] { ';', ':' }) == -1) { break; }
						unknownEvent.Properties.Add(new Property(propertyLine, reader, unknownEvent));
					}
				}
				if (hasPrivate) {
					// Every other private key is kept as an X-GOOGLE-EXTPROP with NAME and
					// TYPE=PRIVATE, which the outbound side turns back into extended properties.
					// StartsWith excludes the base key and all numbered parts.
					foreach (string key in evnt.ExtendedProperties.Private.Keys) {
						if (key != "X-MOZ-LASTACK" && key != "X-MOZ-SNOOZE-TIME" && key != "X-MOZ-CATEGORIES" && !key.StartsWith("http://zaltavik.com/ns/#calendar")) {
							if (unknownData == null) {
								unknownData = new Calendar();
								unknownEvent = new CalendarEvent();
								unknownData.Components.Add(unknownEvent);
							}
							Property property = new Property("X-GOOGLE-EXTPROP", new Value(evnt.ExtendedProperties.Private[key]));
							property.Parameters.Add(new Parameter("NAME", new ParameterValue(key)));
							property.Parameters.Add(new Parameter("TYPE", new ParameterValue("PRIVATE")));
							unknownEvent.Properties.Add(property);
						}
					}
				}
				if (hasShared) {
					foreach (string key in evnt.ExtendedProperties.Shared.Keys) {
						// Shared keys skip only the exact base key, since continuation parts are
						// written to private only.
						if (key != "http://zaltavik.com/ns/#calendar") {
							if (unknownData == null) {
								unknownData = new Calendar();
								unknownEvent = new CalendarEvent();
								unknownData.Components.Add(unknownEvent);
							}
							Property property = new Property("X-GOOGLE-EXTPROP", new Value(evnt.ExtendedProperties.Shared[key]));
							property.Parameters.Add(new Parameter("NAME", new ParameterValue(key)));
							property.Parameters.Add(new Parameter("TYPE", new ParameterValue("SHARED")));
							unknownEvent.Properties.Add(property);
						}
					}
				}
			}
			if (evnt.Recurrence != null) {
				if (unknownData == null) {
					unknownData = new Calendar();
					unknownEvent = new CalendarEvent();
					unknownData.Components.Add(unknownEvent);
				}
				// Each recurrence string is parsed as a whole property line; lines that throw
				// FormatException are dropped.
				foreach (string recurrence in evnt.Recurrence) {
					try {
						Property property = new Property(recurrence, new CalendarStreamReader(Stream.Null));
						unknownEvent.Properties.Add(property);
					} catch (FormatException) {
					}
				}
				// The unknown event gets its start and end in the local time of their zones, along
				// with the zone ids. A VTIMEZONE is added for each zone that is neither UTC nor
				// floating, and for the end zone only if its id differs from the start's.
				unknownEvent.StartTzId = startTimezone.Id;
				unknownEvent.Start = TimeZoneConvert.ConvertTimeFromUtc(start, startTimezone);
				unknownEvent.EndTzId = endTimezone.Id;
				unknownEvent.End = TimeZoneConvert.ConvertTimeFromUtc(end, endTimezone);
				if (startTimezone != TimeZoneInfo.Utc && startTimezone != TimeZoneConvert.Floating) {
					unknownData.Components.Add(TimeZoneConvert.ToiCalendar(startTimezone));
				}
				if (startTimezone.Id != endTimezone.Id && endTimezone != TimeZoneInfo.Utc && endTimezone != TimeZoneConvert.Floating) {
					unknownData.Components.Add(TimeZoneConvert.ToiCalendar(endTimezone));
				}
			}
			// Gadget fields are stored as X-GOOGLE-CALENDAR-CONTENT-* properties, one per non-null
			// field, and each preference as its own property with a NAME parameter.
			if (evnt.Gadget != null) {
				if (unknownData == null) {
					unknownData = new Calendar();
					unknownEvent = new CalendarEvent();
					unknownData.Components.Add(unknownEvent);
				}
				if (evnt.Gadget.Type != null) {
					unknownEvent.Properties.Add(new Property("X-GOOGLE-CALENDAR-CONTENT-TYPE", new TextValue(evnt.Gadget.Type, false)));
				}
				if (evnt.Gadget.Title != null) {
					unknownEvent.Properties.Add(new Property("X-GOOGLE-CALENDAR-CONTENT-TITLE", new TextValue(evnt.Gadget.Title, false)));
				}
				if (evnt.Gadget.Link != null) {
					unknownEvent.Properties.Add(new Property("X-GOOGLE-CALENDAR-CONTENT-URL", new TextValue(evnt.Gadget.Link, false)));
				}
				if (evnt.Gadget.IconLink != null) {
					unknownEvent.Properties.Add(new Property("X-GOOGLE-CALENDAR-CONTENT-ICON", new TextValue(evnt.Gadget.IconLink, false)));
				}
				if (evnt.Gadget.Width != null) {
					unknownEvent.Properties.Add(new Property("X-GOOGLE-CALENDAR-CONTENT-WIDTH", new IntegerValue((int)(evnt.Gadget.Width.Value))));
				}
				if (evnt.Gadget.Height != null) {
					unknownEvent.Properties.Add(new Property("X-GOOGLE-CALENDAR-CONTENT-HEIGHT", new IntegerValue((int)(evnt.Gadget.Height.Value))));
				}
				if (evnt.Gadget.Display != null) {
					unknownEvent.Properties.Add(new Property("X-GOOGLE-CALENDAR-CONTENT-DISPLAY", new TextValue(evnt.Gadget.Display, false)));
				}
				if (evnt.Gadget.Preferences != null) {
					foreach (string key in evnt.Gadget.Preferences.Keys) {
						Property property = new Property("X-GOOGLE-CALENDAR-CONTENT-GADGET-PREF", new TextValue(evnt.Gadget.Preferences[key], false));
						property.Parameters.Add(new Parameter("NAME", new ParameterValue(key)));
						unknownEvent.Properties.Add(property);
					}
				}
			}
			// Guest permission flags and the color id are stored under the same property names the
			// outbound side reads back into these fields.
			if (evnt.GuestsCanInviteOthers != null || evnt.GuestsCanModify != null || evnt.GuestsCanSeeOtherGuests != null || evnt.AnyoneCanAddSelf != null || evnt.ColorId != null) {
				if (unknownData == null) {
					unknownData = new Calendar();
					unknownEvent = new CalendarEvent();
					unknownData.Components.Add(unknownEvent);
				}
				if (evnt.GuestsCanInviteOthers != null) {
					unknownEvent.Properties.Add(new Property("X-GOOGLE-CALENDAR-GUESTS-CAN-INVITE-OTHERS", new BooleanValue(evnt.GuestsCanInviteOthers.Value)));
				}
				if (evnt.GuestsCanModify != null) {
					unknownEvent.Properties.Add(new Property("X-GOOGLE-CALENDAR-GUESTS-CAN-MODIFY", new BooleanValue(evnt.GuestsCanModify.Value)));
				}
				if (evnt.GuestsCanSeeOtherGuests != null) {
					unknownEvent.Properties.Add(new Property("X-GOOGLE-CALENDAR-GUESTS-CAN-SEE-OTHER-GUESTS", new BooleanValue(evnt.GuestsCanSeeOtherGuests.Value)));
				}
				if (evnt.AnyoneCanAddSelf != null) {
					unknownEvent.Properties.Add(new Property("X-GOOGLE-CALENDAR-ANYONE-CAN-ADD-SELF", new BooleanValue(evnt.AnyoneCanAddSelf.Value)));
				}
				if (evnt.ColorId != null) {
					unknownEvent.Properties.Add(new Property("X-GOOGLE-CALENDAR-COLOR-ID", new TextValue(evnt.ColorId, false)));
				}
			}
			Uri organizerAddress;
			if (evnt.Organizer != null) {
				// If Uri.TryCreate fails, the address stays null.
				if (evnt.Organizer.Email != null) Uri.TryCreate("mailto:" + evnt.Organizer.Email, UriKind.Absolute, out organizerAddress);
				else if (evnt.Organizer.Id != null) Uri.TryCreate("https://plus.google.com/" + evnt.Organizer.Id, UriKind.Absolute, out organizerAddress);
				else organizerAddress = null;
			} else organizerAddress = null;
			DateTime created;
			// A missing or unparsable timestamp leaves DateTime.MinValue.
			DateTime.TryParse(evnt.Created, null, DateTimeStyles.AdjustToUniversal, out created);
			DateTime updated;
			DateTime.TryParse(evnt.Updated, null, DateTimeStyles.AdjustToUniversal, out updated);

			// Local-time fields are marked Unspecified and UTC fields Utc explicitly; the
			// recurrence id is converted with its own zone.
			EventComposer result = new EventComposer(null, null,
				created, // .Created
				DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(startTimezone, start), DateTimeKind.Unspecified), // .EventStart
				DateTime.SpecifyKind(start, DateTimeKind.Utc), // .EventStartUtc
				startTimezone, // .EventStartTimeZone
				DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(endTimezone, end), DateTimeKind.Unspecified), // .EventEnd
				DateTime.SpecifyKind(end, DateTimeKind.Utc), // .EventEndUtc
				endTimezone, // .EventEndTimeZone
				scheduleStatus, // .ScheduleStatus
				evnt.Summary ?? "", // .Subject
				evnt.Description ?? "", // .SchedulePlainTextBody
				evnt.Location ?? "", // .Location
				unknownData, // .ScheduleUnknownProperties
				categories, // .Categories
				attendees, // .Attendees
				evnt.Organizer != null ? evnt.Organizer.DisplayName : "", // .OrganizerDisplayName
				organizerAddress, // .OrganizerAddress
				new ScheduleClass(VisibilityToScheduleClass(evnt.Visibility)), // .ScheduleClass
				evnt.Transparency == null ? ScheduleTransparency.Unset : (evnt.Transparency == "opaque" ? ScheduleTransparency.Opaque : ScheduleTransparency.Transparent), // .ScheduleTransparency
				reminderAdvance, // .ReminderAdvance
				DateTime.MaxValue, // .NextReminder
				DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(recurrenceIdTimeZone, recurrenceId), DateTimeKind.Unspecified), // .RecurrenceIdStart
				DateTime.SpecifyKind(recurrenceId, DateTimeKind.Utc), // .RecurrenceIdStartUtc
				recurrenceIdTimeZone, // .RecurrenceIdStartTimeZone
				null, // .Attachments
				evnt.ICalUID, // .ScheduleComponentUid
				evnt.Sequence == null ? 0 : (int)evnt.Sequence.Value, // .ScheduleComponentSequence
				updated); // .Updated
			// Recurrence is applied after composition, from the RRULE and related lines collected
			// in unknownEvent, and then its rule boundaries are computed.
			if (evnt.Recurrence != null) {
				ScheduleConvert.UpdateRecurrence(result, unknownData, unknownEvent);
				result.Recurrence.CalculateRuleBoundaries();
			}
			// When a reminder exists, the next one is computed from now if there is no
			// acknowledgement. Otherwise it is computed from the last ack plus the advance, in
			// local time, and an ack year past 9990 means never. A snooze time then overrides the
			// result.
			if (reminderAdvance.Ticks != -1) {
				result.UpdateNextReminder(clientLastAck == DateTime.MinValue ? DateTime.Now : (
					clientLastAck.Year > 9990 ? DateTime.MaxValue : TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, clientLastAck + result.ReminderAdvance)));
				if (clientSnoozeTime != DateTime.MinValue) result.NextReminder = clientSnoozeTime;
			}
			// Having any attendee marks the event as previously scheduled; a flag that is already
			// set is never cleared.
			result.PreviouslyScheduled |= result.Attendees.Count > 0;
            return result;
		}

    }
}
