/*
 * Turns a shortcut binding into the text shown beside a palette entry. A logical-name binding is
 * looked up in the custom shortcut list by the form type's full name and then by name; any other
 * source reads the menu item's shortcut from an open window of the binding's type.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using RenriVel.UI.Shortcuts;

namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// The shortcut text an entry shows: a menu item's shortcut, read from the open window of the
    /// binding's type, or a logical shortcut's default keys from the shortcut list.
    /// </summary>
    internal sealed class CommandPaletteShortcutResolver : ICommandPaletteShortcutResolver
    {
        private static readonly KeysConverter keysConverter = new KeysConverter();

        public string ResolveShortcutText(CommandPaletteShortcutBinding binding)
        {
            Keys keys = binding.Source switch
            {
                CommandPaletteShortcutSource.LogicalName => GetLogicalShortcut(binding),
                _ => GetMenuItemShortcut(binding)
            };
            // Keys.None from either lookup shows as empty text instead of being formatted.
            return keys == Keys.None ? string.Empty : keysConverter.ConvertToString(keys);
        }

        private static Keys GetLogicalShortcut(CommandPaletteShortcutBinding binding)
        {
            // Both lookups must succeed; a missing form entry or a missing name gives Keys.None.
            return CustomShortcutList.CustomShortcuts.TryGetValue(binding.FormType.FullName, out var shortcuts) &&
                   shortcuts.TryGetValue(binding.Name, out var keys)
                ? keys
                : Keys.None;
        }

        private static Keys GetMenuItemShortcut(CommandPaletteShortcutBinding binding)
        {
            foreach (Form form in Application.OpenForms)
            {
                // IsInstanceOfType also accepts windows of types derived from the binding's type.
                if (!binding.FormType.IsInstanceOfType(form))
                    continue;

                var field = binding.FormType.GetField(binding.Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                // A null field or a value that is not a menu item moves on to the next open
                // window.
                if (field?.GetValue(form) is ToolStripMenuItem menuItem)
                    return menuItem.ShortcutKeys;
            }
            return Keys.None;
        }
    }
}
