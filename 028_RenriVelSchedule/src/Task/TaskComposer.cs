using RenriVel.Attachments;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Resources;
using RenriVel.Schedule.TimeZone;
using RenriVel.Schedule.Utils;
using RenriVel.Collections;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Properties;
using System;
using System.Collections.Generic;
using Action = System.Action;

namespace RenriVel.Schedule.Task
{
	/// <summary>
	/// Represents a completely composed task with recurrence rules and reminders.
	/// Refer to http://www.ietf.org/rfc/rfc2445.txt for more information.
	/// </summary>
	[Serializable]
	public class TaskComposer : ITask
	{
		/// <summary>
		/// Set when this task overrides one instance of a recurring series; it supplies
		/// ComponentUid and, while this task's own advance is zero, the reminder advance.
		/// </summary>
		private ITask parentTask;
		/// <summary>
		/// Never null after construction; its BoundariesChanged event is wired to
		/// recurrence_BoundariesChanged so start and end follow the rule's boundaries.
		/// </summary>
		private RecurrenceRuleComposer recurrence;
		private DateTime created;
		/// <summary>
		/// Wall-clock start with Unspecified kind, paired with startUtc, which the setters
		/// recompute through startTimeZone; end, endUtc and endTimeZone use the same pairing.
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
		private string summary;
		private string description;
		private string location;
		private List<Attendee.Attendee> attendees;
		private string organizerDisplayName;
		private Uri organizerAddress;
		private Uri organizerSentBy;

		private ScheduleClass scheduleClass;
		private ScheduleTransparency transparency;
		/// <summary>
		/// A span of exactly -1 tick is the marker for a switched-off reminder, as HasReminder and
		/// IsSnoozed test.
		/// </summary>
		private TimeSpan reminderAdvance;
		/// <summary>
		/// Kept in UTC; DateTime.MaxValue means no reminder is pending, which is what
		/// DismissReminder stores for a single task.
		/// </summary>
		private DateTime nextReminder;
		/// <summary>
		/// Per-reminder list whose primary display entry mirrors reminderAdvance and nextReminder
		/// through the Sync helpers; NextReminder reads from it whenever it holds an active display
		/// reminder.
		/// </summary>
		private readonly List<ScheduleReminder> scheduleReminders;

		private DateTime recurrenceId;
		private DateTime recurrenceIdUtc;
		private TimeZoneInfo recurrenceIdTimeZone;
		/// <summary>
		/// UID, sequence and stamp of the iCalendar component; UpdateSequence and UpdateObject
		/// refresh the sequence and stamp.
		/// </summary>
		private string componentUid;
		private int componentSequence;
		private DateTime componentDtStamp;
		private DateTime lastModified;
		private string comment;

		/// <summary>
		/// Cached calendar holding this task's component; GetCalendar works on a clone of it, so
		/// OriginalCalendar keeps the last stored state.
		/// </summary>
		private Calendar calendar;
		/// <summary>
		/// Read from the cached calendar in the component constructor; the value constructor does
		/// not set it.
		/// </summary>
		private string method;

		private List<IAttachment> attachments;

		private bool previouslyScheduled;

