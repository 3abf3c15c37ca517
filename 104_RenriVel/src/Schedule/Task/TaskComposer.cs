/*
 * Models a task as an editable object, built either from explicit values or from an iCalendar task
 * component, and turns it back into a calendar on request. Each time is held twice, as wall-clock
 * time in its own zone and as UTC, and the Start, End, RecurrenceId and zone setters recompute the
 * partner value. The owned RecurrenceRuleComposer pushes new start and end boundaries back through
 * its BoundariesChanged event. Reminder state spans ReminderAdvance, NextReminder and the rule's
 * NextRemindedOccurrence: UpdateNextReminder computes it, DismissReminder and SnoozeReminder move
 * it, and IsSnoozed compares it with the unsnoozed value. A task with a parent takes its UID from
 * that parent, and its reminder advance too when its own is zero.
 */
using System;
using System.Collections.Generic;
using RenriVel.iCalendar;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Attendee;
using RenriVel.Resources;
using RenriVel.TimeZone;
using System.Web;
using RenriVel.Categories;
using RenriVel.Attachments;

namespace RenriVel.Schedule.Task
{
	/// <summary>
	/// Specifies an object containing information about a task.
	/// </summary>
	[Serializable]
	public class TaskComposer : ITask
	{
		#region Fields

		/// <summary>
		/// When set, this task belongs to the parent's series: ComponentUid always comes from the
		/// parent, and ReminderAdvance falls back to it when the local advance is zero.
		/// </summary>
		private ITask parentTask;
		/// <summary>
		/// Created with this task as its item, so its Frequency setter can write Start and End
		/// straight back into this object.
		/// </summary>
		private RecurrenceRuleComposer recurrence;

		private DateTime created;

		/// <summary>
		/// Wall-clock start in startTimeZone, kept with Kind Unspecified; startUtc is the same
		/// instant and is recomputed whenever either one or the zone changes.
		/// </summary>
		private DateTime start;
		private DateTime startUtc;
		private TimeZoneInfo startTimeZone;
		
		private DateTime end;
		private DateTime endUtc;
		private TimeZoneInfo endTimeZone;

		private DateTime completed;
		private int percent;
		private ScheduleStatus status;

		private String summary;
		private String description;
		private String location;
		private List<IAttendee> attendees;

		private String organizerDisplayName;
		private Uri organizerAddress;
		private Uri organizerSentBy;

		private ScheduleClass scheduleClass;
		private ScheduleTransparency transparency;

		/// <summary>
		/// A value of -1 tick means no reminder; zero on a task with a parent means use the
		/// parent's advance.
		/// </summary>
		private TimeSpan reminderAdvance;
		/// <summary>
		/// Held in UTC; DateTime.MaxValue means no reminder is pending.
		/// </summary>
		private DateTime nextReminder;
		/// <summary>
		/// DateTime.MinValue means this is not an overridden instance, which is how Type tells
		/// Overridden from Single.
		/// </summary>
		private DateTime recurrenceId;
		private DateTime recurrenceIdUtc;
		private TimeZoneInfo recurrenceIdTimeZone;

		private string componentUid;
		private int componentSequence;
		private DateTime componentDtStamp;
		private DateTime lastModified;

		/// <summary>
		/// Stored iCalendar source; the Calendar property never returns this object itself, only a
		/// rebuilt clone of it.
		/// </summary>
		private Calendar calendar;

		private string method;

		private List<IAttachment> attachments;
		/// <summary>
		/// Created lazily by the Categories getter; the constructors fill categoryRelations
		/// instead.
		/// </summary>
		private ItemCategoryCollection categories;
		private List<ICategoryRelation> categoryRelations;

		private bool previouslyScheduled = false;
        #endregion

        #region Constructors

