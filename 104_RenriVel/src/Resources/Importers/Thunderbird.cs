namespace RenriVel.Resources.Importers
{
    // The Thunderbird importer's texts, in their plain English form: the first commit has no resources for them.
    internal static class Thunderbird
    {
        internal static string LocalFolders => "Local Folders";
        internal static string Local => "Local";
        internal static string Unknown => "Unknown";
        internal static string CollectedAddresses => "Collected Addresses";
        internal static string CalendarImportProgress => "Importing events: {0} of {1}";
        internal static string TaskImportProgress => "Importing tasks: {0} of {1}";
    }
}
