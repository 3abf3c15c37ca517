/*
 * Holds an editable in-memory copy of a calendar event and the calendar object it came from. The
 * copy covers wall-clock and UTC start, end and recurrence-id times with their time zones, text
 * fields, attendees, attachments, categories and reminder state. It is built either from explicit
 * values or by passing itself to ScheduleConvert together with a calendar component. GetCalendar
 * and UpdateSequence go the other way, writing the fields into a clone of the stored calendar.
 * Time setters keep each wall-clock/UTC pair in step and then call the overridable OnRefresh hook.
 * Reminder state lives both in the legacy fields and in the ScheduleReminders list, which the Sync
 * helpers keep aligned, while the recurrence composer pushes new boundaries back through
 * BoundariesChanged.
 */
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Resources;
using RenriVel.Schedule.TimeZone;
using RenriVel.Schedule.Utils;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using Action = System.Action;

namespace RenriVel.Schedule.Event
{
    /// <summary>
    /// Implements IEvent as a mutable object; marked serializable, and none of its fields is marked
    /// NonSerialized, so all of them form its serialized state.
    /// </summary>
    [Serializable]
    public class EventComposer : IEvent
    {
        /// <summary>
        /// Set when this event overrides an item of a recurring parent; ComponentUid and a zero
        /// ReminderAdvance are then read from the parent, and Type reports Overridden unless this
        /// event has its own recurrence.
        /// </summary>
        private IEvent parentEvent;
        /// <summary>
        /// Never null after construction, because every constructor creates a composer and
        /// subscribes recurrence_BoundariesChanged to it.
        /// </summary>
        private RecurrenceRuleComposer recurrence;

        private DateTime created;
        /// <summary>
        /// start is wall-clock time read in startTimeZone with Unspecified kind, and startUtc is
        /// the same instant in UTC; the setters below recompute one from the other.
        /// </summary>
        private DateTime start;
        private DateTime startUtc;
        private TimeZoneInfo startTimeZone;

        /// <summary>
        /// end and endUtc follow the same pairing as start and startUtc, using endTimeZone.
        /// </summary>
        private DateTime end;
        private DateTime endUtc;
        private TimeZoneInfo endTimeZone;

        private ScheduleStatus status;

        private string summary;
        private string description;
        private string location;

        /// <summary>
        /// Own copy of the attendees, so later changes to the caller's collection do not reach this
        /// event.
        /// </summary>
        private List<Attendee.Attendee> attendees;
        private string organizerDisplayName;
        private Uri organizerAddress;
        private Uri organizerSentBy;

        private ScheduleClass scheduleClass;
        private ScheduleTransparency transparency;

        /// <summary>
        /// A value of -1 ticks means the event has no reminder (see HasReminder); on an override, a
        /// zero value means the parent's advance is used.
        /// </summary>
        private TimeSpan reminderAdvance;
        /// <summary>
        /// UTC time of the next pending reminder; DateTime.MaxValue means there is none, as set by
        /// DismissReminder and by turning the reminder off.
        /// </summary>
        private DateTime nextReminder;
        /// <summary>
        /// Readonly and created in every constructor before any Sync helper runs, since those
        /// helpers work on this list.
        /// </summary>
        private readonly List<ScheduleReminder> scheduleReminders;

        private DateTime recurrenceId;
        private DateTime recurrenceIdUtc;
        private TimeZoneInfo recurrenceIdTimeZone;

        /// <summary>
        /// Only read when there is no parent event, because ComponentUid returns the parent's UID
        /// for overrides.
        /// </summary>
        private string componentUid;
        /// <summary>
        /// Raised only by UpdateSequence, and only when writing the fields into the calendar
        /// reports a change; UpdateObject replaces it with the component's value.
        /// </summary>
        private int componentSequence;
        private DateTime componentDtStamp;
        private DateTime lastModified;
        private string onlineMeetingConfiguraionUid;
        private object onlineMeetingId;
        private Uri onlineMeetingUri;

        private string comment;

        private Calendar calendar;

        private string method;

        private List<IAttachment> attachments;

        private bool previouslyScheduled;

