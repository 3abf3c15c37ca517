namespace RenriVel.Resources.Exporters
{
    // The iCalendar exporter's progress and error texts, in their plain English form: the first commit has no
    // resources for them.
    internal static class Ics_base
    {
        internal static string ExportingItemProgress => "Exporting items: {0} of {1}";
        internal static string PreparingFolder => "Preparing {2}: {0} of {1}";
        internal static string ExportingFolder => "Exporting {2}: {0} of {1}";
        internal static string WritingCalendarFile => "Writing the calendar file {0}";
        internal static string ErrorWhenSavingCalendar => "The calendar could not be saved to {0}: {1}";
    }
}
