/*
 * Copy variant of the folder entry at palette order 120; move false makes it list the current
 * folder too and issue copy commands.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

internal sealed class CopySelectedMailToFolderEntry : CommandPaletteMoveOrCopyToFolderEntry
{
    public CopySelectedMailToFolderEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(shortcutResolver,
               120,
               "copy_selected_mail_to_folder",
               "Command_CopySelectedMailToFolder_Title",
               "Command_CopySelectedMailToFolder_Description",
               "Command_CopySelectedMailToFolder_Keywords",
               move: false)
    {
    }
}
