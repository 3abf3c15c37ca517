/*
 * Supplies the Outlook importer's progress texts, connection error texts and error-choice texts as
 * static read-only properties. Each one returns a fixed English literal on every access, with no
 * lookup by culture.
 */
namespace RenriVel.Resources.Importers
{
    // The Outlook importer's texts, in their plain English form: the first commit has no resources for them.
    internal static class Outlook
    {
        internal static string ImportingFromOutlook => "Import from Microsoft Outlook";
        internal static string PersonalFolders => "Personal Folders";
        internal static string Local => "Local";
        /// <summary>
        /// Uses three format items, so string.Format needs at least three arguments here.
        /// CachingCategories and ImportingAccountCategories below need two, and the two counting
        /// texts need one or two.
        /// </summary>
        internal static string ImportingFolderCompleted => "Importing {0}: {1} of {2} done";
        internal static string CachingCategories => "Reading categories: {0} of {1}";
        internal static string ImportingAccountCategories => "Importing account categories: {0} of {1}";
        internal static string CalculatingNumberOfItemsForFolder => "Counting the items of {0}";
        internal static string CalculatingNumberOfItemsFailed => "The items of {0} could not be counted: {1}";
        internal static string MAPIDataFileNotFound => "The Outlook data file was not found.";
        internal static string CannotConnect => "Cannot connect to Microsoft Outlook.";
        internal static string AccessDeniedPleaseRestartAndAllow => "Access to Outlook was denied. Restart the import and allow {0} to access Outlook.";
        internal static string OutlookCommunication_E_Fail => "The communication with Outlook failed.";
        internal static string OutlookLibraryNotRegistered => "The Outlook library is not registered. Repair the Outlook installation.";
        internal static string OutlookIsNotInstalledPleaseInstallOutlookFirst => "Microsoft Outlook is not installed. Install Outlook first.";
        internal static string OutlookRequiresElevation => "Outlook runs with other rights than {0}. Run both with the same rights.";
        internal static string ConnectingFailedOutlookClosed => "Connecting failed: Outlook was closed.";
        internal static string OutlookAlreadyRunningPleaseClose => "Outlook is already running. Close it and try again.";
        internal static string CannotFindCertificate => "The certificate could not be found.";
        /// <summary>
        /// Here {0} is the code and {1} is the thing to restart, so the arguments must be passed in
        /// that order to read correctly.
        /// </summary>
        internal static string MSOutlookThrewAnExceptionWithCode => "Microsoft Outlook failed with the code {0}. Close Outlook and restart {1}.";
        internal static string ErrorLoadingLibrary => "The Outlook library could not be loaded.";
        internal static string OutlookWasClosed => "Outlook was closed.";
        /// <summary>
        /// Two forms of the same message: this one needs one argument for {0}, while
        /// AnExceptionHappenedNoDetail has no format item and can be shown without any.
        /// </summary>
        internal static string AnExceptionHappened => "An error occurred: {0}";
        internal static string AnExceptionHappenedNoDetail => "An error occurred.";
        internal static string ImportError => "Import error";
        internal static string ImportingOfCurrentItemFailed => "The current item could not be imported.";
        /// <summary>
        /// The \n escape splits the text into two lines, with the error on the first and the
        /// question on the second. The next three texts are worded as answers to that question.
        /// </summary>
        internal static string ErrorMessage0WhatAction => "Error: {0}\nWhat do you want to do?";
        internal static string SkipItem => "Skip the item";
        internal static string SkipFolder => "Skip the folder";
        internal static string AbortImport => "Abort the import";
    }
}
