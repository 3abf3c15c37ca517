namespace RenriVel.Schedule.Task
{
    /// <summary>
    /// An ADD/CANCEL/REPLY occurrence mode.
    /// </summary>
    public enum TaskOccurrenceMode
    {
        /// <summary>
        /// None is zero, so it is the default mode.
        /// </summary>
        None,
        OccurrenceAsSingleItem,
        OccurrenceAsSingleItemNoUpdateRecurrenceCount,
        // Occurrences carry no sequence of their own (ActiveSync).
        NoSequences,
    }
    }