		/// <summary>
		/// Builds a task from explicit values. Kinds are forced, Unspecified on the local values
		/// and Utc on the UTC values, without converting between them, so callers must pass pairs
		/// that already match.
		/// </summary>
		public TaskComposer(ITask parentTask, IRecurrenceRule recurrence, DateTime created, DateTime start, DateTime startUtc,
			TimeZoneInfo startTimeZone, DateTime end, DateTime endUtc, TimeZoneInfo endTimeZone, DateTime completed,
			int percent, ScheduleStatus status, string summary, string description, string location,
			Calendar calendar, ICollection<string> categoryNames, ICollection<Attendee.Attendee> attendees, string organizerDisplayName, Uri organizerAddress, 
			ScheduleClass scheduleClass, ScheduleTransparency transparency, TimeSpan reminderAdvance, DateTime nextReminder,
			DateTime recurrenceId, DateTime recurrenceIdUtc, TimeZoneInfo recurrenceIdTimeZone, ICollection<IAttachment> attachments, DateTime lastModified = default(DateTime))
		{
			// A default lastModified stands for the current UTC time, and the same instant is used
			// as the component's DtStamp below.
			if(lastModified == default(DateTime)) lastModified = DateTime.UtcNow;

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
			this.organizerDisplayName = organizerDisplayName;
			this.organizerAddress = organizerAddress;
			this.scheduleClass = scheduleClass;
			this.transparency = transparency;
			// An override shares its parent's UID; a task without a parent gets a new GUID.
			componentUid = parentTask != null ? parentTask.ComponentUid : Guid.NewGuid().ToString();
			componentSequence = 0;
			this.lastModified = componentDtStamp = lastModified;
			this.calendar = calendar;
			this.reminderAdvance = reminderAdvance;
			this.nextReminder = DateTime.SpecifyKind(nextReminder, DateTimeKind.Utc);
			// The list must exist before the sync, which copies the reminderAdvance and
			// nextReminder already assigned above into the primary display reminder.
			scheduleReminders = new List<ScheduleReminder>();
			SyncPrimaryDisplayReminderFromLegacy();
			this.recurrenceId = DateTime.SpecifyKind(recurrenceId, DateTimeKind.Unspecified);
			this.recurrenceIdUtc = DateTime.SpecifyKind(recurrenceIdUtc, DateTimeKind.Utc);
			this.recurrenceIdTimeZone = recurrenceIdTimeZone;

			// With no rule given, the composer starts with no recurrence, so Type reports Single
			// or Overridden; otherwise it is built from the given rule.
			if(recurrence == null) this.recurrence = new RecurrenceRuleComposer(this);
			else this.recurrence = new RecurrenceRuleComposer(this, recurrence);
			
			this.recurrence.BoundariesChanged += recurrence_BoundariesChanged;
			if(attendees == null) this.attendees = new List<Attendee.Attendee>();
			else this.attendees = new List<Attendee.Attendee>(attendees);
			// Each attachment is wrapped in a new AttachmentComposer rather than stored as passed.
			if(attachments != null)
			{
				this.attachments = new List<IAttachment>(attachments.Count);
				foreach (var a in attachments)
				{
					this.attachments.Add(new AttachmentComposer(a));
				}
			}
			else this.attachments = new List<IAttachment>();
			// Category names compare case-insensitively, so "Work" and "work" are one entry.
			CategoryNames = new SimpleSynchronizedSet<string>(categoryNames, System.StringComparer.OrdinalIgnoreCase);
		}
		
		public TaskComposer(Calendar calendarObject, Todo clonedComponent, ITask parentItem, ScheduleConvertOptions scheduleConvertOptions) : this(calendarObject, clonedComponent, parentItem, false, scheduleConvertOptions)
		{
		}

		public TaskComposer(Calendar calendarObject, Todo clonedComponent, ITask parentItem) : this(calendarObject, clonedComponent, parentItem, false, ScheduleConvertOptions.None)
		{
		}

