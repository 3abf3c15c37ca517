/*
 * Where a palette shortcut comes from: a menu item resource or a logical name.
 */
namespace RenriVel.UI.CommandPalette
{
    enum CommandPaletteShortcutSource
    {
        MenuItemResource,
        LogicalName
    }
}
