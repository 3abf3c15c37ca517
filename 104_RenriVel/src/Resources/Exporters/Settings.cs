/*
 * Supplies the settings exporter's dialog, progress and error texts as static read-only
 * properties. Each one returns a fixed English literal with no lookup by culture, so the wording
 * stays the same whatever the UI language.
 */
namespace RenriVel.Resources.Exporters
{
    // The settings exporter's texts, in their plain English form: the first commit has no resources for them.
    internal static class Settings
    {
        internal static string ExportingToFile => "Export settings to a file";
        internal static string XmlFile => "XML file";
        internal static string ProgressExportStarted => "Export started";
        /// <summary>
        /// The {0} and {1} here, and in the next three progress texts, are composite format items.
        /// If the text is given to string.Format with fewer than two arguments, it raises a
        /// FormatException.
        /// </summary>
        internal static string ProgressExportSettingsStatus => "Exporting settings: {0} of {1}";
        internal static string ProgressExportCategories => "Exporting tags: {0} of {1}";
        internal static string ProgressExportRulesStatus => "Exporting rules: {0} of {1}";
        internal static string ProgressExportAccountsStatus => "Exporting accounts: {0} of {1}";
        internal static string ProgressExportSuccessfullyFinished => "Export finished successfully";
        internal static string ProgressExportFinishedWithError => "Export finished with errors";
        /// <summary>
        /// This title and ErrorWhenSavingAccountTitle return the same text as separate literals, so
        /// changing one leaves the other as it was.
        /// </summary>
        internal static string ExportingErrorTitle => "Export error";
        internal static string PermissionDeniedForFolder => "You do not have permission to write to the selected folder.";
        internal static string FileSharingViolation => "The file is in use by another program.";
        internal static string UnknowErrorOccurred => "An unknown error occurred.";
        internal static string ExportingSelectType => "Select what to export.";
        internal static string ExportingSelectTypeTitle => "Nothing selected";
        internal static string ExportingExistingFile => "The file already exists. Overwrite it?";
        internal static string ExportingExistingFileTitle => "File exists";
        internal static string ExportingWantToEncrypt => "Do you want to include the passwords in the exported file? They will be encrypted with a password.";
        internal static string ExportingWantToEncryptTitle => "Include passwords";
        internal static string ExportPasswordDescription => "Do you want to include the account passwords in the export?";
        internal static string ExportPasswordTitle => "Export passwords";
        /// <summary>
        /// Takes two format items, {0} before the colon and {1} after it, so the order of the
        /// arguments decides which value appears where.
        /// </summary>
        internal static string ErrorWhenSavingAccount => "The account could not be saved to {0}: {1}";
        internal static string ErrorWhenSavingAccountTitle => "Export error";
    }
}
