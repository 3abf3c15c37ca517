using System;

namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// Where a palette entry's keyboard shortcut comes from: the shortcut of a menu item of a form
    /// (by the item's name), or a logical shortcut name of a form. The shortcut resolver turns it
    /// into the text shown beside the entry.
    /// </summary>
    internal sealed record CommandPaletteShortcutBinding(CommandPaletteShortcutSource Source, Type FormType, string Name)
    {
        public static CommandPaletteShortcutBinding FromMenuItem(Type formType, string menuItemName)
            => new(CommandPaletteShortcutSource.MenuItemResource, formType, menuItemName);

        public static CommandPaletteShortcutBinding FromLogicalName(Type formType, string logicalName)
            => new(CommandPaletteShortcutSource.LogicalName, formType, logicalName);
    }
}