        /// <summary>
        /// Convenience constructor: an override reuses its parent's ComponentUid while a standalone
        /// event gets a new GUID string, the sequence starts at 0 and the DtStamp is the current
        /// UTC time.
        /// </summary>
        public EventComposer(IEvent parentEvent, IRecurrenceRule recurrence, DateTime created, DateTime start, DateTime startUtc, TimeZoneInfo startTimeZone, DateTime end, DateTime endUtc, TimeZoneInfo endTimeZone, ScheduleStatus status, string summary, string description, string location, Calendar calendar, ICollection<string> categoryNames, ICollection<Attendee.Attendee> attendees, string organizerDisplayName, Uri organizerAdddress, ScheduleClass scheduleClass, ScheduleTransparency transparency, TimeSpan reminderAdvance, DateTime nextReminder, DateTime recurrenceId, DateTime recurrenceIdUtc, TimeZoneInfo recurrenceIdTimeZone, ICollection<IAttachment> attachments)
            : this(parentEvent, recurrence, created, start, startUtc, startTimeZone, end, endUtc, endTimeZone, status, summary, description, location, calendar, categoryNames, attendees, organizerDisplayName, organizerAdddress, scheduleClass, transparency, reminderAdvance, nextReminder, recurrenceId, recurrenceIdUtc, recurrenceIdTimeZone, attachments, parentEvent != null ? parentEvent.ComponentUid : Guid.NewGuid().ToString(), 0, DateTime.UtcNow)
        {
        }

        /// <summary>
        /// Main constructor; lastModified defaults to default(DateTime), which is replaced by the
        /// current UTC time below.
        /// </summary>
        public EventComposer(IEvent parentEvent, IRecurrenceRule recurrence, DateTime created, DateTime start, DateTime startUtc, TimeZoneInfo startTimeZone, DateTime end, DateTime endUtc, TimeZoneInfo endTimeZone, ScheduleStatus status, string summary, string description, string location, Calendar calendar, ICollection<string> categoryNames, ICollection<Attendee.Attendee> attendees, string organizerDisplayName, Uri organizerAdddress, ScheduleClass scheduleClass, ScheduleTransparency transparency, TimeSpan reminderAdvance, DateTime nextReminder, DateTime recurrenceId, DateTime recurrenceIdUtc, TimeZoneInfo recurrenceIdTimeZone, ICollection<IAttachment> attachments, string componentUid, int componentSequence, DateTime componentDtStamp, DateTime lastModified = default(DateTime))
        {
            this.parentEvent = parentEvent;

            this.created = created;
            // Kinds are relabelled, not converted: a 09:00 value with Local kind stays 09:00 and
            // is read as wall time in startTimeZone, while startUtc keeps its clock value and is
            // simply marked UTC.
            this.start = DateTime.SpecifyKind(start, DateTimeKind.Unspecified);
            this.startUtc = DateTime.SpecifyKind(startUtc, DateTimeKind.Utc);
            this.startTimeZone = startTimeZone;
            this.end = DateTime.SpecifyKind(end, DateTimeKind.Unspecified);
            this.endUtc = DateTime.SpecifyKind(endUtc, DateTimeKind.Utc);
            this.endTimeZone = endTimeZone;

            this.status = status;

            this.summary = summary;
            this.description = description;
            this.location = location;

            this.organizerDisplayName = organizerDisplayName;
            organizerAddress = organizerAdddress;

            this.scheduleClass = scheduleClass;
            this.transparency = transparency;

            this.componentUid = componentUid;
            this.componentSequence = componentSequence;
            this.componentDtStamp = componentDtStamp;

            this.calendar = calendar;

            this.reminderAdvance = reminderAdvance;
            // Forced to UTC kind so later comparisons against UTC times and DateTime.MaxValue see
            // a consistent kind.
            this.nextReminder = DateTime.SpecifyKind(nextReminder, DateTimeKind.Utc);
            scheduleReminders = new List<ScheduleReminder>();
            // The sync reads reminderAdvance and nextReminder, so both must be assigned, and the
            // list created, before this call.
            SyncPrimaryDisplayReminderFromLegacy();

            this.recurrenceId = DateTime.SpecifyKind(recurrenceId, DateTimeKind.Unspecified);
            this.recurrenceIdUtc = DateTime.SpecifyKind(recurrenceIdUtc, DateTimeKind.Utc);
            this.recurrenceIdTimeZone = recurrenceIdTimeZone;

            // A default lastModified means none was given; the item is then modified now.
            this.lastModified = lastModified == default(DateTime) ? DateTime.UtcNow : lastModified.ToUniversalTime();

            // With no rule given the composer starts without recurrence; otherwise it is built
            // from the supplied rule.
            if (recurrence == null)
            {
                this.recurrence = new RecurrenceRuleComposer(this);
            }
            else
            {
                this.recurrence = new RecurrenceRuleComposer(this, recurrence);
            }

            // Subscribed once here so that recurrence boundary changes move start and end, as
            // handled by recurrence_BoundariesChanged.
            this.recurrence.BoundariesChanged += recurrence_BoundariesChanged;

            if (attendees == null)
            {
                this.attendees = new List<Attendee.Attendee>();
            }
            else
            {
                this.attendees = new List<Attendee.Attendee>(attendees);
            }

            if (attachments != null)
            {
                // Capacity is set to the source count because every source attachment produces
                // exactly one entry.
                this.attachments = new List<IAttachment>(attachments.Count);
                foreach (IAttachment attachment in attachments)
                {
                    // Each attachment is wrapped in a new AttachmentComposer, so the list holds
                    // composer objects rather than the caller's instances.
                    this.attachments.Add(new AttachmentComposer(attachment));
                }
            }
            else
            {
                this.attachments = new List<IAttachment>();
            }

            // Category names compare case-insensitively, so "Work" and "work" count as the same
            // category.
            CategoryNames = new SimpleSynchronizedSet<string>(categoryNames, StringComparer.OrdinalIgnoreCase);

        }

