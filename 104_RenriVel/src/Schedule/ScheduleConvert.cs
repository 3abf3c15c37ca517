/*
 * Translates between the application's schedule objects (events and tasks) and iCalendar
 * components, in both directions. Inbound, UpdateScheduleObjectFromComponent resolves the start
 * zone and date, passes control to the event or task helper for the end or due value, merges
 * attendees and attachments into the existing lists, rebuilds the reminder from VALARM
 * subcomponents, and rebuilds category relations, with UpdateRecurrence handling RRULE and EXDATE.
 * Outbound, UpdateComponentFromScheduleObject creates the component and calendar when needed, then
 * writes the recurrence id, dates, alarms, recurrence rules and attachments, and reports whether a
 * tracked change was made. A TZID is resolved first against the VTIMEZONE components of the passed
 * calendar, then through TryGetOlsonTimeZone and TryGetSystemTimeZone. On output, named zones are
 * added to the calendar. ScheduleConvertOptions flags steer zone renaming, DATE values for all-day
 * items and the shape of alarms.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using RenriVel.Calendar;
using RenriVel.ComponentModel;
using RenriVel.Collections;
using RenriVel.IO;
using RenriVel.Mail;
using RenriVel.Net;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.TimeZone;
using RenriVel.Utils;
using RenriVel.Contacts;
using RenriVel.Attachments;
using RenriVel.Schedule.Task;
using RenriVel.iCalendar;
using RenriVel.Schedule.Attendee.ContactAttendee;
using RenriVel.Categories;

namespace RenriVel.Schedule
{
	/// <summary>
	/// Encapsulates methods to convert schedule objects (events and tasks)
	/// from/to iCalendar components.
	/// </summary>
	public class ScheduleConvert   
	{
		/// <summary>
		/// Returns the calendar of the schedule object.
		/// </summary>
		public RenriVel.iCalendar.Calendar ToCalendar(IScheduleObject scheduleObject)
		{
			// An instance method that hands back the object's own Calendar property as is, with no
			// conversion from the object's fields.
			return scheduleObject.Calendar;
		}

        /// <summary>
        /// Update all the fields except the status from scheduleObject from the provided
        /// ScheduleComponent and Calendar.
        /// </summary>
        /// <param name="scheduleObject">Schedule object to be updated.</param>
        /// <param name="calendar">The e-mail calendar, with references to timezones used in the component and attachments inside. This method searches the calendar for timezones with the ID provided in the start and end tzid.</param>
        /// <param name="updatingComponent">The e-mail schedule component instance to extract the data from.</param>
        public static void UpdateScheduleObjectFromComponent(IScheduleObject scheduleObject, RenriVel.iCalendar.Calendar calendar, RenriVel.iCalendar.ScheduleComponent updatingComponent)
        {
            // Passes ScheduleConvertOptions.None, so the recurrence id and its zone on the object
            // are left untouched by this overload.
            UpdateScheduleObjectFromComponent(scheduleObject, calendar, updatingComponent, ScheduleConvertOptions.None);
        }

        /// <summary>
        /// Update all the fields except the status from scheduleObject from the provided
        /// ScheduleComponent and Calendar.
        /// </summary>
        /// <param name="scheduleObject">Schedule object to be updated.</param>
        /// <param name="calendar">The e-mail calendar, with references to timezones used in the component and attachments inside. This method searches the calendar for timezones with the ID provided in the start and end tzid.</param>
        /// <param name="updatingComponent">The e-mail schedule component instance to extract the data from.</param>
        /// <param name="options">Conversion modifier options.</param>
        public static void UpdateScheduleObjectFromComponent(IScheduleObject scheduleObject, RenriVel.iCalendar.Calendar calendar, RenriVel.iCalendar.ScheduleComponent updatingComponent, ScheduleConvertOptions options)
        {
            // A TZID is resolved in order: a VTIMEZONE in the passed calendar, then the
            // TryGetOlsonTimeZone lookup, then the system lookup. If none of them knows the ID, a
            // FormatException naming the ID stops the whole update before any field has been
            // written except none yet.
            string startTzid;
            if ((startTzid = updatingComponent.StartTzId) != null)
            {
                TimeZoneInfo timeZone;
                RenriVel.iCalendar.TimeZone timeZoneComponent;
                // A zone definition carried inside the calendar wins over a built-in zone with the
                // same ID, so the sender's rules are used when both exist.
                if ((timeZoneComponent = calendar.GetTimeZone(startTzid)) != null)
                    timeZone = TimeZoneConvert.FromiCalendar(timeZoneComponent);
                else if (!TimeZoneConvert.TryGetOlsonTimeZone(startTzid, out timeZone) &&
                    !TimeZoneConvert.TryGetSystemTimeZone(startTzid, out timeZone))
                    throw new FormatException(string.Format(Resources.Protocols.CalDav.Synchronizer.
                        TheCalendarDoesntContainATimezone, startTzid));
                scheduleObject.StartTimeZone = timeZone;
            }
            else
            {
                // With no TZID, a DTSTART of UTC kind maps to the UTC zone and anything else
                // becomes the floating zone, meaning a wall-clock time with no fixed offset.
                DateTime start = updatingComponent.Start;
                if (start.Kind == DateTimeKind.Utc)
                    scheduleObject.StartTimeZone = TimeZoneInfo.Utc;
                else 
                    scheduleObject.StartTimeZone = TimeZoneConvert.Floating;
            }
            // The zone lives in StartTimeZone, so the stored date has its kind reset to
            // Unspecified. A recurring object keeps its start in Recurrence.RecurrenceStart rather
            // than Start. This must run before the event or task helper below, because those
            // helpers read Start to derive the end.
            if (scheduleObject.Type == RecurringItemType.Recurring)
                scheduleObject.Recurrence.RecurrenceStart = DateTime.SpecifyKind(updatingComponent.Start, DateTimeKind.Unspecified);
            else
                scheduleObject.Start = DateTime.SpecifyKind(updatingComponent.Start, DateTimeKind.Unspecified);
            // The as-casts yield null when the component kind differs. Only the value matching the
            // object's interface is passed on.
            RenriVel.iCalendar.Event updatingEvent = updatingComponent as RenriVel.iCalendar.Event;
            RenriVel.iCalendar.Task updatingTask = updatingComponent as RenriVel.iCalendar.Task;
            if (scheduleObject is IEvent)
                UpdateEventFromComponent(scheduleObject as IEvent, calendar, updatingEvent);
            else if (scheduleObject is ITask)
                UpdateTaskFromComponent(scheduleObject as ITask, calendar, updatingTask);
            scheduleObject.Created = updatingComponent.Created;
            scheduleObject.Summary = updatingComponent.Summary;
            scheduleObject.Description = updatingComponent.Description;
            scheduleObject.Location = updatingComponent.Location;
            scheduleObject.Class = updatingComponent.Class;
            scheduleObject.Status = updatingComponent.Status;
            // Attendee merge works on a snapshot of the current list. Each incoming attendee
            // updates the first existing one with the same address in place, and that match is
            // taken out of the snapshot. Incoming attendees without a match are added. Whatever
            // stays in the snapshot is removed. Example: existing A, B and incoming B, C give B
            // updated, C added and A removed.
            List<IAttendee> dbAttendees = new List<IAttendee>(scheduleObject.Attendees);
            foreach (IAttendee attendee in updatingComponent.Attendees)
            {
                IAttendee dbAttendee = null;
                foreach (IAttendee dbAttendeeAux in dbAttendees)
                {
                    // Addresses are compared with UriCompare.Equals. Because a match leaves the
                    // snapshot, a second incoming entry with the same address finds nothing and is
                    // added as a separate attendee.
                    if (UriCompare.Equals(dbAttendeeAux.AttendeeAddress, attendee.AttendeeAddress))
                    {
                        dbAttendeeAux.DelegatedFrom = attendee.DelegatedFrom;
                        dbAttendeeAux.DelegatedTo = attendee.DelegatedTo;
                        dbAttendeeAux.DisplayName = attendee.DisplayName;
                        dbAttendeeAux.PartStatus = attendee.PartStatus;
                        dbAttendeeAux.Role = attendee.Role;
                        dbAttendeeAux.Rsvp = attendee.Rsvp;
                        dbAttendeeAux.SentBy = attendee.SentBy;
                        dbAttendeeAux.Type = attendee.Type;
                        dbAttendeeAux.ScheduleStatus = attendee.ScheduleStatus;
                        dbAttendeeAux.ScheduleAgent = attendee.ScheduleAgent;
                        dbAttendee = dbAttendeeAux;
                        // Removing from the list being enumerated is only possible here because
                        // the break right after ends that enumeration.
                        dbAttendees.Remove(dbAttendeeAux);
                        break;
                    }
                }
                // The component's own attendee instance is added, not a copy.
                if (dbAttendee == null)
                    scheduleObject.Attendees.Add(attendee);
            }
            foreach(IAttendee attendeeToRemove in dbAttendees)
                scheduleObject.Attendees.Remove(attendeeToRemove);
            scheduleObject.OrganizerAddress = updatingComponent.Organizer;
            scheduleObject.OrganizerDisplayName = updatingComponent.OrganizerDisplayName;
            scheduleObject.OrganizerSentBy = updatingComponent.OrganizerSentBy;
            // The flag is only ever raised here, never cleared. Once set, it stays true even if
            // the attendee list later becomes empty.
            scheduleObject.PreviouslyScheduled |= scheduleObject.Attendees.Count > 0;
            // Recurrence rules are only taken for Normal and Recurring objects. Overridden and
            // Occurrence items keep what they have. Rule boundaries are recalculated after the
            // rules change so they match the new rules.
            if (scheduleObject.Type == RecurringItemType.Normal || scheduleObject.Type == RecurringItemType.Recurring)
            {
                UpdateRecurrence(scheduleObject, calendar, updatingComponent);
                scheduleObject.Recurrence.CalculateRuleBoundaries();
            }
            
            // The UTC maximum is used as the NextReminder value for an absolute reminder that has
            // already been acknowledged.
            DateTime maxValUtc = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
            // Only the first VALARM is read as the main reminder. A second one, if present, is
            // read further down as a snooze alarm.
            List<Alarm> alarms = new List<Alarm>(updatingComponent.Components.FindAll("VALARM").Cast<Alarm>());
            // A first alarm whose ACTION is NONE, compared without regard to case, counts as no
            // reminder, the same as having no alarm at all.
            if (alarms.Count > 0 && !string.Equals(alarms[0].Action, "NONE", StringComparison.InvariantCultureIgnoreCase))
            {
                Alarm alarm = alarms[0];
                IProperty trigger = alarm.Properties.Find("TRIGGER");
                if (trigger != null && trigger.Values.Count > 0)
                {
                    // The acknowledgement moment is the latest of three values: the alarm's
                    // LastAck, its Acknowledged value, and the component-level last-acknowledged
                    // extension property.
                    DateTime outlookLastAck = updatingComponent.Properties.GetDateTimeValueProperty("X-MOZ-LASTACK");
                    DateTime lastAcked = alarm.LastAck;
                    if (alarm.Acknowledged > lastAcked)
                        lastAcked = alarm.Acknowledged;
                    if (outlookLastAck > lastAcked)
                        lastAcked = outlookLastAck;
                    DateTime snoozeTime = updatingComponent.SnoozeTime;
                    // An absolute DATE-TIME trigger is marked by a ReminderAdvance of exactly -1
                    // tick, which the outbound code checks for. The next reminder is the trigger
                    // time, or the UTC maximum if the trigger was already acknowledged after it. A
                    // set SnoozeTime overrides both.
                    if (trigger.Values[0] is DateTimeValue)
                    {
                        DateTimeValue dateTimeValue = trigger.Values[0] as DateTimeValue;
                        scheduleObject.ReminderAdvance = new TimeSpan(-1);
                        if (snoozeTime == default(DateTime))
                            scheduleObject.NextReminder = lastAcked > dateTimeValue.DateTimeData ? maxValUtc : dateTimeValue.DateTimeData;
                        else
                            scheduleObject.NextReminder = snoozeTime;
                    }
                    else
                    {
                        // For a relative trigger that is not tied to the end, the advance is the
                        // negated duration: -PT15M gives 15 minutes before the start. For a
                        // trigger tied to the end on a non-recurring item, with start 10:00, end
                        // 11:00 and -PT15M, the advance is 10:00 - (11:00 - 0:15) = -45 minutes,
                        // so the reminder falls at 10:45.
                        IParameter related = trigger.Parameters.Find("RELATED");
                        if (related != null && (related.Values[0] as Value).Data == "END")
                        {
                            if (scheduleObject.Type != RecurringItemType.Recurring)
                                scheduleObject.ReminderAdvance = scheduleObject.Start -
                                    (scheduleObject.End - (trigger.Values[0] as DurationValue).DurationData.Negate());
                            else
                                scheduleObject.ReminderAdvance = scheduleObject.Recurrence.RecurrenceDuration +
                                    (trigger.Values[0] as DurationValue).DurationData;
                        }
                        else
                            scheduleObject.ReminderAdvance = (trigger.Values[0] as DurationValue).
                                DurationData.Negate();
                        // This is the reference time handed to UpdateNextReminder. With no
                        // acknowledgement it is the current time. An acknowledgement year above
                        // 9990 is treated as a sentinel and gives DateTime.MaxValue. Otherwise the
                        // acknowledgement plus the advance is converted from UTC to local time;
                        // for example, an acknowledgement at 08:45 UTC with a 15-minute advance
                        // gives 09:00 UTC in local time.
                        DateTime nowOrLast;
                        if (lastAcked == default(DateTime))
                            nowOrLast = DateTime.Now;
                        else if (lastAcked.Year > 9990)
                            nowOrLast = DateTime.MaxValue;
                        else
                            nowOrLast = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, lastAcked.DateTimeSafeAddTimeSpan(scheduleObject.ReminderAdvance));
                        scheduleObject.UpdateNextReminder(nowOrLast);
                        // Snooze is only restored for a real acknowledgement date. An absolute
                        // trigger on a second active alarm takes priority over the component's
                        // SnoozeTime.
                        if (lastAcked.Year < 9990)
                        {
                            DateTime snoozedTemp = new DateTime();
                            if (alarms.Count >= 2 && !string.Equals(alarms[1].Action, "NONE", StringComparison.InvariantCultureIgnoreCase))
                                if (alarms[1].TriggerDateTime != default(DateTime))
                                    snoozedTemp = alarms[1].TriggerDateTime;
                            if (snoozedTemp != default(DateTime))
                                scheduleObject.NextReminder = snoozedTemp;
                            else if (snoozeTime != default(DateTime))
                                scheduleObject.NextReminder = snoozeTime;
                        }
                    }
                }
                else
                    scheduleObject.ReminderAdvance = new TimeSpan(-1);
            }
            else
                scheduleObject.ReminderAdvance = new TimeSpan(-1);

            // A RecurrenceId equal to MinValue means the component has none. The recurrence id and
            // its zone are written only when the UpdateRecurrenceId option is set. Without a
            // recurrence id, that option makes the recurrence-id zone follow the start zone.
            if (updatingComponent.RecurrenceId != DateTime.MinValue)
            {
                if ((options & ScheduleConvertOptions.UpdateRecurrenceId) != 0)
                {
                    // The same three-step zone lookup as for the start is used, including the
                    // FormatException when the ID is unknown.
                    string recurTzid;
                    if ((recurTzid = updatingComponent.RecurrenceIdTzId) != null)
                    {
                        TimeZoneInfo timeZone;
                        RenriVel.iCalendar.TimeZone timeZoneComponent;
                        if ((timeZoneComponent = calendar.GetTimeZone(recurTzid)) != null)
                            timeZone = TimeZoneConvert.FromiCalendar(timeZoneComponent);
                        else if (!TimeZoneConvert.TryGetOlsonTimeZone(recurTzid, out timeZone) &&
                            !TimeZoneConvert.TryGetSystemTimeZone(recurTzid, out timeZone))
                            throw new FormatException(string.Format(Resources.Protocols.CalDav.Synchronizer.
                                TheCalendarDoesntContainATimezone, recurTzid));
                        scheduleObject.RecurrenceIdTimeZone = timeZone;
                    }
                    else if (updatingComponent.RecurrenceId.Kind == DateTimeKind.Utc)
                        scheduleObject.RecurrenceIdTimeZone = TimeZoneInfo.Utc;
                    else
                        scheduleObject.RecurrenceIdTimeZone = TimeZoneConvert.Floating;
                    scheduleObject.RecurrenceId = DateTime.SpecifyKind(updatingComponent.RecurrenceId, DateTimeKind.Unspecified);
                }
            }
            else if ((options & ScheduleConvertOptions.UpdateRecurrenceId) != 0)
                scheduleObject.RecurrenceIdTimeZone = scheduleObject.StartTimeZone;

            // Attachment merge follows the attendee pattern: matched attachments leave the
            // snapshot, unmatched incoming ones are added, and leftovers are removed. Only
            // attachments of the same AttachmentType are compared. Embedded attachments are
            // compared by content, and others by ReferenceUri.
            List<IAttachment> dbAttachments = new List<IAttachment>(scheduleObject.Attachments);
            foreach (IAttachment attachment in updatingComponent.Attachments)
            {
                IAttachment dbAttachment = null;
                foreach (IAttachment dbAttachmentAux in dbAttachments)
                {
                    if (dbAttachmentAux.AttachmentType == attachment.AttachmentType)
                    {
                        if (dbAttachmentAux.AttachmentType == AttachmentType.Embedded)
                        {
                            byte[] buf1 = new byte[4096];
                            byte[] buf2 = new byte[4096];
                            // Both content streams are read in 4096-byte chunks and disposed when
                            // the comparison ends, whether or not it finds a match.
                            using (Stream s1 = dbAttachmentAux.ContentStream)
                            using (Stream s2 = attachment.ContentStream)
                                while (true)
                                {
                                    int n1 = s1.Read(buf1, 0, buf1.Length);
                                    int n2 = s2.Read(buf2, 0, buf2.Length);
                                    // A chunk length mismatch ends the loop without a match. Both
                                    // reads returning 0 at the same time means both streams ended
                                    // with equal content, which is a match.
                                    if (n1 != n2)
                                        break;
                                    if (n1 == 0)
                                    {
                                        dbAttachment = dbAttachmentAux;
                                        break;
                                    }
                                    // compared is set when a differing byte is found, and it then
                                    // ends the loop without a match.
                                    bool compared = false;
                                    for (int i = 0; i < n1; i++)
                                        if (buf1[i] != buf2[i])
                                        {
                                            compared = true;
                                            break;
                                        }
                                    if (compared)
                                        break;
                                }
                            // On a content match, the existing attachment leaves the snapshot and
                            // the search for this incoming attachment stops.
                            if (dbAttachment != null)
                            {
                                dbAttachments.Remove(dbAttachmentAux);
                                break;
                            }
                        }
                        else
                        {
                            if (dbAttachmentAux.ReferenceUri != attachment.ReferenceUri)
                                break;
                            // When the URIs are equal, the existing attachment is kept: it is
                            // neither added again nor removed at the end.
                            dbAttachment = dbAttachmentAux;
                            dbAttachments.Remove(dbAttachmentAux);
                            break;
                        }
                    }
                }
                // An attachment with no match, including one whose content differs by a single
                // byte, is added as a new attachment.
                if (dbAttachment == null)
                    scheduleObject.Attachments.Add(attachment);
            }
            foreach (IAttachment attachmentToRemove in dbAttachments)
                scheduleObject.Attachments.Remove(attachmentToRemove);
            // Category relations are rebuilt from nothing on each update, so categories that are
            // no longer present vanish.
            scheduleObject.CategoryRelations.Clear();

            bool labelAlsoCategory = false;

            // The label is looked up by its fixed name. The relations built below use the flag
            // pairs (true, true) when the label also appears among the categories, (true, false)
            // for a plain category, and (false, true) for a label only.
            ICategory label =
                CategoriesManager.Instance.GetCategoryByFixedName(updatingComponent.Label);	
			
            foreach (string category in updatingComponent.Categories)
            {
                // Category names are matched to the label name without regard to case. Each
                // matching entry adds a label relation.
                if (label != null && category.Equals(label.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    scheduleObject.CategoryRelations.Add(new CategoryRelation(label, true, true));
                    labelAlsoCategory = true;
                }
                else
                {
                    // Every other category name is resolved in the scope of the object's
                    // CategoryParentType.
                    scheduleObject.CategoryRelations.Add(new CategoryRelation(
                        CategoriesManager.Instance.GetCategory(category, scheduleObject.CategoryParentType),
                        true, false));
                }
            }

            // The label is attached even when it is not listed among the categories, but it is
            // then added only once.
            if (!labelAlsoCategory && label != null)
                scheduleObject.CategoryRelations.Add(new CategoryRelation(label, false, true));
		}

        /// <summary>
        /// Update all the fields from scheduleObject from the provided
        /// ScheduleComponent and Calendar.
        /// </summary>
        /// <param name="scheduleObject">Schedule object to be updated.</param>
        /// <param name="calendar">The e-mail calendar.</param>
        /// <param name="updatingComponent">The e-mail schedule component instance.</param>
        private static void UpdateEventFromComponent(IEvent scheduleObject, RenriVel.iCalendar.Calendar calendar, RenriVel.iCalendar.Event updatingComponent)
        {
            // The end is chosen in this order: DTEND with its own zone; then DURATION added to the
            // start, using the start zone; then a default. The default is one day after a DATE
            // start (start day D ends on D+1), or zero length for a DATE-TIME start.
            string endTzid;
            DateTime end;
            TimeSpan duration;
            if ((end = updatingComponent.End) != default(DateTime))
            {
                // The end TZID goes through the same calendar, tz-database and system lookup chain
                // as the start, and it throws a FormatException if the ID is unknown.
                if ((endTzid = updatingComponent.EndTzId) != null)
                {
                    TimeZoneInfo timeZone;
                    RenriVel.iCalendar.TimeZone timeZoneComponent;
                    if ((timeZoneComponent = calendar.GetTimeZone(endTzid)) != null)
                        timeZone = TimeZoneConvert.FromiCalendar(timeZoneComponent);
                    else if (!TimeZoneConvert.TryGetOlsonTimeZone(endTzid, out timeZone) &&
                        !TimeZoneConvert.TryGetSystemTimeZone(endTzid, out timeZone))
                        throw new FormatException(string.Format(Resources.Protocols.CalDav.Synchronizer.
                            TheCalendarDoesntContainATimezone, endTzid));
                    scheduleObject.EndTimeZone = timeZone;
                }
                else
                {
                    DateTime end2 = updatingComponent.End;
                    if (end2.Kind == DateTimeKind.Utc)
                        scheduleObject.EndTimeZone = TimeZoneInfo.Utc;
                    else
                        scheduleObject.EndTimeZone = TimeZoneConvert.Floating;
                }
            }
            else if ((duration = updatingComponent.Duration) != default(TimeSpan))
            {
                scheduleObject.EndTimeZone = scheduleObject.StartTimeZone;
                // This relies on Start having been written by the caller before this method runs.
                end = scheduleObject.Start + duration;
            }
            else
            {
                scheduleObject.EndTimeZone = scheduleObject.StartTimeZone;
                if (updatingComponent.StartIsDate)
                    end = scheduleObject.Start.AddDays(1);
                else
                    end = scheduleObject.Start;
            }
            
            // The kind is reset because the end zone is stored separately in EndTimeZone.
            end = DateTime.SpecifyKind(end, DateTimeKind.Unspecified);
            // Recurring events store a duration, not an end. The end is converted into the start
            // zone before subtracting. Example: a start at 09:00 in zone A and an end at 11:00 in
            // zone B, one hour ahead of A, gives an end of 10:00 in A and so a duration of one
            // hour.
            if (scheduleObject.Type == RecurringItemType.Recurring)
                scheduleObject.Recurrence.RecurrenceDuration = TimeZoneConvert.ConvertTimeToTimeZone(
                    scheduleObject.EndTimeZone, end, scheduleObject.StartTimeZone) -
                    scheduleObject.Recurrence.RecurrenceStart;
            else
                scheduleObject.End = end;
            // With no TRANSP the event is Opaque. TRANSPARENT maps directly. OPAQUE is refined by
            // a busy-status extension, and any other TRANSP value throws a FormatException.
            string transparency;
            if ((transparency = updatingComponent.Transparency) != null)
                switch (transparency)
                {
                    case "OPAQUE":
                        // The text busy-status extension takes priority. It is upper-cased, so its
                        // case does not matter, and only TENTATIVE and OOF change the result.
                        if (updatingComponent.Properties.Contains("X-MICROSOFT-CDO-BUSYSTATUS"))
                        {
                            string busy;
                            switch ((busy = updatingComponent.Properties.
                                GetTextValueProperty("X-MICROSOFT-CDO-BUSYSTATUS").ToUpperInvariant()))
                            {
                                case "TENTATIVE":
                                    scheduleObject.Transparency = ScheduleTransparency.Tentative;
                                    break;
                                case "OOF":
                                    scheduleObject.Transparency = ScheduleTransparency.OutOfOffice;
                                    break;
                                default:
                                    scheduleObject.Transparency = ScheduleTransparency.Opaque;
                                    break;
                            }
                        }
                        else
                            switch (updatingComponent.Properties.
                                GetIntegerValueProperty("X-OUTLOOK-BUSY-STATUS"))
                            {
                                case 1:
                                    scheduleObject.Transparency = ScheduleTransparency.Tentative;
                                    break;
                                case 3:
                                    scheduleObject.Transparency = ScheduleTransparency.OutOfOffice;
                                    break;
                                default:
                                    scheduleObject.Transparency = ScheduleTransparency.Opaque;
                                    break;
                            }
                        break;
                    case "TRANSPARENT":
                        scheduleObject.Transparency = ScheduleTransparency.Transparent;
                        break;
                    default:
                        throw new FormatException("The TRANSP property has incorrect value.");
                }
            else
                scheduleObject.Transparency = ScheduleTransparency.Opaque;
        }

        /// <summary>
        /// Update all the fields from scheduleObject from the provided
        /// ScheduleComponent and Calendar.
        /// </summary>
        /// <param name="scheduleObject">Schedule object to be updated.</param>
        /// <param name="calendar">The e-mail calendar.</param>
        /// <param name="updatingComponent">The e-mail schedule component instance.</param>
        private static void UpdateTaskFromComponent(ITask scheduleObject, RenriVel.iCalendar.Calendar calendar, RenriVel.iCalendar.Task updatingComponent)
        {
            // The due value is chosen in this order: DUE with its zone; DURATION added to the
            // start; or, for a recurring task, the start itself when DTSTART is a DATE-TIME, or
            // one day after the start when it is any other value type. A non-recurring task
            // without DUE or DURATION gets MinValue, meaning it has no due date.
            string dueTzid;
            DateTime due;
            TimeSpan duration;
            if ((due = updatingComponent.Due) != default(DateTime))
            {
                // DUE's TZID goes through the same lookup chain as the start, and it throws a
                // FormatException if the ID is unknown.
                if ((dueTzid = updatingComponent.DueTzId) != null)
                {
                    TimeZoneInfo timeZone;
                    RenriVel.iCalendar.TimeZone timeZoneComponent;
                    if ((timeZoneComponent = calendar.GetTimeZone(dueTzid)) != null)
                        timeZone = TimeZoneConvert.FromiCalendar(timeZoneComponent);
                    else if (!TimeZoneConvert.TryGetOlsonTimeZone(dueTzid, out timeZone) &&
                        !TimeZoneConvert.TryGetSystemTimeZone(dueTzid, out timeZone))
                        throw new FormatException(string.Format(Resources.Protocols.CalDav.Synchronizer.
                            TheCalendarDoesntContainATimezone, dueTzid));
                    scheduleObject.EndTimeZone = timeZone;
                }
                else
                {
                    DateTime due2 = updatingComponent.Due;
                    if (due2.Kind == DateTimeKind.Utc)
                        scheduleObject.EndTimeZone = TimeZoneInfo.Utc;
                    else
                        scheduleObject.EndTimeZone = TimeZoneConvert.Floating;
                }
            }
            else if ((duration = updatingComponent.Duration) != default(TimeSpan))
            {
                scheduleObject.EndTimeZone = scheduleObject.StartTimeZone;
                due = scheduleObject.Start + duration;
            }
            else
            {
                scheduleObject.EndTimeZone = scheduleObject.StartTimeZone;
                if (updatingComponent.Recurrence != null)
                {
                    IProperty dtStart = updatingComponent.Properties.Find("DTSTART");
                    if (dtStart != null && dtStart.Values.Count > 0)
                        if (dtStart.Values[0] is DateTimeValue)
                            due = scheduleObject.Start;
                        else
                            due = scheduleObject.Start.AddDays(1);
                    else
                        due = scheduleObject.Start;
                }
                else
                    due = DateTime.MinValue;
            }
            due = DateTime.SpecifyKind(due, DateTimeKind.Unspecified);
            // As for events, a recurring task stores the due value as a duration measured in the
            // start zone, not as an end.
            if (scheduleObject.Type == RecurringItemType.Recurring)
                scheduleObject.Recurrence.RecurrenceDuration = TimeZoneConvert.ConvertTimeToTimeZone(
                    scheduleObject.EndTimeZone, due, scheduleObject.StartTimeZone) -
                    scheduleObject.Recurrence.RecurrenceStart;
            else
                scheduleObject.End = due;
            // A missing COMPLETED value, which arrives as MinValue, is stored as MaxValue.
            // UpdateComponentFromTask reverses this mapping on output.
            scheduleObject.Completed = updatingComponent.Completed == DateTime.MinValue ?
                DateTime.MaxValue : updatingComponent.Completed;
            // The percentage is clamped to the range 0 to 100, so 120 becomes 100 and -5 becomes
            // 0.
            scheduleObject.PercentComplete = Math.Min(100, Math.Max(0, updatingComponent.Percent));
        }

        /// <summary>
        /// Updates the recurrence part of the scheduleObject with the values from the component.
        /// </summary>
        /// <param name="scheduleObject">Schedule object to be updated.</param>
        /// <param name="calendar">The calendar the component belongs to.</param>
        /// <param name="updatingComponent">The schedule component used to update the scheduleObject.</param>
        public static void UpdateRecurrence(IScheduleObject scheduleObject, RenriVel.iCalendar.Calendar calendar, RenriVel.iCalendar.ScheduleComponent updatingComponent)
        {
            // The type is captured before the rules are overwritten, so the transition checks at
            // the end compare the old type with whether the component now has a rule.
            RecurringItemType previousType = scheduleObject.Type;
            if (updatingComponent.Recurrence != null)
            {
                // A recurring component without DTSTART is rejected with a FormatException before
                // any rule part is copied.
                if (updatingComponent.Start == default(DateTime))
                    throw new FormatException(Resources.Schedule_base.RecurringComponentMustHave);
                // Each RRULE part is copied one for one, so parts missing on the component also
                // become missing on the object.
                scheduleObject.Recurrence.Frequency = updatingComponent.Recurrence.Frequency;
                scheduleObject.Recurrence.Until = updatingComponent.Recurrence.Until;
                scheduleObject.Recurrence.Count = updatingComponent.Recurrence.Count;
                scheduleObject.Recurrence.Interval = updatingComponent.Recurrence.Interval;
                scheduleObject.Recurrence.BySecond = updatingComponent.Recurrence.BySecond;
                scheduleObject.Recurrence.ByMinute = updatingComponent.Recurrence.ByMinute;
                scheduleObject.Recurrence.ByHour = updatingComponent.Recurrence.ByHour;
                scheduleObject.Recurrence.ByDay = updatingComponent.Recurrence.ByDay;
                scheduleObject.Recurrence.ByMonthDay = updatingComponent.Recurrence.ByMonthDay;
                scheduleObject.Recurrence.ByYearDay = updatingComponent.Recurrence.ByYearDay;
                scheduleObject.Recurrence.ByWeekNo = updatingComponent.Recurrence.ByWeekNo;
                scheduleObject.Recurrence.ByMonth = updatingComponent.Recurrence.ByMonth;
                scheduleObject.Recurrence.BySetpos = updatingComponent.Recurrence.BySetpos;
                scheduleObject.Recurrence.WeekStart = updatingComponent.Recurrence.WeekStart;
                
                // Each EXDATE is read in its own zone: UTC kind means UTC, a TZID goes through the
                // lookup chain, and anything else is floating. It is then converted into the start
                // zone and its kind is reset. Distinct merges dates that land on the same instant,
                // for example 10:00 UTC and 11:00 in a zone one hour ahead.
                List<DateTime> exceptions = new List<DateTime>();
                foreach (var exDate in updatingComponent.ExceptionDates)
                {
                    TimeZoneInfo timeZone;
                    if (exDate.Key.Kind == DateTimeKind.Utc)
                        timeZone = TimeZoneInfo.Utc;
                    else if (exDate.Value != null)
                    {
                        RenriVel.iCalendar.TimeZone timeZoneComponent;
                        if ((timeZoneComponent = calendar.GetTimeZone(exDate.Value)) != null)
                            timeZone = TimeZoneConvert.FromiCalendar(timeZoneComponent);
                        else if (!TimeZoneConvert.TryGetOlsonTimeZone(exDate.Value, out timeZone) &&
                            !TimeZoneConvert.TryGetSystemTimeZone(exDate.Value, out timeZone))
                            throw new FormatException(string.Format(Resources.Protocols.CalDav.Synchronizer.
                                TheCalendarDoesntContainATimezone, exDate.Value));
                    }
                    else
                        timeZone = TimeZoneConvert.Floating;
                    exceptions.Add(DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(timeZone, exDate.Key, scheduleObject.StartTimeZone), DateTimeKind.Unspecified));
                }
                scheduleObject.Recurrence.ExceptionRecurrenceIds = exceptions.Distinct().ToArray();
                // Overridden ids come from other components in the same calendar that share this
                // Uid, expressed in the start zone and with duplicates removed.
                scheduleObject.Recurrence.OverriddenRecurrenceIds = ScheduleUtils.GetCalendarRecurrenceIds(calendar,
                    updatingComponent.Uid, scheduleObject.StartTimeZone).Distinct().ToArray();
            }
            else
                scheduleObject.Recurrence.Frequency = RecurrenceFrequency.NoRecurrence;
            // When an item changes from recurring to single, Start takes RecurrenceStart and End
            // is start plus duration, converted from the start zone into the end zone.
            if (previousType == RecurringItemType.Recurring && updatingComponent.Recurrence == null)
            {
                scheduleObject.Start = scheduleObject.Recurrence.RecurrenceStart;
                scheduleObject.End = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(scheduleObject.StartTimeZone, scheduleObject.Recurrence.RecurrenceStart + scheduleObject.Recurrence.RecurrenceDuration,
                    scheduleObject.EndTimeZone), DateTimeKind.Unspecified);
            }
            else if (previousType == RecurringItemType.Normal && updatingComponent.Recurrence != null)
            {
                scheduleObject.Recurrence.RecurrenceStart = DateTime.SpecifyKind(scheduleObject.Start, DateTimeKind.Unspecified);
                scheduleObject.Recurrence.RecurrenceDuration = TimeZoneConvert.ConvertTimeToTimeZone(
                    scheduleObject.EndTimeZone, scheduleObject.End, scheduleObject.StartTimeZone) -
                    scheduleObject.Recurrence.RecurrenceStart;
            }
        }

        /// <summary>
        /// Creates a calendar inside which just the updatingComponent is contained.
        /// </summary>
        /// <param name="calendar">The calendar to extract the iCalendar-specific fields from.</param>
        /// <param name="updatingComponent">The component to put inside the new calendar.</param>
        /// <param name="removeMethod">If set, the METHOD property will be removed.</param>
        /// <returns>The new calendar.</returns>
        public static RenriVel.iCalendar.Calendar CreateScheduleObjectCalendar(
            RenriVel.iCalendar.Calendar calendar, RenriVel.iCalendar.ScheduleComponent updatingComponent,
            bool removeMethod)
        {
            // The new calendar holds copies of the source's calendar properties, minus METHOD when
            // removeMethod is set. It also holds copies of all VTIMEZONE components and of the
            // component that is the very same instance as updatingComponent. Every other component
            // is left out.
            RenriVel.iCalendar.Calendar newCalendar = new RenriVel.iCalendar.Calendar();
            foreach (IProperty property in calendar.Properties)
                if (property.CapitalizedName != "METHOD" || !removeMethod)
                    newCalendar.Properties.Add(property.Clone() as IProperty);
            foreach (RenriVel.iCalendar.Component subComponent in calendar.Components)
                if (subComponent is RenriVel.iCalendar.TimeZone || subComponent == updatingComponent)
                    newCalendar.Components.Add(subComponent.Clone() as RenriVel.iCalendar.Component);
            return newCalendar;
        }

        /// <summary>
        /// Updates the provided component or calendar with the data provided by the scheduleObject.
        /// </summary>
        /// <param name="component">A reference to the ScheduleComponent in which the extracted data be placed.
        /// This value can be null, if so, the component will be either extracted from calendar or a new
        /// instance will be created.</param>
        /// <param name="calendar">A reference to the Calendar that contains the component or in which it
        /// will be placed. This can be null, if so, a new calendar will be created.</param>
        /// <param name="updatingObject">The scheduleObject use to update the values inside the component.</param>
        /// <returns>A value indicating if a change was made.</returns>
        public static bool UpdateComponentFromScheduleObject(ref RenriVel.iCalendar.ScheduleComponent component,
            ref RenriVel.iCalendar.Calendar calendar, IScheduleObject updatingObject)
        {
            // Passes ScheduleConvertOptions.None, so no zone renaming, DATE all-day values or
            // alarm shaping is applied.
            return UpdateComponentFromScheduleObject(ref component, ref calendar, updatingObject,
                ScheduleConvertOptions.None);
        }

        /// <summary>
        /// Updates the provided component or calendar with the data provided by the scheduleObject.
        /// </summary>
        /// <param name="component">A reference to the ScheduleComponent in which the extracted data be placed.
        /// This value can be null, if so, the component will be either extracted from calendar or a new
        /// instance will be created.</param>
        /// <param name="calendar">A reference to the Calendar that contains the component or in which it
        /// will be placed. This can be null, if so, a new calendar will be created.</param>
        /// <param name="updatingObject">The scheduleObject use to update the values inside the component.</param>
        /// <param name="options">Conversion modifier options.</param>
        /// <returns>A value indicating if a change was made.</returns>
        public static bool UpdateComponentFromScheduleObject(ref RenriVel.iCalendar.ScheduleComponent component,
            ref RenriVel.iCalendar.Calendar calendar, IScheduleObject updatingObject, ScheduleConvertOptions options)
        {
            // The result only reflects tracked fields: a newly created component, LOCATION, start,
            // end and their zones, and the presence or equality of the recurrence rule. Changes to
            // summary, description, attendees or alarms alone return false.
            bool changed = false;
            // A missing component is created to match the object kind and appended to the
            // calendar. The calendar itself is created if it is also missing, and both reach the
            // caller through the ref parameters.
            if (component == null)
            {
                if (calendar == null)
                    calendar = new RenriVel.iCalendar.Calendar();
                if (updatingObject is IEvent)
                    component = new RenriVel.iCalendar.Event();
                else if (updatingObject is ITask)
                    component = new RenriVel.iCalendar.Task();
                calendar.Components.Add(component as RenriVel.iCalendar.Component);
                changed = true;
            }
            // Only overridden and occurrence items write a RECURRENCE-ID. A UTC zone gives a UTC
            // value with no TZID, a floating zone gives a bare local value, and any other zone
            // writes a TZID and adds the zone definition to the calendar.
            if (updatingObject.Type == RecurringItemType.Overridden || updatingObject.Type == RecurringItemType.Occurrence)
            {
                DateTime recurrenceId;
                string tzid;
                RenriVel.iCalendar.TimeZone timeZone;
                if (updatingObject.RecurrenceIdTimeZone == TimeZoneInfo.Utc)
                {
                    recurrenceId = DateTime.SpecifyKind(updatingObject.RecurrenceId, DateTimeKind.Utc);
                    component.RecurrenceIdTzId = null;
                }
                else if (updatingObject.RecurrenceIdTimeZone == TimeZoneConvert.Floating)
                {
                    recurrenceId = updatingObject.RecurrenceId;
                    component.RecurrenceIdTzId = null;
                }
                else
                {
                    recurrenceId = updatingObject.RecurrenceId;
                    timeZone = TimeZoneConvert.ToiCalendar(updatingObject.RecurrenceIdTimeZone);
                    // With RenameTimezonesToOlson set, the zone's ID is renamed on a clone, so the
                    // object returned by ToiCalendar keeps its own ID.
                    if ((options & ScheduleConvertOptions.RenameTimezonesToOlson) != 0 &&
                        TimeZoneConvert.TryGetOlsonName(updatingObject.RecurrenceIdTimeZone, out tzid))
                    {
                        timeZone = timeZone.Clone() as RenriVel.iCalendar.TimeZone;
                        timeZone.TimeZoneId = tzid;
                    }
                    else
                        tzid = timeZone.TimeZoneId;
                    component.RecurrenceIdTzId = tzid;
                    calendar.AddTimeZone(timeZone);
                }
                // Whether the RECURRENCE-ID is a DATE follows the all-day rule of the parent item,
                // so the id matches the format of the parent's start value.
                if (StartValueAsDate(updatingObject.ParentItem as IScheduleObject, options))
                    component.RecurrenceIdAsDate = recurrenceId;
                else
                    component.RecurrenceId = recurrenceId;
            }
            component.Uid = updatingObject.ComponentUid;
            component.Sequence = updatingObject.ComponentSequence;
            if (updatingObject is IEvent)
                changed |= UpdateComponentFromEvent(component as RenriVel.iCalendar.Event,
                    calendar, updatingObject as IEvent, options);
            else if (updatingObject is ITask)
                changed |= UpdateComponentFromTask(component as RenriVel.iCalendar.Task,
                    calendar, updatingObject as ITask, options);
            // LAST-MODIFIED is always set to the current UTC time. Any parameters on DTSTAMP are
            // cleared after it is assigned.
            component.LastModified = DateTime.UtcNow;
            component.Stamp = updatingObject.ComponentDtStamp;
            IProperty dtStampProperty = component.Properties.Find("DTSTAMP");
            if (dtStampProperty != null)
                dtStampProperty.Parameters.Clear();
            component.Created = DateTime.SpecifyKind(updatingObject.Created, DateTimeKind.Utc);
            // An empty or null summary is written as a single space, so SUMMARY is always present
            // with some text.
            component.Summary = string.IsNullOrEmpty(updatingObject.Summary) ?
                " " : updatingObject.Summary;
            component.Description = updatingObject.Description;
            // Location is compared before it is assigned, because once assigned the two values are
            // always equal.
            if (component.Location != updatingObject.Location)
                changed = true;
            component.Location = updatingObject.Location;

            component.Attendees = updatingObject.Attendees;

            component.Organizer = updatingObject.OrganizerAddress;
            component.OrganizerDisplayName = updatingObject.OrganizerDisplayName;
            component.OrganizerSentBy = updatingObject.OrganizerSentBy;
            component.Class = updatingObject.Class;
            component.Status = updatingObject.Status;

            // All category names go into CATEGORIES. The label is the fixed name of the first
            // label category that has one, or null if none has.
            List<string> categories = new List<string>();
            foreach (ICategory category in updatingObject.Categories)
                categories.Add(category.Name);
            component.Categories = categories.ToArray();
            string label = null;
            foreach (ICategory category in updatingObject.Categories.Labels)
                if (!string.IsNullOrEmpty(category.FixedName))
                {
                    label = category.FixedName;
                    break;
                }
            component.Label = label;

            if (updatingObject.HasReminder)
            {
                // The first active VALARM is reused. If there is none, a DISPLAY alarm with a
                // fixed description is created and appended.
                Alarm alarm = component.Components.Find(subcmpt => subcmpt.Name == "VALARM" &&
                    !string.Equals((subcmpt as Alarm).Action, "NONE",
                    StringComparison.InvariantCultureIgnoreCase)) as Alarm;
                if (alarm == null)
                {
                    alarm = new Alarm();
                    component.Components.Add(alarm);
    				alarm.Properties.Add(new RenriVel.iCalendar.Property("ACTION",
                        new IValue[] { new TextValue("DISPLAY", true) }));
                    alarm.Properties.Add(new RenriVel.iCalendar.Property("DESCRIPTION",
                        new IValue[] { new TextValue("Alarm", true) }));
                }
                // This list is taken once here, so later inserts into the component's
                // subcomponents do not change it.
                IList<RenriVel.iCalendar.Component> alarmComponents = 
                    component.Components.FindAll("VALARM");
                // The alarm is marked acknowledged one minute before the next reminder, so 10:00
                // gives 09:59. For a floating start it is read as local time and converted to UTC,
                // unless its year is a sentinel of 9990 or later. One option caps the value at the
                // current time.
                DateTime before = updatingObject.NextReminder.AddMinutes(-1);
                if (updatingObject.StartTimeZone.Equals(TimeZoneConvert.Floating) && before.Year < 9990)
                    before = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(before, DateTimeKind.Unspecified),
                        TimeZoneInfo.Local);
                if (before > DateTime.UtcNow && (options & ScheduleConvertOptions.AvoidAcknowledgedFutureValue) != 0)
                    before = DateTime.UtcNow;
				// With LastAckInMainComponent the acknowledgement is also written on the event or
				// task itself. Otherwise that property is reset there.
				if ((options & ScheduleConvertOptions.LastAckInMainComponent) != 0) 
                    component.Properties.SetDateTimeValueProperty("X-MOZ-LASTACK", before);
                else
                    component.Properties.SetDateTimeValueProperty("X-MOZ-LASTACK", default(DateTime));
                alarm.LastAck = before;
                alarm.Acknowledged = before;
                // SnoozeTime is cleared first and is only set again below when the object is
                // snoozed.
                component.SnoozeTime = default(DateTime);
                // A -1 tick advance marks an absolute reminder, written as a DATE-TIME trigger.
                // With AvoidAbsoluteAlarms set, every active alarm is removed instead.
                if (updatingObject.ReminderAdvance.Ticks == -1)
                {
                    if ((options & ScheduleConvertOptions.AvoidAbsoluteAlarms) == 0)
                    {
                        alarm.Related = null;
                        alarm.TriggerDateTime = updatingObject.NextReminder;
                    }
                    else
                        RemoveAlarms(component);
                }
                else if (updatingObject is ITask && (options & ScheduleConvertOptions.AvoidRelativeTaskAlarms) != 0)
                {
                    if (updatingObject.NextReminder != DateTime.MaxValue)
                    {
                        alarm.Related = null;
                        alarm.TriggerDateTime = updatingObject.NextReminder;
                    }
                    else
                        RemoveAlarms(component);
                }
                else
                {
                    // A relative trigger is the negated advance tied to the start: a 15-minute
                    // advance is written as -PT15M.
                    alarm.TriggerDuration = updatingObject.ReminderAdvance.Negate();
                    alarm.Related = "START";
                    // A snoozed item gets SnoozeTime and, unless absolute alarms are avoided, an
                    // absolute alarm at index 1. That is the position the inbound reader checks
                    // for a snooze alarm. Its acknowledgement is set one minute before the snooze
                    // time.
                    if (updatingObject.IsSnoozed())
                    {
                        component.SnoozeTime = updatingObject.NextReminder;
                        if ((options & ScheduleConvertOptions.AvoidAbsoluteAlarms) == 0)
                        {
                            Alarm snoozeAlarm;
                            // An existing second alarm with an absolute trigger is reused as the
                            // snooze alarm. Otherwise a new one is inserted at index 1.
                            if (alarmComponents.Count >= 2 && ((snoozeAlarm = alarmComponents[1] as Alarm).TriggerDateTime !=
                                default(DateTime)))
                            {
                            }
                            else
                            {
                                snoozeAlarm = new Alarm();
                                component.Components.Insert(1, snoozeAlarm);
                                snoozeAlarm.Properties.Add(new RenriVel.iCalendar.Property("ACTION",
								    new IValue[] { new TextValue("DISPLAY", true) }));
                                snoozeAlarm.Properties.Add(new RenriVel.iCalendar.Property("DESCRIPTION",
								    new IValue[] { new TextValue("Alarm", true) }));
                            }
                            snoozeAlarm.TriggerDateTime = updatingObject.NextReminder;
                            snoozeAlarm.LastAck = updatingObject.NextReminder.AddMinutes(-1);
                            snoozeAlarm.Acknowledged = updatingObject.NextReminder.AddMinutes(-1);
                        }
                        else if (alarmComponents.Count >= 2 && (alarmComponents[1] as Alarm).TriggerDateTime !=
                            default(DateTime))
                            component.Components.Remove(alarmComponents[1]);
                    }
                    else if (alarmComponents.Count >= 2 && (alarmComponents[1] as Alarm).TriggerDateTime !=
                        default(DateTime))
                        component.Components.Remove(alarmComponents[1]);
                }
            }
            else
                RemoveAlarms(component);
            // For recurring items, changed is raised when the component has no rule yet or its
            // rule differs. EXDATE values carry the start TZID only for named zones, have UTC kind
            // for a UTC start, and are written as DATE values for all-day items.
            if (updatingObject.Type == RenriVel.Schedule.Recurrence.RecurringItemType.Recurring)
            {
                if (component.Recurrence == null || !component.Recurrence.Equals(updatingObject.Recurrence))
                    changed = true;
                component.Recurrence = updatingObject.Recurrence;
                List<KeyValuePair<DateTime, string>> exceptions = new List<KeyValuePair<DateTime, string>>();
                string tzid = null;
                if (updatingObject.StartTimeZone != TimeZoneInfo.Utc &&
                    updatingObject.StartTimeZone != TimeZoneConvert.Floating)
                    tzid = component.StartTzId;
                foreach (DateTime date in updatingObject.Recurrence.ExceptionRecurrenceIds)
                    exceptions.Add(new KeyValuePair<DateTime, string>(updatingObject.StartTimeZone == 
                        TimeZoneInfo.Utc ? DateTime.SpecifyKind(date, DateTimeKind.Utc) :
                        DateTime.SpecifyKind(date, DateTimeKind.Unspecified), tzid));
                if (ScheduleUtils.IsAllDay(updatingObject))
                    component.ExceptionDatesAsDates = exceptions;
                else
                    component.ExceptionDates = exceptions;
            }
            else
            {
                // For non-recurring items RRULE and EXDATE are removed. changed is raised only if
                // a rule had been present.
                if (component.Recurrence != null)
                    changed = true;
                component.Properties.Remove("RRULE");
                component.Properties.Remove("EXDATE");
            }
            // The attachment list is assigned as a whole, just as attendees are.
            component.Attachments = updatingObject.Attachments;
            return changed;
        }

        /// <summary>
        /// Remove all the alarms for the specified component (that need displaying).
        /// </summary>
        /// <param name="component">The component to which the action will be applied to.</param>
        private static void RemoveAlarms(RenriVel.iCalendar.ScheduleComponent component)
        {
			// Only active alarms are removed. Alarms whose ACTION is NONE stay on the component.
			// The component's last-acknowledged property is reset at the same time.
			component.Components.RemoveAll(subcmpt => subcmpt.Name == "VALARM" &&
                !string.Equals((subcmpt as Alarm).Action, "NONE",
                StringComparison.InvariantCultureIgnoreCase));
			component.Properties.SetDateTimeValueProperty("X-MOZ-LASTACK", default(DateTime));
        }

        /// <summary>
        /// Update the values in the ScheduleComponent. A value indicating if a change was
        /// made is returned.
        /// </summary>
        /// <param name="component">A reference to the ScheduleComponent in which the extracted data be placed.
        /// This value can be null, if so, the component will be either extracted from calendar or a new
        /// instance will be created.</param>
        /// <param name="calendar">A reference to the Calendar that contains the component or in which it
        /// will be placed. This can be null, if so, a new calendar will be created.</param>
        /// <param name="updatingObject">The scheduleObject use to update the values inside the component.</param>
        /// <param name="convertOptions">Convert options.</param>
        /// <returns>A value indicating if a change was made.</returns>
        private static bool UpdateComponentFromEvent(RenriVel.iCalendar.Event component, RenriVel.iCalendar.Calendar calendar,
            IEvent updatingObject, ScheduleConvertOptions convertOptions)
        {
            bool changed = false;
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MinValue;
            string startTzid = null;
            string endTzid = null;
            if (updatingObject.Type == RecurringItemType.Recurring)
            {
                // For a recurring event, the start is the first occurrence the rule produces
                // across the whole date range, with at most one occurrence requested. The end is
                // that start plus the duration, converted from the start zone into the end zone.
                // If the rule produces nothing, both stay MinValue.
                foreach (DateTime date in updatingObject.Recurrence.GenerateOccurrences(
                    new TimeInterval[] { new TimeInterval(DateTime.MinValue, DateTime.MaxValue) }, 1))
                {
                    start = date;
                    end = TimeZoneConvert.ConvertTimeToTimeZone(updatingObject.StartTimeZone,
                        date + updatingObject.Recurrence.RecurrenceDuration, updatingObject.EndTimeZone);
                    break;
                }
            }
            else
            {
                start = updatingObject.Start;
                end = updatingObject.End;
            }

            // The kind reflects the zone: UTC gets UTC kind, and floating or named zones get
            // Unspecified. Only named zones produce a TZID, and their definition is added to the
            // calendar, renamed on a clone when the option asks for it.
            if (updatingObject.StartTimeZone == TimeZoneInfo.Utc)
                start = DateTime.SpecifyKind(start, DateTimeKind.Utc);
            else if (updatingObject.StartTimeZone == TimeZoneConvert.Floating)
                start = DateTime.SpecifyKind(start, DateTimeKind.Unspecified);
            else
            {
                start = DateTime.SpecifyKind(start, DateTimeKind.Unspecified);
                RenriVel.iCalendar.TimeZone timeZone = TimeZoneConvert.ToiCalendar(updatingObject.StartTimeZone);
                if ((convertOptions & ScheduleConvertOptions.RenameTimezonesToOlson) != 0 &&
                    TimeZoneConvert.TryGetOlsonName(updatingObject.StartTimeZone, out startTzid))
                {
                    timeZone = timeZone.Clone() as RenriVel.iCalendar.TimeZone;
                    timeZone.TimeZoneId = startTzid;
                }
                else
                    startTzid = timeZone.TimeZoneId;
                calendar.AddTimeZone(timeZone);
            }
            // DURATION is removed because an end value is always written below, so a stale
            // duration cannot conflict with it.
            component.Properties.Remove("DURATION");
            if (updatingObject.EndTimeZone == TimeZoneInfo.Utc)
                end = DateTime.SpecifyKind(end, DateTimeKind.Utc);
            else if (updatingObject.EndTimeZone == TimeZoneConvert.Floating)
                end = DateTime.SpecifyKind(end, DateTimeKind.Unspecified);
            else
            {
                end = DateTime.SpecifyKind(end, DateTimeKind.Unspecified);
                RenriVel.iCalendar.TimeZone timeZone = TimeZoneConvert.ToiCalendar(updatingObject.EndTimeZone);
                if ((convertOptions & ScheduleConvertOptions.RenameTimezonesToOlson) != 0 &&
                    TimeZoneConvert.TryGetOlsonName(updatingObject.EndTimeZone, out endTzid))
                {
                    timeZone = timeZone.Clone() as RenriVel.iCalendar.TimeZone;
                    timeZone.TimeZoneId = endTzid;
                }
                else
                    endTzid = timeZone.TimeZoneId;
                calendar.AddTimeZone(timeZone);
            }
            // The comparison runs before the assignments that follow, so it sees the component's
            // previous dates.
            if (component.Start != start || component.End != end)
                changed = true;
            component.StartTzId = startTzid;
            component.EndTzId = endTzid;
            // The all-day extension flag is written or removed so that it always matches the
            // object's current all-day state.
            if (ScheduleUtils.IsAllDay(updatingObject))
                component.Properties.SetTextValueProperty("X-MICROSOFT-CDO-ALLDAYEVENT", "TRUE");
            else
                component.Properties.Remove("X-MICROSOFT-CDO-ALLDAYEVENT");
            // All-day dates are written as DATE values according to StartValueAsDate and
            // EndValueAsDate. All other dates are written as DATE-TIME.
            if (StartValueAsDate(updatingObject, convertOptions))
                component.StartAsDate = start;
            else
                component.Start = start;
            if (EndValueAsDate(updatingObject, convertOptions))
                component.EndAsDate = end;
            else
                component.End = end;
            if (component.StartTzId != startTzid || component.EndTzId != endTzid)
                changed = true;
            string busyStatus = null;
            int integerStatus = 0;
            // Opaque, Tentative and OutOfOffice all give OPAQUE, with busy values 2 or BUSY, 1 or
            // TENTATIVE, and 3 or OOF. These are the same codes the inbound mapping reads.
            // Transparent keeps the integer 0 and a null text value.
            switch (updatingObject.Transparency)
            {
                case ScheduleTransparency.Opaque:
                    component.Transparency = "OPAQUE";
                    integerStatus = 2;
                    busyStatus = "BUSY";
                    break;
                case ScheduleTransparency.Tentative:
                    component.Transparency = "OPAQUE";
                    integerStatus = 1;
                    busyStatus = "TENTATIVE";
                    break;
                case ScheduleTransparency.OutOfOffice:
                    component.Transparency = "OPAQUE";
                    integerStatus = 3;
                    busyStatus = "OOF";
                    break;
                case ScheduleTransparency.Transparent:
                    component.Transparency = "TRANSPARENT";
                    break;
            }
            // Only one busy-status extension is kept: the XOutlookBusyStatus option selects the
            // integer form, and the other form is removed.
            if ((convertOptions & ScheduleConvertOptions.XOutlookBusyStatus) != 0)
            {
                component.Properties.SetIntegerValueProperty("X-OUTLOOK-BUSY-STATUS", integerStatus);
                component.Properties.Remove("X-MICROSOFT-CDO-BUSYSTATUS");
            }
            else
            {
                component.Properties.SetTextValueProperty("X-MICROSOFT-CDO-BUSYSTATUS", busyStatus);
                component.Properties.Remove("X-OUTLOOK-BUSY-STATUS");
            }
            return changed;
        }

        /// <summary>
        /// Non-all-day items always get DATE-TIME. All-day items get DATE when AllDayAsDate is set,
        /// or otherwise only when their start zone is floating.
        /// </summary>
        private static bool StartValueAsDate(IScheduleObject scheduleObject, ScheduleConvertOptions convertOptions)
        {
            if (ScheduleUtils.IsAllDay(scheduleObject))
                if ((convertOptions & ScheduleConvertOptions.AllDayAsDate) != 0)
                    return true;
                else
                    return scheduleObject.StartTimeZone == TimeZoneConvert.Floating;
            else
                return false;
        }

        /// <summary>
        /// Same rule as for the start, but checked against the end zone, so start and end of an
        /// all-day item can differ in form.
        /// </summary>
        private static bool EndValueAsDate(IScheduleObject scheduleObject, ScheduleConvertOptions convertOptions)
        {
            if (ScheduleUtils.IsAllDay(scheduleObject))
                if ((convertOptions & ScheduleConvertOptions.AllDayAsDate) != 0)
                    return true;
                else
                    return scheduleObject.EndTimeZone == TimeZoneConvert.Floating;
            else
                return false;
        }

        /// <summary>
        /// Update the values in the ScheduleComponent. A value indicating if a change was
        /// made is returned.
        /// </summary>
        /// <param name="component">A reference to the ScheduleComponent in which the extracted data be placed.
        /// This value can be null, if so, the component will be either extracted from calendar or a new
        /// instance will be created.</param>
        /// <param name="calendar">A reference to the Calendar that contains the component or in which it
        /// will be placed. This can be null, if so, a new calendar will be created.</param>
        /// <param name="updatingObject">The scheduleObject use to update the values inside the component.</param>
        /// <param name="convertOptions">Convert options.</param>
        /// <returns>A value indicating if a change was made.</returns>
        private static bool UpdateComponentFromTask(RenriVel.iCalendar.Task component, RenriVel.iCalendar.Calendar calendar,
            ITask updatingObject, ScheduleConvertOptions convertOptions)
        {
            bool changed = false;
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MinValue;
            string startTzid = null;
            string endTzid = null;
            if (updatingObject.Type == RecurringItemType.Recurring)
            {
                // The task start and due value are derived the same way as the event start and
                // end, using the first generated occurrence for recurring tasks.
                foreach (DateTime date in updatingObject.Recurrence.GenerateOccurrences(
                    new TimeInterval[] { new TimeInterval(DateTime.MinValue, DateTime.MaxValue) }, 1))
                {
                    start = date;
                    end = TimeZoneConvert.ConvertTimeToTimeZone(updatingObject.StartTimeZone,
                        date + updatingObject.Recurrence.RecurrenceDuration, updatingObject.EndTimeZone);
                    break;
                }
            }
            else
            {
                start = updatingObject.Start;
                end = updatingObject.End;
            }

            if (updatingObject.StartTimeZone == TimeZoneInfo.Utc)
                start = DateTime.SpecifyKind(start, DateTimeKind.Utc);
            else if (updatingObject.StartTimeZone == TimeZoneConvert.Floating)
                start = DateTime.SpecifyKind(start, DateTimeKind.Unspecified);
            else
            {
                start = DateTime.SpecifyKind(start, DateTimeKind.Unspecified);
                RenriVel.iCalendar.TimeZone timeZone = TimeZoneConvert.ToiCalendar(updatingObject.StartTimeZone);
                if ((convertOptions & ScheduleConvertOptions.RenameTimezonesToOlson) != 0 &&
                    TimeZoneConvert.TryGetOlsonName(updatingObject.StartTimeZone, out startTzid))
                {
                    timeZone = timeZone.Clone() as RenriVel.iCalendar.TimeZone;
                    timeZone.TimeZoneId = startTzid;
                }
                else
                    startTzid = timeZone.TimeZoneId;
                calendar.AddTimeZone(timeZone);
            }
            // For UTC and floating due values, DueTzId is cleared so no TZID is written. Named
            // zones write a TZID and add their definition to the calendar.
            if (updatingObject.EndTimeZone == TimeZoneInfo.Utc)
            {
                end = DateTime.SpecifyKind(end, DateTimeKind.Utc);
                endTzid = null;
            }
            else if (updatingObject.EndTimeZone == TimeZoneConvert.Floating)
            {
                end = DateTime.SpecifyKind(end, DateTimeKind.Unspecified);
                endTzid = null;
            }
            else
            {
                end = DateTime.SpecifyKind(end, DateTimeKind.Unspecified);
                RenriVel.iCalendar.TimeZone timeZone = TimeZoneConvert.ToiCalendar(updatingObject.EndTimeZone);
                if ((convertOptions & ScheduleConvertOptions.RenameTimezonesToOlson) != 0 &&
                    TimeZoneConvert.TryGetOlsonName(updatingObject.EndTimeZone, out endTzid))
                {
                    timeZone = timeZone.Clone() as RenriVel.iCalendar.TimeZone;
                    timeZone.TimeZoneId = endTzid;
                }
                else
                    endTzid = timeZone.TimeZoneId;
                calendar.AddTimeZone(timeZone);
            }
            // The check runs before the assignments, comparing the new values with the component's
            // previous start and due values.
            if (component.Start != start || component.Due != end)
                changed = true;
            component.StartTzId = startTzid;
            component.DueTzId = endTzid;
            if (ScheduleUtils.IsAllDay(updatingObject))
                component.Properties.SetTextValueProperty("X-MICROSOFT-CDO-ALLDAYEVENT", "TRUE");
            else
                component.Properties.Remove("X-MICROSOFT-CDO-ALLDAYEVENT");
            if (StartValueAsDate(updatingObject, convertOptions))
                component.StartAsDate = start;
            else
                component.Start = start;
            if (EndValueAsDate(updatingObject, convertOptions))
                component.DueAsDate = end;
            else
                component.Due = end;
            if (component.StartTzId != startTzid || component.DueTzId != endTzid)
                changed = true;
            // The MaxValue sentinel for "not completed" is turned back into MinValue, the inverse
            // of the inbound mapping.
            component.Completed = updatingObject.Completed == DateTime.MaxValue ?
                DateTime.MinValue : updatingObject.Completed;
            component.Percent = updatingObject.PercentComplete;
            return changed;
        }

    }
}
