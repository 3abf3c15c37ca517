namespace RenriVel.Schedule.OnlineMeeting
{
    /// <summary>
    /// What the user asked for when adding an online meeting to an event, and what the provider hands back while
    /// scheduling it: the requested meeting properties and password, the meeting id to join with, and the
    /// description the provider generated for the event.
    /// </summary>
    public class OnlineMeetingOptions
    {
        /// <summary>
        /// The meeting properties asked for; none by default.
        /// </summary>
        public OnlineMeetingProperties OnlineMeetingProperties { get; set; }

        /// <summary>
        /// The password the meeting is to have, or the one the provider set; null when none.
        /// </summary>
        public string? RequestedPassword { get; set; }

        /// <summary>
        /// The id to join the meeting with, as the provider reported it; null until scheduled.
        /// </summary>
        public string? JoinMeetingId { get; set; }

        /// <summary>
        /// The join information the provider generated for the event's description (HTML); null when none.
        /// </summary>
        public string? GeneratedDescription { get; set; }
    }
}
