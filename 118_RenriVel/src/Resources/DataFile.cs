namespace RenriVel.Resources;

/// <summary>
/// Texts of the data file (.emdf) account: its file type name and the error when it cannot be opened.
/// </summary>
internal static class DataFile
{
    internal static string BrandDataFile => "{0} Data File";

    internal static string FailedToOpen => "The data file \"{0}\" could not be opened.";

    internal static string OutlookDataFile => "Outlook Data File";

    internal static string DataFileAccountType => "Data file";

    internal static string NoDataFileIsSelected => "No data file is selected.";
}
