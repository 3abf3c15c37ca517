namespace RenriVel.Schedule.Resources
{
    /// <summary>
    /// The schedule texts shown in the user interface, in their plain English form (the first
    /// commit has no .resx).
    /// </summary>
    internal static class UI_base
    {
        /// <summary>Put before the link of an online meeting added to an event's description.</summary>
        internal static string OnlineMeetingDescriptionText => "Join the online meeting:";

        internal static string Cancelled => "Cancelled";

        /// <summary>Shown for an event or task that has no title.</summary>
        internal static string NoTitle => "(No title)";
    }
}
