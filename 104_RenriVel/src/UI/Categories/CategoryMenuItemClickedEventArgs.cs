using System;
using System.Windows.Forms;

namespace RenriVel.UI.Categories
{
    /// <summary>
    /// A click on a category menu item: the check state the item takes and whether the menu closes
    /// after it.
    /// </summary>
    public class CategoryMenuItemClickedEventArgs : EventArgs
    {
        public CategoryMenuItemClickedEventArgs(CheckState newCheckState, bool closeDropDown)
        {
            NewCheckState = newCheckState;
            CloseDropDown = closeDropDown;
        }

        public CheckState NewCheckState { get; }

        public bool CloseDropDown { get; }
    }
}