		public TaskComposer(Calendar calendarObject, Todo clonedComponent, ITask parentItem, bool removeMethod, ScheduleConvertOptions scheduleConvertOptions = ScheduleConvertOptions.None)
		{
			this.parentTask = parentItem;
			recurrence = new RecurrenceRuleComposer(this);
			recurrence.BoundariesChanged += recurrence_BoundariesChanged;
			attendees = new List<Attendee.Attendee>();
			attachments = new List<IAttachment>();
			scheduleReminders = new List<ScheduleReminder>();

			CategoryNames = new SimpleSynchronizedSet<string>(System.StringComparer.OrdinalIgnoreCase);

			// force to update recurrence id according to this task's timezone if it has no recurrence id for the consistency with other tasks
			var options = scheduleConvertOptions | ScheduleConvertOptions.UpdateRecurrenceId; 
			
			// Runs while calendar is still null; the cached calendar is created only afterwards
			// from the same component.
			ScheduleConvert.UpdateScheduleObjectFromComponent(this, calendarObject, clonedComponent, options);
			// removeMethod is passed through to shape the cached calendar, and the method field
			// below is read from the result.
			this.calendar = ScheduleConvert.CreateScheduleObjectCalendar(calendarObject, clonedComponent, removeMethod);

			// The first ScheduleComponent in the cached calendar supplies the UID, sequence, stamp
			// and last-modified time.
			ScheduleComponent sc = calendar.Components.Find<ScheduleComponent>();
			componentUid = sc.Uid;
			componentSequence = sc.Sequence;
			// A stamp of DateTime.MinValue counts as missing and falls back to the current UTC
			// time.
			componentDtStamp = sc.Stamp > DateTime.MinValue ? DateTime.SpecifyKind(sc.Stamp, DateTimeKind.Utc) : DateTime.UtcNow;
			lastModified = sc.LastModified != null ? (DateTime)sc.LastModified : DateTime.UtcNow;
			this.method = calendar.Method;

			// ComponentUid should not be changed while Parent is a newly added item
			if (parentTask == null && componentUid == null) componentUid = Guid.NewGuid().ToString();
		}

		#region ITask Members
		/// <summary>
		/// No recurrence frequency gives Single for a top-level task and Overridden when a parent
		/// exists; any frequency gives Recurring. This getter never yields Occurrence.
		/// </summary>
		public virtual RecurringItemType Type { get { return recurrence.Frequency == RecurrenceFrequency.NoRecurrence ? (ParentItem == null ? RecurringItemType.Single : RecurringItemType.Overridden) : RecurringItemType.Recurring; } }

		public virtual IRecurringItem ParentItem
		{
			get { return parentTask; }
		}
		
		public virtual IRecurrenceRule Recurrence
		{
			get { return recurrence; }
		}
		
		public virtual DateTime Created
		{
			get { return this.created; }
			set
			{
				this.created = value;
				OnRefresh();
			}
		}

		/// <summary>
		/// Setting Start keeps the time zone and rederives startUtc; for example, 09:00 in a zone
		/// two hours ahead of UTC stores 07:00 UTC.
		/// </summary>
		public DateTime Start
		{
			get
			{
				return start;
			}
			set
			{
				DateTime dateTime = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
				start = dateTime;
				startUtc = TimeZoneConvert.ConvertTimeToUtc(dateTime, startTimeZone);
				OnRefresh();
			}
		}

		/// <summary>
		/// The inverse path: the UTC value is kept, and Start is derived from it in startTimeZone.
		/// </summary>
		public DateTime StartUtc
		{
			get
			{
				return startUtc;
			}
			set
			{
				DateTime dateTime = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				startUtc = dateTime;
				start = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(startTimeZone, dateTime), DateTimeKind.Unspecified);
				OnRefresh();
			}
		}