        public TaskComposer(ITask parentTask, IRecurrenceRule recurrence, DateTime created, DateTime start,
			DateTime startUtc, TimeZoneInfo startTimeZone, DateTime end, DateTime endUtc, TimeZoneInfo endTimeZone,
			DateTime completed, int percent, ScheduleStatus status, String summary,
			String description, String location, Calendar calendar, ICollection<ICategory> categories, ICollection<IAttendee> attendees,
			String organizerDisplayName, Uri organizerAdddress, ScheduleClass scheduleClass, ScheduleTransparency transparency,
			TimeSpan reminderAdvance, DateTime nextReminder, DateTime recurrenceId, DateTime recurrenceIdUtc,
			TimeZoneInfo recurrenceIdTimeZone, ICollection<IAttachment> attachments)
		{
			this.parentTask = parentTask;

			this.created = created;

			this.start = DateTime.SpecifyKind(start, DateTimeKind.Unspecified);
			this.startUtc = DateTime.SpecifyKind(startUtc, DateTimeKind.Utc);
			this.startTimeZone = startTimeZone;

			this.end = DateTime.SpecifyKind(end, DateTimeKind.Unspecified);
			this.endUtc = DateTime.SpecifyKind(endUtc, DateTimeKind.Utc);
			this.endTimeZone = endTimeZone;

			this.completed = completed;
			this.percent = percent;

			this.status = status;
			this.summary = summary;
			this.description = description;
			this.location = location;

			// Each attendee is wrapped in a new AttendeeComposer, so the task's list does not hold
			// the caller's objects.
			if (attendees != null)
			{
				this.attendees = new List<IAttendee>(attendees.Count);
				foreach (IAttendee attendee in attendees)
					this.attendees.Add(new AttendeeComposer(attendee));
			}
			else this.attendees = new List<IAttendee>();

			this.organizerDisplayName = organizerDisplayName;
			this.organizerAddress = organizerAdddress;

			this.scheduleClass = scheduleClass;
			this.transparency = transparency;

			// El componentUid del padre no varía, de modo que, aunque la instancia sea para una propiedad de una instancia recurrente,
			// el componentUid se saca del padre.
			if (this.parentTask != null)
				this.componentUid = null;
			else
				this.componentUid = Guid.NewGuid().ToString();

			this.componentSequence = 0;
			// A newly built task takes the current UTC time as both its stamp and its
			// last-modified time, with sequence 0.
			this.componentDtStamp = this.lastModified = DateTime.UtcNow;

			this.calendar = calendar;
			this.reminderAdvance = reminderAdvance;
			this.nextReminder = DateTime.SpecifyKind(nextReminder, DateTimeKind.Utc);

			this.recurrenceId = DateTime.SpecifyKind(recurrenceId, DateTimeKind.Unspecified);
			this.recurrenceIdUtc = DateTime.SpecifyKind(recurrenceIdUtc, DateTimeKind.Utc);
			this.recurrenceIdTimeZone = recurrenceIdTimeZone;
			
			// startTimeZone must already be assigned here: the copying rule constructor reads
			// item.StartTimeZone to set its NextRemindedOccurrence to the current time in that
			// zone.
			if (recurrence == null)
				this.recurrence = new RecurrenceRuleComposer(this);
			else
				this.recurrence = new RecurrenceRuleComposer(this, recurrence);

			// Subscribed before any other change can be made, so boundary changes computed by the
			// rule are always copied into start, end and their UTC values.
			this.recurrence.BoundariesChanged += recurrence_BoundariesChanged;

			if (attachments != null)
			{
				this.attachments = new List<IAttachment>(attachments.Count);

				foreach (IAttachment attea in attachments)
					this.attachments.Add(new AttachmentComposer(attea));
			}
			else
				this.attachments = new List<IAttachment>();


			// Categories are stored as CategoryRelation entries; the ItemCategoryCollection stays
			// null until first read.
			if (categories != null)
			{
				this.categoryRelations = new List<ICategoryRelation>(categories.Count);

				foreach (ICategory cat in categories)
					this.categoryRelations.Add(new CategoryRelation(cat));
			}
			else
				this.categoryRelations = new List<ICategoryRelation>();
		}

		public TaskComposer(Calendar calendarObject, RenriVel.iCalendar.Task clonedComponent, ITask parentItem)
			: this(calendarObject, clonedComponent, parentItem, false)
		{ }

