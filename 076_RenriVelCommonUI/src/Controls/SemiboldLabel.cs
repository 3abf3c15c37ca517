/*
 * A single-line label that reassigns its font whenever it gets a parent or its parent's font
 * changes. It passes the parent, 1.1 and a semibold style to
 * CommonUIUtils.AssignFontForChildControl.
 */
using System;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls 
{
    public class SemiboldLabel : SingleLineLabel
    {
        /// <summary>
        /// Blocks nested calls to setFont while a font is being assigned.
        /// </summary>
        private bool changingFont = false;

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (this.Parent != null)
            {
                this.setFont();
            }
        }

        protected override void OnParentFontChanged(EventArgs e)
        {
            base.OnParentFontChanged(e);
            this.setFont();
        }

        private void setFont()
        {
            // Skipped in design mode.
            if (this.changingFont || CommonUIUtils.DesignMode)
            {
                return;
            }

            this.changingFont = true;

            Control? parent = this.Parent;
            if (parent == null)
            {
                this.changingFont = false;
                return;
            }

            CommonUIUtils.AssignFontForChildControl(parent, this, 1.1f, FontStyleEx.Semibold);

            this.changingFont = false;
        }
    }
}
