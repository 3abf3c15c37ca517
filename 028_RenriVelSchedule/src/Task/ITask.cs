using System;
using RenriVel.Schedule.Recurrence;
using RenriVel.Attachments;

namespace RenriVel.Schedule.Task
{
    /// <summary>
    /// Task interface.
    /// </summary>
    public interface ITask : IScheduleObject, IRecurringItem, IAttachmentsItem
    {
        /// <summary>
        /// Gets the completed date and time.
        /// </summary>
        DateTime Completed { get; set; }
        /// <summary>
        /// Gets or sets the percent complete
        /// </summary>
        int PercentComplete { get; set; }
    }
}
