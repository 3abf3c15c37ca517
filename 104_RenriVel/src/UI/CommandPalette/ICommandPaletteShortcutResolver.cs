/*
 * Turns a shortcut binding into the text shown for it.
 */
namespace RenriVel.UI.CommandPalette
{
    internal interface ICommandPaletteShortcutResolver
    {
        string ResolveShortcutText(CommandPaletteShortcutBinding binding);
    }
}
