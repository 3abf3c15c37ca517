namespace RenriVel.Schedule.Itip
{
    /// <summary>
    /// ITIP message scheduling object type.
    /// </summary>
    public enum ItipMessageObject
    {
        /// <summary>
        /// Calendar event.
        /// </summary>
        Event,
        /// <summary>
        /// Scheduled task.
        /// </summary>
        Task,
        /// <summary>
        /// Unsupported type.
        /// Note: Must be delivered to the mailbox.
        /// </summary>
        UnsupportedObject,
    }
}
