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
            if (shortcut == Keys.None || form == null)
                return false;
            foreach (Control control in form.Controls)
            {
                if (control is ToolStrip strip && FindExistingShortcut(strip.Items, shortcut))
                    return true;
                if (control.ContextMenuStrip != null && FindExistingShortcut(control.ContextMenuStrip.Items, shortcut))
                    return true;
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
                if (item is ToolStripDropDownItem dropDownItem && dropDownItem.HasDropDownItems && FindExistingShortcut(dropDownItem.DropDownItems, shortcut))
                    return true;
            }
            return false;
        }
    }
}
