/*
 * Base class for option pages hosted in a scroll panel. Subclasses override Close and
 * ValidateInput; by default these do nothing and accept the input. AlignTableLayoutPanels lines up
 * the first-column labels across several table panels so that their inputs start at the same
 * position.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;

namespace RenriVel.Accounts
{
    [Designer("System.Windows.Forms.Design.UserControlDocumentDesigner, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(IRootDesigner))]
    [Designer("System.Windows.Forms.Design.ControlDesigner, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    public class OptionsControl : ScrollPanel
    {
        public virtual void Close(DialogResult result)
        {
            
        }

        public virtual Boolean ValidateInput()
        {
            return true;
        }

        /// <summary>
        /// Aligns the label and inputs so they line up on the seperation line
        /// </summary>
        protected void AlignTableLayoutPanels(params TableLayoutPanel[] panels)
        {
            // Two passes: the first finds the largest label width plus left margin across all
            // panels, and the second widens each label to that. Example: labels 80 wide with
            // margin 3 and 100 wide with margin 5 give 105, so their minimum widths become 102 and
            // 100.
            Int32 controlsLeft = 0;
            foreach (TableLayoutPanel panel in panels)
            {
                // Layout is suspended here and resumed only after the second pass, so each panel
                // lays out once.
                panel.SuspendLayout();

                // Find the first position for controls that can have a label on the left size
                for (Int32 row = 0; row < panel.RowCount; row++)
                {
                    Control control = panel.GetControlFromPosition(0, row);

                    // Non-label controls and empty cells, where the position holds no control, are
                    // ignored.
                    if (control is Label)
                        controlsLeft = Math.Max(controlsLeft, control.Width + control.Margin.Left);
                }
            }

            foreach (TableLayoutPanel panel in panels)
            {
                for (Int32 row = 0; row < panel.RowCount; row++)
                {
                    Control control = panel.GetControlFromPosition(0, row);
            
                    // Do the alignment
                    if (control is Label)
                        control.MinimumSize = new Size(controlsLeft - control.Margin.Left, 1);
                }

                panel.ResumeLayout();
            }
        }
	}
}
