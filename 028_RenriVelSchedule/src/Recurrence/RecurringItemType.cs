namespace RenriVel.Schedule.Recurrence
{
    /// <summary>
    /// Recurring item type.
    /// </summary>
    public enum RecurringItemType
    {
        /// <summary>
        /// Single scheduling object.
        /// </summary>
        Single,
        /// <summary>
        /// Recurring scheduling object.
        /// </summary>
        Recurring,
        /// <summary>
        /// Occurrence of a recurring scheduling object.
        /// </summary>
        Occurrence,
        /// <summary>
        /// Modified story of a recurring scheduling object.
        /// </summary>
        Overridden,
        /// <summary>
        /// Occurrence removed from its recurring scheduling object.
        /// </summary>
        RemovedOccurrence,
    }
    }
