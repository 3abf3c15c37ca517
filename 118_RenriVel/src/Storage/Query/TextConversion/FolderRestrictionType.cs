/*
 * Which folders a query covers, from all folders down to a custom set.
 */
namespace RenriVel.Storage.Query.TextConversion;

public enum FolderRestrictionType
{
    AllFolders = 0,
    CurrentFolder = 1,
    CurrentFolderWithSubfolders = 2,
    CurrentAccount = 3,
    Custom = 4
}
