using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ToolStripMenuItems
{
    /// <summary>
    /// Menu item whose drop-down shows a control of its own (a colour picker, a calendar, a table
    /// designer ...) instead of further menu items.
    /// </summary>
    public class ToolStripMenuItemWithControl : ToolStripMenuItemEx
    {
        /// <summary>
        /// The drop-down that hosts <see cref="InnerControl"/>.
        /// </summary>
        protected readonly PopupWindowHelper popupWindowHelper;

        public ToolStripMenuItemWithControl(Control control)
        {
            InnerControl = control;
            popupWindowHelper = new PopupWindowHelper(null);
            popupWindowHelper.AssignControl(control);
            DropDown = popupWindowHelper;
        }

        /// <summary>
        /// The control shown in the drop-down.
        /// </summary>
        public Control InnerControl { get; }

        /// <summary>
        /// When set, the control takes its preferred size each time the drop-down opens.
        /// </summary>
        [DefaultValue(false)]
        public bool UsePreferredSize { get; set; }

        protected override void OnDropDownShow(EventArgs e)
        {
            if (UsePreferredSize)
            {
                InnerControl.Size = InnerControl.PreferredSize;
            }
            base.OnDropDownShow(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                popupWindowHelper.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
