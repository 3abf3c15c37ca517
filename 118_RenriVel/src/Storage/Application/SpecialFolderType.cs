namespace RenriVel.Storage.Application {

	/// <summary>
	/// Values are explicit because they are stored numbers; append new ones and never renumber.
	/// </summary>
	public enum SpecialFolderType
	{
		AccountRoot = 0,
		Inbox = 1,
		Outbox = 2,
		Sent = 3,
		Trash = 4,
		Draft = 5,
		Spam = 6,
		All = 7,
		DefaultCalendar = 8,
		DefaultTasks = 9,
		DefaultContacts = 10,
		DefaultNotes = 11,
		Archive = 12,
		/// <summary>
		/// Undefined is 13, not 0; AccountRoot takes 0.
		/// </summary>
		Undefined = 13,
		SharedAccountRoot = 14,
		Unread = 15,
		Flagged = 16,
		ReplyNotification = 17,
		Snoozed = 18,
		Pinned = 19,
        Tag = 20,
		ScheduleInbox = 21,
		DefaultDirectory = 22,
		OtherContacts = 23,
		DistributionLists = 24,
		Birthdays = 25,
		Search = 26,
		IndexedAttachments = 27,
		QuickAccess = 28,
		// An inbox for mail the server ranks as less important (e.g. a secondary inbox tab).
		LowPriorityInbox = 29,
		Virtual = 30,
		SMS = 31,
		// A folder below a first-level folder (its look follows the first-level colour).
		SecondLevel = 32,
		// Holds the items that could not be read.
		BrokenItems = 33,
		// A calendar of public holidays.
		Holidays = 34,
	}
}
