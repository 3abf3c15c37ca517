/*
 * Does two jobs: it checks whether a shortcut key is already taken by a form's menus, and it
 * passes the main window's "New…" shortcuts on to the matching new-item action from any window.
 * The public FindExistingShortcut walks the form's controls recursively and checks each tool strip
 * and context menu, while the private overload goes down through nested drop-down items.
 * HandleGlobalShortcuts matches the pressed keys against formMain's custom shortcut table. It sets
 * Handled only when a known name matched.
 */
using System.Windows.Forms;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// Whether a menu item of the form (its tool strips and their drop-downs, at any depth)
        /// already has <paramref name="shortcut"/> as its shortcut key.
        /// </summary>
        public static bool FindExistingShortcut(Control form, Keys shortcut)
        {
            // Keys.None never counts as taken, so an unset shortcut never reports a clash.
            if (shortcut == Keys.None || form == null)
                return false;
            foreach (Control control in form.Controls)
            {
                if (control is ToolStrip strip && FindExistingShortcut(strip.Items, shortcut))
                    return true;
                if (control.ContextMenuStrip != null && FindExistingShortcut(control.ContextMenuStrip.Items, shortcut))
                    return true;
                // Recursing into each child control finds tool strips and context menus placed
                // inside panels or other containers at any depth.
                if (FindExistingShortcut(control, shortcut))
                    return true;
            }
            return false;
        }

        private static bool FindExistingShortcut(ToolStripItemCollection items, Keys shortcut)
        {
            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripMenuItem menuItem && menuItem.ShortcutKeys == shortcut)
                    return true;
                // Drop-down items that hold items of their own are searched in turn, so a shortcut
                // deep in a submenu is still found.
                if (item is ToolStripDropDownItem dropDownItem && dropDownItem.HasDropDownItems && FindExistingShortcut(dropDownItem.DropDownItems, shortcut))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The new-item shortcuts of the main window (new mail, event, all-day event, task, contact
        /// and note) that other windows pass on, so they work from every window.
        /// </summary>
        public static void HandleGlobalShortcuts(KeyEventArgs e)
        {
            // Only the shortcuts stored for formMain are used; without such a table nothing
            // happens.
            if (e == null || !RenriVel.UI.Shortcuts.CustomShortcutList.CustomShortcuts.TryGetValue(typeof(RenriVel.UI.Forms.formMain).FullName, out var shortcuts))
                return;

            string name = null;
            foreach (var shortcut in shortcuts)
            {
                // Only entries whose name starts with "New" count, and the first one found wins.
                if (shortcut.Value == e.KeyData && shortcut.Key.StartsWith("New", System.StringComparison.Ordinal))
                {
                    name = shortcut.Key;
                    break;
                }
            }

            var owner = FindTopLevelForm();
            switch (name)
            {
                case "NewMail":
                    ShowNewMessage(string.Empty, false);
                    break;
                case "NewEvent":
                    ShowNewEvent(owner, false);
                    break;
                case "NewEventAllDay":
                    ShowNewEvent(owner, true);
                    break;
                case "NewTask":
                    ShowNewTask(owner);
                    break;
                case "NewContact":
                    ShowNewContact(owner);
                    break;
                case "NewNote":
                    ShowNewNote(owner);
                    break;
                // Unknown names, and null when nothing matched, leave Handled unset so the key
                // goes on to the window's own handling.
                default:
                    return;
            }

            e.Handled = true;
        }
    }
}