		/// <summary>
		/// Reads and writes through the machine's local zone, while the stored Start stays in
		/// startTimeZone.
		/// </summary>
		public DateTime StartLocal
		{
			get { return TimeZoneConvert.ConvertTimeToLocalTimeZone(StartTimeZone, Start); }
			set
			{
				DateTime dateTime = DateTime.SpecifyKind(value, DateTimeKind.Local);
				Start = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(System.TimeZoneInfo.Local, dateTime, startTimeZone), DateTimeKind.Unspecified);
			}
		}

		/// <summary>
		/// Changing the zone keeps the wall-clock Start and moves startUtc, so the absolute instant
		/// shifts.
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
				startUtc = TimeZoneConvert.ConvertTimeToUtc(start, value);
				OnRefresh();
			}
		}

		/// <summary>
		/// Same pairing as Start, using endTimeZone.
		/// </summary>
		public DateTime End
		{
			get
			{
				return end;
			}
			set
			{
				DateTime dateTime = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
				end = dateTime;
				endUtc = TimeZoneConvert.ConvertTimeToUtc(dateTime, endTimeZone);
				OnRefresh();
			}
		}

		public DateTime EndUtc
		{
			get
			{
				return endUtc;
			}
			set
			{
				DateTime dateTime = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				endUtc = dateTime;
				end = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(endTimeZone, dateTime), DateTimeKind.Unspecified);
				OnRefresh();
			}
		}

		public DateTime EndLocal
		{
			get { return TimeZoneConvert.ConvertTimeToLocalTimeZone(EndTimeZone, End); }
			set
			{
				DateTime dateTime = DateTime.SpecifyKind(value, DateTimeKind.Local);
				End = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(System.TimeZoneInfo.Local, dateTime, endTimeZone), DateTimeKind.Unspecified);
			}
		}

		/// <summary>
		/// Changing the end zone keeps the wall-clock End and moves endUtc.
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
				endUtc = TimeZoneConvert.ConvertTimeToUtc(end, value);
				OnRefresh();
			}
		}

		/// <summary>
		/// Specifying the recurrence start date.
		/// </summary>
		public virtual DateTime RecurrenceId
		{
			get { return recurrenceId; }
			set
			{
				// recurrenceIdUtc is rederived from the new wall-clock value in
				// recurrenceIdTimeZone.
				recurrenceId = value;
				recurrenceIdUtc = TimeZoneConvert.ConvertTimeToUtc(value, recurrenceIdTimeZone);
				OnRefresh();
			}
		}
		
		/// <summary>
		/// Specifying the recurrence start date in Utc.
		/// </summary>
		public virtual DateTime RecurrenceIdUtc
		{
			get { return recurrenceIdUtc; }
			set
			{
				recurrenceIdUtc = value;
				recurrenceId = TimeZoneConvert.ConvertTimeFromUtc(value, recurrenceIdTimeZone);
				OnRefresh();
			}
		}
		
		/// <summary>
		/// Specifying the recurrence start date time zone.
		/// </summary>
		public TimeZoneInfo RecurrenceIdTimeZone
		{
			get { return recurrenceIdTimeZone; }
			set
			{
				// As with StartTimeZone, the wall-clock id stays and its UTC value moves.
				recurrenceIdTimeZone = value;
				recurrenceIdUtc = TimeZoneConvert.ConvertTimeToUtc(recurrenceId, value);
				OnRefresh();
			}
		}
		
		public DateTime Completed
		{
			get { return completed; }
			set
			{
				completed = value;
				OnRefresh();
			}
		}
		
		public int PercentComplete
		{
			get { return percent; }
			set
			{
				percent = value;
				OnRefresh();
			}
		}
		
		public ScheduleStatus Status
		{
			get { return status; }
			set
			{
				status = value;
				OnRefresh();
			}
		}

		/// <summary>
		/// Subtracts wall-clock values, so a span crossing a daylight change can differ from EndUtc
		/// minus StartUtc. Setting it moves only the end; for example, start 10:00 plus 1h30m gives
		/// end 11:30, which is then converted to UTC in endTimeZone.
		/// </summary>
		public TimeSpan Duration
		{
			get { return End - Start; }
			set
			{
				end = start + value;
				endUtc = TimeZoneConvert.ConvertTimeToUtc(end, endTimeZone);
				OnRefresh();
			}
		}
		
		public string Summary
		{
			get { return summary; }
			set
			{
				summary = value;
				OnRefresh();
			}
		}
		
		public string Description
		{
			get { return description; }
			set
			{
				description = value;
				OnRefresh();
			}
		}

		public string Location
		{
			get { return location; }
			set
			{
				location = value;
				OnRefresh();
			}
		}
		
		/// <summary>
		/// Returns the live list, so changes made through it do not call OnRefresh.
		/// </summary>
		public ICollection<Attendee.Attendee> Attendees
		{
			get { return attendees; }
		}

		/// <summary>
		/// The organizer, class and transparency setters store the value without calling OnRefresh.
		/// </summary>
		public string OrganizerDisplayName
		{
			get { return organizerDisplayName; }
			set
			{
				organizerDisplayName = value;
			}
		}
		
		public Uri OrganizerAddress
		{
			get { return organizerAddress; }
			set
			{
				organizerAddress = value;
			}
		}

		public Uri OrganizerSentBy
		{
			get { return organizerSentBy; }
			set
			{
				organizerSentBy = value;
			}
		}

		public ScheduleClass Class
		{
			get { return scheduleClass; }
			set
			{
				scheduleClass = value;
			}
		}

		public ScheduleTransparency Transparency
		{
			get { return transparency; }
			set
			{
				transparency = value;
			}
		}

		/// <summary>
		/// An override whose own advance is zero inherits its parent's advance; otherwise the
		/// primary display reminder's advance takes precedence over the legacy field when that
		/// reminder exists.
		/// </summary>
		public TimeSpan ReminderAdvance
		{
			get
			{
				if (parentTask != null && reminderAdvance == default(TimeSpan)) return parentTask.ReminderAdvance;
				return GetPrimaryDisplayReminder()?.ReminderAdvance ?? reminderAdvance;
			}
			set
			{
				// Compares with the effective getter value, so assigning the inherited value to an
				// override stores nothing; OnRefresh runs in either case.
				if(ReminderAdvance != value)
				{
					reminderAdvance = value;
					// For a series, reminder tracking restarts at the current time expressed in
					// the start zone, so the next reminded occurrence is searched from now.
					if (Type == RecurringItemType.Recurring)
						recurrence.NextRemindedOccurrence =
							DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(StartTimeZone, DateTime.UtcNow), DateTimeKind.Unspecified);
					SyncPrimaryDisplayReminderFromLegacy();
				}
				OnRefresh();
			}
		}
		
		public IList<ScheduleReminder> ScheduleReminders
		{
			get { return scheduleReminders; }
		}
		
		/// <summary>
		/// An active display reminder in the list decides the value; the legacy field is used only
		/// when there is none.
		/// </summary>
		public DateTime NextReminder
		{
			get { return (ScheduleReminderExtensions.HasActiveDisplayReminder(scheduleReminders))
					  ? ScheduleReminderExtensions.GetNextReminder(scheduleReminders) : nextReminder; }
			set
			{
				// Stored as UTC and then mirrored into the primary display reminder.
				nextReminder = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				SyncPrimaryDisplayNextReminderFromLegacy();
				OnRefresh();
			}
		}
		
		/// <summary>
		/// A floating start zone is not tied to any zone, so the stored value is only relabelled
		/// Local instead of being converted.
		/// </summary>
		public DateTime NextReminderLocal
		{
			get
			{
				return object.Equals(StartTimeZone, TimeZoneConvert.Floating)
					? DateTime.SpecifyKind(NextReminder, DateTimeKind.Local)
					: TimeZoneConvert.ConvertTimeFromUtc(System.TimeZoneInfo.Local, NextReminder);
			}
			set { NextReminder = TimeZoneConvert.ConvertTimeToUtc(value, System.TimeZoneInfo.Local); }
		}
		
		/// <summary>
		/// For a series this is the occurrence the pending reminder belongs to; otherwise it is the
		/// task's own Start.
		/// </summary>
		public DateTime RemindedStart
		{
			get { return Type == RecurringItemType.Recurring ? recurrence.NextRemindedOccurrence : Start; }
		}

		public bool HasReminder
		{
			// True when either the advance is not the -1 tick off marker or a next reminder time
			// other than MaxValue is stored.
			get { return ReminderAdvance.Ticks != -1L || NextReminder != DateTime.MaxValue; }
			set
			{
				// Only a change is applied, so turning the reminder on keeps any advance already
				// set; turning it on from off sets five minutes, and turning it off sets the -1
				// tick marker.
				if (value != HasReminder)
				{
					if(value)
					{
						ReminderAdvance = new TimeSpan(0, 5, 0);	// five minutes before a start time
					}
					else
					{
						ReminderAdvance = new TimeSpan(-1);
					}
				}
			}
		}

		/// <summary>
		/// Dismisses current reminder.
		/// </summary>
		public void DismissReminder()
		{
			// Dismissing needs a reminder to exist; without one this throws
			// InvalidOperationException.
			if (!HasReminder) throw new System.InvalidOperationException(Resources.ScheduleConvert.ThisItemDoesnTHaveReminder);
			// Recurrence start must be set to local time zone if it isn't already.
			// Snooze does so automatically, but if the notification is dismissed
			// before it isn't done, and reminders fall into endless loop.

			if (Type == RecurringItemType.Recurring)
			{
				// The tracked occurrence in local time; comparing it with DateTime.Now decides
				// which search follows.
				DateTime recurStart = TimeZoneConvert.ConvertTimeToLocalTimeZone(StartTimeZone, recurrence.NextRemindedOccurrence);

				// If the advance is active and the occurrence has already started, the search
				// begins at now for any boundary. Otherwise it begins one tick after the current
				// occurrence's start, so that occurrence cannot be found again.
				if (ReminderAdvance.Ticks >= 0 && recurStart < DateTime.Now)
				{
					UpdateNextReminder(DateTime.Now, ReminderBoundaryType.Any);
				}
				else
				{
					// On time reminder has occurred, look for the next occurrence	
					UpdateNextReminder(recurStart.AddTicks(1), ReminderBoundaryType.Start);
				}
			}
			else if (Type == RecurringItemType.Occurrence)
				parentTask.DismissReminder();
			else
			{
				// A non-recurring task has a single reminder, so dismissing stores MaxValue, the
				// no-reminder marker, and mirrors it into the list.
				nextReminder = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
				SyncPrimaryDisplayNextReminderFromLegacy();
			}
		}


		/// <summary>
		/// Snoozes current reminder.
		/// </summary>
		public void SnoozeReminder(TimeSpan snoozeTime)
		{
			// An occurrence defers to its series. Otherwise the reminder becomes local now plus
			// the snooze span; for example, 14:00 local with 10 minutes gives 14:10 local, which
			// NextReminderLocal stores as UTC.
			if (Type == RecurringItemType.Occurrence)
				parentTask.SnoozeReminder(snoozeTime);
			else NextReminderLocal = System.DateTime.Now + snoozeTime;
		}
		
		/// <summary>
		/// Indicates whether current reminder is snoozed or dismissed.
		/// </summary>
		/// <returns><b>true</b> when current appointment's reminder is snoozed; otherwise <b>false</b>.</returns>
		public bool IsSnoozed()
		{
			// A snooze shows up as a next reminder that differs from the time the advance alone
			// would give.
			if (ReminderAdvance.Ticks != -1L && NextReminder != DateTime.MaxValue)
			{
				// For start 10:00 UTC with a 15-minute advance, an unsnoozed reminder is 09:45
				// UTC; any other value counts as snoozed.
				if (Type == RecurringItemType.Single || Type == RecurringItemType.Overridden)
					return NextReminder != Utils.Utils.DateTimeSafeSubtractTimeSpan(StartUtc, ReminderAdvance);
				#region Recurring
				// For a series, adding the advance back to the reminder and converting the result
				// to the start zone must land on the tracked occurrence.
				if (Type == RecurringItemType.Recurring)
					return TimeZoneConvert.ConvertTimeFromUtc(StartTimeZone, Utils.Utils.DateTimeSafeAddTimeSpan(NextReminder, ReminderAdvance)) != recurrence.NextRemindedOccurrence;
				#endregion
				#region Occurrence
				else // Occurrence
				{
					// An occurrence counts as snoozed only when it is the occurrence its parent is
					// tracking and the parent itself reports a snooze.
					RecurrenceRuleComposer recurrenceRule = parentTask.Recurrence as RecurrenceRuleComposer;

					return recurrenceRule != null && TimeZoneConvert.ConvertTimeToUtc(RecurrenceId, RecurrenceIdTimeZone) == recurrenceRule.NextRemindedOccurrence ? parentTask.IsSnoozed() : false;
				}
				#endregion
			}
			else return false;
		}

		/// <summary>
		/// Computes the primary reminder from the effective advance, then each secondary display
		/// reminder separately with its own advance, all from one context and one boundary.
		/// </summary>
		public void UpdateNextReminder(DateTime boundary, ReminderBoundaryType type)
		{
			var context = ScheduleReminderCalculator.CreateContext(this);
			var result = ScheduleReminderCalculator.Calculate(
				in context,
				ReminderAdvance,
				boundary,
				type);

			nextReminder = result.NextReminder;
			// The mirrored primary is passed to SecondaryDisplayReminders so it is kept apart from
			// the others in the loop.
			var primaryReminder = SyncPrimaryDisplayNextReminderFromLegacy();

			// A MinValue occurrence means none was found, so the tracked occurrence is left as it
			// was.
			if (result.Occurrence != DateTime.MinValue)
				recurrence.NextRemindedOccurrence = result.Occurrence;

			foreach (var reminder in ScheduleReminderExtensions.SecondaryDisplayReminders(scheduleReminders, primaryReminder))
			{
				// Secondary reminders switched off with the -1 tick marker are skipped and keep
				// their previous values.
				if (reminder.ReminderAdvance.Ticks == -1L) continue;

				var reminderResult = ScheduleReminderCalculator.Calculate(
					in context,
					reminder.ReminderAdvance,
					boundary,
					type);

				reminder.NextReminder = reminderResult.NextReminder;

				if (reminderResult.Occurrence != DateTime.MinValue)
					reminder.NextRemindedOccurrence = reminderResult.Occurrence;
			}

		}

		private ScheduleReminder GetPrimaryDisplayReminder()
		{
			return ScheduleReminderExtensions.GetPrimaryDisplayReminder(scheduleReminders);
		}

		/// <summary>
		/// Passes the raw reminderAdvance field, while the helper below passes the effective
		/// ReminderAdvance, which may come from the parent.
		/// </summary>
		private ScheduleReminder SyncPrimaryDisplayReminderFromLegacy()
		{
			return ScheduleReminderExtensions.SyncPrimaryDisplayReminderFromLegacy(
				scheduleReminders,
				reminderAdvance,
				nextReminder);
		}

		private ScheduleReminder SyncPrimaryDisplayNextReminderFromLegacy()
		{
			return ScheduleReminderExtensions.SyncPrimaryDisplayNextReminderFromLegacy(
				scheduleReminders,
				ReminderAdvance,
				nextReminder);
		}

		/// <inheritdoc/>		
		public string OnlineMeetingConfigurationUid { get { return null; } set { throw new NotSupportedException(); } }

		/// <inheritdoc/>		
		public object OnlineMeetingId { get { return null; } set { throw new NotSupportedException(); } }

		/// <inheritdoc/>
		public Uri OnlineMeetingUri { get { return null; } set { throw new NotSupportedException(); } }

		/// <summary>
		/// Assigned once in each constructor; only its contents change afterwards.
		/// </summary>
		public ISynchronizedSet<string> CategoryNames { get; }

		public string Comment
		{
			get { return comment; }
			set
			{
				comment = value;
				OnRefresh();
			}
		}

		public string ComponentUid
		{
			// An override always reports its parent's UID, whatever was stored locally.
			get { return parentTask != null ? parentTask.ComponentUid : componentUid; }
		}

		public int ComponentSequence
		{
			get { return componentSequence; }
		}

		public DateTime ComponentDtStamp
		{
			get { return componentDtStamp; }
		}

		public DateTime LastModified
		{
			get { return lastModified; }
		}

		public Calendar OriginalCalendar
		{
			get { return calendar; }
		}

		/// <summary>
		/// Builds a new calendar on each read, so two reads give separate copies.
		/// </summary>
		public Calendar Calendar => GetCalendar();

		public void OnScheduleRemindersChanged() { }

		/// <summary>
		/// Clones the cached calendar and lets UpdateComponentFromScheduleObject write this task's
		/// current values into the clone's component, leaving the cached calendar unchanged.
		/// </summary>
		public Calendar GetCalendar(CalendarScope scope = CalendarScope.Instance, ScheduleConvertOptions convertOptions = ScheduleConvertOptions.None)
		{
			Calendar cachedCalendar = calendar?.Clone() as Calendar;
			ScheduleComponent newComponent = cachedCalendar?.Components.Find<ScheduleComponent>();
			ScheduleConvert.UpdateComponentFromScheduleObject(ref newComponent, ref cachedCalendar, this,
				convertOptions);
			return cachedCalendar;
		}
		
		/// <summary>
		/// Replaces the cached calendar with a regenerated one and reads its sequence and stamp, so
		/// the version fields match what GetCalendar produced.
		/// </summary>
		public void UpdateSequence()
		{
			Calendar updatedCalendar = GetCalendar();
			calendar = updatedCalendar;
			ScheduleComponent c = calendar.Components.Find<ScheduleComponent>();
			componentSequence = c.Sequence;
			componentDtStamp = DateTime.SpecifyKind(c.Stamp, DateTimeKind.Utc);
		}

		/// <summary>
		/// Loads changed values from an incoming component, caches a calendar built from it with
		/// removeMethod set to true, and adopts its sequence and stamp.
		/// </summary>
		public void UpdateObject(Calendar calendarObject, ScheduleComponent updatingComponent, Action updateCallback = null, ScheduleConvertOptions options = ScheduleConvertOptions.None)
		{
			ScheduleConvert.UpdateScheduleObjectFromComponent(this, calendarObject, updatingComponent, options);
			calendar = ScheduleConvert.CreateScheduleObjectCalendar(calendarObject, updatingComponent, true);
			componentSequence = updatingComponent.Sequence;
			componentDtStamp = DateTime.SpecifyKind(updatingComponent.Stamp, DateTimeKind.Utc);
		}
		
		public string Method
		{
			get { return method; }
		}

		/// <inheritdoc/>
		public virtual bool IsInvitation
		{
			get { return false; }
		}
		#endregion

		/// <summary>
		/// Represents whether this item has attachments.
		/// </summary>
		public bool HasAttachments
		{
			get {
				if (attachments == null || attachments.Count == 0) return false;
				return true;
			}
		}

		public ICollection<IAttachment> Attachments
		{
			get { return attachments; }
		}

		/// <summary>
		/// Indicates whether this item was previously scheduled.
		/// </summary>
		public bool PreviouslyScheduled
		{
			get { return previouslyScheduled; }
			set { previouslyScheduled = value; }
		}

		/// <summary>
		/// Runs when the recurrence rule moves the series boundaries; fields are written directly,
		/// so OnRefresh is not raised.
		/// </summary>
		void recurrence_BoundariesChanged(object sender, ItemBoundaryArgs e)
		{
			start = e.StartBoundary;
			startUtc = TimeZoneConvert.ConvertTimeToUtc(start, StartTimeZone);
			// Convert from the correct timezone
			end = TimeZoneConvert.ConvertTime(e.EndBoundary, StartTimeZone, EndTimeZone);
			endUtc = TimeZoneConvert.ConvertTimeToUtc(end, EndTimeZone);
		}

		/// <summary>
		/// Empty here; most setters call it after a change, and it is virtual so a derived type can
		/// react.
		/// </summary>
		protected virtual void OnRefresh()
		{
		}
	}
}
