/*
 * Smart folder nodes are either global or favorite folders.
 */
namespace RenriVel.UI.Controls.Folders
{
    internal enum SmartFolderNodeKind
    {
        GlobalFolder,
        FavoriteFolder
    }
}
