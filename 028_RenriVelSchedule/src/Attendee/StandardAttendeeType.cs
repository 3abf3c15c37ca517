namespace RenriVel.Schedule.Attendee
{
    /// <summary>
    /// Calendar scheduling user type.
    /// </summary>
    public enum StandardAttendeeType
    {
        /// <summary>
        /// None - Custom attendee type.
        /// </summary>
        None,
        /// <summary>
        /// Individual.
        /// </summary>
        Individual,
        /// <summary>
        /// Group.
        /// </summary>
        Group,
        /// <summary>
        /// Resource.
        /// </summary>
        Resource,
        /// <summary>
        /// Room.
        /// </summary> 
        Room,
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown
    }
}
