/*
 * Move variant of the folder entry at palette order 116; move true hides the current folder and
 * issues move commands.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

internal sealed class MoveSelectedMailToFolderEntry : CommandPaletteMoveOrCopyToFolderEntry
{
    public MoveSelectedMailToFolderEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(shortcutResolver,
               116,
               "move_selected_mail_to_folder",
               "Command_MoveSelectedMailToFolder_Title",
               "Command_MoveSelectedMailToFolder_Description",
               "Command_MoveSelectedMailToFolder_Keywords",
               move: true)
    {
    }
}
