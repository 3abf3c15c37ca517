namespace RenriVel.Resources.Exporters
{
    // The export wizard's action names, in their plain English form: the first commit has no resources for them.
    internal static class Exporters_base
    {
        internal static string ExportEml => "Export messages to EML files";
        internal static string ExportEmdf => "Export messages to an EMDF file";
        internal static string ExportEvents => "Export events to an iCalendar file";
        internal static string ExportVcf => "Export contacts to vCard files";
        internal static string ExportTasks => "Export tasks to an iCalendar file";
        internal static string ExportNotes => "Export notes";
        internal static string ExportSettings => "Export settings to an XML file";
        internal static string Export_QR => "Export by QR code";
        internal static string Exporting => "Exporting";
        internal static string ExportingToFile => "Export to a file";
    }
}
