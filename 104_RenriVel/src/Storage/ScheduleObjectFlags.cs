namespace RenriVel.Storage
{
	using System;

	/// <summary>
	/// Bit enumeration of various flags that are stored in schedule object.
	/// </summary>
	[Serializable]
	[Flags]
	public enum ScheduleObjectFlags
	{
		/// <summary>
		/// Indicates, whether object is flagged
		/// </summary>
		Flagged = 0x00000004,
		/// <summary>
		/// Indicates, whether object is considered as an invitation or just an event in this agent's timetable.
		/// </summary>
		Invitation = 0x00000008,
		/// <summary>
		/// Whether object is completed or not.
		/// </summary>
		IsCompleted = 0x00000010,
		/// <summary>
		/// Indcates, whether object was previously scheduled with other agents (or not).
		/// </summary>
		PreviouslyScheduled = 0x00000020,
		/// <summary>
		/// Indicates, whether it is necessary or not to perform initial scheduling. User should be asked for performing scheduling.
		/// </summary>
		PerformInitialScheduling = 0x00000040,
        /// <summary>
        /// Declined and Cancelled sit beside the scheduling bits, below the common item bits from
        /// 0x10000.
        /// </summary>
        Declined = 0x0000080,

        Cancelled = 0x00000100,

		/// <summary>
		/// Object has been marked as deleted.
		/// </summary>
		Deleted = 0x00010000,
		/// <summary>
		/// If event has attachments.
		/// </summary>
		HasAttachments = 0x00020000,
	}
}
