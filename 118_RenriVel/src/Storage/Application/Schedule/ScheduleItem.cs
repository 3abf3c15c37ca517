/*
 * Models a calendar entry stored in a repository, in three shapes. A single or recurring master
 * owns its record and recurrence rule. A virtual occurrence has only a parent and a recurrence id,
 * and derives every value from them. An overridden occurrence has its own record and falls back to
 * the parent wherever a field is empty. Setters wrap their changes in BeginUpdate, UpdateField and
 * EndUpdate. The Modify override then refreshes reminders and recurrence boundaries and queues
 * iTIP actions, which PerformScheduling, called from EndUpdateInternal, hands to the scheduling
 * accounts.
 */
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Itip;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Schedule.Utils;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Recurrence;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Application.Task;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.Accounts;
using System.Collections;
using RenriVel.Storage;
using System.Linq;

namespace RenriVel.Storage.Application.Schedule;

using ScheduleObjectFlags = RenriVel.Storage.Schedule.ScheduleObjectFlags;

/// <summary>
/// The self-referencing TItem constraint lets this base hold parents, build occurrences and pass
/// itself to collections as the concrete item type; the thisItem cast depends on it.
/// </summary>
public abstract class ScheduleItem<TItem>
	: Item<TItem, IScheduleRepositoryItem>
		, IScheduleObject
		, IRecurringItem
		, IAttachmentsItem
