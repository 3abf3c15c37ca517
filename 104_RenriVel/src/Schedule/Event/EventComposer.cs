using System;
using System.Collections.Generic;
using iCalendar = RenriVel.iCalendar;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Attendee;
using RenriVel.iCalendar;
using RenriVel.TimeZone;
using RenriVel.Resources.Storage;
using RenriVel.Attachments;
using RenriVel.Categories;

namespace RenriVel.Schedule.Event
{
    /// <summary>
    /// Represents a composable event.
    /// </summary>
    [Serializable]
    public class EventComposer : IEvent, IScheduleObject, IRecurringItem, IAttachmentsItem, ICategorizableItem
    {
        private IEvent parentEvent;
        private RecurrenceRuleComposer recurrence;
        private DateTime created;
        private DateTime start;
        private DateTime startUtc;
        private TimeZoneInfo startTimeZone;
        private DateTime end;
        private DateTime endUtc;
        private TimeZoneInfo endTimeZone;
        private ScheduleStatus status;
        private string summary;
        private string description;
        private string location;
        private List<IAttendee> attendees;
        private string organizerDisplayName;
        private Uri organizerAddress;
        private Uri organizerSentBy;
        private ScheduleClass scheduleClass;
        private ScheduleTransparency transparency;
        private TimeSpan reminderAdvance;
        private DateTime nextReminder;
        private DateTime recurrenceId;
        private DateTime recurrenceIdUtc;
        private TimeZoneInfo recurrenceIdTimeZone;
        private string componentUid;
        private int componentSequence;
        private DateTime componentDtStamp;
        private DateTime lastModified;
        private Calendar calendar;
        private string method;
        private List<IAttachment> attachments;
        private ItemCategoryCollection categories;
        private List<ICategoryRelation> categoryRelations;
        private bool previouslyScheduled;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventComposer"/> class.
        /// </summary>
        /// <param name="parentEvent">The parent event propertyBag.</param>
        /// <param name="recurrence">The composable recurrence property bag.</param>
        /// <param name="created">The created timestamp.</param>
        /// <param name="start">The start timestamp in local time zone.</param>
        /// <param name="startUtc">The start timestamp in UTC.</param>
        /// <param name="startTimeZone">The time zone of the start timestamp.</param>
        /// <param name="end">The end timestamp in local time zone.</param>
        /// <param name="endUtc">The end timestamp in UTC.</param>
        /// <param name="endTimeZone">The time zone of the end timestamp.</param>
        /// <param name="status">The event status.</param>
        /// <param name="summary">The event title.</param>
        /// <param name="description">The textual description of the event.</param>
        /// <param name="location">The event location.</param>
        /// <param name="calendar">The calendar instance being cloned. Will be used when generating a new calendar. This calendar will
        /// not be mutated in any possible way. Recommended value is base object.</param>
        /// <param name="categories">The categories that this item is part of.</param>
        /// <param name="attendees">The attendees.</param>
        /// <param name="organizerDisplayName">The organizer display name.</param>
        /// <param name="organizerAdddress">The organizer address.</param>
        /// <param name="scheduleClass">The class of the event.</param>
        /// <param name="transparency">The transparency.</param>
        /// <param name="reminderAdvance">The reminder advance time.</param>
        /// <param name="nextReminder">The next reminder timestamp in UTC.</param>
        /// <param name="recurrenceId">The recurrence id in local time zone.</param>
        /// <param name="recurrenceIdUtc">The recurrence id in UTC.</param>
        /// <param name="recurrenceIdTimeZone">The recurrence id time zone.</param>
        /// <param name="attachments">The attachments of this popertyBag.</param>
        public EventComposer(IEvent parentEvent, IRecurrenceRule recurrence, DateTime created, DateTime start, DateTime startUtc, TimeZoneInfo startTimeZone, DateTime end, DateTime endUtc, TimeZoneInfo endTimeZone, ScheduleStatus status, string summary, string description, string location, Calendar calendar, ICollection<ICategory> categories, ICollection<IAttendee> attendees, string organizerDisplayName, Uri organizerAdddress, ScheduleClass scheduleClass, ScheduleTransparency transparency, TimeSpan reminderAdvance, DateTime nextReminder, DateTime recurrenceId, DateTime recurrenceIdUtc, TimeZoneInfo recurrenceIdTimeZone, ICollection<IAttachment> attachments)
            : this(parentEvent, recurrence, created, start, startUtc, startTimeZone, end, endUtc, endTimeZone, status, summary, description, location, calendar, categories, attendees, organizerDisplayName, organizerAdddress, scheduleClass, transparency, reminderAdvance, nextReminder, recurrenceId, recurrenceIdUtc, recurrenceIdTimeZone, attachments, parentEvent != null ? parentEvent.ComponentUid : Guid.NewGuid().ToString(), 0, DateTime.UtcNow)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventComposer"/> class.
        /// </summary>
        /// <param name="parentEvent">The parent event propertyBag.</param>
        /// <param name="recurrence">The composable recurrence property bag.</param>
        /// <param name="created">The created timestamp.</param>
        /// <param name="start">The start timestamp in local time zone.</param>
        /// <param name="startUtc">The start timestamp in UTC.</param>
        /// <param name="startTimeZone">The time zone of the start timestamp.</param>
        /// <param name="end">The end timestamp in local time zone.</param>
        /// <param name="endUtc">The end timestamp in UTC.</param>
        /// <param name="endTimeZone">The time zone of the end timestamp.</param>
        /// <param name="status">The event status.</param>
        /// <param name="summary">The event title.</param>
        /// <param name="description">The textual description of the event.</param>
        /// <param name="location">The event location.</param>
        /// <param name="calendar">The calendar instance being cloned. Will be used when generating a new calendar. This calendar
        /// will not be mutated in any possible way. Recommended value is base object.</param>
        /// <param name="categories">The categories that this item is part of.</param>
        /// <param name="attendees">The attendees.</param>
        /// <param name="organizerDisplayName">The organizer display name.</param>
        /// <param name="organizerAdddress">The organizer address.</param>
        /// <param name="scheduleClass">The class of the event.</param>
        /// <param name="transparency">The transparency.</param>
        /// <param name="reminderAdvance">The reminder advance time.</param>
        /// <param name="nextReminder">The next reminder timestamp in UTC.</param>
        /// <param name="recurrenceId">The recurrence id in local time zone.</param>
        /// <param name="recurrenceIdUtc">The recurrence id in UTC.</param>
        /// <param name="recurrenceIdTimeZone">The recurrence id time zone.</param>
        /// <param name="attachments">The attachments of this popertyBag.</param>
        /// <param name="componentUid">Unique identifier for the <i>VEVENT</i> component.</param>
        /// <param name="componentSequence">Sequence number for the <i>VEVENT</i> component.</param>
        /// <param name="componentDtStamp">The date and time when the <i>VEVENT</i> component was last modified.</param>
        public EventComposer(IEvent parentEvent, IRecurrenceRule recurrence, DateTime created, DateTime start, DateTime startUtc, TimeZoneInfo startTimeZone, DateTime end, DateTime endUtc, TimeZoneInfo endTimeZone, ScheduleStatus status, string summary, string description, string location, Calendar calendar, ICollection<ICategory> categories, ICollection<IAttendee> attendees, string organizerDisplayName, Uri organizerAdddress, ScheduleClass scheduleClass, ScheduleTransparency transparency, TimeSpan reminderAdvance, DateTime nextReminder, DateTime recurrenceId, DateTime recurrenceIdUtc, TimeZoneInfo recurrenceIdTimeZone, ICollection<IAttachment> attachments, string componentUid, int componentSequence, DateTime componentDtStamp)
        {
            // Every wall-clock value is stored with Unspecified kind and every UTC value with Utc
            // kind, whatever kind the caller passed. Each wall-clock and UTC pair must always
            // describe the same instant through its time zone.
            this.parentEvent = parentEvent;
            this.created = created;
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
            if (attendees != null)
            {
                // Each attendee is wrapped in a new AttendeeComposer, so later edits go to these
                // wrappers and not to the caller's objects.
                this.attendees = new List<IAttendee>(attendees.Count);
                foreach (IAttendee attendee in attendees)
                {
                    this.attendees.Add(new AttendeeComposer(attendee));
                }
            }
            else
            {
                this.attendees = new List<IAttendee>();
            }
            this.organizerDisplayName = organizerDisplayName;
            this.organizerAddress = organizerAdddress;
            this.scheduleClass = scheduleClass;
            this.transparency = transparency;
            this.componentUid = componentUid;
            this.componentSequence = componentSequence;
            this.componentDtStamp = componentDtStamp;
            this.calendar = calendar;
            this.reminderAdvance = reminderAdvance;
            // The next reminder is kept in UTC. DateTime.MaxValue means no reminder is pending.
            this.nextReminder = DateTime.SpecifyKind(nextReminder, DateTimeKind.Utc);
            this.recurrenceId = DateTime.SpecifyKind(recurrenceId, DateTimeKind.Unspecified);
            this.recurrenceIdUtc = DateTime.SpecifyKind(recurrenceIdUtc, DateTimeKind.Utc);
            this.recurrenceIdTimeZone = recurrenceIdTimeZone;
            // The recurrence composer is created on every path, because Type, reminders and the
            // boundary handler all dereference it without a null check.
            if (recurrence == null)
            {
                this.recurrence = new RecurrenceRuleComposer(this);
            }
            else
            {
                this.recurrence = new RecurrenceRuleComposer(this, recurrence);
            }
            // Changes to the rule's boundaries are copied back into start and end by
            // recurrence_BoundariesChanged.
            this.recurrence.BoundariesChanged += new EventHandler<ItemBoundaryArgs>(recurrence_BoundariesChanged);
            if (attachments != null)
            {
                this.attachments = new List<IAttachment>(attachments.Count);
                foreach (IAttachment attachment in attachments)
                {
                    this.attachments.Add(new AttachmentComposer(attachment));
                }
            }
            else
            {
                this.attachments = new List<IAttachment>();
            }
            // Only the category relations are filled here. The Categories collection itself is
            // created lazily on first access.
            if (categories != null)
            {
                categoryRelations = new List<ICategoryRelation>(categories.Count);
                foreach (ICategory category in categories)
                {
                    this.categoryRelations.Add(new CategoryRelation(category));
                }
            }
            else
            {
                this.categoryRelations = new List<ICategoryRelation>();
            }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EventComposer"/> class.
        /// </summary>
        /// <param name="calendarObject">The containing calendar.</param>
        /// <param name="clonedComponent">The scheduled component used to populate
        /// some of the event properties. This component will not be mutated by the
        /// <see cref="EventComposer"/> in any possible way.</param>
        /// <param name="parentItem">The parent item that should be used to resolve
        /// recurrence and exceptions. This parameter may be null and be supplied later.</param>
        public EventComposer(Calendar calendarObject, iCalendar.Event clonedComponent, IEvent parentItem)
            : this(calendarObject, clonedComponent, parentItem, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventComposer"/> class.
        /// </summary>
        /// <param name="calendarObject">The containing calendar.</param>
        /// <param name="clonedComponent">The scheduled component used to populate
        /// some of the event properties. This component will not be mutated by the
        /// <see cref="EventComposer"/> in any possible way.</param>
        /// <param name="parentItem">The parent item that should be used to resolve
        /// recurrence and exceptions. This parameter may be null and be supplied later.</param>
        /// <param name="removeMethod">Determines whether the method should be removed
        /// from the cloned calendar when being converted to a schedule object or not.</param>
        public EventComposer(Calendar calendarObject, iCalendar.Event clonedComponent, IEvent parentItem, bool removeMethod)
        {
            parentEvent = parentItem;
            // The recurrence composer and the empty lists must exist before
            // UpdateScheduleObjectFromComponent runs, because that call fills them through this
            // object.
            recurrence = new RecurrenceRuleComposer(this);
            recurrence.BoundariesChanged += new EventHandler<ItemBoundaryArgs>(recurrence_BoundariesChanged);
            attendees = new List<IAttendee>();
            attachments = new List<IAttachment>();
            categoryRelations = new List<ICategoryRelation>();
            ScheduleConvert.UpdateScheduleObjectFromComponent(this, calendarObject, clonedComponent, ScheduleConvertOptions.UpdateRecurrenceId);
            // The stored calendar is built only after the object is populated. The uid, sequence,
            // stamp and method below are all read from its first schedule component.
            calendar = ScheduleConvert.CreateScheduleObjectCalendar(calendarObject, clonedComponent, removeMethod);
            ScheduleComponent component = calendar.GetFirstScheduleComponent();
            componentUid = component.Uid;
            componentSequence = component.Sequence;
            // A missing stamp arrives as DateTime.MinValue. In that case the current UTC time is
            // used instead, so the stamp is never MinValue.
            componentDtStamp = (component.Stamp != DateTime.MinValue) ? DateTime.SpecifyKind(component.Stamp, DateTimeKind.Utc) : DateTime.UtcNow;
            lastModified = component.LastModified;
            method = calendar.Method;
            // A new uid is made only when there is no parent and no uid. An item with a parent
            // takes its uid from the parent through ComponentUid.
            if (parentEvent == null)
            {
                if (componentUid == null)
                {
                    componentUid = Guid.NewGuid().ToString();
                }
            }
        }

        # region IRecurringItem

        /// <summary>
        /// Gets the type of a recurrence item.
        /// </summary>
        /// <value>The type of a recurring item.</value>
        public virtual RecurringItemType Type
        {
            // A frequency other than None makes the item Recurring, whatever its recurrence id.
            // Otherwise a set recurrence id makes it Overridden, and with neither it is Single.
            // This getter never returns Occurrence.
            get
            {
                if (this.recurrence.Frequency != RecurrenceFrequency.None)
                {
                    return RecurringItemType.Recurring;
                }
                else
                {
                    if (RecurrenceId != DateTime.MinValue)
                    {
                        return RecurringItemType.Overridden;
                    }
                    return RecurringItemType.Single;
                }
            }
        }

        /// <summary>
        /// Gets the parent item.
        /// </summary>
        /// <value>The parent item.</value>
        public virtual IRecurringItem ParentItem
        {
            get { return parentEvent; }
        }

        /// <summary>
        /// Gets the recurrence rule associated with this item.
        /// </summary>
        /// <value>The recurrence rule.</value>
        public virtual IRecurrenceRule Recurrence
        {
            get { return recurrence; }
        }

        /// <summary>
        /// Gets or sets the created timestamp in local time zone.
        /// </summary>
        /// <value>The created timestamp.</value>
        public virtual DateTime Created
        {
            get
            {
                return created;
            }
            set
            {
                created = value;
                OnRefresh();
            }
        }

        #endregion

        #region IPeriodItem Members

        /// <summary>
        /// Gets or sets start of the component in local time zone.
        /// </summary>
        /// <value>The start.</value>
        public DateTime Start
        {
            get
            {
                return start;
            }
            set
            {
                // The start is kept as wall-clock time in startTimeZone, and its UTC value is
                // derived from it. For example, 09:00 in a zone at UTC+2 is stored with startUtc
                // set to 07:00.
                DateTime newStart = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
                start = newStart;
                startUtc = TimeZoneConvert.ConvertTimeToUtc(newStart, this.startTimeZone);
                OnRefresh();
            }
        }

        /// <summary>
        /// Gets or sets start of the item in UTC.
        /// </summary>
        /// <value>The start utc.</value>
        public DateTime StartUtc
        {
            get
            {
                return startUtc;
            }
            set
            {
                DateTime newStart = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                startUtc = newStart;
                // The UTC value is what was set, and the wall-clock start is derived from it by
                // converting into startTimeZone.
                start = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(this.startTimeZone, newStart), DateTimeKind.Unspecified);
                OnRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the start of the item in current local time zone.
        /// </summary>
        /// <value>The start local.</value>
        public DateTime StartLocal
        {
            get
            {
                // This converts from the event's own zone into the machine's zone. For example, a
                // 09:00 start at UTC+2 reads as 08:00 on a machine at UTC+1.
                return TimeZoneConvert.ConvertTimeToLocalTimeZone(StartTimeZone, Start);
            }
            set
            {
                DateTime newStart = DateTime.SpecifyKind(value, DateTimeKind.Local);
                // Going through the Start setter keeps startUtc consistent and also raises
                // OnRefresh.
                this.Start = DateTime.SpecifyKind(
                    TimeZoneConvert.ConvertTimeToTimeZone(TimeZoneInfo.Local, newStart, this.StartTimeZone), DateTimeKind.Unspecified);
            }
        }

        /// <summary>
        /// Gets or sets the time zone of the item's start.
        /// </summary>
        /// <value>The start time zone.</value>
        public TimeZoneInfo StartTimeZone
        {
            get
            {
                return startTimeZone;
            }
            set
            {
                // The wall-clock start is kept, and the UTC instant moves to match the new zone.
                this.startTimeZone = value;
                this.startUtc = TimeZoneConvert.ConvertTimeToUtc(start, this.startTimeZone);
                OnRefresh();
            }
        }

        /// <summary>
        /// Gets or sets end of the item in local time zone.
        /// </summary>
        /// <value>The end.</value>
        public DateTime End
        {
            get
            {
                return end;
            }
            set
            {
                DateTime newEnd = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
                end = newEnd;
                endUtc = TimeZoneConvert.ConvertTimeToUtc(newEnd, endTimeZone);
                OnRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the end of the item in UTC.
        /// </summary>
        /// <value>The end UTC.</value>
        public DateTime EndUtc
        {
            get
            {
                return endUtc;
            }
            set
            {
                DateTime newEnd = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                endUtc = newEnd;
                end = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(this.endTimeZone, newEnd), DateTimeKind.Unspecified);
                OnRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the end of the item in current local time zone.
        /// </summary>
        /// <value>The end local.</value>
        public DateTime EndLocal
        {
            get
            {
                return TimeZoneConvert.ConvertTimeToLocalTimeZone(EndTimeZone, End);
            }
            set
            {
                DateTime newEnd = DateTime.SpecifyKind(value, DateTimeKind.Local);
                End = DateTime.SpecifyKind(
                    TimeZoneConvert.ConvertTimeToTimeZone(TimeZoneInfo.Local, newEnd, EndTimeZone), DateTimeKind.Unspecified);
            }
        }

        /// <summary>
        /// Gets or sets the time zone of the item's end.
        /// </summary>
        /// <value>The end time zone.</value>
        public TimeZoneInfo EndTimeZone
        {
            get
            {
                return endTimeZone;
            }
            set
            {
                // The wall-clock end is kept, and the UTC instant moves to match the new zone.
                this.endTimeZone = value;
                this.endUtc = TimeZoneConvert.ConvertTimeToUtc(end, this.endTimeZone);
                OnRefresh();
            }
        }

        # endregion

        #region IOccurringItem

        /// <summary>
        /// Gets or sets the recurrence ID.
        /// </summary>
        /// <value>The recurrence id.</value>
        public virtual DateTime RecurrenceId
        {
            get { return recurrenceId; }
            set
            {
                // Unlike Start, the value's kind is not normalised here, and recurrenceIdUtc is
                // recomputed from recurrenceIdTimeZone.
                recurrenceId = value;
                recurrenceIdUtc = TimeZoneConvert.ConvertTimeToUtc(value, recurrenceIdTimeZone);
                OnRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the recurrence ID.
        /// </summary>
        /// <value>The recurrence id.</value>
        public virtual DateTime RecurrenceIdUtc
        {
            get { return recurrenceIdUtc; }
            set
            {
                recurrenceIdUtc = value;
                recurrenceId = TimeZoneConvert.ConvertTimeFromUtc(this.recurrenceIdTimeZone, value);
                OnRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the time zone of the recurrence id.
        /// </summary>
        /// <value>The recurrence id time zone.</value>
        public TimeZoneInfo RecurrenceIdTimeZone
        {
            get
            {
                return recurrenceIdTimeZone;
            }
            set
            {
                // The local recurrence id is kept, and only its UTC value is recomputed for the
                // new zone.
                this.recurrenceIdTimeZone = value;
                this.recurrenceIdUtc = TimeZoneConvert.ConvertTimeToUtc(this.recurrenceId, this.recurrenceIdTimeZone);
                OnRefresh();
            }
        }

        #endregion

        #region IEvent Members

        /// <summary>
        /// Gets or sets the event status.
        /// </summary>
        /// <value>The status.</value>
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
        /// Gets or sets the duration of the event.
        /// </summary>
        /// <value>The duration.</value>
        public TimeSpan Duration
        {
            get
            {
                // The duration is measured on wall-clock values. If the start and end zones
                // differ, it can differ from EndUtc - StartUtc.
                return end - start;
            }
            set
            {
                // Only the wall-clock end is moved here. endUtc is left unchanged.
                end = start + value;
                OnRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the event title.
        /// </summary>
        /// <value>The event title.</value>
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

        /// <summary>
        /// Gets or sets the event description.
        /// </summary>
        /// <value>The description.</value>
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

        /// <summary>
        /// Gets or sets the event location.
        /// </summary>
        /// <value>The location.</value>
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
        /// Gets the attendees of the event.
        /// </summary>
        /// <value>The attendees.</value>
        public ICollection<IAttendee> Attendees
        {
            get { return attendees; }
        }

        /// <summary>
        /// Gets or sets the display name of the organizer.
        /// </summary>
        /// <value>The display name of the organizer.</value>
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

        /// <summary>
        /// Gets or sets the address of the organizer.
        /// </summary>
        /// <value>The organizer address.</value>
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

        /// <summary>
        /// Gets or sets the sent by address information for the organizer.
        /// </summary>
        /// <value>The organizer sent by.</value>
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

        /// <summary>
        /// Gets or sets the class of the event.
        /// </summary>
        /// <value>The class.</value>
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

        /// <summary>
        /// Gets or sets the transparency of the event.
        /// </summary>
        /// <value>The transparency.</value>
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
        /// Gets or sets the reminder advance amount of time that a reminder should be
        /// issued prior to the start of an event or todo.
        /// </summary>
        /// <value>The reminder advance. Setting TimeSpan value to -1 tick indicates that the reminder should
        /// never be issued. Setting TimeSpan value to 0 ticks indicates that a reminder
        /// should go off at the start of an event.</value>
        public TimeSpan ReminderAdvance
        {
            get
            {
                // On an item with a parent, a zero advance counts as unset and the parent's
                // advance is returned. This means a child cannot hold a separate zero advance that
                // overrides a different value on its parent.
                if (parentEvent != null)
                {
                    if (reminderAdvance == default(TimeSpan))
                    {
                        return parentEvent.ReminderAdvance;
                    }
                }
                return reminderAdvance;
            }
            set
            {
                // The comparison goes through the getter, so the inherited parent value is taken
                // into account.
                if (ReminderAdvance != value)
                {
                    if (Type == RecurringItemType.Recurring)
                    {
                        reminderAdvance = value;
                        // For a recurring item, changing the advance resets the tracked occurrence
                        // to the current time in the start zone.
                        recurrence.NextRemindedOccurrence = DateTime.SpecifyKind(
                            TimeZoneConvert.ConvertTimeFromUtc(this.StartTimeZone, DateTime.UtcNow), DateTimeKind.Unspecified);
                    }
                    else
                    {
                        reminderAdvance = value;
                    }
                }
                OnRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the next reminder UTC timestamp.
        /// </summary>
        /// <value>The next reminder.</value>
        public DateTime NextReminder
        {
            get
            {
                return nextReminder;
            }
            set
            {
                nextReminder = value;
                OnRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the next reminder local timestamp.
        /// </summary>
        /// <value>The next reminder local.</value>
        public DateTime NextReminderLocal
        {
            get
            {
                // For an event in the floating zone, the stored next-reminder value is returned
                // unconverted and is only relabelled as Local.
                if (object.Equals(StartTimeZone, TimeZoneConvert.Floating))
                {
                    return DateTime.SpecifyKind(NextReminder, DateTimeKind.Local);
                }
                else
                {
                    return TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, NextReminder);
                }
            }
            set
            {
                NextReminder = TimeZoneConvert.ConvertTimeToUtc(value, TimeZoneInfo.Local);
            }
        }

        /// <summary>
        /// Gets the start timestamp of a reminder event that should be used in remindings.
        /// </summary>
        /// <value>The reminded start.</value>
        public DateTime RemindedStart
        {
            get
            {
                if (Type == RecurringItemType.Recurring)
                {
                    return recurrence.NextRemindedOccurrence;
                }
                else
                {
                    return Start;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="EventComposer"/> has a reminder.
        /// </summary>
        /// <value><c>true</c> if has reminder; otherwise, <c>false</c>.</value>
        public bool HasReminder
        {
            get
            {
                // An advance of -1 tick means the item never reminds. However, a pending
                // nextReminder still counts as a reminder even when the advance is -1.
                return (ReminderAdvance.Ticks != -1L) || (NextReminder != DateTime.MaxValue);
            }
            set
            {
                if (value != HasReminder)
                {
                    // Turning the reminder on uses a default advance of five minutes.
                    if (value == true)
                    {
                        ReminderAdvance = new TimeSpan(0, 5, 0);
                    }
                    else
                    {
                        ReminderAdvance = new TimeSpan(-1L);
                    }
                }
            }
        }

        /// <summary>
        /// Dismisses the reminder making it invisible to the user.
        /// </summary>
        /// <exception cref="InvalidOperationException">If this event has
        /// no reminder.</exception>
        public void DismissReminder()
        {
            if (!this.HasReminder)
            {
                throw new InvalidOperationException(Application.Schedule.ThisItemDoesnTHaveReminder);
            }

            if (Type == RecurringItemType.Recurring)
            {
                DateTime nextOccurrenceRangeStart = TimeZoneConvert.ConvertTimeToLocalTimeZone(this.StartTimeZone, recurrence.NextRemindedOccurrence);
                // The next reminder is searched for from one tick after the occurrence just
                // reminded, so that occurrence is skipped. If that occurrence has already passed,
                // the search starts from the current time instead.
                UpdateNextReminder(nextOccurrenceRangeStart > DateTime.Now ? nextOccurrenceRangeStart.AddTicks(1) : DateTime.Now);
            }
            else if (Type == RecurringItemType.Occurrence)
            {
                // An occurrence keeps no reminder state of its own, so dismissing it acts on its
                // parent series.
                parentEvent.DismissReminder();
            }
            else
            {
                // For a single or overridden item, dismissing sets the next reminder to UTC
                // MaxValue, which means no reminder is pending.
                nextReminder = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Snoozes the reminder making it invisible to the user.
        /// </summary>
        /// <param name="snoozeTime">The amount of time to snooze.</param>
        public void SnoozeReminder(TimeSpan snoozeTime)
        {
            if (Type == RecurringItemType.Occurrence)
            {
                parentEvent.SnoozeReminder(snoozeTime);
            }
            else
            {
                // Snoozing moves the next reminder to now plus the snooze time, converted to UTC
                // by the NextReminderLocal setter.
                NextReminderLocal = DateTime.Now + snoozeTime;
            }
        }

        /// <summary>
        /// Determines whether this <see cref="EventComposer"/> is snoozed.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is snoozed; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSnoozed()
        {
            // The item counts as snoozed when the stored next reminder differs from the time the
            // advance alone would give. For example, a 10:00 UTC start with a 5 minute advance
            // gives 09:55, and any other value means it has been snoozed.
            if (ReminderAdvance.Ticks != -1L && NextReminder != DateTime.MaxValue)
            {
                if (Type == RecurringItemType.Single || Type == RecurringItemType.Overridden)
                {
                    return NextReminder != this.StartUtc - ReminderAdvance;
                }
                else if (Type == RecurringItemType.Recurring)
                {
                    return TimeZoneConvert.ConvertTimeFromUtc(this.StartTimeZone, NextReminder + ReminderAdvance) != this.recurrence.NextRemindedOccurrence;
                }
                else
                {
                    RecurrenceRuleComposer parentRecurrence = parentEvent.Recurrence as RecurrenceRuleComposer;
                    if (parentRecurrence != null)
                    {
                        // For an occurrence, the item is snoozed only when it is the occurrence
                        // the parent is currently reminding about and the parent itself is
                        // snoozed.
                        if (TimeZoneConvert.ConvertTimeToUtc(RecurrenceId, RecurrenceIdTimeZone) == parentRecurrence.NextRemindedOccurrence && parentEvent.IsSnoozed())
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Updates the next reminder given the specified TimeSpan range to start iterating from.
        /// </summary>
        /// <param name="remindedStartRange">The TimeSpan range to start iterating from.</param>
        public void UpdateNextReminder(DateTime remindedStartRange)
        {
            // The reminder is cleared first, so it stays at UTC MaxValue when no start or
            // occurrence qualifies.
            nextReminder = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
            if (ReminderAdvance.Ticks != -1L)
            {
                if (Type == RecurringItemType.Single || Type == RecurringItemType.Overridden)
                {
                    // StartLocal is compared with the range in the machine's zone, so callers must
                    // pass a local time.
                    if (StartLocal >= remindedStartRange)
                    {
                        nextReminder = StartUtc - ReminderAdvance;
                    }
                }
                else if (Type == RecurringItemType.Recurring)
                {
                    TimeInterval[] boundingRange = new TimeInterval[] { new TimeInterval(remindedStartRange, DateTime.MaxValue) };
                    // Only the first occurrence at or after the range start is asked for.
                    // Overridden recurrence ids are excluded, since those items remind separately.
                    List<DateTime> occurrences = this.Recurrence.GenerateOccurrences(boundingRange, recurrence.OverriddenRecurrenceIds, 1, false);
                    if (occurrences.Count > 0)
                    {
                        // The advance is subtracted in the start zone before converting to UTC.
                        // For example, a 09:00 occurrence with a 15 minute advance becomes 08:45
                        // local, then UTC.
                        nextReminder = TimeZoneConvert.ConvertTimeToUtc(occurrences[0] - ReminderAdvance, this.StartTimeZone);
                        this.recurrence.NextRemindedOccurrence = occurrences[0];
                    }
                    else
                    {
                        nextReminder = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
                    }
                }
            }
        }

        # endregion

        #region IScheduleObject Members

        /// <summary>
        /// Gets the unique identifier for the <i>VEVENT</i> component.
        /// </summary>
        /// <value>The unique ID of the component.</value>
        public string ComponentUid
        {
            get
            {
                // A child always reports its parent's uid, so every item of a series shares one
                // uid.
                if (parentEvent != null)
                {
                    return parentEvent.ComponentUid;
                }
                else
                {
                    return componentUid;
                }
            }
        }

        /// <summary>
        /// Gets the sequence number for the <i>VEVENT</i> component.
        /// </summary>
        /// <value>The component sequence.</value>
        public int ComponentSequence
        {
            get { return componentSequence; }
        }

        /// <summary>
        /// Gets the date and time when the <i>VEVENT</i> component was last modified.
        /// </summary>
        /// <value>The component dt stamp.</value>
        public DateTime ComponentDtStamp
        {
            get { return componentDtStamp; }
        }

        /// <summary>
        /// Gets the last modification timestamp of the <i>VEVENT</i> component.
        /// </summary>
        /// <value>The last modified timestamp.</value>
        public DateTime LastModified
        {
            get { return lastModified; }
        }

        /// <summary>
        /// Gets the containing calendar for this component before change. The dates, methods, and sequence may be outdated depending on change.
        /// </summary>
        /// <value>The scheduling calendar.</value>
        public Calendar OriginalCalendar
        {
            get { return calendar; }
        }

        /// <summary>
        /// Gets the scheduling calendar based on the component dates.
        /// </summary>
        /// <value>The scheduling calendar.</value>
        /// <exception cref="ApplicationException">The iCalendar object does not contain the component.</exception>
        /// <exception cref="InvalidOperationException">The calendar can't be generated due to some missing values.</exception>
        public Calendar Calendar
        {
            get
            {
                return GetCalendar(CalendarScope.Instance);
            }
        }

        /// <summary>
        /// Gets a scheduling calendar that includes this component as well as <b>VTIMEZONE</b> components
        /// for any TZIDs referred to by elements for this component.
        /// </summary>
        /// <param name="scope">The calendar scope.</param>
        /// <returns>The calendar.</returns>
        /// <exception cref="InvalidOperationException">The calendar can't be generated due to some missing values.</exception>
        public Calendar GetCalendar(CalendarScope scope)
        {
            // The stored calendar is cloned, so building a calendar never changes
            // OriginalCalendar.
            Calendar currentCalendar = calendar == null ? null : calendar.Clone() as Calendar;
            ScheduleComponent currentComponent = currentCalendar == null ? null : currentCalendar.GetFirstScheduleComponent();
            ScheduleConvert.UpdateComponentFromScheduleObject(ref currentComponent, ref currentCalendar, this);
            return currentCalendar;
        }

        /// <summary>
        /// Increments the component sequence number by checking whether the properties
        /// have been changed since the last creation of a calendar. This method has to be
        /// called manually before sending a calendar to an attendee if organizer changes anything in
        /// the item.
        /// </summary>
        public void UpdateSequence()
        {
            Calendar currentCalendar = calendar == null ? null : calendar.Clone() as Calendar;
            ScheduleComponent currentComponent = currentCalendar == null ? null : currentCalendar.GetFirstScheduleComponent();
            // The sequence is incremented only when the update reports that the component changed.
            // The new sequence and stamp are then saved on this object.
            if (ScheduleConvert.UpdateComponentFromScheduleObject(ref currentComponent, ref currentCalendar, this))
            {
                currentComponent.Sequence += 1;
            }
            componentSequence = currentComponent.Sequence;
            componentDtStamp = DateTime.SpecifyKind(currentComponent.Stamp, DateTimeKind.Utc);
        }

        /// <summary>
        /// Replaces this composable object's contents with values from another iCalendar event component.
        /// </summary>
        /// <param name="calendarObject">The iCalendar containing component to update with.</param>
        /// <param name="updatingComponent">The scheduled iCalendar component to update replace with.</param>
        public void UpdateObject(Calendar calendarObject, ScheduleComponent updatingComponent)
        {
            ScheduleConvert.UpdateScheduleObjectFromComponent(this, calendarObject, updatingComponent);
            // The method is removed from the stored copy, but the cached method field keeps its
            // earlier value.
            calendar = ScheduleConvert.CreateScheduleObjectCalendar(calendarObject, updatingComponent, true);
            componentSequence = updatingComponent.Sequence;
            componentDtStamp = DateTime.SpecifyKind(updatingComponent.Stamp, DateTimeKind.Utc);
        }

        /// <summary>
        /// Gets the scheduling method for the calendar associated with the object.
        /// If the method is <see cref="Method.None">none</see> then the event is not a part of any scheduling exchange.
        /// </summary>
        /// <value>The calendar method.</value>
        public string Method
        {
            get
            {
                return method;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this item has attachments.
        /// </summary>
        /// <value><c>true</c> if this item has attachments; otherwise, <c>false</c>.</value>
        /// <remarks>Attachments are not included in scheduling process.</remarks>
        public bool HasAttachments
        {
            get
            {
                if (this.attachments != null && this.attachments.Count != 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item was scheduled in an exchange or
        /// is a regular appointment.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this item was previously scheduled; otherwise, <c>false</c>.
        /// </value>
        public bool PreviouslyScheduled
        {
            get { return previouslyScheduled; }
            set { previouslyScheduled = value; }
        }
        # endregion

        private void recurrence_BoundariesChanged(object sender, ItemBoundaryArgs e)
        {
            // The new start boundary is taken in the start zone. The end boundary is converted
            // from the start zone into the end zone, and both UTC values are recomputed. OnRefresh
            // is not raised here.
            start = e.StartBoundary;
            startUtc = TimeZoneConvert.ConvertTimeToUtc(start, StartTimeZone);
            end = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(StartTimeZone, e.EndBoundary, EndTimeZone), DateTimeKind.Unspecified);
            endUtc = TimeZoneConvert.ConvertTimeToUtc(end, EndTimeZone);
        }

        /// <summary>
        /// Called when this instance is refreshed.
        /// </summary>
        protected virtual void OnRefresh()
        {
        }

        # region ICategorizableItem Members

        /// <summary>
        /// Gets the category parent type.
        /// </summary>
        /// <value>The calendar type of the category parent.</value>
        public CategoryParentTypes CategoryParentType
        {
            get { return CategoryParentTypes.Calendar; }
        }

        /// <summary>
        /// Gets the item categories.
        /// </summary>
        /// <value>The item categories collection.</value>
        public ItemCategoryCollection Categories
        {
            get
            {
                if (this.categories == null)
                {
                    // The collection is created on first access, so this getter never returns
                    // null.
                    categories = new ItemCategoryCollection(this);
                }
                return categories;
            }
        }

        /// <summary>
        /// Gets the category relations of this item.
        /// </summary>
        /// <value>The category relations.</value>
        /// <remarks>The returned collection is synchronized with a <see cref="CategoryManager"/>
        /// this item belongs to.</remarks>
        public ICollection<ICategoryRelation> CategoryRelations
        {
            get { return categoryRelations; }
        }
        #endregion

        #region IAttachmentsItem Members

        /// <summary>
        /// Gets the attachments of this item.
        /// </summary>
        /// <value>The attachment collection.</value>
        public ICollection<IAttachment> Attachments
        {
            get { return attachments; }
        }
        #endregion
    }
}
