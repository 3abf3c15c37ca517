namespace RenriVel.Schedule
{
    /// <summary>
    /// The schedule status.
    /// </summary>
    public enum ScheduleStatus
    {
        /// <summary>
        /// No-Status.
        /// </summary>
        NoStatus = 1,
        /// <summary>
        /// Waiting on others
        /// </summary>
        WaitingOnOthers,
        /// <summary>
        /// Completed.
        /// </summary>
        Completed,
        /// <summary>
        /// In Process.
        /// </summary>
        InProcess,
        /// <summary>
        /// Cancelled
        /// </summary>
        Cancelled,
        /// <summary>
        /// Tentative.
        /// </summary>
        Tentative,
        /// <summary>
        /// Confirmed.
        /// </summary>
        Confirmed,
        /// <summary>
        /// Deferred (a task put off).
        /// </summary>
        Deferred,
    }
}