where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
{
	/// <summary>This item as its own item type.</summary>
	private TItem thisItem => (TItem)this;
	/// <summary>
	/// Null for single and recurring masters and set for occurrences and overrides; together with
	/// whether dataObject is null it decides Type, and most getters read the parent when their own
	/// value is missing.
	/// </summary>
	internal TItem? parentItem;
	/// <summary>The folder of an item that has neither a stored object nor a parent item.</summary>
	private static readonly Folder dummyFolder = new Folder(DummyAccount.Value, FolderType.None, "Dummy");
	/// <summary>
	/// Built only for items without a parent; both Recurrence getters throw when a parent is set,
	/// so occurrences never read this field.
	/// </summary>
	internal ScheduleRecurrenceRule<TItem>? recurrence;
	/// <summary>
	/// Pending iTIP actions; AddSchedulingAction merges new ones into this list, and
	/// PerformScheduling filters it and drains it front to back.
	/// </summary>
	protected List<ItipAction> actions = [];
	/// <summary>
	/// Used by Validate to rebuild an end that falls before the start.
	/// </summary>
	protected virtual TimeSpan DefaultStartEndSpan { get; } = TimeSpan.FromMinutes(30.0);
	/// <summary>
	/// Reentrancy guard, because PerformScheduling itself sets Comment and PreviouslyScheduled,
	/// which open nested updates that would reach PerformScheduling again.
	/// </summary>
	protected bool performingScheduling;
	/// <summary>
	/// Set by SchedulingUpdateOnModify when the attendees field changes, cleared at the outermost
	/// BeginUpdate, and read by PerformScheduling to decide whether to diff against
	/// copiedAttendees.
	/// </summary>
	private bool checkForChangedAttendees;
	/// <summary>
	/// Nesting counter: each SuspendScheduling adds one, each ResumeScheduling removes one, and
	/// scheduling is suspended while it is not zero.
	/// </summary>
	protected int suspendSchedulingCount;
	/// <summary>
	/// The recurrenceId fields matter only while dataObject is null, when the RecurrenceId getters
	/// and the virtual Start and End values are read from them rather than from a record.
	/// </summary>
	protected TimeZoneInfo recurrenceIdTimeZone;
	protected DateTime recurrenceId;
	protected DateTime recurrenceIdUtc;
	/// <summary>
	/// A cached local-time form of the recurrence id, which OnTimeZoneChangedForRecurringItem
	/// refreshes for virtual occurrences.
	/// </summary>
	protected DateTime recurrenceIdLocal;

	/// <summary>
	/// Created on first access by Attendees and reused after that.
	/// </summary>
	private ScheduleAttendeeCollection<TItem>? attendees;
	/// <summary>
	/// Snapshot of the attendees taken at the outermost BeginUpdate and dropped after a successful
	/// EndUpdate; CheckForChangedAttendees compares the current list against it.
	/// </summary>
	private List<RenriVel.Schedule.Attendee.Attendee>? copiedAttendees;
	/// <summary>
	/// Created on first access or filled by the copying constructor; Modify reads
	/// CountWithoutParent from it to keep the HasAttachments flag in step.
	/// </summary>
	protected ScheduleAttachmentItemCollection<TItem>? attachments;

	/// <summary>
	/// Builds a virtual occurrence: the base gets no stored record, so Type reports Occurrence
	/// until BeginUpdate creates one. The UTC and local forms are computed from the id in its own
	/// time zone.
	/// </summary>
	internal ScheduleItem(TItem parentItem, DateTime recurrenceId, TimeZoneInfo recurrenceIdTimeZone)
		: base(parentItem.Folder, null)
	{
		this.parentItem = parentItem;
		// The id is kept as wall-clock time in recurrenceIdTimeZone, so the DateTime kind is
		// cleared to Unspecified.
		this.recurrenceId = recurrenceId.SpecifyUnspecified();
		recurrenceIdUtc = recurrenceId.ConvertTimeToUtc(recurrenceIdTimeZone);
		this.recurrenceIdTimeZone = recurrenceIdTimeZone;
		recurrenceIdLocal = recurrenceIdTimeZone.ConvertTimeToLocalTimeZone(recurrenceId);
	}

	/// <summary>
	/// Loads a stored record. A non-zero ParentItem that resolves in the repository makes this an
	/// override; otherwise the item gets its own recurrence rule, like a master.
	/// </summary>
	internal ScheduleItem(Folder folder, IScheduleRepositoryItem storageItem)
		: base(folder, storageItem)
	{
		// A ParentItem of 0 means no parent. An oid that cannot be found also leads to the else
		// branch.
		if (dataObject!.ParentItem != 0
			&& Repository?.FindByOid(dataObject.ParentItem) is { } dataObjectParent)
			parentItem = Items?.CreateItemObject(dataObjectParent);
		else
		{
			// Subscribing here keeps the record's Start and End fields in line with the rule
			// whenever its boundaries move.
			recurrence = new(this);
			recurrence.BoundariesChanged += recurrence_BoundariesChanged;
		}

		if (dataObject!.Type == RecurringItemType.Overridden && parentItem == null)
			dataObject.HackForOrphanedItems(); // there should be no orphaned items and maybe we didn't clean up an old message or so

		recurrenceIdLocal = RecurrenceIdTimeZone.ConvertTimeToLocalTimeZone(recurrenceId);
	}

	/// <summary>
	/// Concrete item types build a virtual occurrence of this series for the given recurrence id.
	/// </summary>
	public abstract TItem CreateOccurrenceItem(DateTime recurrenceId);

	/// <summary>
	/// Builds a new, unsaved single item. The record uses MinValue dates as "unset", empty strings,
	/// the local time zone, a Public class, Opaque transparency and Confirmed status.
	/// </summary>
	public ScheduleItem()
	{
		parentItem = null;
		dataObject = new ScheduleRepositoryItem(
			0, // ParentItem
			ScheduleObjectFlags.None, // Flags
			RecurringItemType.Single, // Type
			null, // recurrence
			DateTime.MinValue, // Created
			DateTime.MinValue, // Start
			DateTime.MinValue, // StartUtc
			DateTime.MinValue, // StartLocal
			TimeZoneInfo.Local, // StartTZId
			DateTime.MinValue, // End
			DateTime.MinValue, // EndUtc
			DateTime.MinValue, // EndLocal
			TimeZoneInfo.Local, // EndTZId
			DateTime.MinValue, // Completed
			string.Empty, // Summary
			string.Empty, // Description
			string.Empty, // Location
			Array.Empty<RenriVel.Schedule.Attendee.Attendee>(), // Attendees
			string.Empty, // OrganizerDisplayName
			null, // OrganizerAddress
			null, // OrganizerSentBy
			new ScheduleClass(StandardScheduleClass.Public), // Class
			new HashSet<string>(StringComparer.OrdinalIgnoreCase), // CategoryNames
			ScheduleTransparency.Opaque, // Transparency
			DateTime.MinValue, // NextReminder
			0, // ReminderSnoozeCount
			ScheduleStatus.Confirmed, // Status
			string.Empty, // ComponentUid
			0, // ComponentSequence
			DateTime.MinValue, // ComponentDtStamp
			DateTime.MinValue, // LastModified
			null!, // OnlineMeetingConfigsUid
			null, // OnlineMeetingId
			null, // OnlineMeetingUri
			null, // Comment
			null, // Calendar
			null, // Method
			DateTime.MinValue, // RecurrenceId
			DateTime.MinValue, // RecurrenceIdUtc
			TimeZoneInfo.Local, // RecurrenceIdTimeZone
			0, // FolderOid
			null, // LastSynchronizedUniqueId
			null, // LastSynchronizedVersionId
			0, // LastSynchronizedFlags
			0); // LastSynchronizedSize
	}

	/// <summary>
	/// Copies another schedule object into a new, unsaved record. A source of this same item type
	/// is copied field by field with its flags. Any other source has its flags rebuilt from its
	/// booleans and records uniqueId and versionId as its last synchronized ids. In the first
	/// branch those two arguments are not stored.
	/// </summary>
	public ScheduleItem(IScheduleObject item, string uniqueId, string versionId, bool makeSingleFromOccurrence = false)
	{
		if (item is ScheduleItem<TItem> scheduleItem)
		{
			parentItem = scheduleItem.ParentItem as TItem;
			var type = scheduleItem.Type;
			// Only masters carry a rule; occurrences and overrides throw from Recurrence, so they
			// get null here.
			var recurrence = type is RecurringItemType.Single or RecurringItemType.Recurring
				? new RepositoryRecurrenceRule(scheduleItem.Recurrence)
				: null;

			// Detaching turns an occurrence or override into a standalone item: the parent link is
			// dropped and a fresh rule is composed from this item.
			if (makeSingleFromOccurrence && type is RecurringItemType.Occurrence or RecurringItemType.Overridden)
			{
				parentItem = null;
				recurrence = new RepositoryRecurrenceRule(new RecurrenceRuleComposer(this));
				if (type != RecurringItemType.Recurring)
					type = RecurringItemType.Single;
			}

			// The attendee list and category set are new collections built from the source, so
			// later edits to this record do not change the source's collections.
			dataObject = new ScheduleRepositoryItem(
				parentItem?.dataObject.Oid ?? 0, // ParentItem
				scheduleItem.Flags, // Flags
				type, // Type
				recurrence, // Recurrence
				scheduleItem.Created, // Created
				scheduleItem.Start, // Start
				scheduleItem.StartUtc, // StartUtc
				scheduleItem.StartLocal, // StartLocal
				scheduleItem.StartTimeZone, // StartTZId
				scheduleItem.End, // End
				scheduleItem.EndUtc, // EndUtc
				scheduleItem.EndLocal, // EndLocal
				scheduleItem.EndTimeZone, // EndTZId
				DateTime.MinValue, // Completed
				scheduleItem.Summary, // Summary
				scheduleItem.Description, // Description
				scheduleItem.Location, // Location
				new List<RenriVel.Schedule.Attendee.Attendee>(item.Attendees), // Attendees
				scheduleItem.OrganizerDisplayName ?? string.Empty, // OrganizerDisplayName
				scheduleItem.OrganizerAddress, // OrganizerAddress
				scheduleItem.OrganizerSentBy, // OrganizerSentBy
				scheduleItem.Class, // Class
				item.CategoryNames.ToHashSet(StringComparer.OrdinalIgnoreCase), // CategoryNames
				scheduleItem.Transparency, // Transparency
				scheduleItem.NextReminder, // NextReminder
				0, // ReminderSnoozeCount
				item.Status, // Status
				item.ComponentUid, // ComponentUid
				item.ComponentSequence, // ComponentSequence
				item.ComponentDtStamp, // ComponentDtStamp
				item.LastModified, // LastModified
				item.OnlineMeetingConfigurationUid!, // OnlineMeetingConfigsUid
				item.OnlineMeetingId, // OnlineMeetingId
				item.OnlineMeetingUri, // OnlineMeetingUri
				item.Comment!, // Comment
				scheduleItem.OriginalCalendar, // Calendar
				scheduleItem.Method, // Method
				scheduleItem.RecurrenceId, // RecurrenceId
				scheduleItem.RecurrenceIdUtc, // RecurrenceIdUtc
				scheduleItem.RecurrenceIdTimeZone, // RecurrenceIdTimeZone
				0, // FolderOid
				null, // LastSynchronizedUniqueId
				null, // LastSynchronizedVersionId
				0, // LastSynchronizedFlags
				0); // LastSynchronizedSize
		}
		else
		{
			// The source is treated through IRecurringItem here, because only the IScheduleObject
			// members are known for a foreign type.
			parentItem = ((IRecurringItem) item).ParentItem as TItem;
			var type = ((IRecurringItem) item).Type;
			RepositoryRecurrenceRule? recurrence = null;
			// Only the four bits derived below are carried over; any other bits of the source are
			// not copied.
			ScheduleObjectFlags flags = 0;
			if (item.HasAttachments)
				flags |= ScheduleObjectFlags.HasAttachments;
			if (item.IsInvitation)
				flags |= ScheduleObjectFlags.Invitation;
			if (item.PreviouslyScheduled)
				flags |= ScheduleObjectFlags.PreviouslyScheduled;
			if (item.OnlineMeetingUri != null)
				flags |= ScheduleObjectFlags.IsOnlineMeeting;
			// A rule that already is a RecurrenceRuleComposer is passed as one; any other rule is
			// wrapped through the interface overload.
			if (type is RecurringItemType.Single or RecurringItemType.Recurring)
				recurrence = (item.Recurrence as RecurrenceRuleComposer) switch
				{
					null => new RepositoryRecurrenceRule(item.Recurrence),
					var ruleDefinition => new RepositoryRecurrenceRule(ruleDefinition)
				};

			// Same detaching step as in the first branch.
			if (makeSingleFromOccurrence && type is RecurringItemType.Occurrence or RecurringItemType.Overridden)
			{
				parentItem = null;
				recurrence = new RepositoryRecurrenceRule(new RecurrenceRuleComposer(this));
				if (type != RecurringItemType.Recurring)
					type = RecurringItemType.Single;
			}

			dataObject = new ScheduleRepositoryItem(
				0, // Oid
				parentItem?.dataObject.Oid ?? 0, // ParentItem
				flags, // Flags
				type, // Type
				recurrence, // Recurrence
				item.Created, // Created
				item.Start, // Start
				item.StartUtc, // StartUtc
				item.StartLocal, // StartLocal
				item.StartTimeZone, // StartTZId
				item.End, // End
				item.EndUtc, // EndUtc
				item.EndLocal, // EndLocal
				item.EndTimeZone, // EndTZId
				DateTime.MinValue, // Completed
				item.Summary, // Summary
				item.Description, // Description
				item.Location, // Location
				new List<RenriVel.Schedule.Attendee.Attendee>(item.Attendees), // Attendees
				item.OrganizerDisplayName!, // OrganizerDisplayName
				item.OrganizerAddress, // OrganizerAddress
				item.OrganizerSentBy, // OrganizerSentBy
				item.Class, // Class
				item.CategoryNames.ToHashSet(StringComparer.OrdinalIgnoreCase), // CategoryNames
				item.Transparency, // Transparency
				item.NextReminder, // NextReminder
				0, // ReminderSnoozeCount
				item.Status, // Status
				item.ComponentUid, // ComponentUid
				item.ComponentSequence, // ComponentSequence
				item.ComponentDtStamp, // ComponentDtStamp
				item.LastModified, // LastModified
				item.OnlineMeetingConfigurationUid!, // OnlineMeetingConfigsUid
				item.OnlineMeetingId, // OnlineMeetingId
				item.OnlineMeetingUri!, // OnlineMeetingUri
				item.Comment!, // Comment
				item.OriginalCalendar, // Calendar
				item.Method!, // Method
				((IRecurringItem) item).RecurrenceId, // RecurrenceId
				((IRecurringItem) item).RecurrenceIdUtc, // RecurrenceIdUtc
				((IRecurringItem) item).RecurrenceIdTimeZone, // RecurrenceIdTimeZone
				0, // FolderOid
				(UniqueId) uniqueId, // LastSynchronizedUniqueId
				(VersionId) versionId, // LastSynchronizedVersionId
				0, // LastSynchronizedFlags
				0); // LastSynchronizedSize
		}

		// Every source reminder is copied with Copy, after the default reminders are cleared.
		CopyScheduleReminders(item);

		// Only masters get a rule and its BoundariesChanged subscription.
		if (Type is RecurringItemType.Single or RecurringItemType.Recurring)
			InitializeRecurrence();

		recurrenceIdLocal = RecurrenceIdTimeZone.ConvertTimeToLocalTimeZone(recurrenceId);
		// The reminder time is calculated when the source had none or a relative reminder has no
		// time yet. Both invoke flags are false because the item is still being constructed and is
		// not inside an update.
		if (item.NextReminder == DateTime.MinValue || HasUncalculatedRelativeReminder())
			UpdateNextReminder(DateTime.Now, ReminderBoundaryType.Any, invokeUpdate: false,
				invokeUpdateField: false);
		// A recurring item may carry a reminder time without the occurrence it belongs to;
		// recalculating from the current NextReminder as the boundary fills that in.
		if (Type == RecurringItemType.Recurring && NeedsRemindedOccurrenceRepair())
			UpdateNextReminder(NextReminder, ReminderBoundaryType.Any, invokeUpdate: false,
				invokeUpdateField: false);

		// Attachments are copied only when there are some; otherwise the collection stays unset
		// until Attachments is first read.
		if (item.Attachments.Count > 0)
		{
			attachments = new(thisItem);
			foreach (var attachment in item.Attachments)
				attachments.Add(attachment);
		}
	}

	/// <summary>
	/// Creates the master's rule and subscribes to its boundary changes; the copying constructor
	/// calls it once the record exists.
	/// </summary>
	private void InitializeRecurrence()
	{
		recurrence = new(this);
		recurrence.BoundariesChanged += recurrence_BoundariesChanged;
	}

	/// <summary>
	/// Clears first so that any reminders already in the record do not mix with the copies.
	/// </summary>
	private void CopyScheduleReminders(IScheduleObject item)
	{
		dataObject!.ScheduleReminders.Clear();

		foreach (var reminder in item.ScheduleReminders)
			dataObject.ScheduleReminders.Add(reminder.Copy());
	}

	/// <summary>
	/// A repair is needed when the legacy NextReminder holds a real time, neither MinValue nor
	/// MaxValue, but the rule has no reminded occurrence. It is also needed when any active
	/// relative display reminder has a valid time but no occurrence. ReminderAdvance Ticks of -1
	/// marks a reminder with no relative offset.
	/// </summary>
	private bool NeedsRemindedOccurrenceRepair()
	{
		if (NextReminder != DateTime.MinValue
			&& NextReminder != DateTime.MaxValue
			&& Recurrence.NextRemindedOccurrence == DateTime.MinValue)
			return true;

		return ScheduleReminders.ActiveDisplayReminders()
			.Any(reminder => reminder.ReminderAdvance.Ticks != -1
				&& reminder.HasValidNextReminder()
				&& reminder.NextRemindedOccurrence == DateTime.MinValue);
	}

	/// <summary>
	/// True when an active relative display reminder, one whose advance is not -1 ticks, still has
	/// MinValue as its next reminder.
	/// </summary>
	private bool HasUncalculatedRelativeReminder()
		=> ScheduleReminders.ActiveDisplayReminders()
			.Any(reminder => reminder.ReminderAdvance.Ticks != -1
				&& reminder.NextReminder == DateTime.MinValue);

	/// <summary>
	/// Only virtual occurrences cache recurrenceIdLocal; items with a record keep their own local
	/// times, so this is a no-op for them.
	/// </summary>
	public void OnTimeZoneChangedForRecurringItem()
	{
		if (parentItem != null && dataObject == null)
			recurrenceIdLocal = RecurrenceIdTimeZone.ConvertTimeToLocalTimeZone(recurrenceId);
	}

	/// <summary>
	/// An override whose own Created is zero reports the parent's value. Setting it on a virtual
	/// occurrence creates a record through BeginUpdate.
	/// </summary>
	public DateTime Created
	{
		get
		{
			if (parentItem != null && dataObject?.Created is null or { Ticks: 0 })
				return parentItem.dataObject.Created;

			return dataObject!.Created;
		}
		set
		{
			if (Created != value)
			{
				BeginUpdate();
				dataObject!.Created = value;
				UpdateField("created");
				EndUpdate();
			}
		}
	}

	/// <summary>
	/// Zero when either end is MinValue, because an unset date would otherwise produce a huge span.
	/// </summary>
	public TimeSpan Duration
	{
		get
		{
			if (End == DateTime.MinValue || Start == DateTime.MinValue)
				return TimeSpan.Zero;

			return End - Start;
		}
		set
		{
			// A virtual occurrence always goes through the update, even when the duration is
			// unchanged, so that BeginUpdate creates a record before the fields are written.
			if (dataObject == null || Duration != value)
			{
				BeginUpdate();
				// The new end is Start plus the value in the start zone, converted to the end
				// zone. With a 10:00 start, 90 minutes and the same zone for both, End becomes
				// 11:30 and EndUtc follows from the end zone.
				dataObject!.End = (StartTimeZone.ConvertTimeToTimeZone(dataObject.Start + value, EndTimeZone)).SpecifyUnspecified();
				dataObject.EndUtc = dataObject.End.ConvertTimeToUtc(EndTimeZone);
				dataObject.EndLocal = EndTimeZone.ConvertTimeToLocalTimeZone(dataObject.End);
				UpdateField("end", "endUtc");
				EndUpdate();
			}
		}
	}

	/// <summary>
	/// In an override, a null Summary means "inherit": the getter returns the parent's value, or ""
	/// when both are null.
	/// </summary>
	public string Summary
	{
		get
		{
			if (parentItem != null && dataObject?.Summary == null)
				return parentItem.dataObject.Summary ?? "";

			return dataObject!.Summary ?? "";
		}
		set
		{
			// Null is compared as "" and then stored as null. If an override's own summary is "Y"
			// and the parent's is "X", setting null writes null, and the getter then returns "X"
			// again.
			if (Summary != (value ?? ""))
			{
				BeginUpdate();
				dataObject!.Summary = value;
				UpdateField("summary");
				EndUpdate();
			}
		}
	}

	public string Description
	{
		get
		{
			if (parentItem != null && dataObject?.Description == null)
				return parentItem.dataObject.Description ?? "";

			return dataObject!.Description ?? "";
		}
		set
		{
			if (Description != (value ?? ""))
			{
				BeginUpdate();
				dataObject!.Description = value;
				UpdateField("description");
				EndUpdate();
			}
		}
	}

	public string Location
	{
		get
		{
			if (parentItem != null && dataObject?.Location == null)
				return parentItem.dataObject.Location ?? "";

			return dataObject!.Location ?? "";
		}
		set
		{
			if (Location != (value ?? ""))
			{
				BeginUpdate();
				dataObject!.Location = value;
				UpdateField("location");
				EndUpdate();
			}
		}
	}

	/// <summary>
	/// A null class in an override inherits the parent's value, with ScheduleClass.None as the last
	/// fallback.
	/// </summary>
	public ScheduleClass Class
	{
		get
		{
			if (parentItem != null && dataObject?.Class == null)
				return parentItem.dataObject.Class ?? ScheduleClass.None;

			return dataObject!.Class ?? ScheduleClass.None;
		}
		set
		{
			if (!Class.Equals(value))
			{
				BeginUpdate();
				dataObject!.Class = value;
				UpdateField("scheduleClass");
				EndUpdate();
			}
		}
	}

	/// <summary>
	/// NoStatus in an override means "inherit". CreateOccurrenceDataObject writes NoStatus, so a
	/// new override keeps following the parent until its own status is set.
	/// </summary>
	public virtual ScheduleStatus Status
	{
		get
		{
			if (parentItem != null && dataObject?.Status is null or ScheduleStatus.NoStatus)
				return parentItem.dataObject.Status;

			return dataObject!.Status;
		}
		set
		{
			if (Status != value)
			{
				BeginUpdate();
				dataObject!.Status = value;
				UpdateField("status");
				EndUpdate();
			}
		}
	}

	/// <summary>
	/// Transparency uses None as its "inherit" marker, just as Status uses NoStatus.
	/// </summary>
	public ScheduleTransparency Transparency
	{
		get
		{
			if (parentItem != null && dataObject?.Transparency is null or ScheduleTransparency.None)
				return parentItem.dataObject.Transparency;

			return dataObject!.Transparency;
		}
		set
		{
			if (Transparency != value)
			{
				BeginUpdate();
				dataObject!.Transparency = value;
				UpdateField("transparency");
				EndUpdate();
			}
		}
	}

	/// <summary>
	/// Returns the same wrapper, bound to this item, on every call; edits go through it and are
	/// written back to the record.
	/// </summary>
	public ICollection<RenriVel.Schedule.Attendee.Attendee> Attendees
	{
		get
		{
			attendees ??= new(thisItem);
			return attendees;
		}
	}

	/// <summary>
	/// Same inherit-on-null rule as Summary, with string.Empty as the fallback.
	/// </summary>
	public string OrganizerDisplayName
	{
		get
		{
			if (parentItem != null && dataObject?.OrganizerDisplayName == null)
				return parentItem.dataObject.OrganizerDisplayName ?? string.Empty;

			return dataObject?.OrganizerDisplayName ?? string.Empty;
		}
		set
		{
			if (OrganizerDisplayName != (value ?? string.Empty))
			{
				BeginUpdate();
				dataObject!.OrganizerDisplayName = value;
				UpdateField("organizerDisplayName");
				EndUpdate();
			}
		}
	}

	public Uri? OrganizerAddress
	{
		get
		{
			if (parentItem != null && dataObject?.OrganizerAddress == null)
				return parentItem.dataObject.OrganizerAddress;

			return dataObject?.OrganizerAddress;
		}
		set
		{
			// Addresses are compared with UriCompare.UriEquals, so a value that UriEquals treats
			// as equal causes no update.
			if (!UriCompare.UriEquals(OrganizerAddress, value))
			{
				BeginUpdate();
				dataObject!.OrganizerAddress = value;
				UpdateField("organizerAddress");
				EndUpdate();
			}
		}
	}

	public Uri? OrganizerSentBy
	{
		get
		{
			if (parentItem != null && dataObject?.OrganizerSentBy == null)
				return parentItem.dataObject.OrganizerSentBy;

			return dataObject?.OrganizerSentBy;
		}
		set
		{
			if (OrganizerSentBy != value)
			{
				BeginUpdate();
				dataObject!.OrganizerSentBy = value;
				UpdateField("organizerSentBy");
				EndUpdate();
			}
		}
	}

	/// <summary>
	/// Read only here. New occurrence records copy it from the parent, and SchedulingUpdateOnRemove
	/// skips scheduling when it is set.
	/// </summary>
	public string? Method
	{
		get
		{
			if (parentItem != null && dataObject?.Method == null)
				return parentItem.dataObject.Method;

			return dataObject?.Method;
		}
	}

	/// <summary>
	/// A virtual occurrence hands out the parent's list, so reminder edits made through it apply to
	/// the whole series.
	/// </summary>
	public IList<ScheduleReminder> ScheduleReminders
	{
		get
		{
			if (parentItem != null && dataObject == null)
				return parentItem.ScheduleReminders;

			return dataObject!.ScheduleReminders;
		}
	}

	/// <summary>
	/// For a virtual occurrence the change is reported on the parent, whose list was edited; no
	/// occurrence record is created just for this.
	/// </summary>
	public void OnScheduleRemindersChanged()
	{
		if (parentItem != null && dataObject == null)
			parentItem.OnScheduleRemindersChanged();
		else
		{
			BeginUpdate();
			UpdateField("scheduleReminders");
			EndUpdate();
		}
	}

	/// <summary>
	/// Ticks of -1 is the "no reminder" marker throughout this class. An override whose own advance
	/// is -1 reports the parent's advance, and a virtual occurrence always does.
	/// </summary>
	public TimeSpan ReminderAdvance
	{
		get
		{
			if (parentItem != null && dataObject?.ReminderAdvance.Ticks is null or -1)
				return parentItem.dataObject.ReminderAdvance;

			return dataObject!.ReminderAdvance;
		}
		set
		{
			if (ReminderAdvance != value)
			{
				BeginUpdate();
				// Read before the branches because the -1 branch replaces it with the MaxValue
				// marker.
				var legacyNextReminder = dataObject!.NextReminder;
				// For a recurring master, the reminded occurrence is reset to the current time in
				// the start zone, so the recalculation that Modify runs for "scheduleReminders"
				// starts from now.
				if (Type == RecurringItemType.Recurring)
				{
					ScheduleReminders.SyncPrimaryDisplayReminderFromLegacy(value, legacyNextReminder);
					dataObject.Recurrence!.NextRemindedOccurrence =
						StartTimeZone.ConvertTimeFromUtc(DateTime.UtcNow).SpecifyUnspecified();
					UpdateField("scheduleReminders");
				}
				else if (value.Ticks == -1)
				{
					// MaxValue in UTC is the "nothing pending" marker that HasReminder and
					// IsSnoozed test for.
					legacyNextReminder = DateTime.MaxValue.SpecifyUtc();
					dataObject.NextReminder = legacyNextReminder;
					ScheduleReminders.SyncPrimaryDisplayReminderFromLegacy(value, legacyNextReminder);
					UpdateField("nextReminder", "scheduleReminders");
				}
				else
				{
					ScheduleReminders.SyncPrimaryDisplayReminderFromLegacy(value, legacyNextReminder);
					UpdateField("scheduleReminders");
				}

				EndUpdate();
			}
		}
	}

	/// <summary>
	/// A virtual occurrence has no stored time, so it takes the earliest time over the parent's
	/// active display reminders. For example, with StartUtc 14:00 and advances of 15 minutes and 1
	/// hour, the result is 13:00.
	/// </summary>
	public DateTime NextReminder
	{
		get
		{
			if (parentItem != null && dataObject == null)
			{
				var nextReminder = DateTime.MaxValue;
				var hasCalculatedReminder = false;
				foreach (var reminder in parentItem.ScheduleReminders.ActiveDisplayReminders())
				{
					DateTime reminderNextReminder;
					// A reminder that currently points at this occurrence uses its stored time,
					// which may be snoozed; any other reminder is recomputed from this
					// occurrence's start.
					if (reminder.NextRemindedOccurrence == RecurrenceId)
					{
						if (!reminder.HasValidNextReminder())
							continue;

						reminderNextReminder = reminder.NextReminder;
					}
					else
					{
						// An absolute reminder that does not point at this occurrence has no
						// offset to apply, so it is skipped.
						if (reminder.ReminderAdvance.Ticks == -1)
							continue;

						reminderNextReminder = StartUtc.DateTimeSafeSubtractTimeSpan(reminder.ReminderAdvance);
					}

					hasCalculatedReminder = true;
					if (reminderNextReminder < nextReminder)
						nextReminder = reminderNextReminder;
				}

				if (hasCalculatedReminder)
					return nextReminder.SpecifyUtc();

				// With no usable reminder in the list, the legacy values apply: the parent's time
				// if the rule reminds about this occurrence, then StartUtc minus the advance, else
				// the MaxValue marker.
				if (parentItem.Recurrence.NextRemindedOccurrence == RecurrenceId)
					return parentItem.NextReminder;

				if (ReminderAdvance.Ticks != -1)
					return StartUtc.DateTimeSafeSubtractTimeSpan(ReminderAdvance);

				return DateTime.MaxValue.SpecifyUtc();
			}

			return dataObject!.NextReminder;
		}
		// The value is stored with UTC kind and mirrored into the primary display reminder, so the
		// list and the legacy field agree.
		set
		{
			BeginUpdate();
			var nextReminder = value.SpecifyUtc();
			dataObject!.NextReminder = nextReminder;
			ScheduleReminders.SyncPrimaryDisplayNextReminderFromLegacy(ReminderAdvance, nextReminder);
			UpdateField("nextReminder");
			EndUpdate();
		}
	}

	/// <summary>
	/// For a floating start with a relative reminder, the stored time is local wall-clock time
	/// tagged as UTC, as ReminderNow shows. It is therefore re-tagged as local rather than
	/// converted: 08:45 stored is shown as 08:45 in any zone.
	/// </summary>
	public DateTime NextReminderLocal
	{
		get
		{
			if (StartTimeZone.Equals(TimeZoneConvert.Floating) && ReminderAdvance.Ticks != -1)
				return NextReminder.SpecifyLocal();

			return TimeZoneConvert.ConvertTimeToLocalTimeZone(TimeZoneInfo.Utc, NextReminder);
		}
		set
		{
			if (StartTimeZone.Equals(TimeZoneConvert.Floating) && ReminderAdvance.Ticks != -1)
				NextReminder = value.SpecifyUtc();
			else
				NextReminder = value.ConvertTimeToUtc(TimeZoneInfo.Local);
		}
	}

	public DateTime RemindedStart =>
		Type != RecurringItemType.Recurring ? Start : Recurrence.NextRemindedOccurrence;

	/// <summary>
	/// For a task override with its own record, only an actual pending time counts. For other
	/// items, a relative advance or a time other than the MinValue and MaxValue markers is enough.
	/// </summary>
	public bool HasReminder
	{
		get
		{
			if (this is Storage.Application.Task.TaskItem
				&& parentItem != null && dataObject != null)
				return NextReminder != DateTime.MaxValue && NextReminder != DateTime.MinValue;

			return ReminderAdvance.Ticks != -1
				|| (NextReminder != DateTime.MaxValue && NextReminder != DateTime.MinValue);
		}
		set
		{
			if (value != HasReminder)
			{
				BeginUpdate();
				if (value)
				{
					// Turning a reminder on uses a five-minute advance (0 h, 5 min, 0 s).
					ReminderAdvance = new(0, 5, 0);
				}
				else
				{
					// Turning it off sets both legacy markers and removes every display reminder;
					// the list is copied with ToList first so that removing does not disturb the
					// enumeration.
					ReminderAdvance = new(-1);
					NextReminder = DateTime.MaxValue;
					foreach (var reminder in ScheduleReminders.Where(reminder => reminder.IsDisplay).ToList())
						ScheduleReminders.Remove(reminder);
					UpdateField("scheduleReminders");
				}

				EndUpdate();
			}
		}
	}

	/// <summary>
	/// For floating items the local clock is tagged as UTC, to match how floating reminder times
	/// are stored.
	/// </summary>
	private DateTime ReminderNow =>
		StartTimeZone.Equals(TimeZoneConvert.Floating) && ReminderAdvance.Ticks != -1
			? DateTime.Now.SpecifyUtc()
			: DateTime.UtcNow;

	/// <summary>
	/// Dismiss and snooze act on the due reminders. When none is due yet, the primary display
	/// reminder is used, so acting early still has an effect.
	/// </summary>
	private List<ScheduleReminder> GetRemindersToAcknowledge(DateTime now)
	{
		var reminders = ScheduleReminders.DueDisplayReminders(now).ToList();
		if (reminders.Count == 0)
		{
			var primaryReminder = ScheduleReminders.GetPrimaryDisplayReminder();
			if (primaryReminder != null)
				reminders.Add(primaryReminder);
		}

		return reminders;
	}

	/// <summary>
	/// Throws when no reminder exists. A virtual occurrence has no reminder state of its own, so
	/// the call is forwarded to the series.
	/// </summary>
	public void DismissReminder()
	{
		if (!HasReminder)
			throw new InvalidOperationException(Resources.Storage.Application.Schedule.ThisItemDoesnTHaveReminder);

		if (Type == RecurringItemType.Occurrence)
		{
			((ScheduleItem<TItem>?) parentItem)?.DismissReminder();
		}
		else
		{
			BeginUpdate();
			var dismissTime = DateTime.Now;
			var now = ReminderNow;
			foreach (var reminder in GetRemindersToAcknowledge(now))
			{
				// A reminder that is not yet due is acknowledged at its own future time, and a due
				// one at now.
				reminder.Acknowledged = GetDismissAcknowledged(reminder, now);
				DismissReminder(reminder, dismissTime);
			}

			// After the per-reminder changes, the legacy NextReminder is set to the earliest time
			// left in the list.
			UpdateNextReminderMirror();
			EndUpdate();
		}
	}

	/// <summary>
	/// With now 10:00, a reminder valid for 10:15 returns 10:15; one at 09:50 or one with no valid
	/// time returns 10:00.
	/// </summary>
	private static DateTime GetDismissAcknowledged(ScheduleReminder reminder, DateTime now)
		=> reminder.HasValidNextReminder() && reminder.NextReminder > now
			? reminder.NextReminder
			: now;

	/// <summary>
	/// Single items and absolute reminders are simply set to the MaxValue marker. A relative
	/// reminder on a recurring item moves on to a later occurrence.
	/// </summary>
	private void DismissReminder(ScheduleReminder reminder, DateTime now)
	{
		if (Type != RecurringItemType.Recurring || reminder.ReminderAdvance.Ticks == -1)
		{
			reminder.NextReminder = DateTime.MaxValue.SpecifyUtc();
		}
		else
		{
			var remindedOccurrence =
				StartTimeZone.ConvertTimeToLocalTimeZone(reminder.NextRemindedOccurrence);
			// When the reminded occurrence has already started, the search starts at now minus the
			// occurrence length, so an occurrence still running can be found first. If that yields
			// the same occurrence, the search moves one tick past it.
			if (reminder.ReminderAdvance.Ticks >= 0 && remindedOccurrence < now)
			{
				// Example: a daily event at 10:00 lasting 1 hour, dismissed at 10:30. The search
				// starts at 09:30; if it returns today's 10:00 again, it restarts at 10:00 plus
				// one tick.
				AdvanceReminder(reminder, now - Recurrence.RecurrenceDuration);
				if (remindedOccurrence == StartTimeZone.ConvertTimeToLocalTimeZone(
					reminder.NextRemindedOccurrence))
				{
					AdvanceReminder(reminder, remindedOccurrence.AddTicks(1));
				}
			}
			else
			{
				AdvanceReminder(reminder, remindedOccurrence.AddTicks(1));
			}
		}
	}

	/// <summary>
	/// Recalculates one reminder from the given boundary. A MinValue occurrence in the result means
	/// none was found, and the previous occurrence is kept.
	/// </summary>
	private void AdvanceReminder(ScheduleReminder reminder, DateTime boundary)
	{
		var context = ScheduleReminderCalculator.CreateContext(this);
		var result = ScheduleReminderCalculator.Calculate(
			ref context,
			reminder.ReminderAdvance,
			boundary,
			ReminderBoundaryType.RecurringUpdate,
			ScheduleReminderCalculationOptions.RewindSnoozedOccurrence);
		reminder.NextReminder = result.NextReminder;
		if (result.Occurrence != DateTime.MinValue)
			reminder.NextRemindedOccurrence = result.Occurrence;
	}

	/// <summary>
	/// A virtual occurrence forwards to the series. Otherwise every reminder being acknowledged
	/// moves to now plus snoozeTime: at 10:00 with 5 minutes, all of them move to 10:05.
	/// </summary>
	public void SnoozeReminder(TimeSpan snoozeTime)
	{
		if (Type == RecurringItemType.Occurrence)
		{
			((ScheduleItem<TItem>?) parentItem)?.SnoozeReminder(snoozeTime);
		}
		else
		{
			BeginUpdate();
			var now = ReminderNow;
			var snoozedTime = now.DateTimeSafeAddTimeSpan(snoozeTime);
			foreach (var reminder in GetRemindersToAcknowledge(now))
				reminder.NextReminder = snoozedTime;
			UpdateNextReminderMirror();
			EndUpdate();
		}
	}

	/// <summary>
	/// Does not open an update itself; it is only called from DismissReminder and SnoozeReminder,
	/// between their BeginUpdate and EndUpdate.
	/// </summary>
	private void UpdateNextReminderMirror()
	{
		dataObject!.NextReminder = ScheduleReminders.GetNextReminder();
		UpdateField("nextReminder");
	}

	/// <summary>
	/// Snoozed means the stored time differs from the time the advance alone gives.
	/// </summary>
	public bool IsSnoozed()
	{
		if (ReminderAdvance.Ticks != -1 && NextReminder != DateTime.MaxValue)
			switch (Type)
			{
				// Example: with StartUtc 14:00 and an advance of 15 minutes, the expected time is
				// 13:45; a stored time of 13:50 counts as snoozed.
				case RecurringItemType.Single
					or RecurringItemType.Overridden:
					return NextReminder != StartUtc.DateTimeSafeSubtractTimeSpan(ReminderAdvance);
				// For a series, the stored time plus the advance, taken into the start zone, must
				// match the occurrence being reminded about.
				case RecurringItemType.Recurring:
					return StartTimeZone.ConvertTimeFromUtc(
							NextReminder.DateTimeSafeAddTimeSpan(ReminderAdvance)) !=
						Recurrence.NextRemindedOccurrence;
				// An occurrence is snoozed only when it is the one the parent reminds about and
				// the parent itself is snoozed.
				case RecurringItemType.Occurrence:
					return RecurrenceIdTimeZone.ConvertTimeToTimeZone(RecurrenceId, parentItem!.StartTimeZone) ==
							parentItem.Recurrence.NextRemindedOccurrence
						&& parentItem.IsSnoozed();
			}

		return false;
	}

	public void UpdateNextReminder(DateTime boundary, ReminderBoundaryType type)
	{
		UpdateNextReminder(boundary, type, true, true);
	}

	/// <summary>
	/// An override with an empty uid reports the parent's uid; ComponentSequence below falls back
	/// only for virtual occurrences.
	/// </summary>
	public string ComponentUid
	{
		get
		{
			if (parentItem != null && string.IsNullOrEmpty(dataObject?.ComponentUid))
				return parentItem.ComponentUid;

			return dataObject!.ComponentUid;
		}
	}

	public int ComponentSequence =>
		parentItem != null && dataObject == null
			? parentItem.ComponentSequence
			: dataObject!.ComponentSequence;

	public DateTime ComponentDtStamp
	{
		get
		{
			if (parentItem != null && dataObject?.ComponentDtStamp is null or { Ticks: 0 })
				return parentItem.ComponentDtStamp;

			return dataObject!.ComponentDtStamp;
		}
	}

	public DateTime LastModified
	{
		get
		{
			if (parentItem != null && dataObject?.LastModified is null or { Ticks: 0 })
				return parentItem.LastModified;

			return dataObject!.LastModified;
		}
	}

	public string? OnlineMeetingConfigurationUid
	{
		get
		{
			if (parentItem != null && dataObject?.OnlineMeetingConfigurationUid == null)
				return parentItem.OnlineMeetingConfigurationUid;

			return dataObject?.OnlineMeetingConfigurationUid;
		}
		set
		{
			BeginUpdate();
			dataObject!.OnlineMeetingConfigurationUid = value;
			UpdateField("onlineMeetingConfigurationUid");
			EndUpdate();
		}
	}

	public object? OnlineMeetingId
	{
		get
		{
			if (parentItem != null && dataObject?.OnlineMeetingId == null)
				return parentItem.OnlineMeetingId;

			return dataObject?.OnlineMeetingId;
		}
		set
		{
			BeginUpdate();
			dataObject!.OnlineMeetingId = value;
			UpdateField("onlineMeetingId");
			EndUpdate();
		}
	}

	/// <summary>
	/// Requires an absolute URI whose scheme is not the one excluded here; a relative or missing
	/// URI gives false.
	/// </summary>
	public bool IsOnlineMeeting => OnlineMeetingUri != null
		&& OnlineMeetingUri.IsAbsoluteUri
		&& OnlineMeetingUri.Scheme != "zaltavik";

	public Uri? OnlineMeetingUri
	{
		get
		{
			if (parentItem != null && dataObject?.OnlineMeetingUri == null)
				return parentItem.OnlineMeetingUri;

			return dataObject?.OnlineMeetingUri;
		}
		set
		{
			BeginUpdate();
			dataObject!.OnlineMeetingUri = value;
			// Keeps the IsOnlineMeeting flag in step with whether a URI is set. The Flags setter
			// runs a nested SetFlags update.
			if (value != null)
				Flags |= ScheduleObjectFlags.IsOnlineMeeting;
			else
				Flags &= ~ScheduleObjectFlags.IsOnlineMeeting;
			UpdateField("onlineMeetingUri");
			EndUpdate();
		}
	}

	public string? Comment
	{
		get
		{
			if (parentItem != null && dataObject?.Comment == null)
				return parentItem.Comment;

			return dataObject?.Comment;
		}
		set
		{
			if (Comment != value)
			{
				BeginUpdate();
				if (value != dataObject!.Comment)
				{
					// BeginUpdate has made sure a record exists. An override with no comment of
					// its own passes a new comment to the parent series instead of storing it
					// locally.
					if (parentItem != null && dataObject?.Comment == null)
						parentItem.Comment = value;
					else
					{
						dataObject.Comment = value;
						UpdateField("comment");
					}
				}

				EndUpdate();
			}
		}
	}

	public Calendar? OriginalCalendar
	{
		get
		{
			if (parentItem != null && dataObject == null)
				return parentItem.OriginalCalendar;

			return dataObject?.Calendar;
		}
	}

	public Calendar? Calendar => GetCalendar();

	/// <summary>
	/// Builds the iCalendar form of the item. Instance and Component scopes convert this item
	/// alone; Maximum and Graph also merge in the other stored items of a recurring series.
	/// </summary>
	public Calendar? GetCalendar(CalendarScope scope = CalendarScope.Component, ScheduleConvertOptions convertOptions = ScheduleConvertOptions.None)
	{
		Calendar? calendar = null;

		switch (scope)
		{
			case CalendarScope.Instance:
			case CalendarScope.Component:
				// The synchronizer attached to the collection, if it is a schedule synchronizer,
				// adds its own conversion options.
				var applicationSynchronizer = Items?.ItemSynchronizer as IScheduleItemSynchronizer;
				if (applicationSynchronizer != null)
					convertOptions |= applicationSynchronizer.GetScheduleConvertOptions();

				// A virtual occurrence has no stored calendar, so both the component and the
				// calendar are built from scratch.
				if (parentItem != null && dataObject == null)
				{
					ScheduleComponent? component = null;
					ScheduleConvert.UpdateComponentFromScheduleObject(ref component, ref calendar, this, convertOptions);
				}
				else
				{
					var createComponent = false;
					// The stored calendar is cloned, so the conversion below changes only the copy
					// and never the record.
					if (dataObject.Calendar == null)
						createComponent = true;
					else
						calendar = (Calendar) dataObject.Calendar!.Clone()!;

					var component = createComponent
						? null
						: calendar?.Components.Find<ScheduleComponent>();
					ScheduleConvert.UpdateComponentFromScheduleObject(ref component, ref calendar, this, convertOptions);
				}

				break;
			case CalendarScope.Maximum:
			case CalendarScope.Graph:
				// Calls the Component scope first and then, for a recurring master with a
				// non-blank uid, merges each other item that Find returns for that uid.
				calendar = GetCalendar();
				if (Type == RecurringItemType.Recurring
					&& Items is ScheduleItemCollection<TItem> items
					&& ComponentUid is { } componentUid
					&& !string.IsNullOrWhiteSpace(componentUid))
				{
					foreach (var occurrence in items.Find(componentUid))
					{
						if (!occurrence.Equals(this))
							ScheduleUtils.MergeCalendars(calendar!, occurrence.GetCalendar());
					}
				}

				break;
		}

		return calendar;
	}

	/// <summary>
	/// A saved recurring master first increments the sequence of every stored, non-deleted child,
	/// each in its own update, and then its own. For a virtual occurrence, BeginUpdate creates the
	/// record before the increment.
	/// </summary>
	public void UpdateSequence()
	{
		if (Type == RecurringItemType.Recurring && dataObject.Oid != 0)
		{
			using (var occurrences = Items?.GetEnumerator(
				BooleanQuery.MatchAll(new ParentQuery(dataObject.Oid),
					new NotDeletedQuery()), false))
			{
				while (occurrences != null && occurrences.MoveNext())
					occurrences.Current.UpdateSequence();
			}
		}

		BeginUpdate();
		dataObject.ComponentSequence++;
		UpdateField("componentSequence");
		EndUpdate();
	}

	/// <summary>
	/// Neither this method nor UpdateLastModified opens an update. Validate and Modify call them
	/// while an update is already open.
	/// </summary>
	public void UpdateDtStamp()
	{
		dataObject!.ComponentDtStamp = DateTime.UtcNow;
		UpdateField("componentDtStamp");
	}

	/// <summary>
	/// ToUniversalTime treats an Unspecified kind as local time.
	/// </summary>
	public void UpdateLastModified(DateTime lastModified)
	{
		dataObject!.LastModified = lastModified.ToUniversalTime();
		UpdateField("lastModified");
	}

	/// <summary>
	/// Applies an incoming component to this item. The sequence and stamp are taken from that
	/// component, and the stored calendar is replaced by a clone of the incoming one.
	/// </summary>
	public void UpdateObject(Calendar calendarObject, ScheduleComponent updatingComponent, Action? updateCallback = null, ScheduleConvertOptions options = ScheduleConvertOptions.None)
	{
		// Scheduling is suspended so that applying a received update does not queue outgoing iTIP
		// actions.
		SuspendScheduling();
		BeginUpdate();
		ScheduleConvert.UpdateScheduleObjectFromComponent(this, calendarObject, updatingComponent, options);
		dataObject!.ComponentSequence = (int) updatingComponent.Sequence;
		dataObject.ComponentDtStamp = ((DateTime) updatingComponent.Stamp).SpecifyUtc();

		// When an older component exists, the clone's vendor-prefixed properties are replaced by
		// copies of the old ones, so the stored values win over the incoming ones.
		var clonedCalendar = ScheduleConvert.CreateScheduleObjectCalendar(calendarObject, updatingComponent, true);
		if (dataObject.Calendar != null)
		{
			var existingComponent = dataObject.Calendar.Components.Find<ScheduleComponent>();
			if (existingComponent != null)
			{
				var newComponent = clonedCalendar.Components.Find<ScheduleComponent>()!;

				// Preserve Google-specific properties from the existing item
				// (e.g. X-GOOGLE-CONFERENCE, X-GOOGLE-ENTRYPOINT-PASSCODE)
				newComponent.Properties.RemoveAll(prop
					=> prop.Name.StartsWith("X-GOOGLE", StringComparison.InvariantCultureIgnoreCase));
				newComponent.Properties.AddRange(existingComponent.Properties.Where(prop
					=> prop.Name.StartsWith("X-GOOGLE", StringComparison.InvariantCultureIgnoreCase))
					.Select(p => p.Clone()));
			}
		}

		dataObject.Calendar = clonedCalendar;

		UpdateField("componentSequence", "componentDtStamp");
		// The callback runs inside the same update, so its changes are reported in the same Modify
		// pass.
		updateCallback?.Invoke();
		EndUpdate();
		ResumeScheduling();
	}

	/// <summary>
	/// A virtual occurrence, or an override without its own start, starts at its recurrence id.
	/// </summary>
	public DateTime Start
	{
		get
		{
			if (parentItem != null && dataObject?.Start is null or { Ticks: 0 })
				return recurrenceId;

			return dataObject!.Start;
		}
		set
		{
			// A master's start comes from the rule through recurrence_BoundariesChanged, so
			// setting it directly throws.
			if (Type == RecurringItemType.Recurring)
				throw new InvalidOperationException(Resources.Storage.Application.Schedule.CannotSetStartOfARecurring);

			if (Start != value)
			{
				// Start is wall time in StartTimeZone, and StartUtc and StartLocal are derived
				// from it. For 09:00 in a UTC+2 zone, StartUtc is 07:00, and StartLocal is 07:00
				// converted to the machine's zone.
				var start = value.SpecifyUnspecified();
				var startUtc = start.ConvertTimeToUtc(StartTimeZone);
				BeginUpdate();
				dataObject!.Start = start;
				dataObject.StartUtc = startUtc;
				dataObject.StartLocal = StartTimeZone.ConvertTimeToLocalTimeZone(dataObject.Start);
				UpdateField("start", "startUtc");
				EndUpdate();
			}
		}
	}

	public DateTime StartUtc
	{
		get
		{
			if (parentItem != null && dataObject?.StartUtc is null or { Ticks: 0 })
				return recurrenceIdUtc;

			return dataObject!.StartUtc;
		}
		set
		{
			if (Type == RecurringItemType.Recurring)
				throw new InvalidOperationException(Resources.Storage.Application.Schedule.CannotSetStartOfARecurring);

			if (StartUtc != value)
			{
				var startUtc = value.SpecifyUtc();
				BeginUpdate();
				dataObject!.StartUtc = startUtc;
				dataObject.Start =
					StartTimeZone.ConvertTimeFromUtc(startUtc).SpecifyUnspecified();
				dataObject.StartLocal = StartTimeZone.ConvertTimeToLocalTimeZone(dataObject.Start);
				UpdateField("startUtc", "start");
				EndUpdate();
			}
		}
	}

	/// <summary>
	/// The local value is converted into the start zone and goes through the Start setter, with its
	/// checks and its update.
	/// </summary>
	public DateTime StartLocal
	{
		get
		{
			if (parentItem != null && dataObject?.StartLocal is null or { Ticks: 0 })
				return recurrenceIdLocal;

			return dataObject!.StartLocal;
		}
		set
		{
			var startLocal = value.SpecifyLocal();
			Start = TimeZoneInfo.Local.ConvertTimeToTimeZone(startLocal, StartTimeZone)
				.SpecifyUnspecified();
		}
	}

	/// <summary>
	/// Keeps the wall time and moves the instant: 09:00 moved from UTC+2 to UTC+0 changes StartUtc
	/// from 07:00 to 09:00.
	/// </summary>
	public TimeZoneInfo StartTimeZone
	{
		get
		{
			if (parentItem != null && dataObject?.StartTimeZone == null)
				return RecurrenceIdTimeZone;

			return dataObject!.StartTimeZone;
		}
		set
		{
			if (!StartTimeZone.Equals(value))
			{
				var startUtc = Start.ConvertTimeToUtc(value);
				BeginUpdate();
				dataObject!.StartTimeZone = value;
				dataObject.StartUtc = startUtc;
				// StartTimeZone here already returns the new zone, because the record was updated
				// on the line above.
				dataObject.StartLocal = StartTimeZone.ConvertTimeToLocalTimeZone(Start);
				UpdateField("startTzId", "startUtc");
				EndUpdate();
			}
		}
	}

	/// <summary>
	/// A virtual occurrence, or an override without its own end, ends at its recurrence id plus the
	/// series duration.
	/// </summary>
	public DateTime End
	{
		get
		{
			if (parentItem != null && dataObject?.End is null or { Ticks: 0 })
				return RecurrenceId + parentItem.dataObject.Recurrence.RecurrenceDuration;

			return dataObject!.End;
		}
		set
		{
			// Blocks items whose rule has a real frequency; items with a NoRecurrence rule or no
			// rule may set End.
			if (recurrence != null && recurrence.Frequency != RecurrenceFrequency.NoRecurrence)
				throw new InvalidOperationException(Resources.Storage.Application.Schedule.CannotSetEndOfARecurring);

			if (End != value)
			{
				var end = value.SpecifyUnspecified();
				var endUtc = end.ConvertTimeToUtc(EndTimeZone);
				BeginUpdate();
				dataObject!.End = end;
				dataObject.EndUtc = endUtc;
				dataObject.EndLocal = EndTimeZone.ConvertTimeToLocalTimeZone(dataObject.End);
				UpdateField("end", "endUtc");
				EndUpdate();
			}
		}
	}

	public DateTime EndUtc
	{
		get
		{
			if (parentItem != null && dataObject?.EndUtc is null or { Ticks: 0 })
			{
				// A task occurrence in a series with zero duration has no end, so MinValue is
				// returned.
				if (this is Storage.Application.Task.TaskItem && parentItem.Recurrence.RecurrenceDuration.Ticks == 0)
					return DateTime.MinValue;

				return RecurrenceIdUtc + parentItem.dataObject.Recurrence.RecurrenceDuration;
			}

			return dataObject!.EndUtc;
		}
		set
		{
			if (recurrence != null && recurrence.Frequency != RecurrenceFrequency.NoRecurrence)
				throw new InvalidOperationException(Resources.Storage.Application.Schedule.CannotSetEndOfARecurring);

			if (EndUtc != value)
			{
				var endUtc = value.SpecifyUtc();
				BeginUpdate();
				dataObject!.EndUtc = endUtc;
				dataObject.End = EndTimeZone.ConvertTimeFromUtc(endUtc).SpecifyUnspecified();
				dataObject.EndLocal = EndTimeZone.ConvertTimeToLocalTimeZone(dataObject.End);
				UpdateField("endUtc", "end");
				EndUpdate();
			}
		}
	}

	public DateTime EndLocal
	{
		get
		{
			if (parentItem != null && dataObject?.EndLocal is null or { Ticks: 0 })
			{
				if (this is Storage.Application.Task.TaskItem && parentItem.Recurrence.RecurrenceDuration.Ticks == 0)
					return DateTime.MinValue;

				if (this is Storage.Application.Task.TaskItem && dataObject != null
					&& dataObject.EndLocal == default(DateTime))
				{
					return DateTime.MinValue;
				}

				return recurrenceIdLocal + parentItem.dataObject.Recurrence.RecurrenceDuration;
			}

			return dataObject!.EndLocal;
		}
		set
		{
			// The value is converted from local time into the end zone and goes through the End
			// setter.
			var endLocal = value.SpecifyUnspecified();
			End = TimeZoneInfo.Local.ConvertTimeToTimeZone(endLocal, EndTimeZone)
				.SpecifyUnspecified();
		}
	}

	public TimeZoneInfo EndTimeZone
	{
		get
		{
			if (parentItem != null && dataObject?.StartTimeZone == null)
				return RecurrenceIdTimeZone;

			return dataObject!.EndTimeZone;
		}
		set
		{
			if (!EndTimeZone.Equals(value))
			{
				var endUtc = End.ConvertTimeToUtc(value);
				BeginUpdate();
				dataObject!.EndTimeZone = value;
				dataObject.EndUtc = endUtc;
				dataObject.EndLocal = EndTimeZone.ConvertTimeToLocalTimeZone(End);
				UpdateField("endTzId", "endUtc");
				EndUpdate();
			}
		}
	}

	/// <summary>
	/// Only an unsaved item (Oid 0) can be attached, and only to a saved parent of the same item
	/// type; anything else throws InvalidOperationException.
	/// </summary>
	public IRecurringItem? ParentItem
	{
		get => parentItem;
		set
		{
			if (value is not TItem item || dataObject.Oid != 0 || item.DataObject.Oid == 0)
				throw new InvalidOperationException();

			parentItem = item;
			dataObject.ParentItem = item.DataObject.Oid;
		}
	}

	/// <summary>
	/// No record means a virtual occurrence, and a parent means an override; only items without a
	/// parent report their stored type.
	/// </summary>
	public RecurringItemType Type
	{
		get
		{
			if (dataObject == null)
				return RecurringItemType.Occurrence;

			if (parentItem != null)
				return RecurringItemType.Overridden;

			return dataObject.Type;
		}
	}

	/// <summary>
	/// Occurrences and overrides have no rule of their own, so reading it throws; callers go
	/// through the parent.
	/// </summary>
	public ScheduleRecurrenceRule<TItem> Recurrence
	{
		get
		{
			if (parentItem != null)
				throw new InvalidOperationException(Resources.Storage.Application.Schedule.CannotAccessRecurrence);

			return recurrence!;
		}
	}

	IRecurrenceRule IRecurringItem.Recurrence
	{
		get
		{
			if (parentItem != null)
				throw new InvalidOperationException(Resources.Storage.Application.Schedule.CannotAccessRecurrence);

			return recurrence!;
		}
	}

	/// <summary>
	/// Recurrence ids are fixed when the item is created, so every setter here throws.
	/// </summary>
	public DateTime RecurrenceId
	{
		get
		{
			if (dataObject == null)
				return recurrenceId;

			return dataObject.RecurrenceId;
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	public DateTime RecurrenceIdUtc
	{
		get
		{
			if (dataObject == null)
				return recurrenceIdUtc;

			return dataObject.RecurrenceIdUtc;
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	public TimeZoneInfo RecurrenceIdTimeZone
	{
		get
		{
			if (dataObject == null)
				return recurrenceIdTimeZone;

			return dataObject.RecurrenceIdTimeZone;
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	public ICollection<IAttachment> Attachments
	{
		get
		{
			attachments ??= new(thisItem);
			return attachments;
		}
	}

	/// <summary>
	/// Orders siblings by recurrence id and puts children before masters. A null argument gives -1,
	/// so this item comes first.
	/// </summary>
	public override int CompareTo(TItem? other)
	{
		if (other == null)
			return -1;

		int compare;

		// Two wrappers over the same record instance with the same parent compare equal.
		if (dataObject != null && other.dataObject != null
			&& ReferenceEquals(dataObject, other.dataObject)
			&& Equals(parentItem?.dataObject.Oid, other.parentItem?.dataObject.Oid))
		{
			return 0;
		}

		// When exactly one side has a parent, that side sorts first; when neither has one, the
		// comparison falls through to base and then uid.
		if (parentItem == null || other.parentItem == null)
		{
			if (parentItem != null)
				return -1;

			if (other.parentItem != null)
				return 1;
		}
		else
		{
			// Occurrences of the same parent object are ordered by their UTC recurrence id.
			if (ReferenceEquals(parentItem, other.parentItem))
				return RecurrenceIdUtc.CompareTo(other.RecurrenceIdUtc);

			if ((compare = parentItem.CompareTo(other.parentItem)) != 0)
				return compare;

			if ((compare = RecurrenceIdUtc.CompareTo(other.RecurrenceIdUtc)) != 0)
				return compare;

			if (dataObject != null && other.dataObject != null
				&& (compare = dataObject.Oid.CompareTo(other.dataObject.Oid)) != 0)
			{
				return compare;
			}

			// false sorts before true, so a non-floating recurrence id sorts before a floating one
			// at the same instant.
			if ((compare = Equals(RecurrenceIdTimeZone, TimeZoneConvert.Floating)
				.CompareTo(Equals(other.RecurrenceIdTimeZone, TimeZoneConvert.Floating))) != 0)
			{
				return compare;
			}

			return 0;
		}

		if ((compare = base.CompareTo(other)) != 0)
			return compare;

		return ComponentUid.CompareTo(other.ComponentUid);
	}

	/// <summary>
	/// Two TItem objects are equal exactly when CompareTo returns 0; other objects use the base
	/// equality.
	/// </summary>
	public override bool Equals(object? obj)
		=> obj is TItem ? CompareTo(obj) == 0 : base.Equals(obj);

	public override int GetHashCode()
	{
		var hash = parentItem != null
			? parentItem.dataObject.Oid ^ (ulong) RecurrenceIdUtc.Ticks
			: dataObject!.Oid;
		// Folds the 64-bit value into 32 bits by XOR-ing its two halves: 0x0000_0001_0000_0002
		// becomes 1 ^ 2 = 3.
		return (int) (hash >> 32) ^ (int) hash;
	}

	/// <summary>
	/// Gives children a text key of "parentOid-ticks" for their UTC recurrence id, written with the
	/// invariant culture.
	/// </summary>
	public override string ToString()
	{
		return parentItem != null
			? parentItem.dataObject.Oid + "-" + RecurrenceIdUtc.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture)
			: base.ToString();
	}

	/// <summary>
	/// Captures whether scheduling is suspended when the action is created, so a later
	/// ResumeScheduling does not change how SchedulingUpdateOnModify treats it.
	/// </summary>
	protected override ItemUpdateAction CreateItemUpdateAction(IEnumerable<string> fields) =>
		new ScheduleItemUpdateAction(fields, SchedulingSuspended);

	/// <summary>
	/// Opens the parent's update first; EndUpdate closes it in its finally block, so the parent is
	/// always balanced.
	/// </summary>
	public override void BeginUpdate()
	{
		if (parentItem != null)
			parentItem.BeginUpdate();

		// A virtual occurrence gets its record here, under the parent record's lock. The check is
		// repeated inside the lock so that concurrent callers create only one record.
		if (parentItem != null && dataObject == null)
		{
			lock (parentItem.dataObject.InstanceLock)
			{
				if (dataObject == null)
				{
					CreateOccurrenceDataObject();
					UpdateNextReminder(DateTime.Now, ReminderBoundaryType.Any, invokeUpdate: false,
						invokeUpdateField: false);
				}
			}
		}

		// InUpdate is false only for the outermost call, so nested updates keep the first attendee
		// snapshot.
		if (!InUpdate)
		{
			copiedAttendees = new(Attendees);
			checkForChangedAttendees = false;
		}

		base.BeginUpdate();
	}

	/// <summary>
	/// Fills the new record so that the getters above still fall back to the parent: text fields
	/// are null, the class is null, transparency is None, status is NoStatus and the stamps are
	/// MinValue. Only the times, attendees, categories, uid, sequence, method and reminders are
	/// copied.
	/// </summary>
	private void CreateOccurrenceDataObject()
	{
		dataObject = new ScheduleRepositoryItem(
			parentItem!.dataObject.Oid, // ParentItem
			ScheduleObjectFlags.None, // Flags
			RecurringItemType.Occurrence, // Type
			null, // Recurrence
			DateTime.UtcNow, // Created
			recurrenceId, // Start
			recurrenceIdUtc, // StartUtc
			recurrenceIdLocal, // StartLocal
			recurrenceIdTimeZone, // StartTZId
			recurrenceId + parentItem.dataObject.Recurrence.RecurrenceDuration, // End
			recurrenceIdUtc + parentItem.dataObject.Recurrence.RecurrenceDuration, // EndUtc
			recurrenceIdLocal + parentItem.dataObject.Recurrence.RecurrenceDuration, // EndLocal
			recurrenceIdTimeZone, // EndTZId
			DateTime.MinValue, // Completed
			null, // Summary
			null, // Description
			null, // Location
			new List<RenriVel.Schedule.Attendee.Attendee>(parentItem.Attendees), // Attendees
			null!, // OrganizerDisplayName
			null, // OrganizerAddress
			null, // OrganizerSentBy
			null!, // Class
			parentItem.CategoryNames.ToHashSet(StringComparer.OrdinalIgnoreCase), // CategoryNames
			ScheduleTransparency.None, // Transparency
			DateTime.MinValue, // NextReminder
			0, // ReminderSnoozeCount
			ScheduleStatus.NoStatus, // Status
			parentItem.ComponentUid, // ComponentUid
			parentItem.ComponentSequence, // ComponentSequence
			DateTime.MinValue, // ComponentDtStamp
			DateTime.MinValue, // LastModified
			null!, // OnlineMeetingConfigsUid
			null!, // OnlineMeetingId
			null, // OnlineMeetingUri
			null, // Comment
			null, // Calendar
			parentItem.Method!, // Method
			recurrenceId, // RecurrenceId
			recurrenceIdUtc, // RecurrenceIdUtc
			recurrenceIdTimeZone, // RecurrenceIdTimeZone
			Folder.Oid, // FolderOid
			null, // LastSynchronizedUniqueId
			null, // LastSynchronizedVersionId
			0, // LastSynchronizedFlags
			0); // LastSynchronizedSize

		// The record gets its own copies of the parent's reminders, so later reminder changes on
		// the override leave the series alone.
		dataObject.ScheduleReminders.Clear();
		foreach (var reminder in parentItem.ScheduleReminders)
			dataObject.ScheduleReminders.Add(reminder.Copy());
	}

	/// <summary>
	/// Only items that have a record run scheduling.
	/// </summary>
	protected override void EndUpdateInternal()
	{
		if (DataObject != null)
			PerformScheduling();
	}

	public override bool EndUpdate(bool fromSynchronizer, bool callSynchronizer)
	{
		// Read before base.EndUpdate runs, because it decides what happens to a newly created
		// occurrence record below.
		bool hasPendingAction = pendingOperations != null && pendingOperations.Any();
		bool success = false;

		try
		{
			success = base.EndUpdate(fromSynchronizer, callSynchronizer);
			if (success)
			{
				// A new, unsaved occurrence record is kept only if the update produced changes: it
				// becomes Overridden and is added to the collection. Otherwise it is dropped, and
				// the item goes back to being virtual.
				if (parentItem != null && !parentItem.IsGhost && dataObject.Oid == 0
					&& dataObject.Type == RecurringItemType.Occurrence)
				{
					if (hasPendingAction)
					{
						dataObject.Type = RecurringItemType.Overridden;
						Items?.Add(thisItem);
					}
					else
						dataObject = null;
				}
			}
		}
		catch
		{
			// On failure, an unsaved occurrence record is dropped before the exception is
			// rethrown, so the item stays virtual.
			if (!success && parentItem != null && !parentItem.IsGhost
				&& dataObject != null && dataObject.Oid == 0
				&& dataObject.Type == RecurringItemType.Occurrence)
			{
				dataObject = null;
			}

			throw;
		}
		finally
		{
			parentItem?.EndUpdate();
		}

		// The snapshot is kept after a failure, so a retry still compares against the attendees
		// from before the change.
		if (success)
			copiedAttendees = null;

		return success;
	}

	public override void Validate()
	{
		if (Type != RecurringItemType.Recurring)
		{
			// A start after the end is repaired to one day and DefaultStartEndSpan past the start:
			// with StartUtc 10:00, EndUtc becomes 10:30 on the next day. Scheduling is suspended
			// around the repair.
			if (StartUtc != DateTime.MinValue && EndUtc != DateTime.MinValue
			                                  && StartUtc > EndUtc)
			{
				SuspendScheduling();
				EndUtc = dataObject!.StartUtc.AddDays(1) + DefaultStartEndSpan;
				ResumeScheduling();
			}
		}
		else if (Recurrence.RecurrenceDuration.Ticks < 0)
		{
			// A negative series duration is flipped: a 10:00 start with -1 hour becomes a 09:00
			// start with +1 hour.
			Recurrence.RecurrenceStart = (Recurrence.RecurrenceStart +
			                              Recurrence.RecurrenceDuration);
			Recurrence.RecurrenceDuration = Recurrence.RecurrenceDuration.Negate();
		}

		// Saved items with pending changes get a fresh DTSTAMP.
		if (pendingOperations?.Count > 0 && dataObject!.Oid != 0)
		{
			UpdateDtStamp();
		}

		base.Validate();
	}

	/// <summary>
	/// Runs with the list of changed field names and adds the side effects before base.Modify sees
	/// that list.
	/// </summary>
	protected override void Modify(ItemUpdateAction action)
	{
		// lastModified is stamped with the current UTC time unless the action already carries that
		// field.
		if (!action.Fields.Contains("lastModified"))
		{
			dataObject!.LastModified = DateTime.UtcNow;
			UpdateField("lastModified");
		}

		// The HasAttachments bit is set through SetFlags, because the Flags setter refuses to
		// change it.
		if (action.Fields.Contains("attachments"))
		{
			if (attachments != null && attachments.CountWithoutParent > 0)
				SetFlags(Flags | ScheduleObjectFlags.HasAttachments);
			else
				SetFlags(Flags & ~ScheduleObjectFlags.HasAttachments);
		}

		// When nextReminder was itself changed, no recalculation below may overwrite it.
		bool suppressLegacySync = action.Fields.Contains("nextReminder");

		// A change to the rule's shape, bounds or zones on anything but an override recalculates
		// the boundaries and invalidates stored overrides and exceptions.
		if (IsRecurrenceInvalidatingChange(action.Fields) && Type != RecurringItemType.Overridden)
		{
			if (Type == RecurringItemType.Recurring)
				Recurrence.CalculateRuleBoundaries();
			// True when only until or count changed; exceptions outside the item's Start and End
			// are then dropped and the rest kept. Any other shape change clears them all.
			bool isRangeChange = IsRecurrenceRangeChange(action.Fields);
			// Stored overrides are reset through the collection, only for a saved item that has
			// any.
			if (Recurrence.OverriddenRecurrenceIds.Length != 0 && dataObject.Oid != 0)
				(Items as RenriVel.Storage.Application.Schedule.ScheduleItemCollection<TItem>)?.ResetOverridden(thisItem, !isRangeChange);

			if (!isRangeChange)
				Recurrence.ExceptionRecurrenceIds = Array.Empty<DateTime>();
			else
				Recurrence.ExceptionRecurrenceIds = Recurrence.ExceptionRecurrenceIds
					.Where(r => r >= Start && r < End).ToArray();

			if (!suppressLegacySync)
				UpdateNextReminder(DateTime.Now, ReminderBoundaryType.Any, invokeUpdate: false);
		}
		else if (Type == RecurringItemType.Recurring)
		{
			bool updateOccurrences = false;
			// A reminder change on a saved master recalculates each stored, non-deleted override
			// from the series boundary.
			if (action.Fields.Contains("scheduleReminders"))
			{
				if (dataObject!.Oid != 0)
				{
					using (var occurrences = Items?.GetEnumerator(
						BooleanQuery.MatchAll(new ParentQuery(dataObject.Oid), new NotDeletedQuery())))
					{
						if (occurrences != null)
						{
							var boundary = GetRecurringReminderBoundary();
							while (occurrences.MoveNext())
							{
								var occurrence = (ScheduleItem<TItem>?) occurrences.Current;
								if (occurrence == null)
									continue;
								occurrence.UpdateNextReminder(boundary, ReminderBoundaryType.RecurringUpdate, invokeUpdate: true);
							}
						}
					}
				}
				updateOccurrences = true;
			}

			// Changed override or exception lists change which occurrences exist, so the
			// boundaries are recalculated.
			if (action.Fields.Contains("overriddenRecurrenceIds") || action.Fields.Contains("exceptionRecurrenceIds"))
			{
				Recurrence.CalculateRuleBoundaries();
				updateOccurrences = true;
			}

			if (!suppressLegacySync && (updateOccurrences || action.Fields.Contains("status")))
				UpdateNextReminder(GetRecurringReminderBoundary(), ReminderBoundaryType.RecurringUpdate);
		}
		else if (!suppressLegacySync)
		{
			// Single items and overrides recalculate their reminder when the start, the reminders
			// or the status changed.
			if (action.Fields.Contains("start") || action.Fields.Contains("scheduleReminders") || action.Fields.Contains("status"))
				UpdateNextReminder(DateTime.Now, ReminderBoundaryType.Any, invokeUpdate: false);
		}

		// Scheduling flags and iTIP actions are updated for every Modify, including the skipped
		// cases above.
		SchedulingUpdateOnModify(action);

		// "attachments" is not passed on to the base. If it was the only field, base.Modify is
		// skipped completely.
		if (action.Fields.Contains("attachments"))
		{
			var fields = action.Fields.Except(new[] { "attachments" }).ToList();
			if (fields.Count == 0)
				return;
			
			action = new ItemUpdateAction(fields);
		}

		base.Modify(action);
	}

	/// <summary>
	/// Relative reminders are recalculated. Otherwise the legacy time is copied from the reminders
	/// list, and only when it differs. invokeUpdate is false when the caller already holds an
	/// update.
	/// </summary>
	internal void UpdateNextReminder(DateTime boundary, ReminderBoundaryType type,
		bool invokeUpdate, bool invokeUpdateField = true)
	{
		if (ReminderAdvance.Ticks != -1 || HasRelativeDisplayReminder())
		{
			if (invokeUpdate)
				BeginUpdate();
			dataObject!.NextReminder = RecalculateReminders(boundary, type);
			if (invokeUpdateField)
				UpdateField("nextReminder");
			if (invokeUpdate)
				EndUpdate();
		}
		else
		{
			var nextReminder = ScheduleReminders.GetNextReminder();
			if (NextReminder != nextReminder)
			{
				if (invokeUpdate)
					BeginUpdate();
				dataObject!.NextReminder = nextReminder;
				if (invokeUpdateField)
					UpdateField("nextReminder");
				if (invokeUpdate)
					EndUpdate();
			}
		}
	}

	private bool HasRelativeDisplayReminder()
		=> ScheduleReminders.ActiveDisplayReminders()
			.Any(reminder => reminder.ReminderAdvance.Ticks != -1);

	/// <summary>
	/// The earliest occurrence that any active relative reminder points to; with none, the rule's
	/// reminded occurrence.
	/// </summary>
	internal DateTime GetEarliestRemindedOccurrence()
	{
		var earliest = DateTime.MaxValue;
		foreach (var reminder in ScheduleReminders.ActiveDisplayReminders())
		{
			if (reminder.ReminderAdvance.Ticks == -1 || reminder.NextRemindedOccurrence == DateTime.MinValue)
				continue;

			if (reminder.NextRemindedOccurrence < earliest)
				earliest = reminder.NextRemindedOccurrence;
		}

		if (earliest != DateTime.MaxValue)
			return earliest;

		return Recurrence.NextRemindedOccurrence;
	}

	/// <summary>
	/// Example: if the earliest reminded occurrence was at 09:00, it is now 10:00 and a relative
	/// reminder exists, the boundary is 10:00. If that occurrence is still ahead, the boundary is
	/// one tick after it.
	/// </summary>
	internal DateTime GetRecurringReminderBoundary()
	{
		var now = DateTime.Now;
		var nextReminder = StartTimeZone.ConvertTimeToLocalTimeZone(
			GetEarliestRemindedOccurrence());
		if (nextReminder < now
			&& (ReminderAdvance.Ticks >= 0
				|| ScheduleReminders.ActiveDisplayReminders()
					.Any(reminder => reminder.ReminderAdvance.Ticks >= 0)))
			return now;

		return nextReminder.AddTicks(1);
	}

	/// <summary>
	/// The per-reminder version: it uses the reminder's own occurrence, or the earliest one when it
	/// has none. Unlike the shared version, it returns the occurrence itself when that is still
	/// ahead.
	/// </summary>
	private DateTime GetRecurringReminderBoundary(ScheduleReminder reminder)
	{
		var now = DateTime.Now;
		var occurrenceBase = reminder.NextRemindedOccurrence == DateTime.MinValue
			? GetEarliestRemindedOccurrence()
			: reminder.NextRemindedOccurrence;
		var remindedOccurrence = StartTimeZone.ConvertTimeToLocalTimeZone(occurrenceBase);
		if (remindedOccurrence < now)
		{
			if (reminder.ReminderAdvance.Ticks >= 0)
				return now;

			return remindedOccurrence.AddTicks(1);
		}

		return remindedOccurrence;
	}

	/// <summary>
	/// Gives every active relative display reminder a new time and occurrence, then returns the
	/// earliest time across the list.
	/// </summary>
	private DateTime RecalculateReminders(DateTime boundary, ReminderBoundaryType type)
	{
		var context = ScheduleReminderCalculator.CreateContext(this);
		// A list without a primary display reminder first gets one built from the legacy advance
		// and time.
		if (ScheduleReminders.GetPrimaryDisplayReminder() == null)
			ScheduleReminders.SyncPrimaryDisplayReminderFromLegacy(ReminderAdvance, dataObject.NextReminder);

		// The list is copied with ToList first, so that the calculator can change reminders while
		// they are being processed.
		foreach (var reminder in ScheduleReminders.ActiveDisplayReminders().ToList())
		{
			if (reminder.ReminderAdvance.Ticks == -1)
				continue;

			// Each reminder of a series in a RecurringUpdate gets its own boundary; all other
			// cases share the caller's boundary.
			var reminderBoundary = Type == RecurringItemType.Recurring
				&& type == ReminderBoundaryType.RecurringUpdate
					? GetRecurringReminderBoundary(reminder)
					: boundary;
			var result = ScheduleReminderCalculator.Calculate(
				ref context,
				reminder.ReminderAdvance,
				reminderBoundary,
				type,
				ScheduleReminderCalculationOptions.RewindSnoozedOccurrence);
			reminder.NextReminder = result.NextReminder;
			if (result.Occurrence != DateTime.MinValue)
				reminder.NextRemindedOccurrence = result.Occurrence;
		}

		return ScheduleReminders.GetNextReminder();
	}

	/// <summary>
	/// A virtual occurrence reports its parent's account, or an empty string.
	/// </summary>
	public override string AccountId
	{
		get
		{
			if (dataObject != null)
				return base.AccountId;

			return parentItem?.AccountId ?? string.Empty;
		}
	}

	public override Folder Folder
	{
		get
		{
			if (dataObject != null)
				return base.Folder;

			// A virtual occurrence uses its parent's folder; without a parent it gets the shared
			// placeholder folder.
			return parentItem?.Folder ?? dummyFolder;
		}
		[param: System.Diagnostics.CodeAnalysis.AllowNull]
		internal set => base.Folder = value;
	}

	public RenriVel.Accounts.IAccountWithFolder? Account => Folder.Account;

	public ScheduleObjectFlags Flags
	{
		get
		{
			if (dataObject != null)
				return dataObject.Flags;

			return parentItem?.dataObject.Flags ?? ScheduleObjectFlags.None;
		}
		set
		{
			if (Flags != value)
			{
				// The HasAttachments bit is owned by Modify, so a value that changes it throws
				// OperationException; SetFlags skips this check.
				if ((Flags & ScheduleObjectFlags.HasAttachments) != (value & ScheduleObjectFlags.HasAttachments))
					throw new OperationException(Resources.Storage.Application.Schedule.InvalidOperation);

				SetFlags(value);
			}
		}
	}

	/// <summary>True when the item spans whole days.</summary>
	public bool IsAllDay() => ScheduleUtils.IsAllDay(this);

	/// <summary>The synchronizer's own bits kept with the stored item.</summary>
	public ulong SynchronizationFlags
	{
		// A virtual occurrence reads the parent's bits; writing them first creates its own record
		// through BeginUpdate.
		get => (dataObject ?? parentItem?.dataObject)?.SynchronizationFlags ?? 0;
		set
		{
			BeginUpdate();
			dataObject!.SynchronizationFlags = value;
			UpdateField("synchronizationFlags");
			EndUpdate();
		}
	}

	public bool IsInvitation
	{
		get => (Flags & ScheduleObjectFlags.Invitation) != 0;
	}

	/// <summary>
	/// An override also counts the parent's attachments.
	/// </summary>
	public bool HasAttachments
	{
		get
		{
			var hasAttachments = (Flags & ScheduleObjectFlags.HasAttachments) != 0;
			if (parentItem != null)
				hasAttachments |= parentItem.HasAttachments;

			return hasAttachments;
		}
	}

	public bool PreviouslyScheduled
	{
		get
		{
			var value = (Flags & ScheduleObjectFlags.PreviouslyScheduled) != 0;
			if (parentItem != null)
				value |= parentItem.PreviouslyScheduled;

			return value;
		}
		set
		{
			if (value)
				Flags |= ScheduleObjectFlags.PreviouslyScheduled;
			else
				Flags &= ~ScheduleObjectFlags.PreviouslyScheduled;
		}
	}

	public bool HasCategory => CategoryNames.Count > 0;

	/// <summary>
	/// Returns a new wrapper bound to this item on each call.
	/// </summary>
	public override ISynchronizedSet<string> CategoryNames => new ScheduleCategoryNameSet<TItem>(thisItem);

	/// <summary>
	/// Sets the Invitation and Declined bits from the user's role; any role other than attendee
	/// clears both.
	/// </summary>
	internal void RefreshSchedulingFlags(ScheduleUserRole role, RenriVel.Schedule.Attendee.Attendee? attendee)
	{
		switch (role)
		{ 
			case ScheduleUserRole.Attendee:
				if (attendee != null)
				{
					// An invitation means the user's status is still NeedsAction and a reply was
					// requested.
					if (attendee.PartStatus.PartStatus is StandardAttendeePartStatus.NeedsAction
							&& attendee.Rsvp)	
					{
						Flags |= ScheduleObjectFlags.Invitation;
					}
					else
						Flags &= ~ScheduleObjectFlags.Invitation;

					if (attendee.PartStatus.PartStatus == StandardAttendeePartStatus.Declined)
					{
						Flags |= ScheduleObjectFlags.Declined;
					}
					else
						Flags &= ~ScheduleObjectFlags.Declined;
				}
			break;
			default:
				this.Flags = this.Flags &
					 ~(ScheduleObjectFlags.Invitation | ScheduleObjectFlags.Declined);
			break;
		}
	}
	
	public ScheduleUserRole GetScheduleUserRole()
	{
		return GetScheduleUserRole(out _, out _);
	}

	/// <summary>
	/// Walks from the folder's account through its binding accounts. The first scheduling account
	/// that gives a role other than Independent wins, and an account that disallows searching other
	/// accounts ends the walk.
	/// </summary>
	public ScheduleUserRole GetScheduleUserRole(out ISchedulingAccount? matchedAccount,
		out RenriVel.Schedule.Attendee.Attendee? matchedAttendee)
	{
		RenriVel.Accounts.IAccount? account = this.Folder.Account;
		while (account != null)
		{
			if (account is ISchedulingAccount schedulingAccount)
			{
				var role = AccountScheduleRole.GetRoleForAccount(this, schedulingAccount,
					out matchedAttendee);
				if (role != ScheduleUserRole.Independent)
				{
					matchedAccount = schedulingAccount;
					return role;
				}

				if (!schedulingAccount.SearchForAttendeeInOtherAccounts)
				{
					matchedAccount = null;
					matchedAttendee = null;
					return ScheduleUserRole.Independent;
				}
			}

			if (account is IBindableAccount bindableAccount)
				account = bindableAccount.BindingAccount;
			else
				account = null;
		}

		matchedAccount = null;
		matchedAttendee = null;
		return ScheduleUserRole.Independent;
	}

	/// <summary>
	/// Compares the attendees against the snapshot from the start of the update and queues the
	/// matching iTIP actions. Returns true when one was queued, which makes PerformScheduling
	/// increment the sequence.
	/// </summary>
	private bool CheckForChangedAttendees()
	{
		var changed = false;
		if (copiedAttendees != null)
		{
			var role = this.GetScheduleUserRole(out var _, out var attendee);
			var comparer = new AttendeeAddressComparer();
			// As an attendee, a missing snapshot entry or a changed own status queues a reply.
			// Tentative, Declined, Accepted, InProcess and Completed each map to their reply; an
			// unlisted status throws.
			if (role == ScheduleUserRole.Attendee && attendee != null)
			{
				var copiedAttendee = copiedAttendees
					.FirstOrDefault(ca => comparer.Equals(ca, attendee));
				if (copiedAttendee == null
					|| (copiedAttendee != null && !Equals(attendee.PartStatus, copiedAttendee.PartStatus)))
				{
					ItipActionType itipActionType;
					if (attendee.PartStatus.PartStatus is StandardAttendeePartStatus.Tentative)
						itipActionType = ItipActionType.ReplyTentative;
					else if (attendee.PartStatus.PartStatus is StandardAttendeePartStatus.Declined)
						itipActionType = ItipActionType.ReplyDecline;
					else if (attendee.PartStatus.PartStatus is StandardAttendeePartStatus.Accepted)
						itipActionType = ItipActionType.ReplyAccept;
					else if (attendee.PartStatus.PartStatus is StandardAttendeePartStatus.InProcess)
						itipActionType = ItipActionType.ReplyInProcess;
					else if (attendee.PartStatus.PartStatus is StandardAttendeePartStatus.Completed)
						itipActionType = ItipActionType.ReplyCompleted;
					else if (attendee.PartStatus.PartStatus is StandardAttendeePartStatus.NeedsAction)
						itipActionType = ItipActionType.ReplyAccept;
					else
						throw new NotImplementedException($"{nameof(attendee.PartStatus.PartStatus)}={attendee.PartStatus.PartStatus}");
					changed |= AddSchedulingAction(new ItipAction(itipActionType));
				}
			}
			else if (role == ScheduleUserRole.Organizer)
			{
				// As organizer, the lists are compared by address: new addresses queue Add, a
				// changed role or type queues Request, and addresses that are gone queue Remove.
				foreach (var added in dataObject!.Attendees.Except(copiedAttendees, comparer).ToList())
				{
					changed |= AddSchedulingAction(new ItipAction(ItipActionType.Add,
							added.DisplayName, added.AttendeeAddress));
				}

				foreach (var existingAttendee in dataObject.Attendees.Intersect(copiedAttendees, comparer).ToList())
				{
					var oldAttendee = copiedAttendees.Find(a => UriCompare.UriEquals(a.AttendeeAddress, existingAttendee.AttendeeAddress))!;
					
					if (!Equals(oldAttendee.Role, existingAttendee.Role) 
						|| !Equals(oldAttendee.Type, existingAttendee.Type))
					{
						changed |= AddSchedulingAction(new ItipAction(ItipActionType.Request));
					}
				}

				foreach (var removed in copiedAttendees.Except(dataObject.Attendees, comparer).ToList())
				{
					changed |= AddSchedulingAction(new ItipAction(ItipActionType.Remove,
							removed.DisplayName, removed.AttendeeAddress));
				}
			}
		}

		return changed;
	}

	/// <summary>
	/// Resets the sent-by address and sets it again for the user's role.
	/// </summary>
	private void UpdateSentBy(bool delete)
	{
		var schedulingAccount = Folder.Account as ISchedulingAccount;
		// When a cancel is queued and the account does not support delegation through sent-by, the
		// existing values are left as they are.
		if (delete && schedulingAccount is { SupportsDelegationViaSentBy: false })
			return;

		OrganizerSentBy = null;
		if (schedulingAccount?.SentByAddress != null)
		{
			var role = AccountScheduleRole.GetRoleForAccount(this, schedulingAccount, out var attendee);
			if (role == ScheduleUserRole.Organizer)
				OrganizerSentBy = schedulingAccount.SentByAddress;
			else if (role == ScheduleUserRole.Attendee && attendee != null
				&& attendee.SentBy != schedulingAccount.SentByAddress)
			{
				// Attendee entries are replaced by a copy carrying the new sent-by, using a remove
				// followed by an add.
				var newAttendee = attendee.WithSentBy(schedulingAccount.SentByAddress);
				Attendees.Remove(attendee);
				Attendees.Add(newAttendee);
			}
		}
	}

	/// <summary>
	/// Runs under the instance lock, and the guard stops nested calls.
	/// </summary>
	public void PerformScheduling()
	{
		lock (instanceLock)
		{
			if (performingScheduling)
				return;

			performingScheduling = true;

			UpdateSentBy(actions.Any(a => a.Type == ItipActionType.Cancel));

			bool updateSequence = false;
			if (checkForChangedAttendees)
				updateSequence |= CheckForChangedAttendees();

			var userRole = GetScheduleUserRole(out var schedulingAccount, out var attendee);
			// Request and Cancel need someone else to receive them: at least two attendees when
			// the user is one of them, otherwise at least one. Add and Remove aimed at the
			// organizer are dropped.
			actions = actions
				.Where(action => ((action.Type != ItipActionType.Request && action.Type != ItipActionType.Cancel)
						|| (attendee != null ? Attendees.Count >= 2 : Attendees.Count >= 1))
					&& ((action.Type != ItipActionType.Add && action.Type != ItipActionType.Remove)
						|| !UriCompare.UriEquals(action.CalendarUser, OrganizerAddress)))
				.ToList();
			// Any queued Request also increments the sequence before sending.
			updateSequence |= actions.Any(a => a.Type == ItipActionType.Request);

			if (updateSequence)
				UpdateSequence();

			if (actions.Count > 0)
			{
				if (userRole != ScheduleUserRole.Independent)
				{
					// The scheduling account is non-null here because a role other than
					// Independent is returned only together with a matched account.
					var primaryAddress = schedulingAccount!.GetPrimaryUserAddress(folder);
					var itipContext = ItipProcessor.CreateContext((ItipStore) Items!,
						schedulingAccount.UserDisplayName, primaryAddress, ItipContextFlags.None, null, false);
					bool performedScheduling = false;
					bool rescheduled = false;
					while (actions.Count > 0)
					{
						var action = actions[0];
						// Only the first Add is handled in each run, and later Adds are dropped.
						if (action.Type == ItipActionType.Add)
						{
							if (rescheduled)
							{
								actions.RemoveAt(0);
								continue;
							}

							rescheduled = true;
						}

						// Each action goes to the first account in the binding chain that accepts
						// it, and its returned text becomes the item's Comment. The call blocks
						// until the asynchronous work completes.
						IAccount? account = schedulingAccount;
						while (account != null)
						{
							if (account is ISchedulingAccount accountWithScheduling &&
								accountWithScheduling.CanSchedule(this, false, action))
							{
								string comment = accountWithScheduling.PerformScheduling(this, false, action, itipContext, new()
								{
									Options = ItipProcessingOptions.LocallyProcessedItip
								}).GetAwaiter().GetResult();
								Comment = comment;
								break;
							}

							if (account is IBindableAccount bindableAccount)
								account = bindableAccount.BindingAccount;
							else
								account = null;
						}

						// An action is removed even when no account accepted it, so it is not
						// retried.
						performedScheduling = true;
						actions.RemoveAt(0);
					}

					if (performedScheduling)
						PreviouslyScheduled = true;
				}
				else
					actions.Clear();
			}

			performingScheduling = false;
		}
	}

	/// <summary>
	/// Queues a full Request for a new item when the user is the organizer and scheduling is not
	/// suspended.
	/// </summary>
	public void PerformInitialScheduling()
	{
		var userRole = GetScheduleUserRole(out var schedulingAccount, out var attendee);
		if (userRole == ScheduleUserRole.Organizer && !SchedulingSuspended)
			AddSchedulingAction(new ItipAction(ItipActionType.Request));
	}

	/// <summary>
	/// Both values are set in one update, so Modify sees both fields together and scheduling runs
	/// once. A start at or after the end throws.
	/// </summary>
	public void SetStartAndEnd(DateTime start, DateTime end)
	{
		if (start >= end) throw new ArgumentOutOfRangeException();

		if (Type == RecurringItemType.Recurring)
			throw new InvalidOperationException(Resources.Storage.Application.Schedule.CannotSetStartAndEndOf);

		if (Start != start || End != end)
		{
			BeginUpdate();
			Start = start;
			End = end;
			EndUpdate();
		}
	}

	public void SetStartAndEndUtc(DateTime start, DateTime end)
	{
		if (start >= end) throw new ArgumentOutOfRangeException();

		if (Type == RecurringItemType.Recurring)
			throw new InvalidOperationException(Resources.Storage.Application.Schedule.CannotSetStartAndEndOf);

		if (StartUtc != start || EndUtc != end)
		{
			BeginUpdate();
			StartUtc = start;
			EndUtc = end;
			EndUpdate();
		}
	}

	public void SetStartAndEndLocal(DateTime start, DateTime end)
	{
		if (Type == RecurringItemType.Recurring)
			throw new InvalidOperationException(Resources.Storage.Application.Schedule.CannotSetStartAndEndOf);

		if (StartLocal != start || EndLocal != end)
		{
			BeginUpdate();
			StartLocal = start;
			EndLocal = end;
			EndUpdate();
		}
	}

	/// <summary>
	/// Assigns a new GUID string as the uid. No update is opened.
	/// </summary>
	public void ResetUid()
	{
		dataObject!.ComponentUid = Guid.NewGuid().ToString();
	}

	/// <summary>
	/// A null field sorts by the ToString key, and an unknown field throws NotImplementedException.
	/// </summary>
	public override IComparable? GetKeyFromObject(SortField? field)
	{
		if (field == null)
			return ToString();

		if (field.Expression.Equals(ScheduleSort.Start.Expression))
			return StartLocal;

		if (field.Expression.Equals(ScheduleSort.End.Expression))
			return EndLocal;

		if (field.Expression.Equals(ScheduleSort.Summary.Expression))
			return Summary;

		if (field.Expression.Equals(ScheduleSort.Created.Expression))
			return Created;

		if (field.Expression.Equals(ScheduleSort.Account.Expression))
			return !string.IsNullOrEmpty(AccountId) ? AccountId : string.Empty;

		if (field.Expression.Equals(ScheduleSort.Description.Expression))
			return Description;

		if (field.Expression.Equals(ScheduleSort.Location.Expression))
			return Location;
		
		if (field.Expression.Equals(ScheduleSort.Type.Expression))
			return (long) Type;

		if (field.Expression.Equals(ScheduleSort.Folder.Expression))
			return Folder.DisplayPath;

		if (field.Expression.Equals(ScheduleSort.Uid.Expression))
			return ComponentUid;

		if (field.Expression.Equals(ScheduleSort.RecurrenceId.Expression))
			return RecurrenceIdUtc;

		if (field.Expression.Equals(ScheduleSort.Updated.Expression))
			return LastModified.ToLocalTime();

		// Every item returns the same constant, so all of them fall into one to-do group.
		if (field.Expression.Equals(ScheduleSort.TodoGroup.Expression))
			return 2L;

		throw new NotImplementedException();
	}

	/// <summary>
	/// Copies the rule's new boundaries into the record. Start, StartUtc, End and EndUtc are
	/// reported as changed fields only when they differ.
	/// </summary>
	protected void recurrence_BoundariesChanged(object? sender, ItemBoundaryArgs e)
	{
		BeginUpdate();
		var fields = new List<string>();
		if (dataObject!.Start != e.StartBoundary)
		{
			dataObject.Start = e.StartBoundary.SpecifyUnspecified();
			fields.Add("start");
		}

		// UTC is derived from the stored wall time, and the local form is always refreshed, though
		// it is never reported as a changed field.
		var dateTime = dataObject.Start.ConvertTimeToUtc(StartTimeZone);
		if (dataObject.StartUtc != dateTime)
		{
			dataObject.StartUtc = dateTime;
			fields.Add("startUtc");
		}

		dataObject.StartLocal = StartTimeZone.ConvertTimeToLocalTimeZone(dataObject.Start);

		// The rule gives its end boundary in the start zone, so it is converted to the end zone
		// before it is compared and stored.
		dateTime = StartTimeZone.ConvertTimeToTimeZone(e.EndBoundary, EndTimeZone);
		if (dataObject.End != dateTime)
		{
			dataObject.End = dateTime.SpecifyUnspecified();
			fields.Add("end");
		}

		dateTime = dataObject.End.ConvertTimeToUtc(EndTimeZone);
		if (dataObject.EndUtc != dateTime)
		{
			dataObject.EndUtc = dateTime;
			fields.Add("endUtc");
		}

		dataObject.EndLocal = EndTimeZone.ConvertTimeToLocalTimeZone(dataObject.End);

		if (fields.Count > 0)
			UpdateField(fields.ToArray());
		EndUpdate();
	}

	/// <summary>
	/// Writes the whole flag set in its own update, without the HasAttachments check.
	/// </summary>
	protected void SetFlags(ScheduleObjectFlags flags)
	{
		BeginUpdate();
		dataObject!.Flags = flags;
		UpdateField("flags");
		EndUpdate();
	}

	/// <summary>
	/// A virtual occurrence cannot have a folder of its own, so a different folder is replaced by
	/// the parent's.
	/// </summary>
	protected override void VerifyFolderValue()
	{
		if (folder != null)
		{
			if (dataObject != null)
			{
				base.VerifyFolderValue();
				return;
			}

			if (!folder.Equals(parentItem?.Folder))
				this.Folder = parentItem?.Folder;
		}
	}

	#region Scheduling

	/// <summary>
	/// Calls nest: two suspends need two resumes.
	/// </summary>
	public void SuspendScheduling()
	{
		lock (instanceLock)
		{
			suspendSchedulingCount++;
		}
	}

	public void ResumeScheduling()
	{
		lock (instanceLock)
		{
			// An extra resume leaves the counter at zero rather than making it negative.
			if (suspendSchedulingCount != 0)
				suspendSchedulingCount--;
		}
	}

	protected bool SchedulingSuspended => suspendSchedulingCount != 0;

	/// <summary>
	/// Merges a new action into the queue. Request, Add and Remove return true when they are
	/// queued; Update, the replies and Cancel always return false, so only the first group makes
	/// CheckForChangedAttendees increment the sequence.
	/// </summary>
	protected bool AddSchedulingAction(ItipAction action)
	{
		// A Request first resets every attendee other than the organizer to NeedsAction with RSVP.
		// This happens even when no Request is queued.
		if (action.Type == ItipActionType.Request)
		{
			var copy = new List<RenriVel.Schedule.Attendee.Attendee>();
			foreach (var attendee in Attendees)
			{
				if (!UriCompare.UriEquals(attendee.AttendeeAddress, OrganizerAddress))
				{
					copy.Add(attendee.WithPartStatusAndRsvp(
						new(StandardAttendeePartStatus.NeedsAction), true));
				}
				else
				{
					copy.Add(attendee);
				}
			}

			Attendees.Clear();
			foreach (var attendee in copy)
				Attendees.Add(attendee);

			// Only one Request or Cancel is queued at a time; the full Request replaces any queued
			// Adds.
			if (actions.Find(enlistedAction => enlistedAction.Type == ItipActionType.Request
				|| enlistedAction.Type == ItipActionType.Cancel) == null)
			{
				actions.RemoveAll(enlistedAction => enlistedAction.Type == ItipActionType.Add);
				actions.Add(action);
				return true;
			}
		}
		else if (action.Type == ItipActionType.Add)
		{
			// An Add is skipped when a Request, a Cancel or an Add for the same user is already
			// queued, and it replaces a queued Remove for that user.
			if (actions.Find(enlistedAction =>
						enlistedAction.Type == ItipActionType.Request
						|| (enlistedAction.Type == ItipActionType.Add
						&& UriCompare.UriEquals(enlistedAction.CalendarUser, action.CalendarUser))
						|| enlistedAction.Type == ItipActionType.Cancel)
				== null)
			{
				actions.RemoveAll(enlistedAction => enlistedAction.Type == ItipActionType.Remove
					&& UriCompare.UriEquals(enlistedAction.CalendarUser, action.CalendarUser));
				actions.Add(action);
				return true;
			}
		}
		else if (action.Type == ItipActionType.Update)
		{
			// At most one Update is queued, and it replaces any queued replies.
			if (actions.Find(enlistedAction
					=> enlistedAction.Type == ItipActionType.Update) == null)
			{
				actions.RemoveAll(enlistedAction
					=> enlistedAction.Type == ItipActionType.ReplyCompleted
					|| enlistedAction.Type == ItipActionType.ReplyDecline
					|| enlistedAction.Type == ItipActionType.ReplyAccept
					|| enlistedAction.Type == ItipActionType.ReplyTentative
					|| enlistedAction.Type == ItipActionType.ReplyInProcess);
				actions.Add(action);
			}
		}
		else if (action.Type == ItipActionType.ReplyCompleted || action.Type == ItipActionType.ReplyDecline
			|| action.Type == ItipActionType.ReplyAccept || action.Type == ItipActionType.ReplyInProcess
			|| action.Type == ItipActionType.ReplyTentative)
		{
			// A reply is dropped while an Update is queued; otherwise it replaces every earlier
			// reply, so only the latest status is sent.
			if (actions.Find(enlistedAction
					=> enlistedAction.Type == ItipActionType.Update) == null)
			{
				actions.RemoveAll(enlistedAction
					=> enlistedAction.Type == ItipActionType.ReplyDecline
					|| enlistedAction.Type == ItipActionType.ReplyAccept
					|| enlistedAction.Type == ItipActionType.ReplyCompleted
					|| enlistedAction.Type == ItipActionType.ReplyInProcess
					|| enlistedAction.Type == ItipActionType.ReplyTentative);
				actions.Add(action);
			}
		}
		else if (action.Type == ItipActionType.Cancel)
		{
			// Cancel replaces everything else in the queue.
			actions.Clear();
			actions.Add(action);
		}
		else if (action.Type == ItipActionType.Remove)
		{
			// Remove follows the same rules as Add: it is skipped when a Cancel or the same Remove
			// is queued, and it replaces a queued Add for the same user.
			if (actions.Find(enlistedAction =>
					enlistedAction.Type == ItipActionType.Cancel
						|| (enlistedAction.Type == ItipActionType.Remove
						&& UriCompare.UriEquals(
							enlistedAction.CalendarUser, action.CalendarUser))) == null)
			{
				actions.RemoveAll(enlistedAction => enlistedAction.Type == ItipActionType.Add
					&& UriCompare.UriEquals(
						enlistedAction.CalendarUser, action.CalendarUser));
				actions.Add(action);
				return true;
			}
		}
		else
			throw new NotImplementedException();

		return false;
	}

	/// <summary>
	/// Flags are refreshed on every change, before the suspension check, so the Invitation and
	/// Declined bits stay correct during imports too.
	/// </summary>
	protected void SchedulingUpdateOnModify(ItemUpdateAction itemAction)
	{
		var userRole = GetScheduleUserRole(out var _, out var attendee);
		RefreshSchedulingFlags(userRole, attendee);

		var action = itemAction as ScheduleItemUpdateAction;
		if (action != null && action.SchedulingSuspended)
			return;

		// This only marks the attendee list for comparison; PerformScheduling does the comparison
		// when the update ends.
		if (itemAction.Fields.Contains("attendees"))
			checkForChangedAttendees = true;

		// An attendee's changes queue an Update, while an organizer's or an independent user's
		// changes queue a Request.
		if (userRole == ScheduleUserRole.Attendee)
		{
			if (action != null && IsSchedulingCounterChange(action.Fields))
				AddSchedulingAction(new ItipAction(ItipActionType.Update));
		}
		else if (userRole == ScheduleUserRole.Organizer || userRole == ScheduleUserRole.Independent)
		{
			if (action != null && IsSchedulingRequestChange(action.Fields))
				AddSchedulingAction(new ItipAction(ItipActionType.Request));
		}
	}

	/// <summary>
	/// Adding or removing a dependent item follows the same role mapping as
	/// SchedulingUpdateOnModify, without checking the changed fields.
	/// </summary>
	protected void SchedulingUpdateOnDependentItemAdd(ItemUpdateAction itemAction)
	{
		var action = itemAction as ScheduleItemUpdateAction;
		if (action != null && action.SchedulingSuspended)
			return;

		var userRole = GetScheduleUserRole();
		if (userRole == ScheduleUserRole.Attendee)
		{
			AddSchedulingAction(new ItipAction(ItipActionType.Update));
		}
		else if (userRole == ScheduleUserRole.Organizer || userRole == ScheduleUserRole.Independent)
		{
			AddSchedulingAction(new ItipAction(ItipActionType.Request));
		}
	}

	protected void SchedulingUpdateOnDependentItemRemove(ItemUpdateAction itemAction)
	{
		var action = itemAction as ScheduleItemUpdateAction;
		if (action != null && action.SchedulingSuspended)
			return;

		var userRole = GetScheduleUserRole();
		if (userRole == ScheduleUserRole.Attendee)
		{
			AddSchedulingAction(new ItipAction(ItipActionType.Update));
		}
		else if (userRole == ScheduleUserRole.Organizer || userRole == ScheduleUserRole.Independent)
		{
			AddSchedulingAction(new ItipAction(ItipActionType.Request));
		}
	}

	/// <summary>
	/// Removing the item sends a decline as attendee or a cancel otherwise, unless scheduling is
	/// suspended or Method is set.
	/// </summary>
	internal void SchedulingUpdateOnRemove()
	{
		if (SchedulingSuspended || Method != null)
			return;

		var userRole = GetScheduleUserRole();
		if (userRole == ScheduleUserRole.Attendee)
		{
			AddSchedulingAction(new ItipAction(ItipActionType.ReplyDecline));
		}
		else if (userRole == ScheduleUserRole.Organizer || userRole == ScheduleUserRole.Independent)
		{
			AddSchedulingAction(new ItipAction(ItipActionType.Cancel));
		}
	}

	/// <summary>
	/// The fields that make an organizer send a new Request. The list for counter changes below is
	/// the same except that it leaves out status and onlineMeetingUri.
	/// </summary>
	private bool IsSchedulingRequestChange(IEnumerable<string> properties)
	{
		foreach (var property in properties)
		{
			if (property == "start" || property == "startUtc"
				|| property == "startTzId" || property == "end"
				|| property == "endUtc" || property == "endTzId"
				|| property == "completed" || property == "type"
				|| property == "summary" || property == "description"
				|| property == "location" || property == "percentComplete"
				|| property == "status" || property == "recurrenceStart"
				|| property == "recurrenceDuration" || property == "frequency"
				|| property == "until" || property == "count"
				|| property == "interval" || property == "bySecond"
				|| property == "byMinute" || property == "byHour"
				|| property == "byDay" || property == "byMonthDay"
				|| property == "byYearDay" || property == "byWeekNo"
				|| property == "byMonth" || property == "bySetPos"
				|| property == "weekStart" || property == "organizerDisplayName"
				|| property == "organizerAddress" || property == "attachments"
				|| property == "onlineMeetingUri")
			{
				return true;
			}
		}

		return false;
	}

	private bool IsSchedulingCounterChange(IEnumerable<string> properties)
	{
		foreach (var property in properties)
		{
			if (property == "start" || property == "startUtc"
				|| property == "startTzId" || property == "end"
				|| property == "endUtc" || property == "endTzId"
				|| property == "completed" || property == "type"
				|| property == "summary" || property == "description"
				|| property == "location" || property == "percentComplete"
				|| property == "recurrenceStart"
				|| property == "recurrenceDuration" || property == "frequency"
				|| property == "until" || property == "count"
				|| property == "interval" || property == "bySecond"
				|| property == "byMinute" || property == "byHour"
				|| property == "byDay" || property == "byMonthDay"
				|| property == "byYearDay" || property == "byWeekNo"
				|| property == "byMonth" || property == "bySetPos"
				|| property == "weekStart" || property == "organizerDisplayName"
				|| property == "organizerAddress" || property == "attachments")
			{
				return true;
			}
		}

		return false;
	}

	private bool IsAttendeeCounterSchedulingChange(IEnumerable<string> properties)
	{
		foreach (var property in properties)
		{
			if (property == "type" || property == "role")
				return true;
		}

		return false;
	}

	/// <summary>
	/// Rule shape, bounds and time zones; recurrenceDuration is not included, so changing the
	/// length alone keeps overrides and exceptions.
	/// </summary>
	internal static bool IsRecurrenceInvalidatingChange(IEnumerable<string> properties)
	{
		foreach (var property in properties)
		{
			if (property == "startTzId" || property == "endTzId"
				|| property == "type" || property == "recurrenceStart"
				|| property == "frequency" || property == "until"
				|| property == "count" || property == "interval"
				|| property == "bySecond" || property == "byMinute"
				|| property == "byHour" || property == "byDay"
				|| property == "byMonthDay" || property == "byYearDay"
				|| property == "byWeekNo" || property == "byMonth"
				|| property == "bySetPos" || property == "weekStart")
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns false as soon as any shape field appears. It returns true otherwise, including for
	/// an empty list, so after the check above true means only until or count changed.
	/// </summary>
	internal static bool IsRecurrenceRangeChange(IEnumerable<string> properties)
	{
		foreach (var property in properties)
		{
			if (property == "startTzId" || property == "endTzId"
				|| property == "type" || property == "recurrenceStart"
				|| property == "frequency" || property == "interval"
				|| property == "bySecond" || property == "byMinute"
				|| property == "byHour" || property == "byDay"
				|| property == "byMonthDay" || property == "byYearDay"
				|| property == "byWeekNo" || property == "byMonth"
				|| property == "bySetPos" || property == "weekStart")
			{
				return false;
			}
		}

		return true;
	}

	#endregion

	/// <summary>
	/// A virtual occurrence reports its series' uid, since ComponentUid falls back to the parent.
	/// </summary>
	public override string GetPersistentId()
	{
		return ComponentUid;
	}

	public override string? ItemTitle => Summary;

	/// <summary>
	/// Returns up to maxElements reminder times at or after boundary, merged and sorted across all
	/// active display reminders.
	/// </summary>
	public IEnumerable<DateTime> Reminders(DateTime boundary, int maxElements = 64)
	{
		if (!HasReminder)
			yield break;

		// Because this is an iterator, the exception for an occurrence is thrown when enumeration
		// starts, not when the method is called.
		if (Type == RecurringItemType.Occurrence)
			throw new NotSupportedException();

		// Without any display reminders, one reminder is built from the legacy advance and time.
		var reminders = ScheduleReminders.ActiveDisplayReminders().ToList();
		if (reminders.Count == 0)
		{
			var reminder = ScheduleReminder.FromLegacy(ReminderAdvance, NextReminder);
			if (reminder != null)
				reminders.Add(reminder);
		}

		// The sorted set also removes duplicates when two reminders fall at the same moment.
		var ordered = new SortedSet<DateTime>();
		foreach (var reminder in reminders)
		{
			foreach (var reminderDateTime in ReminderTimes(reminder, boundary, maxElements))
				ordered.Add(reminderDateTime);
		}

		foreach (var reminderDateTime in ordered.Take(maxElements))
			yield return reminderDateTime;
	}

	/// <summary>
	/// A single item or an override yields at most one time, converted to local time the way
	/// NextReminderLocal does it.
	/// </summary>
	private IEnumerable<DateTime> ReminderTimes(ScheduleReminder reminder, DateTime boundary, int maxElements)
	{
		if (Type == RecurringItemType.Single || Type == RecurringItemType.Overridden)
		{
			if (!reminder.HasValidNextReminder())
				yield break;

			var fromReminder = StartTimeZone.Equals(TimeZoneConvert.Floating) && reminder.ReminderAdvance.Ticks != -1
				? reminder.NextReminder.SpecifyLocal()
				: TimeZoneConvert.ConvertTimeToLocalTimeZone(TimeZoneInfo.Utc, reminder.NextReminder);
			if (fromReminder >= boundary)
				yield return fromReminder;
		}
		else if (Type == RecurringItemType.Recurring)
		{
			// An absolute reminder on a series yields only the occurrence it is attached to.
			if (reminder.ReminderAdvance.Ticks == -1)
			{
				yield return StartTimeZone.ConvertTimeToLocalTimeZone(reminder.NextRemindedOccurrence);
				yield break;
			}

			// Occurrences are generated from the reminder's own occurrence when the boundary lies
			// before it, otherwise from the rule's start.
			var occurrences = Recurrence.GenerateOccurrences(
				new[]
				{
					new TimeInterval(boundary < reminder.NextRemindedOccurrence
						? reminder.NextRemindedOccurrence
						: Recurrence.RecurrenceStart,
						DateTime.MaxValue)
				}, Recurrence.OverriddenRecurrenceIds,
				maxElements, false, true);

			foreach (var remindedOccurrence in occurrences)
			{
				if (remindedOccurrence == DateTime.MinValue)
					continue;

				// Each occurrence minus the advance, converted to local time; times before the
				// boundary are skipped.
				var reminderDate = RecurrenceIdTimeZone.ConvertTimeToLocalTimeZone(
					remindedOccurrence.DateTimeSafeSubtractTimeSpan(reminder.ReminderAdvance));
				if (reminderDate < boundary)
					continue;

				yield return reminderDate;
			}
		}
	}

	/// <summary>
	/// Identity and order depend on Id alone, so two occurrences with the same id but different
	/// times are equal.
	/// </summary>
	protected class Occurrence : IComparable<Occurrence>
	{
		public Occurrence(DateTime id, DateTime start, DateTime end)
		{
			Id = id;
			Start = start;
			End = end;
		}

		public DateTime Id { get; }

		public DateTime Start { get; }

		public DateTime End { get; }

		public int CompareTo(Occurrence? other) => Id.CompareTo(other?.Id)!;

		public override bool Equals(object? obj) => obj != null && Id.Equals(((Occurrence) obj).Id);

		public override int GetHashCode() => Id.GetHashCode();

		public override string ToString() => Id.ToString();
	}

	/// <summary>
	/// Treats attendees as the same person when UriCompare.UriEquals matches their addresses; the
	/// Except and Intersect calls in CheckForChangedAttendees rely on this.
	/// </summary>
	private class AttendeeAddressComparer : IEqualityComparer<RenriVel.Schedule.Attendee.Attendee>
	{
		public bool Equals(RenriVel.Schedule.Attendee.Attendee? x, RenriVel.Schedule.Attendee.Attendee? y)
		{
			if (x == null && y == null) return true;
			if (x == null || y == null) return false;

			return UriCompare.UriEquals(x.AttendeeAddress, y.AttendeeAddress);
		}

		public int GetHashCode(RenriVel.Schedule.Attendee.Attendee obj)
		{
			return obj.AttendeeAddress.GetHashCode();
		}
	}
}
