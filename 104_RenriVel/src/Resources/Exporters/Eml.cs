namespace RenriVel.Resources.Exporters
{
    // The texts of the mail (and item) exporters' progress and errors, in their plain English form:
    // the first commit has no resources for them.
    internal static class Eml
    {
        internal static string ExportingToFolder => "Export to a folder";
        internal static string ExportingFolder0Completed12 => "Exporting folder {0}: {1} of {2} done";
        internal static string ExportCompleted01 => "Export completed: {0} of {1} exported.";
        internal static string ExportCompleted012 => "Export completed: {0} of {1} exported from {2}.";
        internal static string Skipped0Completed12 => "Export completed: {0} skipped (not downloaded), {1} of {2} exported.";
        internal static string CancelledCompleted01 => "Export cancelled: {0} of {1} exported.";
        internal static string AnErrorOccurredDuringTheExport0 => "An error occurred during the export: {0}";
        internal static string Error => "Error";
        internal static string NotDownloaded => "The message \"{0}\" has not been downloaded and cannot be exported. Skip it?";
        internal static string NotDownloadedCaption => "Message not downloaded";
    }
}
