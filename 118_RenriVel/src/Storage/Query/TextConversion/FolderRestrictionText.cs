/*
 * Converts folder restriction values to fixed text tokens and back, so the five known values
 * survive a round trip through ToText and then Get.
 */
namespace RenriVel.Storage.Query.TextConversion;

public static class FolderRestrictionText
{
    public const string CurrentFolder = "CurrentFolder";
    public const string CurrentAccount = "CurrentAccount";
    public const string AllFolders = "AllFolders";
    public const string CurrentFolderAndSubfolders = "CurrentFolderAndSubfolders";
    public const string CustomFolderSelection = "CustomFolderSelection";

    /// <summary>
    /// A value outside the five known ones gives an empty string, which Get turns back into the
    /// default.
    /// </summary>
    public static string ToText(this FolderRestrictionType type)
    {
        return type switch
        {
            FolderRestrictionType.CurrentFolder => CurrentFolder,
            FolderRestrictionType.CurrentAccount => CurrentAccount,
            FolderRestrictionType.AllFolders => AllFolders,
            FolderRestrictionType.CurrentFolderWithSubfolders => CurrentFolderAndSubfolders,
            FolderRestrictionType.Custom => CustomFolderSelection,
            _ => string.Empty,
        };
    }

    /// <summary>
    /// Matching is exact and case-sensitive; null, empty or unknown text gives def, or
    /// CurrentFolder when def is null.
    /// </summary>
    public static FolderRestrictionType Get(string? text, FolderRestrictionType? def = null)
    {
        return text switch
        {
            CurrentFolder => FolderRestrictionType.CurrentFolder,
            CurrentAccount => FolderRestrictionType.CurrentAccount,
            AllFolders => FolderRestrictionType.AllFolders,
            CurrentFolderAndSubfolders => FolderRestrictionType.CurrentFolderWithSubfolders,
            CustomFolderSelection => FolderRestrictionType.Custom,
            _ => def ?? FolderRestrictionType.CurrentFolder,
        };
    }
}