		public TaskComposer(Calendar calendarObject, RenriVel.iCalendar.Task clonedComponent, ITask parentItem, bool removeMethod)
		{
			parentTask = parentItem;

			// The rule and the empty collections are created before
			// UpdateScheduleObjectFromComponent receives this object, so none of these members is
			// null during that call.
			recurrence = new RecurrenceRuleComposer(this);
			recurrence.BoundariesChanged += recurrence_BoundariesChanged;

			attendees=new List<IAttendee>();
			attachments=new List<IAttachment>();
			categoryRelations = new List<ICategoryRelation>();

			ScheduleConvert.UpdateScheduleObjectFromComponent(this, calendarObject, clonedComponent, ScheduleConvertOptions.UpdateRecurrenceId);

			// The stored calendar is built only after the task's own fields have been filled from
			// the component.
			calendar=ScheduleConvert.CreateScheduleObjectCalendar(calendarObject, clonedComponent, removeMethod);
			
			ScheduleComponent sc=calendar.GetFirstScheduleComponent();
			componentUid=sc.Uid;
			componentSequence=sc.Sequence;
			// A Stamp of DateTime.MinValue means the component has none, so the current UTC time
			// is used instead.
			componentDtStamp=(sc.Stamp!=DateTime.MinValue) ? DateTime.SpecifyKind(sc.Stamp, DateTimeKind.Utc) : DateTime.UtcNow;
			lastModified=sc.LastModified;

			method=calendar.Method;

			// A UID is generated only for a top-level task whose component has none; a child task
			// keeps null and reads its UID from the parent.
			if (parentTask==null && (componentUid==null))
				componentUid=Guid.NewGuid().ToString();
		}

		#endregion

		#region ITask Members

		#region Properties

		#region public

		#region Type

		/// <summary>
		/// Frequency wins: a task with a weekly rule is Recurring even if RecurrenceId is set; only
		/// without a rule does a set RecurrenceId make it Overridden.
		/// </summary>
		public virtual RecurringItemType Type
		{
			get
			{
				if (recurrence.Frequency != RecurrenceFrequency.NoRecurrence)
					return RecurringItemType.Recurring;
				else
				{
					if (RecurrenceId != DateTime.MinValue) return RecurringItemType.Overridden;
					else return RecurringItemType.Single;
				}
			}
		}

		#endregion

		#region ParentItem

		public virtual IRecurringItem ParentItem
		{
			get
			{
				return parentTask;
			}
		}

		#endregion

		#region Recurrence

		/// <summary>
		/// Gets the recurence properties of the task.
		/// </summary>
		public virtual IRecurrenceRule Recurrence
		{
			get { return recurrence; }
		}


		#endregion

		#region Created

		/// <summary>
		/// Gets or sets the creation time of the task.
		/// </summary>
		public virtual DateTime Created { get { return created; } set { created = value; OnRefresh(); } }

		#endregion

		#region Start

		/// <summary>
		/// Gets the start time of the task.
		/// </summary>
		public DateTime Start
		{
			get { return start; }
			set
			{
				// The new value is treated as wall time in startTimeZone whatever Kind it arrives
				// with, then converted to keep startUtc in step.
				DateTime sta = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
				start = sta;
				startUtc = TimeZoneConvert.ConvertTimeToUtc(sta, startTimeZone);
				OnRefresh();
			}
		}

		#endregion

		#region StartUtc

		/// <summary>
		/// Gets the start time of the task in UTC.
		/// </summary>
		public DateTime StartUtc
		{
			get { return startUtc; }
			set
			{
				DateTime stu = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				startUtc = stu;
				// The reverse direction: the UTC instant is authoritative and the wall time is
				// derived from it in startTimeZone.
				start = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(startTimeZone, stu), DateTimeKind.Unspecified);
				OnRefresh();
			}
		}

		#endregion

		#region StartLocal

