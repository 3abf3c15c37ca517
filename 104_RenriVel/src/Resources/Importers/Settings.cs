namespace RenriVel.Resources.Importers
{
    // The settings importer's texts (and the XML schema errors it reports), in their plain English form:
    // the first commit has no resources for them.
    internal static class Settings
    {
        internal static string SettingsImporter => "Import settings from a file";
        internal static string ProgressCheckingXmlValidness => "Checking the file";
        internal static string ProgressStartingSettingsImport => "Importing settings";
        internal static string ProgressImportSuccessfully => "Import finished successfully";
        internal static string ProgressImportFinishedWithError => "Import finished with errors";
        internal static string ProgressXmlNotValid => "The file is not a valid settings file";
        internal static string ErrorXmlFromFutureVersion => "The file was made by a newer version of the program and cannot be imported.";
        internal static string ErrorXmlFromFutureVersionTitle => "Newer version";
        internal static string FileUnauthorizedAccessException => "You do not have permission to read the file.";
        internal static string FileUnauthorizedAccessExceptionTitle => "Access denied";
        internal static string FileIOException => "The file could not be read.";
        internal static string FileIOExceptionTitle => "Read error";
        internal static string FileDoesNotExistsMessage => "The file does not exist.";
        internal static string FileDoesNotExistsTitle => "File not found";
        internal static string SchemaError_ElementValueDataType => "The element '{0}' has an invalid value.";
        internal static string SchemaError_AttributeValueDataType => "The attribute '{0}' has an invalid value.";
        internal static string SchemaError_MissRequiredAttribute => "The required attribute '{0}' is missing.";
        internal static string SchemaError_InvalidElementContentExpecting => "The element has invalid content.";
        internal static string SchemaError_InvalidElementContentExpecting2 => "The element '{0}' has invalid child element '{1}'. Expected: {2}.";
        internal static string StartupPasswordPromptDescription => "Enter the master password to unlock the imported settings.";
        internal static string StartupPasswordPrompt_AreYourSureToCancel => "Without the master password {0} cannot read the accounts. Are you sure you want to cancel?";
    }
}