        /// <summary>
        /// Keeps the calendar's method by passing false for removeMethod.
        /// </summary>
        public EventComposer(Calendar calendarObject, RenriVel.VObject.CalendarComponents.Event clonedComponent, IEvent parentItem)
            : this(calendarObject, clonedComponent, parentItem, false)
        {
        }

        /// <summary>
        /// Builds the event from a calendar component; collections are created first, then
        /// ScheduleConvert fills this object's fields, and finally the component's identity fields
        /// are read.
        /// </summary>
        public EventComposer(Calendar calendarObject, RenriVel.VObject.CalendarComponents.Event clonedComponent, IEvent parentItem, bool removeMethod)
        {
            this.parentEvent = parentItem;

            // The recurrence composer, lists and category set are all created before this object
            // is passed to ScheduleConvert below.
            this.recurrence = new RecurrenceRuleComposer(this);
            this.recurrence.BoundariesChanged += recurrence_BoundariesChanged;

            this.attendees = new List<Attendee.Attendee>();

            this.attachments = new List<IAttachment>();

            this.scheduleReminders = new List<ScheduleReminder>();

            CategoryNames = new SimpleSynchronizedSet<string>(StringComparer.OrdinalIgnoreCase);

            // UpdateRecurrenceId is requested so the recurrence id is also taken from the
            // component.
            ScheduleConvert.UpdateScheduleObjectFromComponent(this, calendarObject, clonedComponent, ScheduleConvertOptions.UpdateRecurrenceId);

            // The stored calendar is built by ScheduleConvert from the given calendar and
            // component, dropping the method when removeMethod is true.
            calendar = ScheduleConvert.CreateScheduleObjectCalendar(calendarObject, clonedComponent, removeMethod);

            ScheduleComponent component = calendar.Components.Find<ScheduleComponent>();
            // The property objects are turned into plain string and int values through explicit
            // casts.
            this.componentUid = (TextProperty)component.Uid;
            this.componentSequence = (IntegerProperty)component.Sequence;
            // A stamp equal to DateTime.MinValue is treated as missing and replaced by the current
            // UTC time; otherwise its clock value is kept and marked UTC.
            this.componentDtStamp = (DateTimeProperty)component.Stamp != DateTime.MinValue ? DateTime.SpecifyKind((DateTimeProperty)component.Stamp, DateTimeKind.Utc) : DateTime.UtcNow;
            // A missing LastModified property also falls back to the current UTC time.
            this.lastModified = component.LastModified != null ? (DateTimeProperty)component.LastModified : DateTime.UtcNow;

            this.method = (TextProperty)calendar.Method;

            // Only a standalone event without a UID gets a new GUID; an override keeps null here
            // because ComponentUid reads its parent.
            if ((parentEvent == null) && (componentUid == null))
            {
                componentUid = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// Recurrence takes priority, so an override with its own rule reports Recurring. This
        /// getter returns only Recurring, Overridden or Single, so the Occurrence branches below
        /// are reached only through an override of this virtual property.
        /// </summary>
        public virtual RecurringItemType Type
        {
            get
            {
                if (recurrence.Frequency != RecurrenceFrequency.NoRecurrence)
                {
                    return RecurringItemType.Recurring;
                }
                else if (ParentItem != null)
                {
                    return RecurringItemType.Overridden;
                }
                else
                {
                    return RecurringItemType.Single;
                }
            }
        }

        public virtual IRecurringItem ParentItem
        {
            get
            {
                return parentEvent;
            }
        }

        public virtual IRecurrenceRule Recurrence
        {
            get
            {
                return recurrence;
            }
        }

        public virtual DateTime Created
        {
            get
            {
                return created;
            }
            set
            {
                this.created = value;

                OnRefresh();
            }
        }

        /// <summary>
        /// Setting Start keeps the zone and recomputes the instant; for example, 09:00 in a UTC+2
        /// zone gives a startUtc of 07:00.
        /// </summary>
        public DateTime Start
        {
            get
            {
                return start;
            }
            set
            {
                DateTime newStartUnspec = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);

                start = newStartUnspec;
                startUtc = TimeZoneConvert.ConvertTimeToUtc(newStartUnspec, startTimeZone);

                OnRefresh();
            }
        }

        /// <summary>
        /// The reverse of Start: the UTC instant is stored and the wall time is derived in
        /// startTimeZone, so 07:00 UTC in a UTC+2 zone gives a start of 09:00.
        /// </summary>
        public DateTime StartUtc
        {
            get
            {
                return startUtc;
            }
            set
            {
                DateTime newStartUtcUtc = DateTime.SpecifyKind(value, DateTimeKind.Utc);

                startUtc = newStartUtcUtc;
                start = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(startTimeZone, newStartUtcUtc), DateTimeKind.Unspecified);

                OnRefresh();
            }
        }