		/// <summary>
		/// Gets the start time of the task in local gregorian dates.
		/// </summary>
		public DateTime StartLocal { get { return TimeZoneConvert.ConvertTimeToLocalTimeZone(StartTimeZone, Start); } set { DateTime stl = DateTime.SpecifyKind(value, DateTimeKind.Local); Start = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(TimeZoneInfo.Local, stl, StartTimeZone), DateTimeKind.Unspecified); } }

		#endregion

		#region StartTimeZone

		/// <summary>
		/// Gets the time zone of the start time of the task.
		/// </summary>
		public TimeZoneInfo StartTimeZone
		{
			get { return startTimeZone; }
			set
			{
				// The wall-clock start is kept and the UTC instant recomputed, so changing the
				// zone moves the instant rather than the displayed time.
				startTimeZone = value;
				startUtc = TimeZoneConvert.ConvertTimeToUtc(start, startTimeZone);
				OnRefresh();
			}
		}

		#endregion

		#region End

		/// <summary>
		/// Gets the end time of the task.
		/// </summary>
		public DateTime End
		{
			get { return end; }
			set
			{
				DateTime eni = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
				end = eni;
				// endTimeZone, not startTimeZone, is used, so start and end may be in different
				// zones.
				endUtc = TimeZoneConvert.ConvertTimeToUtc(eni, endTimeZone);
				OnRefresh();
			}
		}

		#endregion

		#region EndUtc

		/// <summary>
		/// Gets the end time of the task in UTC.
		/// </summary>
		public DateTime EndUtc
		{
			get { return endUtc; }
			set
			{
				DateTime enu = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				endUtc = enu;
				end = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(endTimeZone, enu), DateTimeKind.Unspecified);
				OnRefresh();
			}
		}

		#endregion

		#region EndLocal

		/// <summary>
		/// Gets the end time of the task in local gregorian dates.
		/// </summary>
		public DateTime EndLocal { get { return TimeZoneConvert.ConvertTimeToLocalTimeZone(EndTimeZone, End); } set { DateTime enl = DateTime.SpecifyKind(value, DateTimeKind.Local); End = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(TimeZoneInfo.Local, enl, EndTimeZone), DateTimeKind.Unspecified); } }

		#endregion

		#region EndTimeZone

		/// <summary>
		/// Gets the time zone of the end time of the task.
		/// </summary>
		public TimeZoneInfo EndTimeZone
		{
			get { return endTimeZone; }
			set
			{
				// As with StartTimeZone, end keeps its wall time and endUtc moves.
				endTimeZone = value;
				endUtc = TimeZoneConvert.ConvertTimeToUtc(end, endTimeZone);
				OnRefresh();
			}
		}

		#endregion

		#region Completed

		/// <summary>
		/// Gets the completion time of the task.
		/// </summary>
		public DateTime Completed { get { return completed; } set { completed = value; OnRefresh(); } }

		#endregion

		#region RecurrenceId

		/// <summary>
		/// The UTC partner is derived with recurrenceIdTimeZone, so that zone should be set before
		/// a local RecurrenceId is assigned.
		/// </summary>
		public virtual DateTime RecurrenceId { get { return recurrenceId; } set { recurrenceId = value; recurrenceIdUtc = TimeZoneConvert.ConvertTimeToUtc(value, recurrenceIdTimeZone); OnRefresh(); } }

		#endregion

		#region RecurrenceIdUtc

		public virtual DateTime RecurrenceIdUtc { get { return recurrenceIdUtc; } set { recurrenceIdUtc = value; recurrenceId = TimeZoneConvert.ConvertTimeFromUtc(value, recurrenceIdTimeZone); OnRefresh(); } }

		#endregion

		#region RecurrenceIdTimeZone

		public TimeZoneInfo RecurrenceIdTimeZone { get { return recurrenceIdTimeZone; } set { recurrenceIdTimeZone = value; recurrenceIdUtc = TimeZoneConvert.ConvertTimeToUtc(recurrenceId, recurrenceIdTimeZone); OnRefresh(); } }

		#endregion

		#region PercentComplete

		/// <summary>
		/// Gets the percentage complete of the task.
		/// </summary>
		public int PercentComplete { get { return percent; } set { percent = value; OnRefresh(); } }

		#endregion

		#region Status

		/// <summary>
		/// Gets the status of the task.
		/// </summary>
		public ScheduleStatus Status { get { return status; } set { status = value; OnRefresh(); } }

		#endregion

		#region Duration

		/// <summary>
		/// Gets the duration of the task.
		/// </summary>
		public TimeSpan Duration { get { return End - Start; } set { end = start + value; OnRefresh(); } }

		#endregion

		#region Summary

		/// <summary>
		/// Gets the one-line summary of the task.
		/// </summary>
		public String Summary { get { return summary; } set { summary = value; OnRefresh(); } }

		#endregion

		#region Description

		/// <summary>
		/// Gets more complete description of the task.
		/// </summary>
		public String Description { get { return description; } set { description = value; OnRefresh(); } }

		#endregion

		#region Location

		/// <summary>
		/// Gets the intended venue for the activity.
		/// </summary>
		public String Location { get { return location; } set { location = value; OnRefresh(); } }

		#endregion

		#region Attendees

		/// <summary>
		/// Gets the attendees in the activity.
		/// </summary>
		public ICollection<IAttendee> Attendees { get { return attendees; } }

		#endregion

		#region OrganizerDisplayName

		/// <summary>
		/// Gets the display name of the organizer of the task.
		/// </summary>
		public String OrganizerDisplayName { get { return organizerDisplayName; } set { organizerDisplayName = value; } }

		#endregion

		#region OrganizerEmail

		/// <summary>
		/// Gets the e-mail address of the organizer of the task.
		/// </summary>
		public Uri OrganizerAddress { get { return organizerAddress; } set { organizerAddress = value; } }

		#endregion

		#region OrganizerSentBy

		/// <summary>
		/// Gets the address acting on behalf of the organizer of the task.
		/// </summary>
		public Uri OrganizerSentBy { get { return organizerSentBy; } set { organizerSentBy = value; } }

		#endregion

		#region Class

		/// <summary>
		/// Gets the class of the task.
		/// </summary>
		public ScheduleClass Class { get { return scheduleClass; } set { scheduleClass = value; } }

		#endregion

		#region Transparency

		/// <summary>
		/// Gets the transparency of the task.
		/// </summary>
		public ScheduleTransparency Transparency { get { return transparency; } set { transparency = value; } }

		#endregion

		#region ReminderAdvance

		/// <summary>
		/// Gets the advance reminder interval.
		/// </summary>
		public TimeSpan ReminderAdvance
		{
			get
			{
				// Example: a child task with a zero advance and a parent advance of 15 minutes
				// returns 15 minutes; a -1 tick local value is not zero and so is returned as is.
				if (parentTask != null && reminderAdvance == default(TimeSpan))
					return parentTask.ReminderAdvance;
				else
					return reminderAdvance;
			}
			set
			{
				// Compared with the effective value, including the parent fallback, so assigning
				// the parent's advance to a child with a zero advance stores nothing.
				if (ReminderAdvance != value)
				{
					if (Type == RecurringItemType.Recurring)
					{
						reminderAdvance = value;
						// For a recurring task the cached reminded occurrence is reset to the
						// current time in the start zone.
						recurrence.NextRemindedOccurrence = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(this.StartTimeZone, DateTime.UtcNow), DateTimeKind.Unspecified);
					}
					else reminderAdvance = value;
				}

				// OnRefresh runs even when the value did not change.
				OnRefresh();
			}
		}

		#endregion

		#region NextOccurrence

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
		/// Gets the next occurrence in time when a reminder should be shown.
		/// </summary>
		public DateTime NextReminderLocal
		{
			get
			{
				// For a floating start zone the stored value is relabelled as Local without any
				// conversion; otherwise it is converted from UTC.
				if (object.Equals(StartTimeZone, TimeZoneConvert.Floating))
					return DateTime.SpecifyKind(NextReminder, DateTimeKind.Local);
				else
					return TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, NextReminder);
			}
			set
			{
				// The local value is converted to UTC before storing, so NextReminder stays in
				// UTC.
				NextReminder = TimeZoneConvert.ConvertTimeToUtc(value, TimeZoneInfo.Local);
			}
		}

		#endregion

		#region RemindedStart

		/// <summary>
		/// Gets the next start for which a reminder is shown.
		/// </summary>
		public DateTime RemindedStart
		{
			get
			{
				// A recurring task's start is the series start, so the rule's cached next
				// occurrence is used instead.
				if (Type == RecurringItemType.Recurring)
				{
					return recurrence.NextRemindedOccurrence;
				}
				else return Start;
			}
		}

		#endregion

        #region HasReminder

        /// <summary>
        /// Indicates if a reminder is shown for the task.
        /// </summary>
        public bool HasReminder
        {
            get
            {
                // True if reminders are on, or if a reminder time is still pending.
                return ReminderAdvance.Ticks != -1 || this.NextReminder != DateTime.MaxValue;
            }
            set
            {
                if (value != HasReminder)
                {
                    // Turning reminders on uses a default advance of 5 minutes; turning them off
                    // writes the -1 tick value.
                    if (value)
                        ReminderAdvance = new TimeSpan(0, 5, 0);
                    else
                        ReminderAdvance = new TimeSpan(-1);
                }
            }
        }

        #endregion

        public void DismissReminder()
		{
			if (!HasReminder) throw new InvalidOperationException(Storage.Application.Schedule.ThisItemDoesnTHaveReminder);

			if (this.Type == RecurringItemType.Recurring)
			{
				DateTime rns = TimeZoneConvert.ConvertTimeToLocalTimeZone(StartTimeZone, recurrence.NextRemindedOccurrence);
				// Searching from one tick after the occurrence just reminded skips it; if that
				// occurrence is already past, the search starts from now.
				UpdateNextReminder(rns > DateTime.Now ? rns.AddTicks(1) : DateTime.Now);
			}
			else if (this.Type == RecurringItemType.Occurrence)
				parentTask.DismissReminder();
			else
				nextReminder = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
		}

		public void SnoozeReminder(TimeSpan snoozeTime)
        {
            if (Type == RecurringItemType.Occurrence)
                parentTask.SnoozeReminder(snoozeTime);
            else
                NextReminderLocal = DateTime.Now + snoozeTime;
        }

        public bool IsSnoozed()
        {
            // Returns false unless reminders are on and a reminder time is pending.
            if (ReminderAdvance.Ticks != -1 && NextReminder != DateTime.MaxValue)
            {
                if (Type == RecurringItemType.Single || Type == RecurringItemType.Overridden)
                    return NextReminder != StartUtc - ReminderAdvance;
                else if (Type == RecurringItemType.Recurring)
                    return TimeZoneConvert.ConvertTimeFromUtc(StartTimeZone, NextReminder + ReminderAdvance) != recurrence.NextRemindedOccurrence;
                else
                {
                    RecurrenceRuleComposer parentRecurrence = parentTask.Recurrence as RecurrenceRuleComposer;
                    // An occurrence is snoozed only if the parent's cached occurrence is this one
                    // and the parent itself reports being snoozed.
                    return parentRecurrence != null && (TimeZoneConvert.ConvertTimeToUtc(RecurrenceId, RecurrenceIdTimeZone) == parentRecurrence.NextRemindedOccurrence && parentTask.IsSnoozed());
                }
            }
            else
                return false;
        }

        public void UpdateNextReminder(DateTime remindedStartRange)
        {
            // Cleared first, so every path that finds nothing leaves no reminder pending.
            nextReminder = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);

            if (ReminderAdvance.Ticks != -1)
            {
                if (Type == RecurringItemType.Single || Type == RecurringItemType.Overridden)
                {
                    // For a single or overridden task only its own start is checked; a start
                    // earlier than the range gets no reminder.
                    if (StartLocal >= remindedStartRange)
                        nextReminder = StartUtc - ReminderAdvance;
                }
                else if (Type == RecurringItemType.Recurring)
                {
                    // Asks the rule for at most one occurrence from the range start onward,
                    // passing the overridden starts to exclude them.
                    List<DateTime> ocs = Recurrence.GenerateOccurrences(new TimeInterval[] { new TimeInterval(remindedStartRange, DateTime.MaxValue) }, recurrence.OverriddenRecurrenceIds, 1, false);

                    if (ocs.Count > 0)
                    {
                        // Example: first occurrence at 09:00 in the start zone with a 30 minute
                        // advance gives 08:30 in that zone, then converted to UTC.
                        nextReminder = TimeZoneConvert.ConvertTimeToUtc(ocs[0] - ReminderAdvance, StartTimeZone);
                        // Cached so RemindedStart, IsSnoozed and DismissReminder can use it
                        // without generating occurrences again.
                        recurrence.NextRemindedOccurrence = ocs[0];
                    }
                    else
                    {
                        nextReminder = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
                    }
                }
            }
        }

        #region ComponentUid

        public String ComponentUid
		{
			get
			{
				// Occurrences and overrides share the parent's UID because their own componentUid
				// is null.
				if (parentTask != null)
				{
					return parentTask.ComponentUid;
				}
				else
					return componentUid;
			}
		}

		#endregion

		#region ComponentSequence

		public int ComponentSequence
		{
			get
			{
				return componentSequence;
			}
		}

		#endregion

		#region ComponentDtStamp

		public DateTime ComponentDtStamp 
		{
			get 
			{
				return componentDtStamp;
			} 
		}

		#endregion

		#region LastModified

		public DateTime LastModified 
		{
			get 
			{
				return lastModified;
			} 
		}

		#endregion

		#region OriginalCalendar

		public Calendar OriginalCalendar { get { return calendar; } }

		#endregion

		#region Calendar

		public Calendar Calendar
		{
			get
			{
				return GetCalendar(CalendarScope.Instance);
			}
		}

		public Calendar GetCalendar(CalendarScope scope)
		{
			// A clone is updated, so repeated reads never change the stored calendar.
			Calendar cal = calendar == null ? null : calendar.Clone() as Calendar;
			ScheduleComponent component = (cal == null) ? null : cal.GetFirstScheduleComponent();

			// Component and calendar are passed by ref, and the method returns cal as the call
			// leaves it.
			ScheduleConvert.UpdateComponentFromScheduleObject(ref component, ref cal, this);

			return cal;
		}

		#endregion

		#endregion

		#endregion

		#endregion

		#region Methods

		public void UpdateSequence()
		{
			// The stored calendar is replaced by a freshly rebuilt one first, so sequence and
			// stamp are then read from that new calendar.
			calendar = Calendar;
			componentSequence = calendar.GetFirstScheduleComponent().Sequence;
			componentDtStamp = DateTime.SpecifyKind(calendar.GetFirstScheduleComponent().Stamp, DateTimeKind.Utc);
		}

		public void UpdateObject(Calendar calendarObject, ScheduleComponent updatingComponent)
		{
			// The task's fields are updated from the component before the stored calendar is
			// rebuilt, this time with the method removed.
			ScheduleConvert.UpdateScheduleObjectFromComponent(this, calendarObject, updatingComponent);

			calendar = ScheduleConvert.CreateScheduleObjectCalendar(calendarObject, updatingComponent, true);
			componentSequence = updatingComponent.Sequence;
			componentDtStamp = DateTime.SpecifyKind(updatingComponent.Stamp, DateTimeKind.Utc);
		}

		#endregion

		#region Properties

		public string Method { get { return method; } }

		public bool HasAttachments { get { if (attachments != null && attachments.Count != 0) return true; else return false; } }

		public bool PreviouslyScheduled {
			get { return previouslyScheduled; }
			set { previouslyScheduled = value; }
		}

		#endregion another properties

		#region Event Handlers

		void recurrence_BoundariesChanged(object sender,ItemBoundaryArgs e)
		{
			// The rule reports the start boundary as wall time in the start zone, so it is used as
			// is and only its UTC value is recomputed.
			start=e.StartBoundary;
			startUtc=TimeZoneConvert.ConvertTimeToUtc(start, startTimeZone);

			// The end boundary is also expressed in the start zone and is converted into
			// endTimeZone before endUtc is derived from it.
			end=TimeZoneConvert.ConvertTime(e.EndBoundary, startTimeZone, endTimeZone);
			endUtc=TimeZoneConvert.ConvertTimeToUtc(end, endTimeZone);
		}

		#endregion

		#region Virtual Methods

		/// <summary>
		/// Called after most setters; it does nothing here and exists to be overridden, though the
		/// organizer, class and transparency setters do not call it.
		/// </summary>
		protected virtual void OnRefresh()
		{ }

		#endregion

		#region ICategorizableItem Members

		public CategoryParentTypes CategoryParentType
		{
			get { return CategoryParentTypes.Task; }
		}

		public ItemCategoryCollection Categories
		{
			get
			{
				// Created on first access and then reused for the life of the task.
				if (categories == null)
					categories = new ItemCategoryCollection(this);

				return categories;
			}
		}

		public ICollection<ICategoryRelation> CategoryRelations
		{
			get { return categoryRelations; }
		}

		#endregion

		#region IAttachmentsItem Members

		public ICollection<IAttachment> Attachments
		{
			get { return attachments; }
		}

		#endregion
	}
}