        /// <summary>
        /// Reads and writes the start in the machine's local zone; the setter converts the local
        /// value into the event's zone and goes through Start, so startUtc and OnRefresh follow.
        /// </summary>
        public DateTime StartLocal
        {
            get
            {
                return TimeZoneConvert.ConvertTimeToLocalTimeZone(StartTimeZone, Start);
            }
            set
            {
                DateTime newStartLocal = DateTime.SpecifyKind(value, DateTimeKind.Local);

                Start = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(TimeZoneInfo.Local, newStartLocal, StartTimeZone), DateTimeKind.Unspecified);
            }
        }

        /// <summary>
        /// Changing the zone keeps the wall time and moves the instant: a start of 09:00 stays
        /// 09:00 while startUtc shifts by the difference between the old and new offsets.
        /// </summary>
        public TimeZoneInfo StartTimeZone
        {
            get
            {
                return startTimeZone;
            }
            set
            {
                startTimeZone = value;
                startUtc = TimeZoneConvert.ConvertTimeToUtc(start, startTimeZone);

                OnRefresh();
            }
        }

        /// <summary>
        /// Like Start, but for end, endUtc and endTimeZone.
        /// </summary>
        public DateTime End
        {
            get
            {
                return end;
            }
            set
            {
                DateTime newEndUnspec = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);

                end = newEndUnspec;
                endUtc = TimeZoneConvert.ConvertTimeToUtc(newEndUnspec, endTimeZone);

                OnRefresh();
            }
        }

        /// <summary>
        /// Like StartUtc, deriving end from the UTC value in endTimeZone.
        /// </summary>
        public DateTime EndUtc
        {
            get
            {
                return endUtc;
            }
            set
            {
                DateTime newEndUtcUtc = DateTime.SpecifyKind(value, DateTimeKind.Utc);

                endUtc = newEndUtcUtc;
                end = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(endTimeZone, newEndUtcUtc), DateTimeKind.Unspecified);

                OnRefresh();
            }
        }

        /// <summary>
        /// Like StartLocal, going through End.
        /// </summary>
        public DateTime EndLocal
        {
            get
            {
                return TimeZoneConvert.ConvertTimeToLocalTimeZone(EndTimeZone, End);
            }
            set
            {
                DateTime newEndLocal = DateTime.SpecifyKind(value, DateTimeKind.Local);

                End = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(TimeZoneInfo.Local, newEndLocal, EndTimeZone), DateTimeKind.Unspecified);
            }
        }

        /// <summary>
        /// Like StartTimeZone: end keeps its wall time and endUtc is recomputed.
        /// </summary>
        public TimeZoneInfo EndTimeZone
        {
            get
            {
                return endTimeZone;
            }
            set
            {
                endTimeZone = value;
                endUtc = TimeZoneConvert.ConvertTimeToUtc(end, endTimeZone);

                OnRefresh();
            }
        }

        /// <summary>
        /// The setter recomputes recurrenceIdUtc from recurrenceIdTimeZone.
        /// </summary>
        public virtual DateTime RecurrenceId
        {
            get
            {
                return recurrenceId;
            }
            set
            {
                recurrenceId = value;
                recurrenceIdUtc = TimeZoneConvert.ConvertTimeToUtc(value, recurrenceIdTimeZone);

                OnRefresh();
            }
        }

        /// <summary>
        /// The setter derives the wall-clock recurrence id from the UTC value in
        /// recurrenceIdTimeZone.
        /// </summary>
        public virtual DateTime RecurrenceIdUtc
        {
            get
            {
                return recurrenceIdUtc;
            }
            set
            {
                recurrenceIdUtc = value;
                recurrenceId = TimeZoneConvert.ConvertTimeFromUtc(recurrenceIdTimeZone, value);

                OnRefresh();
            }
        }

        /// <summary>
        /// The recurrence id keeps its wall time and its UTC value is recomputed for the new zone.
        /// </summary>
        public TimeZoneInfo RecurrenceIdTimeZone
        {
            get
            {
                return recurrenceIdTimeZone;
            }
            set
            {
                recurrenceIdTimeZone = value;
                recurrenceIdUtc = TimeZoneConvert.ConvertTimeToUtc(recurrenceId, recurrenceIdTimeZone);

                OnRefresh();
            }
        }

        public ScheduleStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;

                OnRefresh();
            }
        }

        /// <summary>
        /// Measured on wall times, so across a daylight-saving change, or with different start and
        /// end zones, it can differ from EndUtc minus StartUtc; the setter places end relative to
        /// start.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                return End - Start;
            }
            set
            {
                end = start + value;

                OnRefresh();
            }
        }

        public string Summary
        {
            get
            {
                return summary;
            }
            set
            {
                summary = value;

                OnRefresh();
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;

                OnRefresh();
            }
        }

        public string Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;

                OnRefresh();
            }
        }

        /// <summary>
        /// Returns the live list, so callers add or remove attendees directly without OnRefresh
        /// being called.
        /// </summary>
        public ICollection<Attendee.Attendee> Attendees
        {
            get
            {
                return attendees;
            }
        }

        /// <summary>
        /// The organizer, class and transparency setters store the value without calling OnRefresh.
        /// </summary>
        public string OrganizerDisplayName
        {
            get
            {
                return organizerDisplayName;
            }
            set
            {
                organizerDisplayName = value;
            }
        }

        public Uri OrganizerAddress
        {
            get
            {
                return organizerAddress;
            }
            set
            {
                organizerAddress = value;
            }
        }

        public Uri OrganizerSentBy
        {
            get
            {
                return organizerSentBy;
            }
            set
            {
                organizerSentBy = value;
            }
        }

        public ScheduleClass Class
        {
            get
            {
                return scheduleClass;
            }
            set
            {
                scheduleClass = value;
            }
        }

        public ScheduleTransparency Transparency
        {
            get
            {
                return transparency;
            }
            set
            {
                transparency = value;
            }
        }

        /// <summary>
        /// Resolution order: an override with a zero advance takes the parent's; otherwise the
        /// primary display reminder's advance wins over the legacy field. For example, an override
        /// with zero and a parent at 15 minutes reports 15 minutes.
        /// </summary>
        public TimeSpan ReminderAdvance
        {
            get
            {
                if (parentEvent != null)
                {
                    // The reminder advance is inherited from the parent item.
                    if (reminderAdvance == default)
                        return parentEvent.ReminderAdvance;
                }

                var primaryDisplayReminder = GetPrimaryDisplayReminder();
                if (primaryDisplayReminder != null)
                    return primaryDisplayReminder.ReminderAdvance;

                return reminderAdvance;
            }
            set
            {
                // Compares against the resolved value, so setting an override to the advance it
                // already inherits changes nothing.
                if (ReminderAdvance != value)
                {
                    if (Type == RecurringItemType.Recurring)
                    {
                        reminderAdvance = value;
                        // For a recurring event the reminded occurrence is reset to the current
                        // time in the start zone, so the next reminder is searched from now.
                        recurrence.NextRemindedOccurrence = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(StartTimeZone, DateTime.UtcNow), DateTimeKind.Unspecified);
                    }
                    else
                    {
                        reminderAdvance = value;

                        // For a single event, turning the reminder off (-1 ticks) also clears the
                        // pending reminder by setting it to DateTime.MaxValue.
                        if (reminderAdvance.Ticks == -1)
                            nextReminder = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
                    }

                    SyncPrimaryDisplayReminderFromLegacy();
                }

                // OnRefresh runs even when the value was unchanged.
                OnRefresh();
            }
        }

        /// <summary>
        /// Returns the live list of reminders.
        /// </summary>
        public IList<ScheduleReminder> ScheduleReminders
        {
            get
            {
                return scheduleReminders;
            }
        }

        public DateTime NextReminder
        {
            get
            {
                // An active display reminder in the list takes precedence over the legacy
                // nextReminder field.
                if (scheduleReminders.HasActiveDisplayReminder())
                    return scheduleReminders.GetNextReminder();

                return nextReminder;
            }
            set
            {
                // The value is marked UTC without conversion, then copied into the primary display
                // reminder.
                nextReminder = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                SyncPrimaryDisplayNextReminderFromLegacy();

                OnRefresh();
            }
        }

        public DateTime NextReminderLocal
        {
            get
            {
                // Make an exception for Floating time when the Event itself has floating time StartTimeZone
                if (Equals(StartTimeZone, TimeZoneConvert.Floating))
                    return DateTime.SpecifyKind(NextReminder, DateTimeKind.Local);

                return TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, NextReminder);
            }
            set
            {
                // The local value is converted to UTC and stored through NextReminder, which also
                // syncs the primary display reminder.
                NextReminder = TimeZoneConvert.ConvertTimeToUtc(value, TimeZoneInfo.Local);

            }
        }

        /// <summary>
        /// For a recurring event the reminder refers to the next reminded occurrence rather than to
        /// the series start.
        /// </summary>
        public DateTime RemindedStart
        {
            get
            {
                // Hack: Recurring items Reminders are always a reoccurrence in the future.
                if (Type == RecurringItemType.Recurring)
                    return recurrence.NextRemindedOccurrence;

                return Start;
            }
        }

        public bool HasReminder
        {
            get
            {
                // True when an advance is set, or when a real reminder time exists even with the
                // advance set to -1 ticks.
                return ReminderAdvance.Ticks != -1 ||
                    (NextReminder != DateTime.MaxValue && NextReminder != DateTime.MinValue);
            }

            set
            {
                // Only acts on a change: turning the reminder on sets a 5-minute advance, and
                // turning it off sets -1 ticks.
                if (value != HasReminder)
                {
                    if (value)
                    {
                        ReminderAdvance = new TimeSpan(0, 5, 0);
                    }
                    else
                    {
                        ReminderAdvance = new TimeSpan(-1);
                    }
                }
            }
        }

        /// <summary>
        /// Throws when there is no reminder. A recurring event moves to its next occurrence, an
        /// occurrence delegates to its parent, and any other event clears its pending reminder.
        /// </summary>
        public void DismissReminder()
        {
            if (!HasReminder)
                throw new InvalidOperationException(Resources.ScheduleConvert.ThisItemDoesnTHaveReminder);

            if (Type == RecurringItemType.Recurring)
            {
                // The next reminded occurrence is converted from the event's zone into local time
                // so it can be compared with DateTime.Now.
                DateTime nextReminderStart = TimeZoneConvert.ConvertTimeToLocalTimeZone(StartTimeZone, recurrence.NextRemindedOccurrence);

                // NOTE: Some reminder advance outside of event
                //   - If the reminder is already due now and reminder is user specified, no new update is needed outside since it will be invisible to user.
                if ((ReminderAdvance.Ticks >= 0) && (nextReminderStart < DateTime.Now))
                {
                    // The occurrence has already started, so the next reminder is searched from
                    // now against any boundary.
                    UpdateNextReminder(DateTime.Now, ReminderBoundaryType.Any);
                }
                else
                {
                    // Searching from one tick after this occurrence's start ensures the same
                    // occurrence is not chosen again.
                    UpdateNextReminder(nextReminderStart + TimeSpan.FromTicks(1), ReminderBoundaryType.Start);
                }
            }
            else if (Type == RecurringItemType.Occurrence)
            {
                // Parent override
                parentEvent.DismissReminder();
            }
            else
            {
                nextReminder = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
                SyncPrimaryDisplayNextReminderFromLegacy();
            }
        }

        /// <summary>
        /// Snoozing sets the next reminder to now plus the snooze time; for example, 10:00 with 5
        /// minutes gives 10:05 local, stored in UTC.
        /// </summary>
        public void SnoozeReminder(TimeSpan snoozeTime)
        {
            if (Type == RecurringItemType.Occurrence)
            {
                // Parent override
                parentEvent.SnoozeReminder(snoozeTime);
            }
            else
            {
                NextReminderLocal = DateTime.Now + snoozeTime;
            }
        }

        /// <summary>
        /// An item counts as snoozed when its next reminder differs from the time its advance alone
        /// would give; with no reminder, or with none pending, it is false.
        /// </summary>
        public bool IsSnoozed()
        {
            if (ReminderAdvance.Ticks != -1 &&
             NextReminder != DateTime.MaxValue)
            {
                if (Type == RecurringItemType.Single ||
                  Type == RecurringItemType.Overridden)
                {
                    // For example, a start of 09:00 UTC with a 15-minute advance expects 08:45;
                    // any other next reminder means snoozed.
                    return NextReminder != Utils.Utils.DateTimeSafeSubtractTimeSpan(StartUtc, ReminderAdvance);
                }
                else if (Type == RecurringItemType.Recurring)
                {
                    // Adding the advance back gives the occurrence start the reminder belongs to;
                    // if that differs from the reminded occurrence, the reminder was moved.
                    DateTime readyAtStartOccurence = TimeZoneConvert.ConvertTimeFromUtc(StartTimeZone, Utils.Utils.DateTimeSafeAddTimeSpan(NextReminder, ReminderAdvance));

                    return readyAtStartOccurence != recurrence.NextRemindedOccurrence;
                }
                else
                {
                    // An occurrence is snoozed only when it is the occurrence its parent reminds
                    // next and the parent itself is snoozed; it is false when the parent's rule is
                    // not a RecurrenceRuleComposer.
                    RecurrenceRuleComposer parentRecurrence = parentEvent.Recurrence as RecurrenceRuleComposer;

                    if (parentRecurrence != null)
                    {
                        DateTime recurrenceIdAsUtc = TimeZoneConvert.ConvertTimeToUtc(RecurrenceId, RecurrenceIdTimeZone);

                        return recurrenceIdAsUtc == parentRecurrence.NextRemindedOccurrence && parentEvent.IsSnoozed();
                    }
                }
            }

            return false;
        }

        public void UpdateNextReminder(DateTime boundary, ReminderBoundaryType type)
        {
            // One context is built and reused for the primary reminder and for every secondary
            // reminder.
            var context = ScheduleReminderCalculator.CreateContext(this);
            // The primary result uses the resolved ReminderAdvance, which may come from the
            // parent.
            var result = ScheduleReminderCalculator.Calculate(
                context,
                ReminderAdvance,
                boundary,
                type,
                ScheduleReminderCalculationOptions.RewindSnoozedOccurrence);

            // The result goes into the legacy field first and is then copied into the primary
            // display reminder.
            nextReminder = result.NextReminder;
            var primaryDisplayReminder = SyncPrimaryDisplayNextReminderFromLegacy();

            // NOTE: When this is an event with recurrence, set the computed nextReminderOccurrance for recurrence rule
            if (result.Occurrence != default)
                recurrence.NextRemindedOccurrence = result.Occurrence;

            // Each secondary display reminder is recalculated with its own advance; reminders set
            // to -1 ticks keep their previous values.
            foreach (var reminder in scheduleReminders.SecondaryDisplayReminders(primaryDisplayReminder))
            {
                ScheduleReminderCalculationResult reminderResult;
                if (reminder.ReminderAdvance.Ticks != -1)
                {
                    reminderResult = ScheduleReminderCalculator.Calculate(
                        context,
                        reminder.ReminderAdvance,
                        boundary,
                        type,
                        ScheduleReminderCalculationOptions.RewindSnoozedOccurrence);

                    reminder.NextReminder = reminderResult.NextReminder;
                    if (reminderResult.Occurrence != default)
                        reminder.NextRemindedOccurrence = reminderResult.Occurrence;
                }
            }
        }

        private ScheduleReminder GetPrimaryDisplayReminder()
        {
            return scheduleReminders.GetPrimaryDisplayReminder();
        }

        /// <summary>
        /// Uses the raw reminderAdvance field, not the inherited value.
        /// </summary>
        private ScheduleReminder SyncPrimaryDisplayReminderFromLegacy()
        {
            return scheduleReminders.SyncPrimaryDisplayReminderFromLegacy(reminderAdvance, nextReminder);
        }

        /// <summary>
        /// Uses the resolved ReminderAdvance property, so an override passes its parent's advance
        /// when its own is zero.
        /// </summary>
        private ScheduleReminder SyncPrimaryDisplayNextReminderFromLegacy()
        {
            return scheduleReminders.SyncPrimaryDisplayNextReminderFromLegacy(ReminderAdvance, nextReminder);
        }

        public string OnlineMeetingConfigurationUid
        {
            get
            {
                return onlineMeetingConfiguraionUid;
            }
            set
            {
                onlineMeetingConfiguraionUid = value;
            }
        }

        public object OnlineMeetingId
        {
            get
            {
                return onlineMeetingId;
            }
            set
            {
                onlineMeetingId = value;
            }
        }

        public Uri OnlineMeetingUri
        {
            get
            {
                return onlineMeetingUri;
            }
            set
            {
                onlineMeetingUri = value;
            }
        }

        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;

                OnRefresh();
            }
        }

        /// <summary>
        /// An override always reports its parent's UID, so its own field is not used.
        /// </summary>
        public string ComponentUid
        {
            get
            {
                if (parentEvent != null)
                    return parentEvent.ComponentUid;

                return componentUid;
            }
        }

        public int ComponentSequence
        {
            get
            {
                return componentSequence;
            }
        }

        public DateTime ComponentDtStamp
        {
            get
            {
                return componentDtStamp;
            }
        }

        public DateTime LastModified
        {
            get
            {
                return lastModified;
            }
        }

        public Calendar OriginalCalendar
        {
            get
            {
                return calendar;
            }
        }

        /// <summary>
        /// Each read builds a new calendar clone through GetCalendar.
        /// </summary>
        public Calendar Calendar => GetCalendar();

        public void OnScheduleRemindersChanged() { }

        /// <summary>
        /// The stored calendar is cloned and the clone receives this object's current fields, so
        /// the stored calendar itself is left unchanged.
        /// </summary>
        public Calendar GetCalendar(CalendarScope scope = CalendarScope.Instance, ScheduleConvertOptions convertOptions = ScheduleConvertOptions.None)
        {
            Calendar calendarClone = calendar?.Clone() as Calendar;
            ScheduleComponent? componentClone = calendarClone?.Components.Find<ScheduleComponent>();
            ScheduleConvert.UpdateComponentFromScheduleObject(ref componentClone, ref calendarClone, this, convertOptions);

            return calendarClone!;
        }

        /// <summary>
        /// Writes the fields into a throwaway clone; if the conversion reports a change, the
        /// sequence goes up by one, for example from 3 to 4. Only the sequence and the stamp are
        /// kept.
        /// </summary>
        public void UpdateSequence()
        {
            Calendar? calendarClone = calendar?.Clone() as Calendar;
            ScheduleComponent? componentClone = calendarClone?.Components.Find<ScheduleComponent>();

            if (ScheduleConvert.UpdateComponentFromScheduleObject(ref componentClone, ref calendarClone, this))
            {
                componentSequence++;
                componentClone!.Sequence = new Sequence(componentSequence);
            }

            // The DtStamp is taken from the clone after conversion and marked UTC.
            componentDtStamp = DateTime.SpecifyKind(componentClone!.Stamp, DateTimeKind.Utc);
        }

        /// <summary>
        /// Reloads this object from a component, replaces the stored calendar with one whose method
        /// is removed, and takes the sequence and stamp from the component.
        /// </summary>
        public void UpdateObject(Calendar calendarObject, ScheduleComponent updatingComponent, Action? updateCallback = null, ScheduleConvertOptions options = ScheduleConvertOptions.None)
        {
            ScheduleConvert.UpdateScheduleObjectFromComponent(this, calendarObject, updatingComponent, options);

            calendar = ScheduleConvert.CreateScheduleObjectCalendar(calendarObject, updatingComponent, true);

            componentSequence = updatingComponent.Sequence;
            componentDtStamp = DateTime.SpecifyKind(updatingComponent.Stamp, DateTimeKind.Utc);
        }

        public string Method
        {
            get
            {
                return method;
            }
        }

        /// <summary>
        /// Always false here; the property is virtual so derived types can report invitations.
        /// </summary>
        public virtual bool IsInvitation
        {
            get
            {
                return false;
            }
        }

        public bool HasAttachments
        {
            get
            {

                // A null or empty list both count as having no attachments.
                if ((attachments == null) || (attachments.Count == 0))
                {
                    return false;
                }

                return true;
            }
        }

        public bool PreviouslyScheduled
        {
            get { return previouslyScheduled; }
            set { previouslyScheduled = value; }
        }

        /// <summary>
        /// Applies new boundaries from the recurrence composer without calling OnRefresh. The end
        /// boundary is given in the start zone and moved into the end zone; for example, 10:00 in a
        /// UTC+1 start zone becomes 09:00 in a UTC end zone.
        /// </summary>
        private void recurrence_BoundariesChanged(object sender, ItemBoundaryArgs e)
        {
            start = e.StartBoundary;
            startUtc = TimeZoneConvert.ConvertTimeToUtc(start, StartTimeZone);

            end = DateTime.SpecifyKind(
                TimeZoneConvert.ConvertTimeToTimeZone(
                    StartTimeZone,
                    e.EndBoundary,
                    EndTimeZone),
                    DateTimeKind.Unspecified
            );
            endUtc = TimeZoneConvert.ConvertTimeToUtc(end, EndTimeZone);
        }

        /// <summary>
        /// Called when the event has been refreshed.
        /// Only needed for composers that allow changes.
        /// </summary>
        protected virtual void OnRefresh()
        {
        }

        /// <summary>
        /// Get-only; every constructor assigns a case-insensitive set.
        /// </summary>
        public ISynchronizedSet<string> CategoryNames { get; }

        /// <summary>
        /// Returns the live list of attachment composers.
        /// </summary>
        public ICollection<IAttachment> Attachments
        {
            get { return attachments; }
        }
    }
}
